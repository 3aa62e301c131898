using UnityEngine;
using Mono.Data.Sqlite;
using System.Data;

using System.Collections.Generic;
using Newtonsoft.Json; 
using Newtonsoft.Json.Linq;

public partial class CDataBaseLocal
{
    /// <summary>
    /// Replaces every parameter on dbCmd with this single one. A null value is bound as an empty
    /// string rather than DBNull.
    /// </summary>
    private void fnSetParameter(string name, object value)
    {
        dbCmd.Parameters.Clear();
        IDbDataParameter param = dbCmd.CreateParameter();
        param.ParameterName = name;
        param.Value = value ?? string.Empty;
        dbCmd.Parameters.Add(param);
    }

    private string fnSetInParameters(string IDs)
    {
        dbCmd.Parameters.Clear();
        List<string> names = new List<string>();
        if (!string.IsNullOrEmpty(IDs))
        {
            foreach (string part in IDs.Split(','))
            {
                // Surrounding quotes are stripped, so callers may pass either quoted or bare IDs.
                // Blank entries such as the one in "1,,2" are skipped, and the placeholder
                // numbering stays contiguous.
                string item = part.Trim().Trim('\'', '"').Trim();
                if (item.Length == 0)
                    continue;
                IDbDataParameter param = dbCmd.CreateParameter();
                param.ParameterName = "@ID" + names.Count;
                long number;
                // Numeric items are bound as long so they compare as integers against integer ID
                // columns. Anything that does not parse is bound as text.
                if (long.TryParse(item, out number))
                    param.Value = number;
                else
                    param.Value = item;
                dbCmd.Parameters.Add(param);
                names.Add(param.ParameterName);
            }
        }
        return string.Join(",", names.ToArray());
    }

    public ProductModels fnGetModelLocal(string strModelID)
    {
        string strSQL = "select * from ProductModels where ID = @ID";
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();
        dbCmd.CommandText = strSQL;
        fnSetParameter("@ID", strModelID);
        reader = dbCmd.ExecuteReader();

        ProductModels data = new ProductModels();
        bool readerFlag = false;
        while (reader.Read())
        {
            readerFlag = true;

            data.ID = strModelID;

            // The type-name check guards GetString, so a URL stored as a non-text value comes back
            // as an empty string.
            if (reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text")
                data.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
            else
                data.U3DFileUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("PlanformUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("PlanformUrl")).ToLower() == "text")
                data.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));
            else
                data.PlanformUrl = string.Empty;

            // The integer sizes are seeded from the same Length, Width and Height columns. They
            // are then replaced below only when the Product* columns hold a value.
            data.Length = reader.GetFloat(reader.GetOrdinal("Length"));
            data.Weight = reader.GetFloat(reader.GetOrdinal("Width"));
            data.Height = reader.GetFloat(reader.GetOrdinal("Height"));
            data.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
            data.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
            data.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));

            // A null ProductLength, ProductWidth or ProductHeight leaves the value taken from the
            // model dimension above.
            if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
                data.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
            if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
                data.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
            if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
                data.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));

            if (reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")) == false)
                data.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));
            else
                data.U3DFileResourceSize = 0;
        }
        reader.Close();

        // Runs only when the model row exists, so a missing model never gets texture or material
        // lists.
        if (readerFlag)
        {
            // @ID is still bound from fnSetParameter above. This clause matches a single value.
            string sqlomd = "select * from ProductModelTextures where ProductModelTextures.ModelID in (@ID)";
            dbCmd.CommandText = sqlomd;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                ProductModelTextures omd = new ProductModelTextures();
                omd.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();

                //贴图资源Url------
                if (reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() == "text")
                    omd.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
                else
                    omd.ImageU3DUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
                    omd.ImageU3DFileResourceSize = 0;
                else
                    omd.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));

                //小贴图的Url-----------
                if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
                    omd.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
                else
                    omd.smallImageU3DUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
                    omd.smallImageU3DUrlResourceSize = 0;
                else
                    omd.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));

                //平滑资源Url-----------
                if (reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
                    omd.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
                else
                    omd.NormalU3DUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
                    omd.NormalU3DFileSizeByte = 0;
                else
                    omd.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
                #region 贴图硬盘文件CacheKey--------------------
                if (reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
                    omd.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
                else
                    omd.ImageTextureUrl = string.Empty;
                if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
                    omd.ImageTextureFileSizeByte = 0;
                else
                    omd.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
                if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
                    omd.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
                else
                    omd.SmallImageTextureUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
                    omd.SmallImageTextureFileSizeByte = 0;
                else
                    omd.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
                #endregion
                #region 外壳文件CacheKey
                if (reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
                    omd.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
                else
                    omd.WrapperUrl = string.Empty;
                if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
                    omd.WrapperFileSizeByte = 0;
                else
                    omd.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));

                if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
                    omd.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
                else
                    omd.SmallWrapperUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
                    omd.SmallWrapperFileSizeByte = 0;
                else
                    omd.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
                #endregion

                if (reader.IsDBNull(reader.GetOrdinal("Width")))
                    omd.Width = 0;
                else
                    omd.Width = reader.GetInt32(reader.GetOrdinal("Width"));

                if (reader.IsDBNull(reader.GetOrdinal("Height")))
                    omd.Height = 0;
                else
                    omd.Height = reader.GetInt32(reader.GetOrdinal("Height"));

                omd.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();

                // The list is created lazily, so it stays null when a model has no textures.
                if (data.ModelMakeUPList == null)
                    data.ModelMakeUPList = new System.Collections.Generic.List<ProductModelTextures>();
                data.ModelMakeUPList.Add(omd);
            }
            reader.Close();

            //获取材质信息
            string sqlmd = "select * from ProductModelMaterials where ModelID in (@ID)";
            dbCmd.CommandText = sqlmd;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                ProductMaterial md = new ProductMaterial();

                md.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                md.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
                md.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));

                md.Name = reader.GetString(reader.GetOrdinal("Name"));

                // A null or non-integer ModelTextureID becomes 0 instead of aborting the whole
                // load.
                try
                {
                    md.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
                }
                catch
                { md.ModelTextureID = 0; }

                md.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));

                // The list is created lazily, so it stays null when a model has no materials.
                if (data.ModelMaterialList == null)
                    data.ModelMaterialList = new System.Collections.Generic.List<ProductMaterial>();
                data.ModelMaterialList.Add(md);
            }
            reader.Close();
        }
        // Cleared only now because all three queries shared the @ID binding.
        dbCmd.Parameters.Clear();

        return data;
    }

    /// <summary>
    /// Loads one texture set by ID, then the shader groups of the model it belongs to. When no row
    /// matches, an empty object is returned and the shader query is skipped.
    /// </summary>
    public ProductModelTextures fnGetProductModelTextures(string strMakeUPID)
    {
        string sqlmu = "select * from ProductModelTextures where ID = @ID";
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();
        dbCmd.CommandText = sqlmu;
        fnSetParameter("@ID", strMakeUPID);
        reader = dbCmd.ExecuteReader();

        bool readerFlag = false;
        int nModelID = 0;
        ProductModelTextures omu = new ProductModelTextures();
        if (reader.Read())
        {
            readerFlag = true;
            // The model ID is kept so the shader-group query below can run after this reader is
            // closed.
            nModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
            omu.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();

            //贴图资源Url------
            omu.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));

            if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
                omu.ImageU3DFileResourceSize = 0;
            else
                omu.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));

            //小贴图的Url-----------
            if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
                omu.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
            else
                omu.smallImageU3DUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
                omu.smallImageU3DUrlResourceSize = 0;
            else
                omu.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));

            //平滑资源Url-----------
            if (reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
                omu.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
            else
                omu.NormalU3DUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
                omu.NormalU3DFileSizeByte = 0;
            else
                omu.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));

            #region 贴图硬盘文件CacheKey--------------------
            if (reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
                omu.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
            else
                omu.ImageTextureUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
                omu.ImageTextureFileSizeByte = 0;
            else
                omu.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
                omu.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
            else
                omu.SmallImageTextureUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
                omu.SmallImageTextureFileSizeByte = 0;
            else
                omu.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
            #endregion
            #region 外壳文件CacheKey
            if (reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
                omu.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
            else
                omu.WrapperUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
                omu.WrapperFileSizeByte = 0;
            else
                omu.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));

            if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
                omu.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
            else
                omu.SmallWrapperUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
                omu.SmallWrapperFileSizeByte = 0;
            else
                omu.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
            #endregion
        }
        reader.Close();
        // Cleared before the shader-group query, which carries no placeholder and takes the model
        // ID inline.
        dbCmd.Parameters.Clear();

        if (readerFlag)
        {
            //加载材质Shader
            string sqlomd = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID = '" + nModelID + "'";
            dbCmd.CommandText = sqlomd;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                ProductModelSubGroups smd = new ProductModelSubGroups();
                // Code is read only when stored as text. Any other type, NULL included, becomes an
                // empty string.
                if (!reader.IsDBNull(reader.GetOrdinal("Code")) && reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text")
                    smd.Code = reader.GetString(reader.GetOrdinal("Code"));
                else
                    smd.Code = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() == "text")
                    smd.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
                else
                    smd.ShaderUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
                    smd.ShaderFileResourceSize = 0;
                else
                    smd.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));

                // TextureList is used without a null check, so ProductModelTextures must provide
                // it already created.
                omu.TextureList.Add(smd);
            }
            reader.Close();
        }

        return omu;
    }

    /// <summary>
    /// 返回查询到的产品信息
    /// 包括ID,和基本的价格信息：DefaultPriceID DefaultFinallyPrice DefaultCrossedPrice
    /// </summary>
    /// <param name="IDs"></param>
    /// <returns></returns>
    public Dictionary<int, Products> GetProductInfoByProductIDs(string IDs)
    {
        Dictionary<int, Products> dicProduct = new Dictionary<int, Products>();
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();
        string sql = "select * from Products where Products.ID in (" + fnSetInParameters(IDs) + ")";
        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            Products sk = new Products();
            sk.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
            sk.ProductCompanyID = reader.GetInt32(reader.GetOrdinal("ProductCompanyID"));
            sk.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
            sk.Name = reader.GetString(reader.GetOrdinal("Name"));
            sk.ImageURL = reader.GetString(reader.GetOrdinal("ImageURL"));
            sk.SmallImageURL = reader.GetString(reader.GetOrdinal("SmallImageURL"));

            if (!reader.IsDBNull(reader.GetOrdinal("ButtonImageUrl")))
                sk.ButtonImageUrl = reader.GetString(reader.GetOrdinal("ButtonImageUrl"));

            if (reader.IsDBNull(reader.GetOrdinal("DefaultPriceID")))
            {
                sk.DefaultPriceID = 0;
                sk.DefaultFinallyPrice = 0;
            }
            else
            {
                sk.DefaultPriceID = reader.GetInt32(reader.GetOrdinal("DefaultPriceID"));
                sk.DefaultFinallyPrice = reader.GetDouble(reader.GetOrdinal("DefaultFinallyPrice"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("IsMaterial")))
                sk.IsMaterial = false;
            else
                sk.IsMaterial = reader.GetBoolean(reader.GetOrdinal("IsMaterial"));

            if (reader.IsDBNull(reader.GetOrdinal("CanSell")))
                sk.CanSell = false;
            else
            {
                // CanSell may be stored either as a boolean or as text. A text value counts as
                // true only when it is exactly "True", and any other unreadable value becomes
                // false.
                try
                {
                    sk.CanSell = reader.GetBoolean(reader.GetOrdinal("CanSell"));
                }
                catch (System.Exception ex)
                {
                    try
                    {
                        string strCanSell = reader.GetString(reader.GetOrdinal("CanSell"));
                        sk.CanSell = strCanSell == "True" ? true : false;
                    }
                    catch (System.Exception ex1)
                    {
                        sk.CanSell = false;
                    }
                }
            }

            if (reader.IsDBNull(reader.GetOrdinal("DefaultCrossedPrice")))
                sk.DefaultCrossedPrice = 0;
            else
                sk.DefaultCrossedPrice = reader.GetDouble(reader.GetOrdinal("DefaultCrossedPrice"));

            // The product is stored before the fields below are filled in. Those later assignments
            // still reach the stored entry, because the same object is updated.
            if (!dicProduct.ContainsKey(reader.GetInt32(reader.GetOrdinal("ID"))))
                dicProduct.Add(reader.GetInt32(reader.GetOrdinal("ID")), sk);

            sk.AreaSizeSquareMeters = 0;
            if (reader.IsDBNull(reader.GetOrdinal("AreaSizeSquareMeters")))
                sk.AreaSizeSquareMeters = 0;
            else
                sk.AreaSizeSquareMeters = 0;

            // IsMiniVersion may be stored as a boolean or as an integer, where any nonzero value
            // means true. A value that is neither becomes false, and a null leaves the default.
            if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion")))
            {
                try
                {
                    sk.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
                }
                catch
                {
                    try
                    {
                        int data = reader.GetInt32(reader.GetOrdinal("IsMiniVersion"));
                        if (data == 0)
                        {
                            sk.isMiniVersion = false;
                        }
                        else
                        {
                            sk.isMiniVersion = true;
                        }
                    }
                    catch
                    {
                        sk.isMiniVersion = false;
                    }
                }
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return dicProduct;
    }
    /// <summary>
    /// 根据产品ID获取是否销售可见
    /// </summary>
    /// <param name="IDs"></param>
    /// <returns></returns>
    public Dictionary<int, int> GetIfShowPriceByProductIDs(string IDs)
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();
        string sql = "select ID,CanSell from Products where ID in (" + fnSetInParameters(IDs) + ")";
        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            if (reader.IsDBNull(reader.GetOrdinal("CanSell")))
            {
                dic.Add(reader.GetInt32(reader.GetOrdinal("ID")), 0);
            }
            else
            {
                int nCanSell;
                try
                {
                    nCanSell = reader.GetInt32(reader.GetOrdinal("CanSell"));
                }
                catch
                {
                    try
                    {
                        string strCanSell = reader.GetString(reader.GetOrdinal("CanSell"));
                        nCanSell = strCanSell == "True" ? 1 : 0;
                    }
                    catch
                    {
                        nCanSell = 0;
                    }
                }
                dic.Add(reader.GetInt32(reader.GetOrdinal("ID")), nCanSell);
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return dic;
    }
    /// <summary>
    /// 根据ProductPriceID获取产品的显示选项
    /// </summary>
    /// <param name="IDs"></param>
    /// <returns></returns>
    public Dictionary<int, List<string>> GetProductPriceOptionByPriceIDs(string IDs)
    {
        Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>();
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();
        string sql = "select PriceID,PriceOptoinDetailTitle from ProductPriceDetails where PriceID in (" + fnSetInParameters(IDs) + ")";
        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            string Value = string.Empty;
            if (!reader.IsDBNull(reader.GetOrdinal("PriceOptoinDetailTitle")))
            {
                Value = reader.GetString(reader.GetOrdinal("PriceOptoinDetailTitle"));
            }
            int NowID = reader.GetInt32(reader.GetOrdinal("PriceID"));
            if (dic.ContainsKey(NowID))
            {
                dic[NowID].Add(Value);
            }
            else
            {
                List<string> ls = new List<string>();
                ls.Add(Value);
                dic.Add(NowID, ls);
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return dic;
    }
}
