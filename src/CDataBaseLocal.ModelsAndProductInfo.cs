/*
 * Reads product models, model textures, shader subgroups, products and price options from a local
 * SQLite database and turns each row into an in-memory object. Every lookup follows the same
 * cycle: create the shared command from the connection if it is missing, set CommandText, bind
 * parameters through the two helpers, read the rows, close the reader and clear the parameters.
 * The command and the reader are class fields, so calls must run one after another, and each
 * method closes its reader before it issues the next query on that command. Most nullable or
 * loosely typed columns are mapped to empty strings, zero or false.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Data;

using System.Collections.Generic;
using Newtonsoft.Json; 
using Newtonsoft.Json.Linq;

public partial class CDataBaseLocal
{
    /// <summary>
    /// Replaces every parameter on the shared command with the single one given, so a parameter
    /// left over from an earlier query cannot carry into this one. A null value is bound as an
    /// empty string rather than left null.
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
                // Surrounding spaces and any single or double quotes are stripped, so 3 and '3'
                // bind the same value. An item left empty, as from a doubled comma, is skipped.
                string item = part.Trim().Trim('\'', '"').Trim();
                if (item.Length == 0)
                    continue;
                IDbDataParameter param = dbCmd.CreateParameter();
                // The suffix comes from the count of names already added, not from the item's
                // position, so skipped items leave no gaps in the numbering.
                param.ParameterName = "@ID" + names.Count;
                long number;
                // Items that parse as a number are bound as long. Anything else is bound as its
                // trimmed text.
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

    /// <summary>
    /// Loads one product model by ID, together with its textures and materials. If no ProductModels
    /// row matches, the texture and material queries are skipped and a freshly constructed
    /// ProductModels is returned rather than null.
    /// </summary>
    public ProductModels fnGetModelLocal(string strModelID)
    {
        string strSQL = "select * from ProductModels where ID = @ID";
        // The shared command is created from the connection on first use and then reused by the
        // later queries.
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();
        dbCmd.CommandText = strSQL;
        // This @ID binding stays on the command through the texture and material queries below,
        // which reuse the same parameter. It is cleared only once all three reads are done.
        fnSetParameter("@ID", strModelID);
        reader = dbCmd.ExecuteReader();

        ProductModels model = new ProductModels();
        bool modelFound = false;
        // Rows are read in a loop, so if several rows shared the ID, the values of the last one
        // would remain.
        while (reader.Read())
        {
            modelFound = true;

            // The ID is copied from the argument, not read from the row.
            model.ID = strModelID;

            // URL columns are taken only when they are non-null and their declared type is text.
            // Any other stored type, or NULL, gives an empty string.
            if (reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text")
                model.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
            else
                model.U3DFileUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("PlanformUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("PlanformUrl")).ToLower() == "text")
                model.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));
            else
                model.PlanformUrl = string.Empty;

            // The base Length, Width and Height columns are read twice, once as float for the
            // plain size fields and once as Int32 as defaults for the Product size fields.
            model.Length = reader.GetFloat(reader.GetOrdinal("Length"));
            // Weight and ProductWeight are filled from the Width and ProductWidth columns.
            model.Weight = reader.GetFloat(reader.GetOrdinal("Width"));
            model.Height = reader.GetFloat(reader.GetOrdinal("Height"));
            model.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
            model.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
            model.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));

            // A non-null ProductLength, ProductWidth or ProductHeight overrides the default taken
            // from the base dimensions. For example, Length 120 with ProductLength NULL leaves
            // ProductLength at 120.
            if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
                model.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
            if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
                model.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
            if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
                model.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));

            // A NULL resource size is stored as 0.
            if (reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")) == false)
                model.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));
            else
                model.U3DFileResourceSize = 0;
        }
        // The reader must be closed before the same command runs another query below.
        reader.Close();

        // Only an existing model gets textures and materials. The query text changes, but the @ID
        // parameter from the first query is still bound.
        if (modelFound)
        {
            // The in (@ID) clause holds one parameter, so it matches the same rows as ModelID =
            // @ID.
            string textureSql = "select * from ProductModelTextures where ProductModelTextures.ModelID in (@ID)";
            dbCmd.CommandText = textureSql;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                ProductModelTextures texture = new ProductModelTextures();
                // The integer ID is stored as a string on the texture object.
                texture.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();

                //贴图资源Url------
                if (reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() == "text")
                    texture.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
                else
                    texture.ImageU3DUrl = string.Empty;

                // Each size column follows the same rule: NULL becomes 0, otherwise the stored
                // integer is used.
                if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
                    texture.ImageU3DFileResourceSize = 0;
                else
                    texture.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));

                //小贴图的Url-----------
                if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
                    texture.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
                else
                    texture.smallImageU3DUrl = string.Empty;

                // Column names such as SmallImageU3DFileRescourceSize and ImageTexureUrl must
                // match the table exactly, because GetOrdinal throws for a name it cannot find.
                if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
                    texture.smallImageU3DUrlResourceSize = 0;
                else
                    texture.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));

                //平滑资源Url-----------
                if (reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
                    texture.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
                else
                    texture.NormalU3DUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
                    texture.NormalU3DFileSizeByte = 0;
                else
                    texture.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
                #region 贴图硬盘文件CacheKey--------------------
                if (reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
                    texture.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
                else
                    texture.ImageTextureUrl = string.Empty;
                if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
                    texture.ImageTextureFileSizeByte = 0;
                else
                    texture.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
                if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
                    texture.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
                else
                    texture.SmallImageTextureUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
                    texture.SmallImageTextureFileSizeByte = 0;
                else
                    texture.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
                #endregion
                #region 外壳文件CacheKey
                if (reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
                    texture.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
                else
                    texture.WrapperUrl = string.Empty;
                if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
                    texture.WrapperFileSizeByte = 0;
                else
                    texture.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));

                if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
                    texture.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
                else
                    texture.SmallWrapperUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
                    texture.SmallWrapperFileSizeByte = 0;
                else
                    texture.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
                #endregion

                // Width and Height here are the texture row's own columns, not the model's, and
                // NULL becomes 0.
                if (reader.IsDBNull(reader.GetOrdinal("Width")))
                    texture.Width = 0;
                else
                    texture.Width = reader.GetInt32(reader.GetOrdinal("Width"));

                if (reader.IsDBNull(reader.GetOrdinal("Height")))
                    texture.Height = 0;
                else
                    texture.Height = reader.GetInt32(reader.GetOrdinal("Height"));

                texture.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();

                // The texture list is created when the first texture arrives, so a model with no
                // texture rows keeps the list it was constructed with.
                if (model.ModelMakeUPList == null)
                    model.ModelMakeUPList = new System.Collections.Generic.List<ProductModelTextures>();
                model.ModelMakeUPList.Add(texture);
            }
            reader.Close();

            //获取材质信息
            string materialSql = "select * from ProductModelMaterials where ModelID in (@ID)";
            // Materials are selected by ModelID using the same still-bound @ID.
            dbCmd.CommandText = materialSql;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                ProductMaterial material = new ProductMaterial();

                material.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                material.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
                material.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));

                material.Name = reader.GetString(reader.GetOrdinal("Name"));

                // Any failure while reading ModelTextureID, such as a NULL or a non-integer value,
                // gives 0.
                try
                {
                    material.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
                }
                catch
                { material.ModelTextureID = 0; }

                material.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));

                // This list is created on the first material, in the same way as the texture list.
                if (model.ModelMaterialList == null)
                    model.ModelMaterialList = new System.Collections.Generic.List<ProductMaterial>();
                model.ModelMaterialList.Add(material);
            }
            reader.Close();
        }
        // The parameters are cleared on both the found and the not-found path, so the next query
        // starts with an empty parameter list.
        dbCmd.Parameters.Clear();

        return model;
    }

    /// <summary>
    /// Loads one texture row by its own ID, plus the shader subgroups of the model that texture
    /// belongs to. When nothing matches, an empty ProductModelTextures is returned and no subgroup
    /// query runs.
    /// </summary>
    public ProductModelTextures fnGetProductModelTextures(string strMakeUPID)
    {
        string textureSql = "select * from ProductModelTextures where ID = @ID";
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();
        dbCmd.CommandText = textureSql;
        fnSetParameter("@ID", strMakeUPID);
        reader = dbCmd.ExecuteReader();

        bool textureFound = false;
        // The owning model ID is kept from the texture row because the subgroup query is keyed by
        // model, not by texture.
        int nModelID = 0;
        ProductModelTextures texture = new ProductModelTextures();
        // The code uses if rather than while, so only the first matching row is used even if more
        // rows share the ID.
        if (reader.Read())
        {
            textureFound = true;
            nModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
            texture.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();

            //贴图资源Url------
            texture.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));

            if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
                texture.ImageU3DFileResourceSize = 0;
            else
                texture.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));

            //小贴图的Url-----------
            if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
                texture.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
            else
                texture.smallImageU3DUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
                texture.smallImageU3DUrlResourceSize = 0;
            else
                texture.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));

            //平滑资源Url-----------
            if (reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
                texture.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
            else
                texture.NormalU3DUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
                texture.NormalU3DFileSizeByte = 0;
            else
                texture.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));

            #region 贴图硬盘文件CacheKey--------------------
            if (reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
                texture.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
            else
                texture.ImageTextureUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
                texture.ImageTextureFileSizeByte = 0;
            else
                texture.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
                texture.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
            else
                texture.SmallImageTextureUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
                texture.SmallImageTextureFileSizeByte = 0;
            else
                texture.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
            #endregion
            #region 外壳文件CacheKey
            if (reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
                texture.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
            else
                texture.WrapperUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
                texture.WrapperFileSizeByte = 0;
            else
                texture.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));

            if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
                texture.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
            else
                texture.SmallWrapperUrl = string.Empty;

            if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
                texture.SmallWrapperFileSizeByte = 0;
            else
                texture.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
            #endregion
        }
        reader.Close();
        // The parameters are cleared here, before the second query, because the subgroup query
        // takes no parameter.
        dbCmd.Parameters.Clear();

        if (textureFound)
        {
            //加载材质Shader
            string subGroupSql = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID = '" + nModelID + "'";
            // nModelID, an int taken from the texture row, is written into the SQL text as a
            // quoted literal, such as ModelID = '42'.
            dbCmd.CommandText = subGroupSql;
            reader = dbCmd.ExecuteReader();
            // Every subgroup of the model is appended to the texture's TextureList in the order
            // the rows are read.
            while (reader.Read())
            {
                ProductModelSubGroups subGroup = new ProductModelSubGroups();
                // Code is read only when stored as text. Any other type, NULL included, becomes an
                // empty string.
                if (!reader.IsDBNull(reader.GetOrdinal("Code")) && reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text")
                    subGroup.Code = reader.GetString(reader.GetOrdinal("Code"));
                else
                    subGroup.Code = string.Empty;

                // ShaderUrl follows the same text-only rule as Code above.
                if (reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) == false && reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() == "text")
                    subGroup.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
                else
                    subGroup.ShaderUrl = string.Empty;

                if (reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
                    subGroup.ShaderFileResourceSize = 0;
                else
                    subGroup.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));

                texture.TextureList.Add(subGroup);
            }
            reader.Close();
        }

        return texture;
    }

    /// <summary>
    /// 返回查询到的产品信息
    /// 包括ID,和基本的价格信息：DefaultPriceID DefaultFinallyPrice DefaultCrossedPrice
    /// </summary>
    /// <param name="IDs"></param>
    /// <returns></returns>
    public Dictionary<int, Products> GetProductInfoByProductIDs(string IDs)
    {
        // Results are keyed by each row's integer ID. IDs that match no product are simply absent
        // from the dictionary.
        Dictionary<int, Products> dicProduct = new Dictionary<int, Products>();
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();
        // fnSetInParameters must run before ExecuteReader, since it both returns the placeholder
        // names and binds their values. Empty input makes the clause in ().
        string sql = "select * from Products where Products.ID in (" + fnSetInParameters(IDs) + ")";
        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            Products product = new Products();
            product.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
            product.ProductCompanyID = reader.GetInt32(reader.GetOrdinal("ProductCompanyID"));
            product.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
            product.Name = reader.GetString(reader.GetOrdinal("Name"));
            product.ImageURL = reader.GetString(reader.GetOrdinal("ImageURL"));
            product.SmallImageURL = reader.GetString(reader.GetOrdinal("SmallImageURL"));

            // ButtonImageUrl is the only image field here with a NULL check. When it is NULL, the
            // field keeps whatever the Products object was constructed with.
            if (!reader.IsDBNull(reader.GetOrdinal("ButtonImageUrl")))
                product.ButtonImageUrl = reader.GetString(reader.GetOrdinal("ButtonImageUrl"));

            // A NULL DefaultPriceID sets both the price ID and the final price to 0. When the ID
            // is set, DefaultFinallyPrice is read with no NULL check of its own.
            if (reader.IsDBNull(reader.GetOrdinal("DefaultPriceID")))
            {
                product.DefaultPriceID = 0;
                product.DefaultFinallyPrice = 0;
            }
            else
            {
                product.DefaultPriceID = reader.GetInt32(reader.GetOrdinal("DefaultPriceID"));
                product.DefaultFinallyPrice = reader.GetDouble(reader.GetOrdinal("DefaultFinallyPrice"));
            }

            if (reader.IsDBNull(reader.GetOrdinal("IsMaterial")))
                product.IsMaterial = false;
            else
                product.IsMaterial = reader.GetBoolean(reader.GetOrdinal("IsMaterial"));

            // CanSell may be stored as a boolean or as text. GetBoolean is tried first; if it
            // throws, the column is read as a string, and only the exact text "True" counts as
            // true, so "true" or "1" stored as text gives false. A second failure also gives
            // false.
            if (reader.IsDBNull(reader.GetOrdinal("CanSell")))
                product.CanSell = false;
            else
            {
                try
                {
                    product.CanSell = reader.GetBoolean(reader.GetOrdinal("CanSell"));
                }
                catch (System.Exception ex)
                {
                    try
                    {
                        string strCanSell = reader.GetString(reader.GetOrdinal("CanSell"));
                        product.CanSell = strCanSell == "True" ? true : false;
                    }
                    catch (System.Exception ex1)
                    {
                        product.CanSell = false;
                    }
                }
            }

            // A NULL crossed price becomes 0.
            if (reader.IsDBNull(reader.GetOrdinal("DefaultCrossedPrice")))
                product.DefaultCrossedPrice = 0;
            else
                product.DefaultCrossedPrice = reader.GetDouble(reader.GetOrdinal("DefaultCrossedPrice"));

            // The first row for an ID is kept. A repeated ID is skipped rather than letting
            // Dictionary.Add throw.
            if (!dicProduct.ContainsKey(reader.GetInt32(reader.GetOrdinal("ID"))))
                dicProduct.Add(reader.GetInt32(reader.GetOrdinal("ID")), product);

            product.AreaSizeSquareMeters = 0;
            if (reader.IsDBNull(reader.GetOrdinal("AreaSizeSquareMeters")))
                product.AreaSizeSquareMeters = 0;
            else
                product.AreaSizeSquareMeters = 0;

            // IsMiniVersion is tried as a boolean, then as an integer where any nonzero value
            // means true, so 2 gives true and 0 gives false. If both reads fail, it is false. When
            // the column is NULL, the field is not assigned at all.
            if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion")))
            {
                try
                {
                    product.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
                }
                catch
                {
                    try
                    {
                        int miniVersionValue = reader.GetInt32(reader.GetOrdinal("IsMiniVersion"));
                        if (miniVersionValue == 0)
                        {
                            product.isMiniVersion = false;
                        }
                        else
                        {
                            product.isMiniVersion = true;
                        }
                    }
                    catch
                    {
                        product.isMiniVersion = false;
                    }
                }
            }
        }
        reader.Close();
        // Clearing the @IDn parameters keeps them from being bound to the next command text.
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
        // Maps each found product ID to its CanSell value as an int, and NULL gives 0. The integer
        // read is tried first and its value is kept as stored, so a stored 2 stays 2. If that read
        // fails, the text "True" gives 1 and anything else gives 0.
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();
        // Only ID and CanSell are selected, and the in list is built by fnSetInParameters as in
        // the product query.
        string sql = "select ID,CanSell from Products where ID in (" + fnSetInParameters(IDs) + ")";
        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            if (reader.IsDBNull(reader.GetOrdinal("CanSell")))
            {
                // Dictionary.Add throws if the result holds the same ID twice. Repeating an ID in
                // the input string does not repeat rows, since in matches each row once.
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
        // Groups option titles by PriceID in the order the rows are read. A NULL title is kept as
        // an empty string, so a price with three detail rows yields three entries. Example: rows
        // (5,"Red"), (5,"Blue"), (9,NULL) give {5: ["Red","Blue"], 9: [""]}. PriceIDs with no
        // detail rows are absent from the result.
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
            // The first row for a PriceID creates its list, and later rows append to that list.
            int NowID = reader.GetInt32(reader.GetOrdinal("PriceID"));
            if (dic.ContainsKey(NowID))
            {
                dic[NowID].Add(Value);
            }
            else
            {
                List<string> titles = new List<string>();
                titles.Add(Value);
                dic.Add(NowID, titles);
            }
        }
        // The reader is closed and the @IDn parameters are cleared, leaving the shared command
        // ready for the next query.
        reader.Close();
        dbCmd.Parameters.Clear();
        return dic;
    }
}
