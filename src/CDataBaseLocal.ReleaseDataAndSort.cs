/*
 * Loads one product's release data from the local SQLite database into a Products object: the
 * product row, its first model, that model's textures, materials and shader sub-groups, its
 * category name, its sort kind and its floor-texture download data. All queries in the class run
 * on the shared dbCmd command and the shared reader field. Each reader is therefore closed before
 * the command text changes and the next ExecuteReader starts. Queries keyed by a product ID or a
 * name pass that value through the single "@value" parameter set by fnSetQueryParameter. The
 * model-ID lists and the category ID are written into the SQL text from integer columns.
 * fnGetProductSort is called inside fnGetReleaseData and can also be called alone; it maps a
 * product's category to a ProduceSortList value.
 */
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;

public partial class CDataBaseLocal
{
    private void fnSetQueryParameter(string strValue)
    {
        // Clearing first stops a parameter from an earlier query staying bound to this one,
        // because every method here shares the same command object.
        dbCmd.Parameters.Clear();
        IDbDataParameter parameter = dbCmd.CreateParameter();
        parameter.ParameterName = "@value";
        parameter.Value = (object)strValue ?? DBNull.Value;
        dbCmd.Parameters.Add(parameter);
    }

    /// <summary>
    /// Builds a Products object for one product ID by running queries in a fixed order: product
    /// row, model check, first model, model ID, textures, materials, sub-groups, category, sort
    /// kind and floor-texture data. Later steps depend on fields set by earlier ones: the model ID
    /// list feeds the texture, material and sub-group queries, and CategoryID feeds the category
    /// query.
    /// </summary>
    public Products fnGetReleaseData(string strProductID)
    {
        // The filter on non-null CategoryID and ImageURL means a product missing either one counts
        // as not found. The method then returns a bare Products object.
        string productQuery = "select Products.*,DownloadManagerList.DownloadStatus from Products left join DownloadManagerList on Products.ID = DownloadManagerList.ID where Products.CategoryID is not null and Products.ImageURL is not null and Products.ID = @value";
        bool productFound = false;
        // dbCmd is created from dbConn on first use and then shared by every method of the class,
        // so dbConn has to be set before any of them runs.
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = productQuery;
        fnSetQueryParameter(strProductID);
        reader = dbCmd.ExecuteReader();
        Products products = new Products();
        // Each row overwrites the fields. If the left join repeats the product once per matching
        // DownloadManagerList row, the last row wins. ButtonImageUrl, CanUseIn3D and isMiniVersion
        // are written only when non-null, so on a NULL they keep an earlier row's value or the
        // Products default.
        while (reader.Read())
        {
            productFound = true;
            products.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
            // A NULL DefaultPriceID sets both price fields to 0. DefaultFinallyPrice is read, as a
            // double, only when a price ID is present.
            if (reader.IsDBNull(reader.GetOrdinal("DefaultPriceID")))
            {
                products.DefaultPriceID = 0;
                products.DefaultFinallyPrice = 0;
            }
            else
            {
                products.DefaultPriceID = reader.GetInt32(reader.GetOrdinal("DefaultPriceID"));
                products.DefaultFinallyPrice = reader.GetDouble(reader.GetOrdinal("DefaultFinallyPrice"));
            }
            products.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
            // A text column is copied only when it is non-null and its reported type name is
            // "text" in any letter case. Any other stored type gives an empty string, the same as
            // NULL. Unit, ImageURL, SmallImageURL and the model and category text columns below
            // follow the same rule.
            if (!reader.IsDBNull(reader.GetOrdinal("Name")) && reader.GetDataTypeName(reader.GetOrdinal("Name")).ToLower() == "text")
            {
                products.Name = reader.GetString(reader.GetOrdinal("Name"));
            }
            else
            {
                products.Name = string.Empty;
            }
            if (!reader.IsDBNull(reader.GetOrdinal("Unit")) && reader.GetDataTypeName(reader.GetOrdinal("Unit")).ToLower() == "text")
            {
                products.Unit = reader.GetString(reader.GetOrdinal("Unit"));
            }
            else
            {
                products.Unit = string.Empty;
            }
            // A NULL IsMaterial counts as false; otherwise the column is read as a boolean.
            if (reader.IsDBNull(reader.GetOrdinal("IsMaterial")))
            {
                products.IsMaterial = false;
            }
            else
            {
                products.IsMaterial = reader.GetBoolean(reader.GetOrdinal("IsMaterial"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ImageURL")) && reader.GetDataTypeName(reader.GetOrdinal("ImageURL")).ToLower() == "text")
            {
                products.ImageURL = reader.GetString(reader.GetOrdinal("ImageURL"));
            }
            else
            {
                products.ImageURL = string.Empty;
            }
            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageURL")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageURL")).ToLower() == "text")
            {
                products.SmallImageURL = reader.GetString(reader.GetOrdinal("SmallImageURL"));
            }
            else
            {
                products.SmallImageURL = string.Empty;
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ButtonImageUrl")))
            {
                products.ButtonImageUrl = reader.GetString(reader.GetOrdinal("ButtonImageUrl"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("CanUseIn3D")))
            {
                products.CanUseIn3D = reader.GetInt32(reader.GetOrdinal("CanUseIn3D"));
            }
            // IsMiniVersion is first read as a boolean. If that throws, it is read as an integer
            // where 0 is false and any other value is true, so 2 gives true. If that also throws,
            // the flag is false.
            if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion")))
            {
                try
                {
                    products.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
                }
                catch
                {
                    try
                    {
                        int miniVersionValue = reader.GetInt32(reader.GetOrdinal("IsMiniVersion"));
                        products.isMiniVersion = ((miniVersionValue == 0) ? false : true);
                    }
                    catch
                    {
                        products.isMiniVersion = false;
                    }
                }
            }
        }
        // The reader must be closed and the parameters cleared before dbCmd gets new text, since
        // the same command object serves every query below.
        reader.Close();
        dbCmd.Parameters.Clear();
        // With no matching product, the model, category, sort and floor-texture lookups are all
        // skipped, and the caller gets a Products object with only its constructor defaults.
        if (!productFound)
        {
            return products;
        }
        // This query only tests whether any model row exists for the product. The rows are counted
        // into hasModels but not read.
        string modelCheckQuery = "select * from ProductModels where ProductModels.ProductID = @value";
        dbCmd.CommandText = modelCheckQuery;
        fnSetQueryParameter(strProductID);
        reader = dbCmd.ExecuteReader();
        bool hasModels = false;
        while (reader.Read())
        {
            hasModels = true;
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        if (hasModels)
        {
            // The join repeats the product once per model row. Only the first row is read before
            // the loop breaks, so at most one model is loaded.
            string modelQuery = "select * from Products inner join ProductModels on Products.ID = ProductModels.ProductID and Products.ID = @value";
            dbCmd.CommandText = modelQuery;
            fnSetQueryParameter(strProductID);
            reader = dbCmd.ExecuteReader();
            // One ProductModels object is filled from the first joined row and then completed by
            // the ID query below before it goes into ModelList.
            ProductModels productModels = new ProductModels();
            while (reader.Read())
            {
                if (!reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text")
                {
                    productModels.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
                }
                else
                {
                    productModels.U3DFileUrl = string.Empty;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("PlanformUrl")) && reader.GetDataTypeName(reader.GetOrdinal("PlanformUrl")).ToLower() == "text")
                {
                    productModels.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));
                }
                else
                {
                    productModels.PlanformUrl = string.Empty;
                }
                // A NULL U3DFileResourceSize becomes 0, like the other size columns in this
                // method.
                if (!reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")))
                {
                    productModels.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));
                }
                else
                {
                    productModels.U3DFileResourceSize = 0;
                }
                // ProductLength, ProductWeight and ProductHeight start as copies of the base
                // dimension columns. Each is replaced below only when its own ProductLength,
                // ProductWidth or ProductHeight column is non-null. For example, Length 120 with
                // ProductLength NULL leaves ProductLength at 120.
                productModels.Length = reader.GetInt32(reader.GetOrdinal("Length"));
                productModels.Weight = reader.GetInt32(reader.GetOrdinal("Width"));
                productModels.Height = reader.GetInt32(reader.GetOrdinal("Height"));
                productModels.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
                productModels.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
                productModels.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));
                if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
                {
                    productModels.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
                {
                    productModels.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
                {
                    productModels.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));
                }
                break;
            }
            reader.Close();
            dbCmd.Parameters.Clear();
            // The model's ID comes from a separate ProductModels query rather than from the joined
            // row. The first row's ID is taken, matching the first-row rule above.
            string modelIdQuery = "select * from ProductModels where ProductModels.ProductID = @value";
            dbCmd.CommandText = modelIdQuery;
            fnSetQueryParameter(strProductID);
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                productModels.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                break;
            }
            // The model is added only after its ID is set, because the texture and material loops
            // below find their owning model by comparing this string ID.
            products.ModelList.Add(productModels);
            reader.Close();
            dbCmd.Parameters.Clear();
            // Turns the IDs in ModelList into an SQL IN list that is inserted into the query text.
            // For example, IDs "12" and "15" become "(12,15)", and a single ID "12" becomes
            // "(12)". The ID set above comes from an integer column, so it adds only digits to the
            // SQL.
            string modelIdList = "(";
            for (int i = 0; i < products.ModelList.Count; i++)
            {
                ProductModels listedModel = products.ModelList[i];
                if (i == products.ModelList.Count - 1)
                {
                    modelIdList = modelIdList + listedModel.ID + ")";
                }
                else
                {
                    modelIdList = modelIdList + listedModel.ID + ",";
                }
            }
            // With an empty ModelList the list would stay "(", which is not valid SQL. The texture
            // and material queries therefore run only when at least one model is listed.
            if (products.ModelList.Count > 0)
            {
                string textureQuery = "select * from ProductModelTextures where ProductModelTextures.ModelID in " + modelIdList;
                dbCmd.CommandText = textureQuery;
                // No parameter is bound for this query. The model IDs are already in the SQL text,
                // and the parameters were cleared after the previous query.
                reader = dbCmd.ExecuteReader();
                while (reader.Read())
                {
                    ProductModelTextures productModelTextures = new ProductModelTextures();
                    productModelTextures.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                    // Texture URL columns use the inverted form of the text check: NULL or a
                    // non-text type gives an empty string. Each size column beside a URL falls
                    // back to 0 when NULL.
                    if (reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) || reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() != "text")
                    {
                        productModelTextures.ImageU3DUrl = string.Empty;
                    }
                    else
                    {
                        productModelTextures.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
                    {
                        productModelTextures.ImageU3DFileResourceSize = 0;
                    }
                    else
                    {
                        productModelTextures.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) || reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() != "text")
                    {
                        productModelTextures.smallImageU3DUrl = string.Empty;
                    }
                    else
                    {
                        productModelTextures.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
                    {
                        productModelTextures.smallImageU3DUrlResourceSize = 0;
                    }
                    else
                    {
                        productModelTextures.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) || reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() != "text")
                    {
                        productModelTextures.NormalU3DUrl = string.Empty;
                    }
                    else
                    {
                        productModelTextures.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
                    {
                        productModelTextures.NormalU3DFileSizeByte = 0;
                    }
                    else
                    {
                        productModelTextures.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) || reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() != "text")
                    {
                        productModelTextures.ImageTextureUrl = string.Empty;
                    }
                    else
                    {
                        productModelTextures.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
                    {
                        productModelTextures.ImageTextureFileSizeByte = 0;
                    }
                    else
                    {
                        productModelTextures.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) || reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() != "text")
                    {
                        productModelTextures.SmallImageTextureUrl = string.Empty;
                    }
                    else
                    {
                        productModelTextures.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
                    {
                        productModelTextures.SmallImageTextureFileSizeByte = 0;
                    }
                    else
                    {
                        productModelTextures.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) || reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() != "text")
                    {
                        productModelTextures.WrapperUrl = string.Empty;
                    }
                    else
                    {
                        productModelTextures.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
                    {
                        productModelTextures.WrapperFileSizeByte = 0;
                    }
                    else
                    {
                        productModelTextures.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) || reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() != "text")
                    {
                        productModelTextures.SmallWrapperUrl = string.Empty;
                    }
                    else
                    {
                        productModelTextures.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
                    {
                        productModelTextures.SmallWrapperFileSizeByte = 0;
                    }
                    else
                    {
                        productModelTextures.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
                    }
                    // Width and Height are read as integers into double fields, and NULL gives
                    // 0.0.
                    if (reader.IsDBNull(reader.GetOrdinal("Width")))
                    {
                        productModelTextures.Width = 0.0;
                    }
                    else
                    {
                        productModelTextures.Width = reader.GetInt32(reader.GetOrdinal("Width"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("Height")))
                    {
                        productModelTextures.Height = 0.0;
                    }
                    else
                    {
                        productModelTextures.Height = reader.GetInt32(reader.GetOrdinal("Height"));
                    }
                    // ProductID is kept as a string so that sub-groups can later be matched to
                    // textures by comparing strings.
                    productModelTextures.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
                    string textureModelID = reader.GetInt32(reader.GetOrdinal("ModelID")).ToString();
                    // Each texture is attached to the first model whose string ID equals its
                    // ModelID. A texture whose ModelID matches no listed model is read but kept
                    // nowhere.
                    for (int j = 0; j < products.ModelList.Count; j++)
                    {
                        ProductModels ownerModel = products.ModelList[j];
                        if (ownerModel.ID == textureModelID)
                        {
                            ownerModel.ModelMakeUPList.Add(productModelTextures);
                            break;
                        }
                    }
                }
                reader.Close();
                // Materials use the same IN list of model IDs, built into the SQL text with no
                // parameter.
                string materialQuery = "select * from ProductModelMaterials where ModelID in " + modelIdList;
                dbCmd.CommandText = materialQuery;
                reader = dbCmd.ExecuteReader();
                while (reader.Read())
                {
                    ProductMaterial productMaterial = new ProductMaterial();
                    productMaterial.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                    productMaterial.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
                    productMaterial.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
                    productMaterial.Name = reader.GetString(reader.GetOrdinal("Name"));
                    // Any exception while reading ModelTextureID, for example from a NULL value,
                    // leaves it at 0 instead of aborting the whole load.
                    try
                    {
                        productMaterial.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
                    }
                    catch
                    {
                        productMaterial.ModelTextureID = 0;
                    }
                    productMaterial.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));
                    // The material's integer ModelID is turned into text to compare with the
                    // string model IDs. ModelMaterialList is created on first use, and a material
                    // with no matching model is dropped.
                    string id = productMaterial.ModelID.ToString();
                    for (int k = 0; k < products.ModelList.Count; k++)
                    {
                        ProductModels materialModel = products.ModelList[k];
                        if (materialModel.ID == id)
                        {
                            if (materialModel.ModelMaterialList == null)
                            {
                                materialModel.ModelMaterialList = new List<ProductMaterial>();
                            }
                            materialModel.ModelMaterialList.Add(productMaterial);
                            break;
                        }
                    }
                }
                reader.Close();
            }
            // textureIdList collects texture IDs in the same "(a,b)" form, but only hasTexture is used
            // afterwards; sub-groups are only queried when at least one texture exists.
            string textureIdList = "(";
            bool hasTexture = false;
            for (int l = 0; l < products.ModelList.Count; l++)
            {
                ProductModels textureModel = products.ModelList[l];
                for (int m = 0; m < textureModel.ModelMakeUPList.Count; m++)
                {
                    ProductModelTextures texture = textureModel.ModelMakeUPList[m];
                    if (l == products.ModelList.Count - 1 && m == textureModel.ModelMakeUPList.Count - 1)
                    {
                        hasTexture = true;
                        textureIdList = textureIdList + texture.ID + ")";
                    }
                    else
                    {
                        hasTexture = true;
                        textureIdList = textureIdList + texture.ID + ",";
                    }
                }
            }
            // Sub-groups are fetched for the same model IDs, and only when some listed model has
            // at least one texture.
            if (hasTexture)
            {
                string subGroupQuery = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID in " + modelIdList;
                dbCmd.CommandText = subGroupQuery;
                reader = dbCmd.ExecuteReader();
                while (reader.Read())
                {
                    ProductModelSubGroups productModelSubGroups = new ProductModelSubGroups();
                    // A NULL Code, or one whose reported type name is not "text", falls to the
                    // else branch.
                    if (!reader.IsDBNull(reader.GetOrdinal("Code")) && reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text")
                    {
                        productModelSubGroups.Code = reader.GetString(reader.GetOrdinal("Code"));
                    }
                    else
                    {
                        productModelSubGroups.Code = string.Empty;
                    }
                    // ShaderUrl follows the same inverted text check as the texture URLs, and a
                    // NULL ShaderFileResourceSize becomes 0.
                    if (reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) || reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() != "text")
                    {
                        productModelSubGroups.ShaderUrl = string.Empty;
                    }
                    else
                    {
                        productModelSubGroups.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
                    }
                    if (reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
                    {
                        productModelSubGroups.ShaderFileResourceSize = 0;
                    }
                    else
                    {
                        productModelSubGroups.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));
                    }
                    // A sub-group is attached to the first texture, scanning models and then
                    // textures in list order, whose ProductID string equals the sub-group's
                    // ProductID. subGroupAttached ends both loops after that one match, so a
                    // sub-group is added to at most one texture. With no match it is dropped.
                    bool subGroupAttached = false;
                    string subGroupProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
                    for (int n = 0; n < products.ModelList.Count; n++)
                    {
                        ProductModels subGroupModel = products.ModelList[n];
                        for (int textureIndex = 0; textureIndex < subGroupModel.ModelMakeUPList.Count; textureIndex++)
                        {
                            ProductModelTextures subGroupTexture = subGroupModel.ModelMakeUPList[textureIndex];
                            if (subGroupTexture.ProductID == subGroupProductID)
                            {
                                subGroupTexture.TextureList.Add(productModelSubGroups);
                                subGroupAttached = true;
                                break;
                            }
                        }
                        if (subGroupAttached)
                        {
                            break;
                        }
                    }
                }
                reader.Close();
            }
        }
        // CategoryID is an int read from the product row and is written into the SQL inside
        // quotes, so 3315 gives "where id = '3315'". On both paths the parameters were already
        // cleared, so nothing stale is bound.
        string categoryQuery = "select * from D3ProductCategory where id = '" + products.CategoryID + "'";
        dbCmd.CommandText = categoryQuery;
        reader = dbCmd.ExecuteReader();
        // Both columns assign categoryName, and the "value" column is checked second. categoryName
        // therefore ends as that column's text, or empty when it is NULL or not text. With several
        // matching rows, the last row read decides.
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("mValue")) && reader.GetDataTypeName(reader.GetOrdinal("mValue")).ToLower() == "text")
            {
                products.categoryName = reader.GetString(reader.GetOrdinal("mValue"));
            }
            else
            {
                products.categoryName = string.Empty;
            }
            if (!reader.IsDBNull(reader.GetOrdinal("value")) && reader.GetDataTypeName(reader.GetOrdinal("value")).ToLower() == "text")
            {
                products.categoryName = reader.GetString(reader.GetOrdinal("value"));
            }
            else
            {
                products.categoryName = string.Empty;
            }
        }
        reader.Close();
        // fnGetProductSort runs its own query on the shared dbCmd and reader. It must be called
        // only after the category reader above is closed.
        products.proSort = fnGetProductSort(strProductID);
        // C# requires fnGetFloorTextureDownLoadUrl to assign all four out values, so the initial 0
        // and null are replaced by what it returns. The results are then copied onto the product
        // unchanged.
        int floorTextureSize = 0;
        int aroundCornerSize = 0;
        string floorTextureUrl = null;
        string aroundCornerUrl = null;
        fnGetFloorTextureDownLoadUrl(strProductID, out floorTextureUrl, out floorTextureSize, out aroundCornerUrl, out aroundCornerSize);
        products.FloorTexturedownloadURL = floorTextureUrl;
        products.FloorTextureResourceSize = floorTextureSize;
        products.AroundCornerURL = aroundCornerUrl;
        products.AroundCornerResourceSize = aroundCornerSize;
        return products;
    }

    /// <summary>
    /// Reads the RelationProduct rows for a product ID into one RelationProduct. Each column is
    /// copied only when non-null, and each row overwrites the previous one. With several rows, the
    /// last non-null value of each column wins. With no rows, the object keeps its default values.
    /// </summary>
    public RelationProduct fnGetRelationProduct(string productID)
    {
        RelationProduct relationProduct = new RelationProduct();
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string commandText = "select * from RelationProduct where RelationProduct.ProductID  = @value";
        dbCmd.CommandText = commandText;
        fnSetQueryParameter(productID);
        for (reader = dbCmd.ExecuteReader(); reader.Read(); )
        {
            if (!reader.IsDBNull(reader.GetOrdinal("ProductID")))
            {
                relationProduct.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("RelationProductID")))
            {
                relationProduct.RelationProductID = reader.GetInt32(reader.GetOrdinal("RelationProductID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ModelID")))
            {
                relationProduct.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("TextureMakeUpID")))
            {
                relationProduct.TextureMakeUpID = reader.GetInt32(reader.GetOrdinal("TextureMakeUpID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("PriceID")))
            {
                relationProduct.PriceID = reader.GetInt32(reader.GetOrdinal("PriceID"));
            }
        }
        // Closing the reader and clearing "@value" leaves dbCmd ready for the next method that
        // shares it.
        reader.Close();
        dbCmd.Parameters.Clear();
        return relationProduct;
    }

    /// <summary>
    /// Returns the CategoryID of the CategoryProperties row whose Properties column equals strName,
    /// read as a string. With several rows the last one wins, and with none the result is an empty
    /// string.
    /// </summary>
    public string fnGetCategorysOnName(string strName)
    {
        string commandText = "select * from CategoryProperties where Properties= @value";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = commandText;
        fnSetQueryParameter(strName);
        string result = string.Empty;
        for (reader = dbCmd.ExecuteReader(); reader.Read(); )
        {
            result = reader.GetString(reader.GetOrdinal("CategoryID"));
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        return result;
    }

    /// <summary>
    /// Maps a product to a ProduceSortList value through its category. A null ID returns
    /// defaultCommon without running a query. Otherwise the category ID is read from the product
    /// row and compared as decimal text with fixed category numbers. The first match returns its
    /// value, and any other category is passed to fnGetProductSortOnID.
    /// </summary>
    public ProduceSortList fnGetProductSort(string strProductID)
    {
        if (strProductID == null)
        {
            return ProduceSortList.defaultCommon;
        }
        string commandText = "select categoryID from Products where Products.CategoryID is not null and Products.ID = @value";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = commandText;
        fnSetQueryParameter(strProductID);
        reader = dbCmd.ExecuteReader();
        // categoryID stays 0 when no product row matches, including products whose CategoryID is
        // NULL, since the query excludes them. If several rows are returned, the last one wins.
        long categoryID = 0L;
        while (reader.Read())
        {
            categoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
        }
        reader.Close();
        dbCmd.Parameters.Clear();
        if (string.Equals(categoryID.ToString(), "3315"))
        {
            return ProduceSortList.defaultWallDengID;
        }
        // This test is on the product ID, not the category, and it comes after the first category
        // test. A product "8888" in category 3315 therefore still gets defaultWallDengID.
        if (strProductID == "8888")
        {
            return ProduceSortList.defaultZhengQiang;
        }
        if (string.Equals(categoryID.ToString(), "7342"))
        {
            return ProduceSortList.defultYangTai;
        }
        if (string.Equals(categoryID.ToString(), "3180"))
        {
            return ProduceSortList.defaultDiTanID;
        }
        if (string.Equals(categoryID.ToString(), "7390"))
        {
            return ProduceSortList.defaultPinHua;
        }
        if (string.Equals(categoryID.ToString(), "7375"))
        {
            return ProduceSortList.defaultWallHole;
        }
        if (string.Equals(categoryID.ToString(), "7392"))
        {
            return ProduceSortList.defaultYaoXian;
        }
        if (string.Equals(categoryID.ToString(), "7391"))
        {
            return ProduceSortList.defaultBoDaXian;
        }
        if (string.Equals(categoryID.ToString(), "22260"))
        {
            return ProduceSortList.defaultGuiZaoNiChanPin;
        }
        if (string.Equals(categoryID.ToString(), "22270"))
        {
            return ProduceSortList.defaultGuiZaoNiSuCai;
        }
        if (string.Equals(categoryID.ToString(), "22800"))
        {
            return ProduceSortList.defaultGuiZaoNiCaiZhi;
        }
        // Categories not listed above, including 0 when no product row was found, are passed on as
        // their decimal text; 0 is passed as "0".
        return fnGetProductSortOnID(categoryID.ToString());
    }
}
