public partial class CDataBaseLocal {
    /// <summary>
    /// Builds one Products entry per ID in proIDs and returns them keyed by that same ID string.
    /// All lookups run on the shared dbCmd inside one transaction, which is committed only after
    /// every ID has been processed. An empty list still opens and commits a transaction and returns
    /// an empty dictionary. A duplicate ID makes releaseData.Add throw inside the try, so the whole
    /// call rolls back and rethrows instead of returning partial results.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, Products> fnGetReleaseDataByIDs(System.Collections.Generic.List<string> proIDs) {
        // dbCmd is a field that is reused across calls, so the command is only created when none
        // exists yet.
        if ((object)dbCmd == null) {
            dbCmd = dbConn.CreateCommand();
        }
        // The transaction is started before the try. If BeginTransaction itself throws, there is
        // nothing to roll back, and the exception leaves without the catch block's cleanup.
        dbCmd.Transaction = dbConn.BeginTransaction();
        // The 120-second timeout applies to every query below, because they all reuse this one
        // command object.
        dbCmd.CommandTimeout = 120;
        dbCmd.CommandType = System.Data.CommandType.Text;
        System.Collections.Generic.Dictionary<string, Products> releaseData = new System.Collections.Generic.Dictionary<string, Products>();
        try {
        // Each ID goes through a fixed chain of steps: product row, model existence check, first
        // model row, model ID, textures and materials, subgroups, then category, sort and
        // floor-texture data. Each step reads only what the earlier steps have already filled in.
        foreach (string productId in proIDs) {
            // @productId is bound once here and reused by the product, model-check, model and
            // model-ID queries, until it is cleared at the end of the model section or on the
            // not-found path.
            SetProductIdParameter(productId);
            // A product whose CategoryID or ImageURL is null returns no row here and is handled as
            // not found. If the left join yields several rows for one ID, each row overwrites the
            // same object, so the last row wins.
            string productSql = "select Products.*,DownloadManagerList.DownloadStatus from Products left join DownloadManagerList on Products.ID = DownloadManagerList.ID where Products.CategoryID is not null and Products.ImageURL is not null and Products.ID = @productId";
            bool found = false;
            dbCmd.CommandText = productSql;
            reader = dbCmd.ExecuteReader();
            // A single Products instance is created per ID. It is filled in by every later step
            // and is the object finally added to the dictionary.
            Products product = new Products();
            while (reader.Read()) {
                found = true;
                product.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                // A null DefaultPriceID sets both price fields to 0. Otherwise DefaultFinallyPrice
                // is read without a null check, so it is expected to be set whenever
                // DefaultPriceID is.
                if (reader.IsDBNull(reader.GetOrdinal("DefaultPriceID"))) {
                    product.DefaultPriceID = 0;
                    product.DefaultFinallyPrice = 0;
                } else {
                    product.DefaultPriceID = reader.GetInt32(reader.GetOrdinal("DefaultPriceID"));
                    product.DefaultFinallyPrice = reader.GetDouble(reader.GetOrdinal("DefaultFinallyPrice"));
                }
                // CategoryID needs no null check here, because the where clause already excludes
                // rows where it is null.
                product.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
                // A string column is read only when its reported data type name is "text",
                // compared case-insensitively. A null, or any other type name, gives an empty
                // string, and the same pattern repeats for the columns below.
                if (!reader.IsDBNull(reader.GetOrdinal("Name")) && reader.GetDataTypeName(reader.GetOrdinal("Name")).ToLower() == "text") {
                    product.Name = reader.GetString(reader.GetOrdinal("Name"));
                } else {
                    product.Name = string.Empty;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("Unit")) && reader.GetDataTypeName(reader.GetOrdinal("Unit")).ToLower() == "text") {
                    product.Unit = reader.GetString(reader.GetOrdinal("Unit"));
                } else {
                    product.Unit = string.Empty;
                }
                if (reader.IsDBNull(reader.GetOrdinal("IsMaterial"))) {
                    product.IsMaterial = false;
                } else {
                    product.IsMaterial = reader.GetBoolean(reader.GetOrdinal("IsMaterial"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("ImageURL")) && reader.GetDataTypeName(reader.GetOrdinal("ImageURL")).ToLower() == "text") {
                    product.ImageURL = reader.GetString(reader.GetOrdinal("ImageURL"));
                } else {
                    product.ImageURL = string.Empty;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("SmallImageURL")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageURL")).ToLower() == "text") {
                    product.SmallImageURL = reader.GetString(reader.GetOrdinal("SmallImageURL"));
                } else {
                    product.SmallImageURL = string.Empty;
                }
                // When ButtonImageUrl or CanUseIn3D is null, the field keeps whatever default
                // Products gives it, rather than being set explicitly.
                if (!reader.IsDBNull(reader.GetOrdinal("ButtonImageUrl"))) {
                    product.ButtonImageUrl = reader.GetString(reader.GetOrdinal("ButtonImageUrl"));
                }
                if (!reader.IsDBNull(reader.GetOrdinal("CanUseIn3D"))) {
                    product.CanUseIn3D = reader.GetInt32(reader.GetOrdinal("CanUseIn3D"));
                }
                // IsMiniVersion accepts either storage form. It is first read as a boolean, then
                // as an integer where 0 means false and any other value, such as 2, means true. If
                // both reads fail, it is false.
                if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion"))) {
                    try {
                        product.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
                    } catch {
                        try {
                            int miniVersionValue = reader.GetInt32(reader.GetOrdinal("IsMiniVersion"));
                            if (miniVersionValue == 0) {
                                product.isMiniVersion = false;
                            } else {
                                product.isMiniVersion = true;
                            }
                        } catch {
                            product.isMiniVersion = false;
                        }
                    }
                }
            }
            // The reader must be closed before dbCmd can execute its next query. Every step below
            // therefore closes its reader before reassigning CommandText.
            reader.Close();
            // An ID with no matching row still gets a dictionary entry, holding a Products with
            // only its default field values. The model, category, sort and floor-texture lookups
            // are all skipped for it.
            if (!found) {
                dbCmd.Parameters.Clear();
                releaseData.Add(productId, product);
                continue;
            }
            // This query is used only to find out whether any model row exists for the product;
            // none of its columns are read.
            string modelCheckSql = "select * from ProductModels where ProductModels.ProductID = @productId";
            dbCmd.CommandText = modelCheckSql;
            reader = dbCmd.ExecuteReader();
            bool hasModels = false;
            while (reader.Read()) {
                hasModels = true;
            }
            reader.Close();
            if (hasModels) {
                // Only the first joined row is read, because of the break at the end of the loop.
                // Each product therefore contributes exactly one model built from that row.
                string modelSql = "select * from Products inner join ProductModels on Products.ID = ProductModels.ProductID and Products.ID = @productId";
                dbCmd.CommandText = modelSql;
                reader = dbCmd.ExecuteReader();
                ProductModels model = new ProductModels();
                while (reader.Read()) {
                    if (!reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text") {
                        model.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
                    } else {
                        model.U3DFileUrl = string.Empty;
                    }
                    if (!reader.IsDBNull(reader.GetOrdinal("PlanformUrl")) && reader.GetDataTypeName(reader.GetOrdinal("PlanformUrl")).ToLower() == "text") {
                        model.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));
                    } else {
                        model.PlanformUrl = string.Empty;
                    }
                    if (!reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize"))) {
                        model.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));
                    } else {
                        model.U3DFileResourceSize = 0;
                    }
                    // Length, Width and Height are read without null checks. They first seed both
                    // sets of dimension fields, and the Product* columns replace the second set
                    // only when they are non-null. For example, Length 100 with a null
                    // ProductLength keeps ProductLength at 100, while a ProductLength of 80 sets
                    // it to 80.
                    model.Length = reader.GetInt32(reader.GetOrdinal("Length"));
                    model.Weight = reader.GetInt32(reader.GetOrdinal("Width"));
                    model.Height = reader.GetInt32(reader.GetOrdinal("Height"));
                    model.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
                    model.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
                    model.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));
                    if (!reader.IsDBNull(reader.GetOrdinal("ProductLength"))) {
                        model.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
                    }
                    if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth"))) {
                        model.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
                    }
                    if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight"))) {
                        model.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));
                    }
                    break;
                }
                reader.Close();
                // The model's ID is taken from the first ProductModels row for this product.
                // hasModels guarantees that at least one such row exists.
                string modelIdSql = "select * from ProductModels where ProductModels.ProductID = @productId";
                dbCmd.CommandText = modelIdSql;
                reader = dbCmd.ExecuteReader();
                while (reader.Read()) {
                    model.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                    break;
                }
                // The model is appended even if some of its columns fell back to empty or zero
                // values. Later steps find it through ModelList.
                product.ModelList.Add(model);
                reader.Close();
                // The remaining model-related queries do not use @productId, so the parameter is
                // dropped here. The model IDs are written into the SQL text instead.
                dbCmd.Parameters.Clear();
                // This loop builds a parenthesised, comma-separated ID list. Models with IDs "5"
                // and "9" give "(5,9)", and a single model "5" gives "(5)". If the list were empty
                // the string would stay "(", which is why the Count check below guards its use.
                string modelIds = "(";
                for (int index = 0; index < product.ModelList.Count; index++) {
                    ProductModels listedModel = product.ModelList[index];
                    if (index == product.ModelList.Count - 1) {
                        modelIds = modelIds + listedModel.ID + ")";
                    } else {
                        modelIds = modelIds + listedModel.ID + ",";
                    }
                }
                if (product.ModelList.Count > 0) {
                    // Each texture row is attached to the model whose ID string equals the row's
                    // ModelID. A row whose ModelID matches no listed model is read but not stored.
                    string textureSql = "select * from ProductModelTextures where ProductModelTextures.ModelID in " + modelIds;
                    dbCmd.CommandText = textureSql;
                    reader = dbCmd.ExecuteReader();
                    while (reader.Read()) {
                        ProductModelTextures texture = new ProductModelTextures();
                        texture.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
                        // This uses the inverted form of the text-type check: a null value or a
                        // non-"text" type gives an empty string, and only otherwise is the string
                        // read.
                        if (reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) || reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() != "text") {
                            texture.ImageU3DUrl = string.Empty;
                        } else {
                            texture.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize"))) {
                            texture.ImageU3DFileResourceSize = 0;
                        } else {
                            texture.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) || reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() != "text") {
                            texture.smallImageU3DUrl = string.Empty;
                        } else {
                            texture.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize"))) {
                            texture.smallImageU3DUrlResourceSize = 0;
                        } else {
                            texture.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) || reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() != "text") {
                            texture.NormalU3DUrl = string.Empty;
                        } else {
                            texture.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte"))) {
                            texture.NormalU3DFileSizeByte = 0;
                        } else {
                            texture.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) || reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() != "text") {
                            texture.ImageTextureUrl = string.Empty;
                        } else {
                            texture.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize"))) {
                            texture.ImageTextureFileSizeByte = 0;
                        } else {
                            texture.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) || reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() != "text") {
                            texture.SmallImageTextureUrl = string.Empty;
                        } else {
                            texture.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize"))) {
                            texture.SmallImageTextureFileSizeByte = 0;
                        } else {
                            texture.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) || reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() != "text") {
                            texture.WrapperUrl = string.Empty;
                        } else {
                            texture.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize"))) {
                            texture.WrapperFileSizeByte = 0;
                        } else {
                            texture.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) || reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() != "text") {
                            texture.SmallWrapperUrl = string.Empty;
                        } else {
                            texture.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize"))) {
                            texture.SmallWrapperFileSizeByte = 0;
                        } else {
                            texture.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("Width"))) {
                            texture.Width = 0;
                        } else {
                            texture.Width = reader.GetInt32(reader.GetOrdinal("Width"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("Height"))) {
                            texture.Height = 0;
                        } else {
                            texture.Height = reader.GetInt32(reader.GetOrdinal("Height"));
                        }
                        // ProductID and ModelID are read without null checks and compared as
                        // strings, in the same form that model.ID was stored.
                        texture.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
                        string modelId = reader.GetInt32(reader.GetOrdinal("ModelID")).ToString();
                        for (int modelIndex = 0; modelIndex < product.ModelList.Count; modelIndex++) {
                            ProductModels ownerModel = product.ModelList[modelIndex];
                            if (ownerModel.ID == modelId) {
                                ownerModel.ModelMakeUPList.Add(texture);
                                break;
                            }
                        }
                    }
                    reader.Close();
                    // Material rows are read from the same inlined model ID list. Name and
                    // RGBAColor are read without null checks, and ModelTextureID falls back to 0
                    // when reading it throws for any reason, such as a null value.
                    string materialSql = "select * from ProductModelMaterials where ModelID in " + modelIds;
                    dbCmd.CommandText = materialSql;
                    reader = dbCmd.ExecuteReader();
                    while (reader.Read()) {
                        ProductMaterial material = new ProductMaterial();
                        material.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                        material.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
                        material.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
                        material.Name = reader.GetString(reader.GetOrdinal("Name"));
                        try {
                            material.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
                        } catch {
                            material.ModelTextureID = 0;
                        }
                        material.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));
                        string materialModelId = material.ModelID.ToString();
                        for (int materialModelIndex = 0; materialModelIndex < product.ModelList.Count; materialModelIndex++) {
                            ProductModels materialModel = product.ModelList[materialModelIndex];
                            if (materialModel.ID == materialModelId) {
                                // ModelMaterialList is created on the first material that matches
                                // a model, so a model with no materials may keep a null list.
                                if ((object)materialModel.ModelMaterialList == null) {
                                    materialModel.ModelMaterialList = new System.Collections.Generic.List<ProductMaterial>();
                                }
                                materialModel.ModelMaterialList.Add(material);
                                break;
                            }
                        }
                    }
                    reader.Close();
                }
                // hasTextures becomes true as soon as any listed model has at least one texture.
                // The subgroup query runs only in that case, because subgroups are stored on
                // textures.
                bool hasTextures = false;
                for (int textureModelIndex = 0; textureModelIndex < product.ModelList.Count; textureModelIndex++) {
                    ProductModels textureModel = product.ModelList[textureModelIndex];
                    for (int textureIndex = 0; textureIndex < textureModel.ModelMakeUPList.Count; textureIndex++) {
                        hasTextures = true;
                    }
                }
                if (hasTextures) {
                    // Each subgroup goes to the first texture, scanning models and then their
                    // textures in list order, whose ProductID equals the row's ProductID. If no
                    // texture matches, the subgroup is read but kept nowhere.
                    string subGroupSql = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID in " + modelIds;
                    dbCmd.CommandText = subGroupSql;
                    reader = dbCmd.ExecuteReader();
                    while (reader.Read()) {
                        ProductModelSubGroups subGroup = new ProductModelSubGroups();
                        if (!reader.IsDBNull(reader.GetOrdinal("Code")) && reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text") {
                            subGroup.Code = reader.GetString(reader.GetOrdinal("Code"));
                        } else {
                            subGroup.Code = string.Empty;
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) || reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() != "text") {
                            subGroup.ShaderUrl = string.Empty;
                        } else {
                            subGroup.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
                        }
                        if (reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize"))) {
                            subGroup.ShaderFileResourceSize = 0;
                        } else {
                            subGroup.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));
                        }
                        // The assigned flag lets the inner break also end the outer model loop, so
                        // each subgroup is added at most once.
                        bool assigned = false;
                        string subGroupProductId = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
                        for (int subGroupModelIndex = 0; subGroupModelIndex < product.ModelList.Count; subGroupModelIndex++) {
                            ProductModels subGroupModel = product.ModelList[subGroupModelIndex];
                            for (int subGroupTextureIndex = 0; subGroupTextureIndex < subGroupModel.ModelMakeUPList.Count; subGroupTextureIndex++) {
                                ProductModelTextures subGroupTexture = subGroupModel.ModelMakeUPList[subGroupTextureIndex];
                                if (subGroupTexture.ProductID == subGroupProductId) {
                                    subGroupTexture.TextureList.Add(subGroup);
                                    assigned = true;
                                    break;
                                }
                            }
                            if (assigned) {
                                break;
                            }
                        }
                    }
                    reader.Close();
                }
            }
            // On the path without models, @productId is still bound at this point. Clearing it
            // leaves the category query with no stale parameter.
            dbCmd.Parameters.Clear();
            // The category ID is written into the SQL text directly, because the parameter list
            // was just cleared.
            string categorySql = "select * from D3ProductCategory where id = '" + product.CategoryID + "'";
            dbCmd.CommandText = categorySql;
            reader = dbCmd.ExecuteReader();
            // If no category row matches, categoryName keeps its Products default. With several
            // matching rows, the last one read decides the value.
            while (reader.Read()) {
                if (!reader.IsDBNull(reader.GetOrdinal("mValue")) && reader.GetDataTypeName(reader.GetOrdinal("mValue")).ToLower() == "text") {
                    product.categoryName = reader.GetString(reader.GetOrdinal("mValue"));
                } else {
                    product.categoryName = string.Empty;
                }
                if (!reader.IsDBNull(reader.GetOrdinal("value")) && reader.GetDataTypeName(reader.GetOrdinal("value")).ToLower() == "text") {
                    product.categoryName = reader.GetString(reader.GetOrdinal("value"));
                } else {
                    product.categoryName = string.Empty;
                }
            }
            reader.Close();
            // The sort value comes from fnGetProductSort for the same ID string. It is called
            // while this method's transaction is still open and before the product is added.
            product.proSort = fnGetProductSort(productId);
            string floorTextureUrl = null;
            string aroundCornerUrl = null;
            int floorTextureSize = 0;
            int aroundCornerSize = 0;
            // The four out values are copied straight onto the product. Whatever
            // fnGetFloorTextureDownLoadUrl returns, including null URLs or zero sizes, is stored
            // unchanged.
            fnGetFloorTextureDownLoadUrl(productId, out floorTextureUrl, out floorTextureSize, out aroundCornerUrl, out aroundCornerSize);
            product.FloorTexturedownloadURL = floorTextureUrl;
            product.FloorTextureResourceSize = floorTextureSize;
            product.AroundCornerURL = aroundCornerUrl;
            product.AroundCornerResourceSize = aroundCornerSize;
            // Add throws ArgumentException if proIDs contains the same ID twice. The catch then
            // discards every product gathered so far.
            releaseData.Add(productId, product);
        }
        } catch {
            // reader is a field that may be null, or left closed by an earlier step or call. It is
            // closed only if it is still open, so that Rollback can run on the command.
            if ((object)reader != null && !reader.IsClosed) {
                reader.Close();
            }
            // Rolling back undoes whatever this transaction did before the failure. This includes
            // a failure raised by fnGetProductSort or fnGetFloorTextureDownLoadUrl.
            dbCmd.Transaction.Rollback();
            // The caller does not reach CloseDB, so the shared command and its connection are
            // released here; the next call then begins its transaction on a new command.
            CloseDB();
            throw;
        }
        // Commit is reached only after every ID has been added. A caller therefore receives either
        // the complete dictionary or an exception.
        dbCmd.Transaction.Commit();
        return releaseData;
    }

    private void SetProductIdParameter(string productId) {
        dbCmd.Parameters.Clear();
        System.Data.IDbDataParameter parameter = dbCmd.CreateParameter();
        parameter.ParameterName = "@productId";
        parameter.Value = productId;
        dbCmd.Parameters.Add(parameter);
    }
}
