/*
 * Reads product catalogue data from a local database. It maps a category ID to a ProduceSortList
 * value, lists the category IDs that carry a property label, and fetches floor-texture URLs, sizes
 * and dimensions. It also builds price options that all share one texture, collects plan-view
 * image URLs, and assembles ProductModels entries with their textures and materials. Every method
 * works through the class's shared dbConn, dbCmd and reader fields: it sets the command text, adds
 * parameters through fnSetParameter or builds an IN list with fnSetInParameters, executes, reads
 * the rows and closes the reader before the next query runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using System.Linq;

/// <summary>
/// 描述: 底层数据库操作。
/// 版本: V1.0
/// 修订: 将原来的7个类(CDataBasePlatform, CDataBaseMaterial, CDataBaseSet,CDataBaseHouseDesign, CDataBaseLanguage, CDataBaseProduct, CDataBaseFurnitureState)合并为一个类，
/// 这个类方便后续局部模块的更新管理，最主要降低CDataBase.cs文件的体积；
/// </summary>
public partial class CDataBaseLocal
{
    /// <summary>
    /// 根据商品的ID 返回商品种类
    /// </summary>
    ProduceSortList fnGetProductSortOnID(string strCategoryID)
    {

        // 查询sql：
        string strSql = "select * from CategoryProperties";
        // 创建SQL查询的命令
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // The query has no WHERE clause. Every CategoryProperties row is fetched and matched in
        // C#, because CategoryID holds a comma-separated list of IDs rather than one value.
        dbCmd.CommandText = strSql; 	// 设置SQL语句
        reader = dbCmd.ExecuteReader();	// 执行查询

        // sortName stays empty when no row matches. The empty string falls through to the default
        // case of the switch, so the result is defaultCommon.
        string sortName = string.Empty;
        while (reader.Read())// 读取一条结果
        {
            string dataStr;
            // CategoryID 中要有与传入 strCategoryID 相等的值；
            dataStr = reader.GetString(reader.GetOrdinal("CategoryID"));

            // The CategoryID text is split on commas and each part is compared to strCategoryID
            // with an exact ordinal match. A row holding "12,15" matches "15", but "12, 15" splits
            // into "12" and " 15", and " 15" does not match "15".
            string[] dataArr = dataStr.Split(',');
            for (int i = 0; i < dataArr.Length; i++)
            {
                if (string.Equals(strCategoryID, dataArr[i]))
                {
                    sortName = reader.GetString(reader.GetOrdinal("Properties"));
                    // break leaves only the inner loop, and the outer loop goes on reading rows.
                    // If a later row also contains the ID, its Properties value replaces sortName,
                    // so the last matching row decides the result.
                    break;
                }
            }
        }
        reader.Close();

        // Maps the matched Properties label to a ProduceSortList value. Example: a row with
        // CategoryID "7,9" and Properties "床", looked up with "9", gives defaultBedID. Any label
        // not listed below, including the empty string when nothing matched, gives defaultCommon.
        ProduceSortList proSortID = ProduceSortList.defaultCommon;
        switch (sortName)
        {
            case "墙壁":
                proSortID = ProduceSortList.default3DWallParentID;
                break;
            case "床品":
                proSortID = ProduceSortList.defaultBeddingID;
                break;
            case "床":
                proSortID = ProduceSortList.defaultBedID;
                break;
            case "窗":
                proSortID = ProduceSortList.defaultChuangID;
                break;
            case "窗帘":
                proSortID = ProduceSortList.defaultChuangLianID;
                break;
            case "吊灯":
                proSortID = ProduceSortList.defaultDiaoDengID;
                break;
            case "地板":
                proSortID = ProduceSortList.defaultDiBanID;
                break;
            case "地灯":
                proSortID = ProduceSortList.defaultDiDengID;
                break;
            case "地毯":
                proSortID = ProduceSortList.defaultDiTanID;
                break;
            case "拼花":
                proSortID = ProduceSortList.defaultPinHua;
                break;
            case "地砖":
                proSortID = ProduceSortList.defaultDiZhuanID;
                break;
            case "挂画":
                proSortID = ProduceSortList.defaultGuaHuaID;
                break;
            case "落地窗":
                proSortID = ProduceSortList.defaultLuoDiChuangID;
                break;
            case "落地灯":
                proSortID = ProduceSortList.defaultLuoDiDengID;
                break;
            case "门":
                proSortID = ProduceSortList.defaultMenID;
                break;
            case "墙纸":
                proSortID = ProduceSortList.defaultQiangZhiID;
                break;
            case "墙砖":
                proSortID = ProduceSortList.defaultQiangZhuanID;
                break;
            case "饰品":
                proSortID = ProduceSortList.defaultShiPinID;
                break;
            case "台灯":
                proSortID = ProduceSortList.defaultTaiDengID;
                break;
            case "天花板":
                proSortID = ProduceSortList.defaultTianHuaBanID;
                break;
            case "壁灯":
                proSortID = ProduceSortList.defaultWallDengID;
                break;
            case "吸顶灯":
                proSortID = ProduceSortList.defaultXiDingDengID;
                break;
            case "墙洞":
                proSortID = ProduceSortList.defaultWallHole;
                break;
            case "整墙":
                proSortID = ProduceSortList.defaultZhengQiang;
                break;
            case "造型墙":
                proSortID = ProduceSortList.defaultZaoXinQiang;
                break;
            case "吊顶":
                proSortID = ProduceSortList.defaultDiaoDing;
                break;
            case "梁":
                proSortID = ProduceSortList.defaultLiang;
                break;
            case "柱子":
                proSortID = ProduceSortList.defaultZhuZi;
                break;
            case "假影":
                proSortID = ProduceSortList.defaultJiaYing;
                break;
            case "踢脚线":
                proSortID = ProduceSortList.defaultTiJiaoXian;
                break;
            case "顶线":
                proSortID = ProduceSortList.defaultDingXian;
                break;
            case "波打线":
                proSortID = ProduceSortList.defaultBoDaXian;
                break;
            case "腰线":
                proSortID = ProduceSortList.defaultYaoXian;
                break;
            case "环绕桌":
                proSortID = ProduceSortList.defaultHuanRaoZhuo;
                break;
            case "环绕椅":
                proSortID = ProduceSortList.defaultHuanRaoYi;
                break;
            case "顶漆":
                proSortID = ProduceSortList.defaultDingQi;
                break;
            case "扣板":
                proSortID = ProduceSortList.defaultKouBan;
                break;
            case "石膏线":
                proSortID = ProduceSortList.defaultShiGaoXian;
                break;
            case "硅藻泥商品":
                proSortID = ProduceSortList.defaultGuiZaoNiChanPin;
                break;
            case "硅藻泥图案":
                proSortID = ProduceSortList.defaultGuiZaoNiSuCai;
                break;
            case "硅藻泥材质":
                proSortID = ProduceSortList.defaultGuiZaoNiCaiZhi;
                break;
            default:
                proSortID = ProduceSortList.defaultCommon;
                break;

        }

        return proSortID;

    }

    /// <summary>
    /// 通过种类属性查询库中的数据，返回匹配的种类ID
    /// </summary>
    /// <param name="strProperties">种类属性</param>
    /// <returns>不重复的 CategoryID 列表</returns>
    public List<string> fnGetProductSortOnProperties(string strProperties)
    {

        // 查询sql：
        List<string> categoryIDs = new List<string>();
        // The IN list holds a single parameter, so strProperties is compared as one whole string. A
        // comma-separated value is not split into several properties.
        string strSql = "SELECT CategoryID FROM CategoryProperties WHERE Properties in (@properties)";
        // 创建SQL查询的命令
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // The parameter is added before ExecuteReader runs. The whole strProperties string is
        // bound as a single value of the IN list.
        fnSetParameter("@properties", strProperties);
        dbCmd.CommandText = strSql; 	// 设置SQL语句
        reader = dbCmd.ExecuteReader();	// 执行查询

        while (reader.Read())// 读取一条结果
        {
            string dataStr;
            dataStr = reader.GetString(reader.GetOrdinal("CategoryID"));

            // A row's CategoryID may hold several comma-separated IDs. The IDs are added once
            // each, in the order they are first seen, so rows "3,5" and "5,7" give ["3", "5",
            // "7"]. An empty CategoryID adds an empty-string entry.
            string[] dataArr = dataStr.Split(',');
            for (int i = 0; i < dataArr.Length; i++)
            {
                if (!categoryIDs.Contains(dataArr[i]))
                {
                    categoryIDs.Add(dataArr[i]);
                }
            }
        }
        reader.Close();


        // The list is empty when no row carries the given Properties value.
        return categoryIDs;

    }

    /// <summary>
    /// 获取地板贴图路径
    /// </summary>
    /// <param name="strProductID"></param>
    /// <param name="bakingImagePath"></param>
    /// <param name="AroundCornerURL"></param>
    public void fnGetFloorTextureDownLoadUrl(string strProductID, out string bakingImagePath, out int bakingImageResourceSize,
                                                        out string AroundCornerURL, out int AroundCornerResourceSize)
    {
        // These defaults mark the case where no texture row is found: null URLs and zero sizes. A
        // row whose URL column is null sets an empty string instead, so the caller can tell "no
        // row" apart from "row without URL".
        bakingImagePath = null;
        AroundCornerURL = null;
        bakingImageResourceSize = 0;
        AroundCornerResourceSize = 0;

        //modelid=商品表modelid
        string strSql = "select ProductModelTextures.* from ProductModelTextures where ModelID = (SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  @productID)";

        // dbCmd is used here without the null check the other methods make, so it must already
        // have been created, for example by an earlier call to another method of this class.
        fnSetParameter("@productID", strProductID);
        dbCmd.CommandText = strSql;
        reader = dbCmd.ExecuteReader();
        //通过模型，找模型的地板属性，每个属性列表显示

        while (reader.Read())
        {
            // 图片贴图路径下载地址；
            if (reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")))
            {
                bakingImagePath = string.Empty;
            }
            else
            {
                bakingImagePath = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }
            // 环绕角贴图路径下载地址；
            if (reader.IsDBNull(reader.GetOrdinal("AroundCornerU3DUrl")))
            {
                AroundCornerURL = string.Empty;
            }
            else
            {
                AroundCornerURL = reader.GetString(reader.GetOrdinal("AroundCornerU3DUrl"));
            }

            // The URLs are overwritten on every row, so with several rows they come from the last
            // one. A size changes only when its column is not null, so it keeps the last non-null
            // value it met, which may come from a different row than the URL.
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
            {
                bakingImageResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("AroundCornerU3DFileResourceSize")))
            {
                AroundCornerResourceSize = reader.GetInt32(reader.GetOrdinal("AroundCornerU3DFileResourceSize"));
            }
        }
        reader.Close();

    }

    /// <summary>
    /// 获取模型贴图路径  不同模型，但是一个模型部分参数
    /// </summary>
    /// <param name="strProductID"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>

    public void fnGetFloorTextureWidthHegiht(string strProductID, out double width, out double height)
    {

        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // -10 is the value for "unknown". It stays when the query returns no rows, and it is set
        // again for any row whose Width or Height is null. With several rows, the last row decides
        // each value.
        width = -10;
        height = -10;
        string strSql = "select ProductModelTextures.Width,ProductModelTextures.Height from ProductModelTextures where ModelID = (SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  @productID)";

        fnSetParameter("@productID", strProductID);
        dbCmd.CommandText = strSql;	 	// 设置SQL语句
        reader = dbCmd.ExecuteReader();	// 执行查询

        //图片尺寸
        while (reader.Read())// 读取一条结果
        {
            if (reader.IsDBNull(reader.GetOrdinal("Width")))
            {
                width = -10;
            }
            else
            {
                width = reader.GetDouble(reader.GetOrdinal("Width"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("Height")))
            {
                height = -10;
            }
            else
            {
                height = reader.GetDouble(reader.GetOrdinal("Height"));
            }

        }
        reader.Close();

    }

    /// <summary>
    /// 两个表
    /// 第二张表，多一列（colum),分上下两张表，第一张表
    /// </summary>
    /// <param name="productID"></param>
    /// <returns></returns>
    public List<ProductPriceOptionDetails> getPinHuaPriceOptions(string productID)
    {
        // Works in two passes. The first query makes one entry per price-option detail row of the
        // product. The second query reads the product's model texture and copies its URL and size
        // onto every entry.
        List<ProductPriceOptionDetails> priceOptionList = new List<ProductPriceOptionDetails>();

        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        //通过priceOptionID，找productOptionDetails列表，每个列表显示
        string sql = "select * from ProductPriceOptionDetails where ProductPriceOptionDetails.PriceOptionID in (select ID from ProductPriceOptions where ProductPriceOptions.ProductID = @productID)";
        // The second query below uses @productID again without calling fnSetParameter. It depends
        // on this binding still being attached to dbCmd.
        fnSetParameter("@productID", productID);
        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();
        //尺寸表
        while (reader.Read())
        {
            ProductPriceOptionDetails priceOption = new ProductPriceOptionDetails();

            // A null ID becomes 0. PriceOptionID is stored as text and stays unset when its column
            // is null.
            if (reader.IsDBNull(reader.GetOrdinal("ID")))
            {
                priceOption.ID = 0;
            }
            else
            {
                priceOption.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("PriceOptionID")))
            {
                // ID 与 PriceOptionID 不一致
                priceOption.PriceOptionID = reader.GetInt32(reader.GetOrdinal("PriceOptionID")).ToString();
            }

            //添加尺寸信息
            priceOptionList.Add(priceOption);
        }
        reader.Close();


        //通过productID-商品ID，找productModels的贴图，每个列表显示
        //先获取一块贴图的参数
        sql = "select ProductModelTextures.ImageU3DUrl,ProductModelTextures.Width,ProductModelTextures.Height from ProductModelTextures where ModelID = (SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  @productID)";
        // Only the command text is replaced; the @productID value bound for the first query is
        // reused.
        dbCmd.CommandText = sql;	 		// 设置SQL语句
        reader = dbCmd.ExecuteReader();	// 执行查询
        // One holder collects the texture values, and each row read overwrites it, so the last row
        // wins. A null URL keeps the value from an earlier row. A null Width or Height is set to
        // 256 on that row; for example, a last row with Height null and Width 512 gives 512 x 256.
        ProductPriceOptionDetails sharedTexture = new ProductPriceOptionDetails();
        while (reader.Read())
        {
            //贴图表
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")))
            {
                sharedTexture.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("Width")))
            {
                sharedTexture.Width = reader.GetDouble(reader.GetOrdinal("Width"));
            }
            else
            {
                sharedTexture.Width = 256;
            }

            if (!reader.IsDBNull(reader.GetOrdinal("Height")))
            {
                sharedTexture.Height = reader.GetDouble(reader.GetOrdinal("Height"));
            }
            else
            {
                sharedTexture.Height = 256;
            }
        }

        //所有尺寸对应贴图列表
        foreach (ProductPriceOptionDetails priceOption in priceOptionList)
        {
            // Every entry gets the same URL and size. If the texture query returned no rows, the
            // entries get whatever a fresh ProductPriceOptionDetails holds. If there were no
            // detail rows, the list stays empty.
            priceOption.ImageU3DUrl = sharedTexture.ImageU3DUrl;
            priceOption.Width = sharedTexture.Width;
            priceOption.Height = sharedTexture.Height;
        }
        // The copy loop does not use the reader, so closing it after the loop has the same effect
        // as closing it before.
        reader.Close();

        return priceOptionList;
    }


    /// <summary>
    /// 通过产品ID 获取产品缩略图
    /// </summary>
    /// <param name="strProductIDs"></param>
    /// <returns>只针对地板</returns>
    public List<string> fnGetOverlookingImgPathByIDs(string strProductIDs)
    {

        // 数据库 --  本地
        List<string> OverlookingImgPathList = new List<string>();

        // 创建SQL查询的命令
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // 查询sql：
        string strSql = "SELECT PlanformUrl FROM ProductModels where ProductID in (" + fnSetInParameters(strProductIDs) + ")";

        // The IN list text comes from fnSetInParameters, built from the comma-separated
        // strProductIDs, and is pasted into the SQL string.
        dbCmd.CommandText = strSql; 	// 设置SQL语句
        reader = dbCmd.ExecuteReader();	// 执行查询

        while (reader.Read())// 读取一条结果
        {
            if (!reader.IsDBNull(reader.GetOrdinal("PlanformUrl")))
            {
                string overlookingImg = reader.GetString(reader.GetOrdinal("PlanformUrl"));
                // Null PlanformUrl values are skipped and duplicate URLs are kept once. The list
                // follows the order of the result rows, and it can be shorter than the number of
                // IDs given.
                if (!OverlookingImgPathList.Contains(overlookingImg))
                {
                    OverlookingImgPathList.Add(overlookingImg);
                }
            }
        }

        reader.Close();

        return OverlookingImgPathList;
    }

    /// <summary>
    /// 根据多个模型ID 获得产品模型文件的下载地址
    /// </summary>
    /// <param name="strModelID"> 多个模型，“，”分割</param>
    /// <returns></returns>
    public Dictionary<string, ProductModels> fnGetModelLocalByIDs(string strModelID)
    {

        // 创建SQL查询的命令
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // The IN list is built once and reused by all three queries below: models, then textures,
        // then materials.
        string strIDParams = fnSetInParameters(strModelID);
        // 查询sql：
        string strSql = "select * from ProductModels where ID in (" + strIDParams + ")";

        dbCmd.CommandText = strSql; 	// 设置SQL语句
        reader = dbCmd.ExecuteReader();	// 执行查询

        // Keys are the decimal text of the integer ID, for example 42 becomes "42". The texture
        // and material passes build their model keys the same way, so they can find the matching
        // entry.
        Dictionary<string, ProductModels> productModelsDict = new Dictionary<string, ProductModels>();

        while (reader.Read())// 读取一条结果
        {
            ProductModels tProdModel = new ProductModels();

            //ID
            string id = reader.GetInt32(reader.GetOrdinal("ID")) + string.Empty;
            // The URL columns in this query and in the texture query below are read only when they
            // are not null and their declared type name is "text" in any letter case. Any other
            // value becomes an empty string.
            tProdModel.ID = id;

            // U3D 供娇想 模型路径
            if (!reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text")
            {
                tProdModel.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
            }
            else
            {
                tProdModel.U3DFileUrl = string.Empty;
            }

            //得到IOS端的Planform地址
            tProdModel.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));

            // Each of the Length, Width and Height columns is read twice: as a float into Length,
            // Weight and Height, and as an int into ProductLength, ProductWeight and
            // ProductHeight. The Width column feeds both Weight fields.
            tProdModel.Length = reader.GetFloat(reader.GetOrdinal("Length"));
            tProdModel.Weight = reader.GetFloat(reader.GetOrdinal("Width"));
            tProdModel.Height = reader.GetFloat(reader.GetOrdinal("Height"));

            tProdModel.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
            tProdModel.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
            tProdModel.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));
            // The ProductLength, ProductWidth and ProductHeight columns replace the int copies
            // taken above only when they are not null. Otherwise the values read from Length,
            // Width and Height stay.
            if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
            {
                tProdModel.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
            {
                tProdModel.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
            {
                tProdModel.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));
            }

            // A null resource size is stored as 0, the same rule used for every size in the
            // texture pass below.
            if (!reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")))
            {
                tProdModel.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));
            }
            else
            {
                tProdModel.U3DFileResourceSize = 0;
            }

            // Dictionary.Add throws ArgumentException if the same ID arrives twice. Requested IDs
            // with no ProductModels row never get an entry.
            productModelsDict.Add(id, tProdModel);
        }
        reader.Close();
        /////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////
        ////模型贴图
        strSql = "select * from ProductModelTextures where ProductModelTextures.ModelID in (" + strIDParams + ")";
        // Fetches every texture row belonging to any requested model. The rows are attached to
        // their models after each one is read.
        dbCmd.CommandText = strSql;	 		// 设置SQL语句
        reader = dbCmd.ExecuteReader();	// 执行查询

        while (reader.Read())
        {
            //商品贴图
            ProductModelTextures texture = new ProductModelTextures();
            // In this pass each null size column, and a null Width or Height, becomes 0.
            texture.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();

            //大图片下载地址
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() == "text")
            {
                texture.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }
            else
            {
                texture.ImageU3DUrl = string.Empty;
            }

            if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
            {
                texture.ImageU3DFileResourceSize = 0;
            }
            else
            {
                texture.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
            }

            //得到小图片下载地址
            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
            {
                texture.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
            }
            else
            {
                texture.smallImageU3DUrl = string.Empty;
            }

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
            {
                texture.smallImageU3DUrlResourceSize = 0;
            }
            else
            {
                texture.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
            }

            //得到Normal文件下载地址
            if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
            {
                texture.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
            }
            else
            {
                texture.NormalU3DUrl = string.Empty;
            }

            if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
            {
                texture.NormalU3DFileSizeByte = 0;
            }
            else
            {
                texture.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
            }



            //得到大图片下载地址
            if (!reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
            {
                texture.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));

            }
            else
            {
                texture.ImageTextureUrl = string.Empty;
            }

            if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
            {
                texture.ImageTextureFileSizeByte = 0;
            }
            else
            {
                texture.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
            }




            //得到小图片下载地址
            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
            {
                texture.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));

            }
            else
            {
                texture.SmallImageTextureUrl = string.Empty;
            }

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
            {
                texture.SmallImageTextureFileSizeByte = 0;
            }
            else
            {
                texture.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
            }

            //得到大图片下载地址
            if (!reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
            {
                texture.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
            }
            else
            {
                texture.WrapperUrl = string.Empty;
            }
            if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
            {
                texture.WrapperFileSizeByte = 0;
            }
            else
            {
                texture.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
            }

            //得到小图片下载地址
            if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
            {
                texture.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
            }
            else
            {
                texture.SmallWrapperUrl = string.Empty;
            }

            if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
            {
                texture.SmallWrapperFileSizeByte = 0;
            }
            else
            {
                texture.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
            }

            // Width and Height are read here as Int32 values, while the floor-texture methods
            // above read the same columns as doubles.
            if (reader.IsDBNull(reader.GetOrdinal("Width")))
            {
                texture.Width = 0;
            }
            else
            {
                texture.Width = reader.GetInt32(reader.GetOrdinal("Width"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("Height")))
            {
                texture.Height = 0;
            }
            else
            {
                texture.Height = reader.GetInt32(reader.GetOrdinal("Height"));
            }

            //商品ID
            texture.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
            //商品模型ID
            string modelID = reader.GetInt32(reader.GetOrdinal("ModelID")) + string.Empty;

            // A texture whose ModelID is not among the loaded models is dropped. The list is
            // created only when the first texture arrives, so a model with no textures keeps
            // ModelMakeUPList as a new ProductModels left it.
            if (productModelsDict.ContainsKey(modelID))
            {
                ProductModels model = productModelsDict[modelID];
                //模型贴图
                if (model.ModelMakeUPList == null)
                {
                    model.ModelMakeUPList = new List<ProductModelTextures>();
                }
                model.ModelMakeUPList.Add(texture);
            }
        }
        reader.Close();

        //开始取商品模型材质列表
        strSql = "select * from ProductModelMaterials where ModelID in (" + strIDParams + ")";
        // Materials are attached by ModelID in the same way as textures.
        dbCmd.CommandText = strSql;	 		// 设置SQL语句
        reader = dbCmd.ExecuteReader();	// 执行查询

        while (reader.Read())
        {
            ProductMaterial material = new ProductMaterial();
            material.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            material.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
            material.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
            material.Name = reader.GetString(reader.GetOrdinal("Name"));
            try
            {
                // Any exception while reading ModelTextureID, such as a null value, is caught, and
                // the field is set to 0.
                material.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
            }
            catch
            {
                material.ModelTextureID = 0;
            }
            material.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));
            // ToString on the int gives the same decimal key form used when the models were added,
            // for example 42 gives "42".
            string modelID = material.ModelID.ToString();

            if (productModelsDict.ContainsKey(modelID))
            {
                ProductModels model = productModelsDict[modelID];
                //模型材质列表
                if (model.ModelMaterialList == null)
                {
                    model.ModelMaterialList = new List<ProductMaterial>();
                }
                model.ModelMaterialList.Add(material);
            }
        }
        reader.Close();


        // Returns the models keyed by ID, with the texture and material lists attached to each
        // model that had matching rows.
        return productModelsDict;
    }

}
