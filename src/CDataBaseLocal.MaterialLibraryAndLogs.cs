/*
 * Reads and writes the local SQLite store for product textures, price options, logs, house
 * locations, material categories, material library items and the current user. It also declares
 * the plain data classes that those reads fill. Every method works through the shared dbCmd,
 * dbConn and reader members of CDataBaseLocal. Each one creates dbCmd on first use, sets its text
 * and parameters, runs it, and closes reader before the next command runs. Most values are bound
 * by fnSetSqlParameters as @p0, @p1 … strings, and comma-separated ID lists go through
 * fnSetSqlInParameters. The three writers wrap all their statements in one transaction per call
 * and commit at the end.
 */
using UnityEngine;
using System.Data;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class CDataBaseLocal
{
    /// <summary>
    /// 通过产品ID,获得3维产品与q3d定制选项、价格的中间表数据
    /// </summary>
    /// <param name="proIDs">产品ID数组,编程字符串列表,以,号分开</param>
    public List<ProductPriceOptionDetails> fnGetD3ProductPriceOptionDetailByProductIDs(string proIDs)
    {
        // The list stays empty when no option row matches or none of the matching rows falls in
        // the selected categories.
        List<ProductPriceOptionDetails> modelPriceOptionDetail = new List<ProductPriceOptionDetails>();
        // dbCmd is created on the first call and then reused by every method of this class, so
        // each call overwrites its text and parameters.
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        List<int> blindsCustomizedCat = new List<int>();
        // The inner query finds the categories whose parent is 9010 or 1000, and the outer one
        // finds their children. Only products in these second-level categories are kept below.
        string categorySql = "SELECT id FROM D3ProductCategory WHERE parentID in (SELECT id FROM D3ProductCategory WHERE parentID in (9010, 1000))";
        dbCmd.CommandText = categorySql;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("ID")))
            {
                int id = reader.GetInt32(reader.GetOrdinal("ID"));
                // Contains keeps the category list free of duplicates; each lookup is a linear
                // scan.
                if (!blindsCustomizedCat.Contains(id))
                {
                    blindsCustomizedCat.Add(id);
                }
            }
        }
        reader.Close();

        // Binds the cleaned IDs from proIDs as @p0, @p1 … on dbCmd and returns the placeholders.
        // For "3, 7" the IN clause becomes (@p0,@p1), bound to "3" and "7".
        string inParams = fnSetSqlInParameters(proIDs);
        // The inner join yields one row per matching ProductPriceDetails row, so an option detail
        // with two price rows is returned twice, once for each PriceID. Details with no price row
        // are dropped, and only BindType = 1 rows are read.
        string optionDetailSql = "select ProductPriceOptionDetails.*, ProductPriceDetails. PriceID , Products.CategoryID from (ProductPriceOptionDetails inner join ProductPriceDetails on ProductPriceOptionDetails.ID = ProductPriceDetails.PriceOptionDetailID) inner join Products on ProductPriceOptionDetails.ProductID = Products.ID where ProductPriceOptionDetails.ProductID in (" + inParams + ") AND ProductPriceOptionDetails.BindType = 1";
        dbCmd.CommandText = optionDetailSql;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            // Rows whose CategoryID is NULL or outside blindsCustomizedCat are skipped.
            bool checkIsNeed = false;
            if (!reader.IsDBNull(reader.GetOrdinal("CategoryID")))
            {
                int categoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
                if (blindsCustomizedCat.Contains(categoryID))
                {
                    checkIsNeed = true;
                }
            }

            if (checkIsNeed)
            {
                // Each field is set only when its column is non-NULL; otherwise the object keeps
                // its default value.
                ProductPriceOptionDetails optionDetail = new ProductPriceOptionDetails();
                if (!reader.IsDBNull(reader.GetOrdinal("Title")))
                {
                    optionDetail.Title = reader.GetString(reader.GetOrdinal("Title"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ID")))
                {
                    optionDetail.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ProductID")))
                {
                    optionDetail.productID = reader.GetInt32(reader.GetOrdinal("ProductID"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("TextureID")))
                {
                    optionDetail.textureID = reader.GetInt32(reader.GetOrdinal("TextureID"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("PriceID")))
                {
                    optionDetail.priceID = reader.GetInt32(reader.GetOrdinal("PriceID"));
                }
                modelPriceOptionDetail.Add(optionDetail);
            }
        }
        reader.Close();
        // Removes the IN parameters bound by fnSetSqlInParameters so they are not left on dbCmd
        // for the next command.
        dbCmd.Parameters.Clear();

        return modelPriceOptionDetail;
    }

    /// <summary>
    /// 通过组ID,获得ProductModelTextures数据
    /// </summary>
    /// <param name="strMakeUPID"> ProductModelTextures的id列表，用逗号分割的字符串</param>
    public Dictionary<string, ProductModelTextures> fnGetProductModelTexturesList(string strMakeUPID)
    {
        // Keyed by the texture row's ID converted to a string.
        Dictionary<string, ProductModelTextures> proMakeupList = new Dictionary<string, ProductModelTextures>();

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // The ID list goes through fnSetSqlInParameters, so each ID is bound as a parameter rather
        // than placed in the SQL text.
        string comText = "select * from ProductModelTextures where ID in(" + fnSetSqlInParameters(strMakeUPID) + ")";
        dbCmd.CommandText = comText;
        reader = dbCmd.ExecuteReader();


        // Holds one ModelID per texture row, in read order, for the sub-group query. Duplicates
        // are kept, so textures with ModelIDs 5, 5, 8 give "5,5,8" below.
        List<string> modelIdList = new List<string>();
        while (reader.Read())
        {
            ProductModelTextures proMakeUp = new ProductModelTextures();
            // ModelID and ID are read without null checks, so a NULL in either column throws here.
            // ImageU3DUrl below is read the same way.
            int modelId = reader.GetInt32(reader.GetOrdinal("ModelID"));
            modelIdList.Add(modelId + "");
            proMakeUp.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
            proMakeUp.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            proMakeUp.ModelID = modelId + "";

            // Every size column follows this pattern: a NULL becomes 0.
            if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
            {
                proMakeUp.ImageU3DFileResourceSize = 0;
            }
            else
            {
                proMakeUp.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
            }

            // Every URL column becomes an empty string when it is NULL or when the reader reports
            // a declared type other than text. These members are therefore never null after this
            // loop.
            if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) || reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() != "text")
            {
                proMakeUp.smallImageU3DUrl = string.Empty;
            }
            else
            {
                proMakeUp.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
            }
            if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
            {
                proMakeUp.smallImageU3DUrlResourceSize = 0;
            }
            else
            {
                proMakeUp.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) || reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() != "text")
            {
                proMakeUp.NormalU3DUrl = string.Empty;
            }
            else
            {
                proMakeUp.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
            }
            if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
            {
                proMakeUp.NormalU3DFileSizeByte = 0;
            }
            else
            {
                proMakeUp.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
            }


            if (reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) || reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() != "text")
            {
                proMakeUp.ImageTextureUrl = string.Empty;
            }
            else
            {
                proMakeUp.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
            }
            if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
            {
                proMakeUp.ImageTextureFileSizeByte = 0;
            }
            else
            {
                proMakeUp.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
            }


            if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) || reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() != "text")
            {
                proMakeUp.SmallImageTextureUrl = string.Empty;
            }
            else
            {
                proMakeUp.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
            }
            if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
            {
                proMakeUp.SmallImageTextureFileSizeByte = 0;
            }
            else
            {
                proMakeUp.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) || reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() != "text")
            {
                proMakeUp.WrapperUrl = string.Empty;
            }
            else
            {
                proMakeUp.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
            }
            if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
            {
                proMakeUp.WrapperFileSizeByte = 0;
            }
            else
            {
                proMakeUp.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) || reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() != "text")
            {
                proMakeUp.SmallWrapperUrl = string.Empty;
            }
            else
            {
                proMakeUp.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
            }
            if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
            {
                proMakeUp.SmallWrapperFileSizeByte = 0;
            }
            else
            {
                proMakeUp.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
            }

            // Dictionary.Add throws ArgumentException if two rows carry the same ID.
            proMakeupList.Add(proMakeUp.ID, proMakeUp);
        }
        reader.Close();
        // Clears the IN parameters before the sub-group query. That query places the integer model
        // IDs directly in its text and binds nothing.
        dbCmd.Parameters.Clear();

        // When no texture was found, the sub-group query is skipped, so no empty IN list is built.
        if (modelIdList.Count > 0)
        {
            string modelIdStr = string.Join(",", modelIdList.ToArray());
            string subGroupSql = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID in (" + modelIdStr + ")";

            dbCmd.CommandText = subGroupSql;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                ProductModelSubGroups subGroup = new ProductModelSubGroups();

                subGroup.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID")) + "";

                // Code follows the same rule as the URL columns: it is empty when NULL or not
                // declared as text.
                if (!reader.IsDBNull(reader.GetOrdinal("Code")) && reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text")
                {
                    subGroup.Code = reader.GetString(reader.GetOrdinal("Code"));
                }
                else
                {
                    subGroup.Code = String.Empty;
                }

                if (reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) || reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() != "text")
                {
                    subGroup.ShaderUrl = string.Empty;
                }
                else
                {
                    subGroup.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
                }
                if (reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
                {
                    subGroup.ShaderFileResourceSize = 0;
                }
                else
                {
                    subGroup.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));
                }




                // Each sub-group is appended to every texture whose ModelID string matches. Two
                // textures that share a model therefore receive the same ProductModelSubGroups
                // object. Every sub-group row scans all textures.
                foreach (var kv in proMakeupList)
                {
                    ProductModelTextures makeup = kv.Value;
                    if (makeup.ModelID == subGroup.ModelID)
                    {
                        makeup.TextureList.Add(subGroup);
                    }
                }
            }
            reader.Close();
        }

        return proMakeupList;
    }

    /// <summary>
    /// 以参数 @p0、@p1…… 的形式设置命令参数
    /// </summary>
    private void fnSetSqlParameters(params object[] values)
    {
        // Clears earlier parameters first, so a shorter argument list never leaves stale @pN
        // values from the previous command.
        dbCmd.Parameters.Clear();
        for (int i = 0; i < values.Length; i++)
        {
            IDbDataParameter param = dbCmd.CreateParameter();
            param.ParameterName = "@p" + i;
            // Every value is bound as a string. Convert.ToString turns null into an empty string
            // and a bool into "True" or "False", so (42, null) binds @p0 = "42" and @p1 = "".
            param.Value = Convert.ToString(values[i]);
            dbCmd.Parameters.Add(param);
        }
    }

    /// <summary>
    /// 将以逗号分隔的ID列表设置为命令参数，返回 IN 子句中使用的参数占位符
    /// </summary>
    private string fnSetSqlInParameters(string idList)
    {
        // Splits on commas, trims spaces and surrounding single or double quotes, and drops empty
        // items. For example, " 12, '34',,\"5\" " becomes 12, 34, 5, and a null or blank list
        // gives no IDs.
        string[] ids = (idList ?? string.Empty).Split(',').Select(s => s.Trim().Trim('\'', '"').Trim()).Where(s => s.Length > 0).ToArray();
        fnSetSqlParameters(ids);
        // The placeholders follow the same numbering fnSetSqlParameters used, so the example above
        // returns "@p0,@p1,@p2". With no IDs it returns an empty string, which leaves "in ()" in
        // the caller's SQL.
        return string.Join(",", Enumerable.Range(0, ids.Length).Select(i => "@p" + i).ToArray());
    }


    /// <summary>
    /// 将多个日志记录内容插入到数据中
    /// </summary>
    /// <param name="logInfoList">日志数组</param>
    public void fnWriteLogInfoToSql(List<LogInfoObject> logInfoList)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // All inserts run in one transaction that is committed after the loop, so the whole batch
        // becomes visible at once.
        dbCmd.Transaction = dbConn.BeginTransaction();
        dbCmd.CommandTimeout = 120;
        dbCmd.CommandType = CommandType.Text;
        foreach (LogInfoObject logInfo in logInfoList)
        {
            string strSql = "insert into LogInfo (CallingFileName,CallingFuncName, CallingOS,CallingTime, CallingJson, CallingParams, TargetFunName,TargetOS, OutputJson,OutputParams, IsSuccess,ErrorMessage,ErrorType, CompletedTime) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13)";
            // The fourteen values map to @p0 through @p13 in the column order of the insert, so
            // the two lists must change together.
            fnSetSqlParameters(logInfo.CallingFileName, logInfo.CallingFuncName, logInfo.CallingOS, logInfo.CallingTime, logInfo.CallingJson, logInfo.CallingParams, logInfo.TargetFunName, logInfo.TargetOS, logInfo.OutputJson, logInfo.OutputParams, logInfo.IsSuccess, logInfo.ErrorMessage, logInfo.ErrorType, logInfo.CompletedTime);
            dbCmd.CommandText = strSql;
            // ExecuteReader runs the insert, and the reader is closed at once so the next
            // iteration can reuse dbCmd.
            reader = dbCmd.ExecuteReader();
            reader.Close();
        }
        dbCmd.Parameters.Clear();
        // The caller's list is emptied only after every insert has run. If an insert throws, the
        // list is left intact and the commit is not reached.
        logInfoList.Clear();
        dbCmd.Transaction.Commit();
    }


    public HouseSolutionArea fnReadLocationBySolutionGUID(string guid)
    {
        // Stays null when no row has the given SolutionGUID.
        HouseSolutionArea houseArea = null;
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string strSql = @"SELECT * FROM HouseSolutionArea WHERE SolutionGUID = @p0";
        fnSetSqlParameters(guid);
        dbCmd.CommandText = strSql;
        reader = dbCmd.ExecuteReader();
        // If several rows share the GUID, each one replaces houseArea, so the last row read is
        // returned. The columns are read without NULL checks, so a NULL in any of them throws.
        while (reader.Read())
        {
            houseArea = new HouseSolutionArea();
            houseArea.SolutionGUID = reader.GetString(reader.GetOrdinal("SolutionGUID"));
            houseArea.Province = reader.GetString(reader.GetOrdinal("Province"));
            houseArea.City = reader.GetString(reader.GetOrdinal("City"));
            houseArea.County = reader.GetString(reader.GetOrdinal("County"));
            houseArea.HouseType = reader.GetString(reader.GetOrdinal("HouseType"));
            houseArea.CommunityName = reader.GetString(reader.GetOrdinal("CommunityName"));
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return houseArea;
    }

    /// <summary>
    /// 写入手机版本使用的材质分类数据（先清空原有分类）
    /// </summary>
    /// <param name="categorys">材质分类列表</param>
    public void insertMaterialCategoriesData(List<MaterialCategoriesData> categorys)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // The delete and all inserts share one transaction, so the category table is replaced as a
        // whole on commit.
        dbCmd.Transaction = dbConn.BeginTransaction();
        dbCmd.CommandTimeout = 120;
        dbCmd.CommandType = CommandType.Text;


        // Removes every category row, whatever its CompanyID, before the new list is written.
        string strSql = @"delete from MaterialCategories";
        dbCmd.CommandText = strSql;
        reader = dbCmd.ExecuteReader();
        reader.Close();

        foreach (var category in categorys)
        {
            string insertSql = "insert into MaterialCategories(CategoryID,Name,ImageUrl,CompanyID) VALUES (@p0,@p1,@p2,@p3)";
            // category.ID goes into the CategoryID column, which getMaterialCategoriesData reads
            // back into ID.
            fnSetSqlParameters(category.ID, category.Name, category.ImageUrl, category.CompanyID);
            dbCmd.CommandText = insertSql;
            reader = dbCmd.ExecuteReader();
            reader.Close();

        }
        dbCmd.Parameters.Clear();
        dbCmd.Transaction.Commit();

    }


    public List<MaterialCategoriesData> getMaterialCategoriesData()
    {
        List<MaterialCategoriesData> materialCategories = new List<MaterialCategoriesData>();

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        string strSql = string.Empty;
        string commSql = string.Empty;


        // With LoadProductOrMaterails true, only the panel company's categories are read, and
        // company 1000's rows are used below if the panel company has none. When it is false, both
        // sets are read in one query.
        if (HouseUIManger.Instance.MiniMatPanel.LoadProductOrMaterails == true)
        {
            commSql = @"select * from MaterialCategories where CompanyID=@p0";
        }
        else
        {
            commSql = @"select * from MaterialCategories where CompanyID=@p0 or CompanyID='1000'";
        }
        // The panel's CompanyID is bound as a string to @p0 for either query.
        fnSetSqlParameters(HouseUIManger.Instance.MiniMatPanel.CompanyID);
        UnityEngine.Debug.Log(commSql);
        dbCmd.CommandText = commSql;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            MaterialCategoriesData materialCategoriesData = new MaterialCategoriesData();
            materialCategoriesData.ID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
            materialCategoriesData.Name = reader.GetString(reader.GetOrdinal("Name"));
            materialCategoriesData.ImageUrl = reader.GetString(reader.GetOrdinal("ImageUrl"));
            materialCategories.Add(materialCategoriesData);
        }
        // The fallback runs only in company-only mode when the first query returned nothing. The
        // first reader is closed and the parameters cleared before dbCmd is reused.
        if (materialCategories.Count <=0 && HouseUIManger.Instance.MiniMatPanel.LoadProductOrMaterails == true)
        {
            reader.Close();
            dbCmd.Parameters.Clear();
            commSql = @"select * from MaterialCategories where CompanyID='1000'";

            dbCmd.CommandText = commSql;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                MaterialCategoriesData materialCategoriesData = new MaterialCategoriesData();
                materialCategoriesData.ID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
                materialCategoriesData.Name = reader.GetString(reader.GetOrdinal("Name"));
                materialCategoriesData.ImageUrl = reader.GetString(reader.GetOrdinal("ImageUrl"));
                materialCategories.Add(materialCategoriesData);
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();

        return materialCategories;
    }

    public void insertMaterialLibraryData(List<MaterialLibraryData> materialLibraryData,int categoryID,bool isClear)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // The optional delete and every update or insert share one transaction, committed after
        // the loop.
        dbCmd.Transaction = dbConn.BeginTransaction();
        dbCmd.CommandTimeout = 120;
        dbCmd.CommandType = CommandType.Text;


        if (isClear)
        {
            // With isClear, all rows of the categoryID argument are removed first, so any item not
            // in the list disappears from that category. The rows written below take CategoryID
            // from each item, not from this argument.
            string strSql = @"delete from MaterialLibrary where CategoryID = '" + categoryID + "'";
            dbCmd.CommandText = strSql;
            reader = dbCmd.ExecuteReader();
            reader.Close();
        }
        foreach (MaterialLibraryData materialLibraryDataObj in materialLibraryData)
        {
            bool idExists = false;
            // Checks whether a row with this ID exists, to decide between update and insert.
            string existSql = "select id from MaterialLibrary where id ='" + materialLibraryDataObj.ID + "'";
            dbCmd.CommandText = existSql;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                idExists = true;
            }
            reader.Close();

            String strSql = null;
            // Existing rows are updated and new ones inserted. The update binds ID last as @p6,
            // while the insert binds it first as @p0, so each argument list must follow its own
            // SQL.
            if (idExists)
            {
                strSql = "update MaterialLibrary set CategoryID=@p0,DiffuseUrl=@p1,DisplayImageUrl=@p2,RGBColor=@p3,DiffuseWidth=@p4,DiffuseHeight=@p5 where ID = @p6";
                fnSetSqlParameters(materialLibraryDataObj.CategoryID, materialLibraryDataObj.DiffuseUrl, materialLibraryDataObj.DisplayImageUrl, materialLibraryDataObj.RGBColor, materialLibraryDataObj.DiffuseWidth, materialLibraryDataObj.DiffuseHeight, materialLibraryDataObj.ID);
            }
            else
            {
                strSql = "insert into MaterialLibrary(ID,CategoryID,DiffuseUrl,DisplayImageUrl,RGBColor,DiffuseWidth,DiffuseHeight) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6)";
                fnSetSqlParameters(materialLibraryDataObj.ID, materialLibraryDataObj.CategoryID, materialLibraryDataObj.DiffuseUrl, materialLibraryDataObj.DisplayImageUrl, materialLibraryDataObj.RGBColor, materialLibraryDataObj.DiffuseWidth, materialLibraryDataObj.DiffuseHeight);
            }



            dbCmd.CommandText = strSql;
            reader = dbCmd.ExecuteReader();
            reader.Close();
            // Parameters are cleared after each item so that the existence query of the next item
            // runs on an empty parameter list.
            dbCmd.Parameters.Clear();
        }
        dbCmd.Transaction.Commit();
    }

    public List<MaterialLibraryData> getMaterialLibraryData(int categoryID, int pageNum, int pageSize)
    {
        List<MaterialLibraryData> materialLibrary = new List<MaterialLibraryData>();

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        string strSql = string.Empty;

        // pageNum counts from 1: pageNum 3 with pageSize 20 gives LIMIT 20 OFFSET 40, which
        // selects rows 41 to 60 of the category.
        strSql = @"select * from MaterialLibrary where CategoryID = '" + categoryID + "' limit " + pageSize + " offset " + (pageNum - 1) * pageSize;
        dbCmd.CommandText = strSql;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            MaterialLibraryData materialLibraryData = new MaterialLibraryData();
            // Every column is read without a NULL check, so a NULL in any of them throws.
            materialLibraryData.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            materialLibraryData.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
            materialLibraryData.DiffuseUrl = reader.GetString(reader.GetOrdinal("DiffuseUrl"));
            materialLibraryData.DisplayImageUrl = reader.GetString(reader.GetOrdinal("DisplayImageUrl"));
            materialLibraryData.RGBColor = reader.GetString(reader.GetOrdinal("RGBColor"));
            materialLibraryData.DiffuseWidth = reader.GetInt32(reader.GetOrdinal("DiffuseWidth"));
            materialLibraryData.DiffuseHeight = reader.GetInt32(reader.GetOrdinal("DiffuseHeight"));
            materialLibrary.Add(materialLibraryData);
        }
        reader.Close();

        return materialLibrary;
    }

    public void getCustomerIDAndCompanyIDFromDB(out int customerID, out int companyID)
    {
        // Both outputs are 0 when no user row is flagged as the current login.
        customerID = 0;
        companyID = 0;

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
      


            string strSql = @"select ID,CompanyID from D3User where isCurrentLogin = 1";
        // On iPad the same query runs against D3NewUser instead of D3User.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            strSql = @"select ID,CompanyID from D3NewUser where isCurrentLogin = 1";
        }
        dbCmd.CommandText = strSql;
        reader = dbCmd.ExecuteReader();
        // If several rows are flagged as the current login, the last one read wins.
        while (reader.Read())
        {
            customerID = reader.GetInt32(reader.GetOrdinal("ID"));
            companyID = reader.GetInt32(reader.GetOrdinal("CompanyID"));
        }
        reader.Close();
    }
}

/// <summary>
/// 产品类
/// </summary>
public class Products
{
    /// <summary>
    /// Starts as an empty list, so models can be added without a null check.
    /// </summary>
    public List<ProductModels> ModelList = new List<ProductModels>();

    /// <summary>
    /// 制作动作数据自动选择的ID
    /// </summary>

    public int DefaultPriceID { set; get; }
    /// <summary>
    /// 产品销售默认价格
    /// </summary>

    public double DefaultFinallyPrice { set; get; }



    /// <summary>
    /// 产品ID
    /// </summary>

    public string ID { set; get; }


    /// <summary>
    /// 电商公司ID
    /// </summary>

    public int ProductCompanyID { set; get; }

    /// <summary>
    /// 产品分类ID
    /// </summary>

    public int CategoryID { set; get; }


    /// <summary>
    /// 产品分类名称
    /// </summary>

    public string categoryName { set; get; }

    /// <summary>
    /// 价格方案的产品名称
    /// </summary>

    public string Name { set; get; }
    /// <summary>
    /// 多种排序模式的排序选项组，当用于 墙纸 、 地板 、窗帘 使用，该属性忽略不用
    /// </summary>

    public ProduceSortList proSort { set; get; }

    /// <summary>
    /// 产品单位
    /// </summary>

    public string Unit { set; get; }



    /// <summary>
    /// 如果True使用花纹直接进行3d设计的一切流程，如果False则启用花纹做模型的替换。
    /// </summary>

    public bool IsMaterial { get; set; }




    /// <summary>
    /// 3d渲染设计页面的，其是以花纹或者大图的渲染下载地址
    /// </summary>
    public string FloorTexturedownloadURL { set; get; }



    /// <summary>
    /// 3d渲染设计页面的，其是以花纹或者大图的渲染的文件大小
    /// </summary>
    public int FloorTextureResourceSize { set; get; }
    /// <summary>
    /// 装修效果图边角地址
    /// </summary>
    public string AroundCornerURL { set; get; }


    public int AroundCornerResourceSize { set; get; }
    /// <summary>
    /// 图片的下载Url地址
    /// </summary>
    public string ImageURL { get; set; }
    /// <summary>
    /// 小图的下载Url地址
    /// </summary>
    public string SmallImageURL { get; set; }

    /// <summary>
    /// 用来加载显示列表的缩略图地址或者方法一解析前原图Url地址
    /// </summary>
    public string ButtonImageUrl { get; set; }

    /// <summary>
    /// 默认价格
    /// </summary>
    public double DefaultCrossedPrice { set; get; }



    /// <summary>
    /// 1代表需要拉取需求模块组，0则不需要
    /// </summary>
    public int CanUseIn3D { set; get; }

    /// <summary>
    /// 是否可销售
    /// </summary>
    public bool CanSell { set; get; }

    /// <summary>
    /// 单位面积
    /// </summary>
    public double AreaSizeSquareMeters { set; get; }

    /// <summary>
    ///是否是微信小商店产品
    /// </summary>
    public bool isMiniVersion { get; set; }
}


/// <summary>
/// Holds the download address, file size and dimensions of one model of a product, together with
/// lists of its textures and replaced materials.
/// </summary>
public class ProductModels
{

    /// <summary>
    /// ID
    /// </summary>

    public string ID { set; get; }
    /// <summary>
    /// 产品ID
    /// </summary>

    public string ProductID { set; get; }
    /// <summary>
    /// 模型组的下载地址
    /// </summary>
    public string U3DFileUrl { set; get; }
    /// <summary>
    /// 模型组下载文件大小
    /// </summary>
    public int U3DFileResourceSize { set; get; }
    /// <summary>
    /// 平面图地址
    /// </summary>
    public string PlanformUrl { set; get; }
    /// <summary>
    /// 模型组长度（单位:米m）
    /// </summary>
    public double Length { set; get; }


    /// <summary>
    /// 模型组重量（单位:千克kg）
    /// </summary>
    public double Weight { set; get; }

    /// <summary>
    /// 模型组高度（单位:米m）
    /// </summary>
    public double Height { set; get; }


    /// <summary>
    /// 产品长度（单位:米m）
    /// </summary>
    public double ProductLength { set; get; }


    /// <summary>
    /// 产品重量（单位:千克kg）
    /// </summary>
    public double ProductWeight { set; get; }

    /// <summary>
    /// 产品高度（单位:米m）
    /// </summary>
    public double ProductHeight { set; get; }

    /// <summary>
    /// Starts as an empty list; filled with the texture options of this model.
    /// </summary>
    public List<ProductModelTextures> ModelMakeUPList = new List<ProductModelTextures>();

    /// <summary>
    /// 模型替换材质数据。
    /// </summary>
    public List<ProductMaterial> ModelMaterialList = new List<ProductMaterial>();

}

/// <summary>
/// 产品子项物件-被替换的原始3Dmax材质数据。
/// </summary>
public class ProductMaterial
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { set; get; }
    /// <summary>
    /// 产品ID
    /// </summary>
    public int ProductID { set; get; }
    /// <summary>
    /// 模型组合ID
    /// </summary>
    public int ModelID { set; get; }
    /// <summary>
    /// 组子项物件名字,比如“沙发坐垫_FP_實色Sanitär_A001”
    /// </summary>
    public string Name { set; get; }
    /// <summary>
    /// 3D制作选项编程ID（花纹材质ID
    /// </summary>
    public int? ModelTextureID { set; get; }
    /// <summary>
    /// 该索引的原始3DMax材质的颜色编码,type为sRGB。
    /// </summary>
    public string RGBAColor { get; set; }
}

/// <summary>
/// Holds one texture option row. fnGetProductModelTexturesList fills ID, ModelID and the URL and
/// size members, and leaves ProductID, Width, Height, the corner members and materialID at their
/// defaults.
/// </summary>
public class ProductModelTextures
{

    /// <summary>
    /// ID
    /// </summary>

    public string ID { set; get; }
    /// <summary>
    /// 产品ID
    /// </summary>

    public string ProductID { set; get; }


    /// <summary>
    /// 模型组ID
    /// </summary>

    public string ModelID { set; get; }

    /// <summary>
    /// 材料的宽度
    /// </summary>
    public double Width { set; get; }

    /// <summary>
    /// 材料的高度
    /// </summary>
    public double Height { set; get; }

    /// <summary>
    /// 3D制作选项模型下载地址
    /// </summary>
    public string ImageU3DUrl { set; get; }
    /// <summary>
    /// Filled from SmallImageU3DUrl, and empty when that column is NULL or not declared as text.
    /// </summary>
    public string smallImageU3DUrl { set; get; }
    /// <summary>
    /// Filled from the ImageU3DFileResourceSize column, and 0 when NULL.
    /// </summary>
    public int ImageU3DFileResourceSize { set; get; }
    /// <summary>
    /// Filled from the SmallImageU3DFileRescourceSize column, and 0 when NULL.
    /// </summary>
    public int smallImageU3DUrlResourceSize { set; get; }

    /// <summary>
    /// 3D制作选项边角模型下载地址
    /// </summary>
    public string AroundCornerU3DUrl { set; get; }

    public int AroundCornerU3DFileResourceSize { set; get; }
    /// <summary>
    /// 替换的模型，模型组合
    /// </summary>
    public string NormalU3DUrl { set; get; }
    /// <summary>
    /// 替换的模型大小，模型组合
    /// </summary>
    public int NormalU3DFileSizeByte { set; get; }
    /// <summary>
    /// 3D制作选项材质下载地址 ,可能为null(专用于购物模拟器设计3d花纹材质)
    /// </summary>
    public string ImageTextureUrl { set; get; }

    /// <summary>
    /// 花纹文件大小
    /// </summary>
    public int ImageTextureFileSizeByte { set; get; }
    /// <summary>
    /// 3D制作选项材质小图地址 ,可能为null(专用于购物模拟器设计3d花纹材质）
    /// </summary>
    public string SmallImageTextureUrl { set; get; }

    /// <summary>
    /// 花纹文件大小
    /// </summary>
    public int SmallImageTextureFileSizeByte { set; get; }
    /// <summary>
    /// 3D制作选项材质下载地址-如果选用贴图材料替换点缀物，替换物件的名字，需要根据材料的名字进行替换
    /// </summary>
    public string WrapperUrl { set; get; }

    /// <summary>
    /// 贴图文件大小
    /// </summary>
    public int WrapperFileSizeByte { set; get; }
    /// <summary>
    /// 3D制作选项材质小图地址
    /// </summary>
    public string SmallWrapperUrl { set; get; }

    /// <summary>
    /// 贴图文件大小
    /// </summary>
    public int SmallWrapperFileSizeByte { set; get; }
    /// <summary>
    /// 材质库id
    /// </summary>
    public int materialID { get; set; }

    /// <summary>
    /// fnGetProductModelTexturesList adds to this list every sub-group whose ModelID equals this
    /// texture's ModelID.
    /// </summary>
    public List<ProductModelSubGroups> TextureList = new List<ProductModelSubGroups>();


}
public class TextureChangeColorData
{
    /// <summary>
    /// guid
    /// </summary>
    public string guid { set; get; }

    /// <summary>
    /// 方案GUID
    /// </summary>
    public string SolutionGUID { set; get; }

    /// <summary>
    /// 房间GUID
    /// </summary>
    public string RoomGUID { set; get; }

    /// <summary>
    /// 编程基本属性ID
    /// </summary>
    public int TextureID { set; get; }


    /// <summary>
    /// 编程ID替换图
    /// </summary>
    public string TextureChangedUrl { set; get; }

    /// <summary>
    /// 产品或是房屋类型
    /// </summary>
    public string TargetGUID { set; get; }
}


/// <summary>
/// 产品模型的子材质
/// </summary>
public class ProductModelSubGroups
{
    /// <summary>
    /// ID
    /// </summary>

    public string ID { set; get; }
    /// <summary>
    /// 产品ID
    /// </summary>

    public string ProductID { set; get; }


    /// <summary>
    /// 模型组ID
    /// </summary>

    public string ModelID { set; get; }
    /// <summary>
    /// 子组件的名称
    /// </summary>

    public string Code { set; get; }


    /// <summary>
    /// 子材质数据的zip地址
    /// </summary>
    public string ShaderUrl { set; get; }
    /// <summary>
    /// Filled from the ShaderFileResourceSize column, and 0 when NULL.
    /// </summary>
    public int ShaderFileResourceSize { set; get; }

}

public class UserCustomImage
{
    public string ID { set; get; }

    public string GUID { set; get; }

    public string DownloadUrl { set; get; }

    public int State { set; get; }

    public double DefaultWidth { set; get; }
    public double DefaultHeight { set; get; }
}
public class CanYiPostionAndAngel
{
    public double myAngel { set; get; }
    public Vector3 myPostion { get; set; }
}
public class ExportUnityDataDto
{
    public String InputJsonFileFullName { set; get; }
    public String OutputSolutionImageFileFullName { set; get; }
    public String OutputSolutinJsonFileFullName { set; get; }
}

public class ProductJingXiaoShang
{
    public int ProductID { set; get; }
    public int ID { set; get; }
    public string Contacts { set; get; }
    public string address { get; set; }
    public string cityid { get; set; }
    public string BusinessHours { get; set; }
    public string ContactNumber { get; set; }
    public string DealerName { get; set; }

}

public class ScanningPointDto
{
    public string gUID { set; get; }
    public double x { set; get; }
    public double y { set; get; }
    public int deleteStatus { get; set; }
}

public class ScanningWallDto
{
    public string BeginPointGUID { set; get; }
    public string EndPointGUID { set; get; }
}

public class ScanningDto
{
    /// <summary>
    /// Both lists are plain fields with no initializer, so they are null until assigned.
    /// </summary>
    public List<ScanningPointDto> PointList;
    public List<ScanningWallDto> WallList;
}

public class ScanImageResult
{
    /// <summary>
    /// 是否成功
    /// </summary>
    public bool IsSuccess { set; get; }

    /// <summary>
    /// 错误信息
    /// </summary>
    public string ErrorMessage { set; get; }

    public string ErrorTrace { set; get; }
}
