/*
 * Reads product catalog data from a local SQLite database into Products objects and price DTOs.
 * fnGetProductReleaseDataByProductIDs runs a chain of queries on the shared dbCmd: products first,
 * then models, then textures, materials and sub-groups keyed by model ID, then category names.
 * Each result is attached to the product or model it belongs to, and each product then gets sort
 * and floor-texture data from helper methods. The other methods each look up one kind of record: a
 * texture colour change by GUID, a price option title by texture ID, and price rows with their
 * details for a list of product IDs. Every method creates dbCmd from dbConn if it is null and
 * reuses the shared reader field, closing it before the next query runs.
 */
using UnityEngine;
using System;
using System.Data;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using Newtonsoft.Json;

public partial class CDataBaseLocal
{

    /// <summary>
    /// Binds one named value to the shared dbCmd, so dbCmd must exist before this is called.
    /// Parameters stay on the command until a caller clears them, so each caller clears Parameters
    /// before binding a new set.
    /// </summary>
    private void fnAddSqlParameter(string name, object value)
    {
        IDbDataParameter parameter = dbCmd.CreateParameter();
        parameter.ParameterName = name;
        parameter.Value = value;
        dbCmd.Parameters.Add(parameter);
    }

    /// <summary>
    /// Runs the products query first, then the models query, and runs the texture, material and
    /// sub-group queries only when models were found. It then fills in category names and
    /// per-product helper data. IDs with no matching row, or whose product has a NULL CategoryID,
    /// produce no entry in the result. A null ID is bound as an empty string.
    /// </summary>
    public List<Products> fnGetProductReleaseDataByProductIDs(List<string> productIDs)
    {
        List<Products> productsList = new List<Products>();
        List<int> categoryNameIDs = new List<int>();
        string productIDParams;
        // Builds one placeholder per ID. For example, three IDs give
        // "(@productID0,@productID1,@productID2)", which is bound to values in the loop below.
        productIDParams = "(";
        for (int i = 0; i < productIDs.Count; i++)
        {
            if (i == productIDs.Count - 1)
            {
                productIDParams = productIDParams + "@productID" + i + ")";
            }
            else
            {
                productIDParams = productIDParams + "@productID" + i + ",";
            }
        }
        // The left join keeps products that have no DownloadManagerList row.
        string sql = "select Products.*,DownloadManagerList.DownloadStatus from Products left join DownloadManagerList on Products.ID = DownloadManagerList.ID where Products.CategoryID is not null and Products.ID in " + productIDParams;
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        // Clearing first keeps parameters left over from an earlier call on this shared command
        // out of this query.
        dbCmd.Parameters.Clear();
        for (int i = 0; i < productIDs.Count; i++)
            fnAddSqlParameter("@productID" + i, productIDs[i] ?? string.Empty);

        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            Products product = new Products();
            // Product IDs are kept as strings, and every later attach step compares them against
            // the integer ID columns converted to strings.
            product.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();

            // A NULL DefaultPriceID sets both the price ID and the price to 0. DefaultFinallyPrice
            // is read only when a price ID is present.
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


            // This is read without a NULL check, which works because the where clause already
            // excludes rows with a NULL CategoryID.
            product.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));

            // Collects the distinct category IDs that build the IN list for the category query
            // further down.
            if (!categoryNameIDs.Contains(product.CategoryID))
                categoryNameIDs.Add(product.CategoryID);
            // Text columns fall back to an empty string when the value is NULL or when the reader
            // reports a type name other than "text". This pattern repeats for every URL and name
            // field below.
            if (reader.IsDBNull(reader.GetOrdinal("Name")) == true || reader.GetDataTypeName(reader.GetOrdinal("Name")).ToLower() != "text")
                product.Name = string.Empty;
            else
                product.Name = reader.GetString(reader.GetOrdinal("Name"));

            if (reader.IsDBNull(reader.GetOrdinal("Unit")) == true || reader.GetDataTypeName(reader.GetOrdinal("Unit")).ToLower() != "text")
                product.Unit = string.Empty;
            else
                product.Unit = reader.GetString(reader.GetOrdinal("Unit"));

            if (reader.IsDBNull(reader.GetOrdinal("IsMaterial")) == true)
                product.IsMaterial = false;
            else
                product.IsMaterial = reader.GetBoolean(reader.GetOrdinal("IsMaterial"));

            if (reader.IsDBNull(reader.GetOrdinal("ImageURL")) == true || reader.GetDataTypeName(reader.GetOrdinal("ImageURL")).ToLower() != "text")
                product.ImageURL = string.Empty;
            else
                product.ImageURL = reader.GetString(reader.GetOrdinal("ImageURL"));

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageURL")) == true || reader.GetDataTypeName(reader.GetOrdinal("SmallImageURL")).ToLower() != "text")
                product.SmallImageURL = string.Empty;
            else
                product.SmallImageURL = reader.GetString(reader.GetOrdinal("SmallImageURL"));

            // When ButtonImageUrl or CanUseIn3D is NULL, the product keeps that property's default
            // value.
            if (!reader.IsDBNull(reader.GetOrdinal("ButtonImageUrl")))
            {
                product.ButtonImageUrl = reader.GetString(reader.GetOrdinal("ButtonImageUrl"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("CanUseIn3D")))
            {
                product.CanUseIn3D = reader.GetInt32(reader.GetOrdinal("CanUseIn3D"));
            }

            // If GetBoolean throws, Android and iOS players read the column as a string and
            // bool.Parse it, so "True" becomes true. Other platforms set false instead. On mobile,
            // a string that bool.Parse rejects throws out of this method.
            try
            {
                product.CanSell = reader.GetBoolean(reader.GetOrdinal("CanSell"));
            }
            catch (Exception)
            {

                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    product.CanSell = bool.Parse(reader.GetString(reader.GetOrdinal("CanSell")).ToLower());
                }
                else
                {
                    product.CanSell = false;
                }

            }
            // A NULL IsMiniVersion leaves the default. Otherwise the value is read as a boolean,
            // then as an integer (0 gives false, any other value gives true), and becomes false if
            // both reads fail.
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
            productsList.Add(product);
        }
        // The reader is closed here because the same command runs the next query.
        reader.Close();
        // Distinct model IDs collected here form the IN list for the texture, material and
        // sub-group queries.
        List<int> modelIDs = new List<int>();

        // Reuses the @productID parameters bound for the product query, so they must not be
        // cleared before this point. With an empty productIDs list productIDParams is just "(", and both
        // this query and the product query fail to parse.
        string modelSql = "select * from ProductModels where ProductModels.ProductID in " + productIDParams;
        dbCmd.CommandText = modelSql;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            ProductModels model = new ProductModels();
            model.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
            if (!modelIDs.Contains(reader.GetInt32(reader.GetOrdinal("ID"))))
                modelIDs.Add(reader.GetInt32(reader.GetOrdinal("ID")));
            model.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
            if (reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) == true || reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() != "text")
                model.U3DFileUrl = string.Empty;
            else
                model.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));

            if (reader.IsDBNull(reader.GetOrdinal("PlanformUrl")) == true || reader.GetDataTypeName(reader.GetOrdinal("PlanformUrl")).ToLower() != "text")
                model.PlanformUrl = string.Empty;
            else
                model.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));

            if (reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")))
                model.U3DFileResourceSize = 0;
            else
                model.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));

            // Length, Width and Height are read without NULL checks. The Width column goes into
            // the Weight fields.
            model.Length = reader.GetInt32(reader.GetOrdinal("Length"));
            model.Weight = reader.GetInt32(reader.GetOrdinal("Width"));
            model.Height = reader.GetInt32(reader.GetOrdinal("Height"));


            // The product dimensions start as the model dimensions and are replaced below by
            // ProductLength, ProductWidth or ProductHeight when those are not NULL. For example,
            // Length 800 with ProductLength NULL gives ProductLength 800, while ProductLength 750
            // gives 750.
            model.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
            model.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
            model.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));

            if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
            {
                model.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
            {
                model.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
            {
                model.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));
            }

            // The model is attached to the first product with the same ID. The models query uses
            // the product ID list unfiltered, so models of a product dropped for a NULL CategoryID
            // find no match here and are discarded.
            foreach (var product in productsList)
            {
                if (product.ID == model.ProductID)
                {
                    if (product.ModelList == null)
                        product.ModelList = new List<ProductModels>();
                    product.ModelList.Add(model);
                    break;
                }
            }
        }

        reader.Close();
        // Parameters are cleared only after every query that uses productIDParams has run. The later
        // queries embed integer IDs read from the database straight into the SQL text.
        dbCmd.Parameters.Clear();
        // Model IDs are embedded as integers, for example "(5,9,12)". With no models this stays
        // "(" and the block below is skipped.
        string modelIDsStr = "(";
        for (int j = 0; j < modelIDs.Count; j++)
        {
            if (j == modelIDs.Count - 1)
                modelIDsStr += modelIDs[j] + ")";
            else
                modelIDsStr += modelIDs[j] + ",";
        }
        // The texture, material and sub-group queries all share modelIDsStr, so each needs at
        // least one model ID.
        if (modelIDs.Count > 0)
        {
            string modelMakeUpSql = "select * from ProductModelTextures where ProductModelTextures.ModelID in " + modelIDsStr;
            dbCmd.CommandText = modelMakeUpSql;
            reader = dbCmd.ExecuteReader();

            while (reader.Read())
            {
                // Size columns that are NULL become 0, and text columns follow the same NULL or
                // non-text rule as the product fields.
                ProductModelTextures texture = new ProductModelTextures();
                texture.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                if (reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) == true || reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() != "text")
                    texture.ImageU3DUrl = string.Empty;
                else
                    texture.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));

                if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
                    texture.ImageU3DFileResourceSize = 0;
                else
                    texture.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));

                if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) == true || reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() != "text")
                    texture.smallImageU3DUrl = string.Empty;
                else
                    texture.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));

                if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
                    texture.smallImageU3DUrlResourceSize = 0;
                else
                    texture.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));

                if (reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) == true || reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() != "text")
                    texture.NormalU3DUrl = string.Empty;
                else
                    texture.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));

                if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
                    texture.NormalU3DFileSizeByte = 0;
                else
                    texture.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));

                if (reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) == true || reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() != "text")
                    texture.ImageTextureUrl = string.Empty;
                else
                    texture.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));

                if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
                    texture.ImageTextureFileSizeByte = 0;
                else
                    texture.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));


                if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) == true || reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() != "text")
                    texture.SmallImageTextureUrl = string.Empty;
                else
                    texture.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));

                if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
                    texture.SmallImageTextureFileSizeByte = 0;
                else
                    texture.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));

                if (reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) == true || reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() != "text")
                    texture.WrapperUrl = string.Empty;
                else
                    texture.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));

                if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
                    texture.WrapperFileSizeByte = 0;
                else
                    texture.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));



                if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) == true || reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() != "text")
                    texture.SmallWrapperUrl = string.Empty;
                else
                    texture.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));

                if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
                    texture.SmallWrapperFileSizeByte = 0;
                else
                    texture.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));



                if (reader.IsDBNull(reader.GetOrdinal("Width")))
                    texture.Width = 0;
                else
                    texture.Width = reader.GetInt32(reader.GetOrdinal("Width"));

                if (reader.IsDBNull(reader.GetOrdinal("Height")))
                    texture.Height = 0;
                else
                    texture.Height = reader.GetInt32(reader.GetOrdinal("Height"));

                // The owning product is found by the texture row's own ProductID, and the model by
                // ModelID inside that product. Textures whose product or model is not loaded are
                // dropped. The search stops at the first product with a matching ID.
                texture.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
                string modelID = reader.GetInt32(reader.GetOrdinal("ModelID")).ToString();
                foreach (var product in productsList)
                {
                    if (product.ID == texture.ProductID)
                    {
                        if (product.ModelList != null && product.ModelList.Count > 0)
                        {
                            foreach (var model in product.ModelList)
                            {
                                if (model.ID == modelID)
                                {
                                    if (model.ModelMakeUPList == null)
                                        model.ModelMakeUPList = new List<ProductModelTextures>();
                                    model.ModelMakeUPList.Add(texture);
                                }
                            }
                        }
                        break;
                    }
                }
            }
            reader.Close();

            // Materials are attached by ProductID and then ModelID, in the same way as textures.
            string materialSql = "select * from ProductModelMaterials where ModelID in " + modelIDsStr;
            dbCmd.CommandText = materialSql;
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                ProductMaterial material = new ProductMaterial();
                material.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                material.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
                material.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
                // Name and RGBAColor are read with GetString and have no NULL check.
                material.Name = reader.GetString(reader.GetOrdinal("Name"));
                // If GetInt32 throws on ModelTextureID, for example because the value is not an
                // integer, the material gets texture ID 0.
                try
                {
                    material.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
                }
                catch
                {
                    material.ModelTextureID = 0;
                }
                material.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));
                string modelMaterialModelID = material.ModelID.ToString();
                foreach (Products product in productsList)
                {
                    // The material's integer ProductID is converted to a string so it can be
                    // compared with the string product IDs.
                    if (product.ID == material.ProductID.ToString())
                    {
                        if (product.ModelList != null && product.ModelList.Count > 0)
                        {
                            foreach (ProductModels model in product.ModelList)
                            {
                                if (model.ID == modelMaterialModelID)
                                {
                                    if (model.ModelMaterialList == null)
                                        model.ModelMaterialList = new List<ProductMaterial>();
                                    model.ModelMaterialList.Add(material);
                                }
                            }
                        }
                        break;
                    }
                }

            }
            reader.Close();

            // Sub-groups are not stored on the model directly. They go into the TextureList of
            // each texture already attached to that model, so a model with no textures gets none
            // of its sub-groups.
            string subGroupSql = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID in " + modelIDsStr;

            dbCmd.CommandText = subGroupSql;
            reader = dbCmd.ExecuteReader();

            while (reader.Read())
            {
                ProductModelSubGroups subGroup = new ProductModelSubGroups();
                // A NULL Code, or one not stored as text, becomes an empty string.
                if (!reader.IsDBNull(reader.GetOrdinal("Code")) && reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text")
                    subGroup.Code = reader.GetString(reader.GetOrdinal("Code"));
                else
                    subGroup.Code = string.Empty;
                // ShaderUrl follows the same NULL or non-text rule as Code, and a NULL
                // ShaderFileResourceSize becomes 0.
                if (reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) || reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() != "text")
                    subGroup.ShaderUrl = string.Empty;
                else
                    subGroup.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));


                if (reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
                    subGroup.ShaderFileResourceSize = 0;
                else
                    subGroup.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));

                // These two keys locate the product and then the model for the attach loop below.
                string productID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
                string subGroupModelID = reader.GetInt32(reader.GetOrdinal("ModelID")).ToString();

                foreach (Products product in productsList)
                {
                    if (product.ID == productID)
                    {
                        if (product.ModelList != null && product.ModelList.Count > 0)
                        {
                            foreach (ProductModels model in product.ModelList)
                            {
                                // Each sub-group row is keyed by ProductID and ModelID. It is
                                // added to every texture list of the matching model of that
                                // product, and the same instance is shared by all those
                                // lists.
                                if (model.ID == subGroupModelID && model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0)
                                {
                                    foreach (ProductModelTextures makeUp in model.ModelMakeUPList)
                                    {
                                        if (makeUp.TextureList == null)
                                            makeUp.TextureList = new List<ProductModelSubGroups>();
                                        makeUp.TextureList.Add(subGroup);
                                    }
                                }
                            }
                        }
                        // The search stops at the first product whose ID matches.
                        break;
                    }
                }
            }
            reader.Close();
        }

        #region 获取产品分类

        // If no product rows were read, categoryNameIDs is empty and this string becomes "(NULL)",
        // which matches no category.
        string cateNameIDStr = "(";
        if (categoryNameIDs.Count == 0)
            cateNameIDStr += "NULL)";
        for (int j = 0; j < categoryNameIDs.Count; j++)
        {
            if (j == categoryNameIDs.Count - 1)
                cateNameIDStr += categoryNameIDs[j] + ")";
            else
                cateNameIDStr += categoryNameIDs[j] + ",";
        }

        // Category IDs are integers read from the database and are embedded directly into the SQL
        // text.
        string sqlCategory = "select * from D3ProductCategory where id in " + cateNameIDStr;
        dbCmd.CommandText = sqlCategory;
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            int categoryID = reader.GetInt32(reader.GetOrdinal("id"));
            // One category row can apply to several products, so this loop has no break.
            foreach (Products product in productsList)
            {
                if (product.CategoryID == categoryID)
                {
                    // categoryName ends up holding the value column, or an empty string, because
                    // that assignment runs after the mValue one for the same product.
                    if (!reader.IsDBNull(reader.GetOrdinal("mValue")) && reader.GetDataTypeName(reader.GetOrdinal("mValue")).ToLower() == "text")
                        product.categoryName = reader.GetString(reader.GetOrdinal("mValue"));
                    else
                        product.categoryName = string.Empty;
                    if (!reader.IsDBNull(reader.GetOrdinal("value")) && reader.GetDataTypeName(reader.GetOrdinal("value")).ToLower() == "text")
                        product.categoryName = reader.GetString(reader.GetOrdinal("value"));
                    else
                        product.categoryName = string.Empty;
                }
            }
        }
        reader.Close();
        #endregion

        // These per-product lookups run only after the category reader is closed.
        // fnGetFloorTextureDownLoadUrl returns its four results through out parameters, which are
        // copied onto the product.
        foreach (var product in productsList)
        {
            product.proSort = fnGetProductSort(product.ID);
            string downloadURL, zuoYeMianResource;
            int fileResourceSize, zuoYeMianFileSize;
            fnGetFloorTextureDownLoadUrl(product.ID, out downloadURL, out fileResourceSize, out zuoYeMianResource, out zuoYeMianFileSize);
            product.FloorTexturedownloadURL = downloadURL;
            product.FloorTextureResourceSize = fileResourceSize;
            product.AroundCornerURL = zuoYeMianResource;
            product.AroundCornerResourceSize = zuoYeMianFileSize;
        }
        return productsList;
    }


    /// <summary>
    /// Returns a new TextureChangeColorData with default fields when no row matches, never null.
    /// Only the first matching row is read, and a null guid is bound as an empty string. The string
    /// columns are read without NULL checks.
    /// </summary>
    public TextureChangeColorData fnGetTextureChangeColorDataByGUID(string guid)
    {
        string sql = "select * from TexureChangeColorList where GUID = @guid";
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        dbCmd.Parameters.Clear();
        fnAddSqlParameter("@guid", guid ?? string.Empty);
        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();
        TextureChangeColorData data = new TextureChangeColorData();

        if (reader.Read())
        {
            data.guid = reader.GetString(reader.GetOrdinal("GUID"));
            data.SolutionGUID = reader.GetString(reader.GetOrdinal("SolutionGUID"));
            data.RoomGUID = reader.GetString(reader.GetOrdinal("RoomGUID"));
            data.TextureID = reader.GetInt32(reader.GetOrdinal("TexureID"));
            data.TextureChangedUrl = reader.GetString(reader.GetOrdinal("TexureChangedUrl"));
            data.TargetGUID = reader.GetString(reader.GetOrdinal("TargetGUID"));
        }
        reader.Close();
        // Parameters are cleared after the query so the @guid binding does not stay on the shared
        // command.
        dbCmd.Parameters.Clear();
        return data;
    }


    //获取硅藻泥厚度是 否显示（1-不显示，2-显示）
    public int fnGetGuiZaoNiSuCaiDisplayTypeByProID(string strProductID)
    {
        // The product ID is not read, so every call returns 1.
        return 1;
    }

    /// <summary>
    /// Every matching row is read, and each non-NULL Title replaces the previous one. The result is
    /// therefore the last non-NULL Title, or null when there is none.
    /// </summary>
    public string fnGetD3ProductPriceOptionDetailByTextureID(string textureID)
    {
        string strtitle = null;
        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        string sql = "SELECT Title FROM ProductPriceOptionDetails WHERE TextureID = @textureID";
        dbCmd.Parameters.Clear();
        fnAddSqlParameter("@textureID", textureID ?? string.Empty);
        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("Title")))
            {
                strtitle = reader.GetString(reader.GetOrdinal("Title"));
            }
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return strtitle;
    }

    public List<ProductPriceDto> fnGetProductPriceAndDetailsByProductIDs(string proIDs)
    {
        List<ProductPriceDto> result = new List<ProductPriceDto>();

        if (dbCmd == null)
            dbCmd = dbConn.CreateCommand();

        dbCmd.Parameters.Clear();
        // proIDs is a comma-separated list. Each part is trimmed of spaces and quotes and bound as
        // its own parameter. For example, "'12', \"15\",," binds @proID0 = "12" and @proID1 =
        // "15". Empty parts are skipped without leaving a gap in the numbering.
        string[] proIDParts = (proIDs ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        List<string> proIDNames = new List<string>();
        foreach (string part in proIDParts)
        {
            string proID = part.Trim().Trim('\'', '"').Trim();
            if (proID.Length == 0)
                continue;
            string paramName = "@proID" + proIDNames.Count;
            proIDNames.Add(paramName);
            fnAddSqlParameter(paramName, proID);
        }
        // With no usable IDs, this list is empty. SQLite accepts an empty IN list, so the query
        // returns no rows.
        string proIDList = string.Join(",", proIDNames.ToArray());

        // The inner join drops details that have no ProductPrices row. The left join keeps details
        // that have no option detail, and those details have a NULL BindType.
        string sql = @"select ProductPriceDetails.*,ProductPriceOptionDetails.BindType,ProductPriceOptionDetails.TextureID,ProductPriceOptionDetails.TextureID,ProductPrices.FinallyPrice from (ProductPriceDetails  left join ProductPriceOptionDetails on ProductPriceDetails.PriceOptionDetailID = ProductPriceOptionDetails.ID) inner join ProductPrices on ProductPriceDetails.PriceID = ProductPrices.ID WHERE ProductPriceDetails.PriceID in (SELECT ID FROM ProductPrices WHERE ProductID in (" + proIDList + "))";

        dbCmd.CommandText = sql;
        reader = dbCmd.ExecuteReader();

        List<int> priceIDs = new List<int>();

        // Rows are grouped by PriceID. The first row for a price creates the DTO with ProductID
        // and FinallyPrice, and later rows add details to it. For example, PriceIDs 7, 7, 9 give
        // two DTOs, and the first has two details.
        while (reader.Read())
        {
            int priceID = reader.GetInt32(reader.GetOrdinal("PriceID"));
            ProductPriceDto price = null;
            if (priceIDs.Contains(priceID))
            {
                // The existing DTO is found by a linear scan of result, matching on ID.
                foreach (var item in result)
                {
                    if (priceID == item.ID)
                    {
                        price = item;
                        break;
                    }
                }
            }
            else
            {
                price = new ProductPriceDto();
                price.details = new List<ProductPriceDetailDto>();
                price.ID = priceID;
                price.productID = reader.GetInt32(reader.GetOrdinal("ProductID"));
                price.FinallyPrice = reader.GetDouble(reader.GetOrdinal("FinallyPrice"));
                result.Add(price);
                priceIDs.Add(priceID);
            }
            ProductPriceDetailDto detail = new ProductPriceDetailDto();
            detail.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            // The title column is read with GetString and has no NULL check.
            detail.title = reader.GetString(reader.GetOrdinal("PriceOptoinDetailTitle"));
            detail.BindType = 0;
            // BindType is 0 when it is NULL or cannot be read as an integer.
            if (!reader.IsDBNull(reader.GetOrdinal("BindType")))
            {
                try
                {
                    detail.BindType = reader.GetInt32(reader.GetOrdinal("BindType"));
                }
                catch
                {
                    detail.BindType = 0;
                }
            }
            price.details.Add(detail);
        }
        reader.Close();
        dbCmd.Parameters.Clear();

        // detailsTitleStr joins the non-empty detail titles with "_" in row order. For example,
        // titles "Oak" and "Large" give "Oak_Large".
        foreach (var item in result)
        {
            if (item != null && item.details != null && item.details.Count > 0)
            {
                List<string> titles = new List<string>();
                foreach (var detail in item.details)
                {
                    if (detail != null && !string.IsNullOrEmpty(detail.title))
                    {
                        titles.Add(detail.title);
                    }
                }
                item.detailsTitleStr = string.Join("_", titles.ToArray());
            }
        }

        return result;
    }
}
