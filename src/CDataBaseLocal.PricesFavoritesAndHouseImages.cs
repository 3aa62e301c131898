/*
 * Reads dealer lists, product prices, favourite groups and house screenshot records from the local
 * database into dictionaries and DTOs. Every query method reuses the class's shared dbCmd and
 * reader fields. It creates the command on first use, clears its parameters, sets the SQL, runs
 * ExecuteReader, clears the parameters again, maps each row and closes the reader before
 * returning. Comma-separated ID strings pass through SplitInList and then AddInParameters, which
 * binds each item as a numbered parameter on dbCmd and returns the placeholder text for an IN
 * clause. Those two calls therefore have to come after Parameters.Clear and before ExecuteReader.
 * Each query overwrites the shared reader field, so one query's rows are consumed and its reader
 * closed before the next query runs.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;


using System;

using System.Data;

public partial class CDataBaseLocal
{

    /// <summary>
    /// Takes a comma-separated list of product IDs and returns each product's dealer rows, keyed by
    /// ProductID. A product with no rows in D3ProductJingXiaoShangDto has no key at all, rather
    /// than an empty list, so callers should check with ContainsKey or TryGetValue.
    /// </summary>
    public Dictionary<int, List<ProductJingXiaoShang>> GetProductStoreAddressByProductIDs(string IDs)
    {

        Dictionary<int, List<ProductJingXiaoShang>> jingxiaoshangByProductIDs = new Dictionary<int, List<ProductJingXiaoShang>>();
        // The command object is created lazily and then shared by every query in the class; each
        // method repeats this check because any of them may run first.
        if (null == dbCmd)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.Parameters.Clear();
        // The IDs are bound as numeric parameters @p0, @p1 and so on, not pasted into the SQL
        // text; an empty or null list becomes "in (NULL)", which matches no row, so the result is
        // an empty dictionary.
        string cmdStr = "select * from D3ProductJingXiaoShangDto where ProductID in (" + AddInParameters(SplitInList(IDs), true) + ")";
        dbCmd.CommandText = cmdStr;

        reader = dbCmd.ExecuteReader();
        // The parameters are already bound once the reader is open, so clearing them here leaves
        // the shared command empty for whichever query uses it next.
        dbCmd.Parameters.Clear();
        while (reader.Read())
        {

            ProductJingXiaoShang jxs = new ProductJingXiaoShang();


            jxs.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));

            jxs.ID = reader.GetInt32(reader.GetOrdinal("ID"));

            jxs.Contacts = reader.GetString(reader.GetOrdinal("Contacts"));

            jxs.address = reader.GetString(reader.GetOrdinal("address"));

            jxs.cityid = reader.GetString(reader.GetOrdinal("cityid"));

            jxs.BusinessHours = reader.GetString(reader.GetOrdinal("BusinessHours"));

            jxs.ContactNumber = reader.GetString(reader.GetOrdinal("ContactNumber"));

            jxs.DealerName = reader.GetString(reader.GetOrdinal("DealerName"));



            // Groups rows by product. Example: rows (ProductID 5, dealer A), (5, B), (7, C)
            // produce {5: [A, B], 7: [C]}, with dealers listed in the order the reader returns
            // them.
            if (jingxiaoshangByProductIDs.ContainsKey(jxs.ProductID))
            {

                jingxiaoshangByProductIDs[jxs.ProductID].Add(jxs);

            }
            else
            {

                List<ProductJingXiaoShang> dealers = new List<ProductJingXiaoShang>();
                dealers.Add(jxs);
                jingxiaoshangByProductIDs.Add(jxs.ProductID, dealers);

            }


        }
        // The reader is a shared field, so it is closed before returning to free the command for
        // the next query.
        reader.Close();

        return jingxiaoshangByProductIDs;
    }


    /// <summary>
    /// Returns the FinallyPrice of one ProductPrices row, or 0 when no row matches or the stored
    /// price is NULL; 0 therefore cannot be told apart from a missing price.
    /// </summary>
    public double GetProPriceByPriceID(int priceID)
    {
        double finalPrice = 0;
        string cmdStr = "select FinallyPrice from ProductPrices where ID = '" + priceID + "'";
        if (null == dbCmd)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = cmdStr;

        reader = dbCmd.ExecuteReader();
        // If several rows matched, each one overwrites finalPrice, so the last row read wins.
        while (reader.Read())
        {
            if (reader.IsDBNull(reader.GetOrdinal("FinallyPrice")))
            {
            }
            else
            {
                finalPrice = reader.GetDouble(reader.GetOrdinal("FinallyPrice"));
            }


        }
        reader.Close();
        return finalPrice;
    }

    /// <summary>
    /// Maps each requested price ID to its FinallyPrice as a double. IDs with no row are absent
    /// from the result, while rows with a NULL price are present with the value 0.
    /// </summary>
    public Dictionary<int, double> GetProductPricesByPriceIDsStr(string priceIDs)
    {
        Dictionary<int, double> productPrices = new Dictionary<int, double>();
        if (null == dbCmd)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.Parameters.Clear();
        string cmdStr = @"select ID,FinallyPrice from ProductPrices where ID in (" + AddInParameters(SplitInList(priceIDs), true) + ")";
        dbCmd.CommandText = cmdStr;

        reader = dbCmd.ExecuteReader();
        dbCmd.Parameters.Clear();
        while (reader.Read())
        {
            int id = reader.GetInt32(reader.GetOrdinal("ID"));
            double price = 0;
            // A NULL price keeps the default of 0 and the row is still added, unlike
            // GetProPricesByPriceIDs, which drops such rows.
            if (reader.IsDBNull(reader.GetOrdinal("FinallyPrice")))
            {
            }
            else
            {
                price = reader.GetDouble(reader.GetOrdinal("FinallyPrice"));
            }

            // If the same ID comes back twice, only the first price read is kept and later rows
            // are ignored.
            if (!productPrices.ContainsKey(id))
            {
                productPrices.Add(id, price);
            }

        }
        reader.Close();

        return productPrices;
    }


    /// <summary>
    /// Same lookup as GetProductPricesByPriceIDsStr, but returns float prices and leaves out any
    /// row whose ID or price is NULL.
    /// </summary>
    public Dictionary<int, float> GetProPricesByPriceIDs(string IDs)
    {
        if (null == dbCmd)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.Parameters.Clear();
        string cmdStr = @"select ID,FinallyPrice from ProductPrices where ID in (" + AddInParameters(SplitInList(IDs), true) + ")";
        dbCmd.CommandText = cmdStr;

        reader = dbCmd.ExecuteReader();
        dbCmd.Parameters.Clear();
        Dictionary<int, float> productPrice = new Dictionary<int, float>();
        while (reader.Read())
        {
            // Rows with a NULL ID or NULL price are skipped entirely, so the caller sees those IDs
            // as missing rather than priced at 0.
            if (reader.IsDBNull(reader.GetOrdinal("ID")) || reader.IsDBNull(reader.GetOrdinal("FinallyPrice")))
            {
            }
            else
            {

                // Dictionary.Add throws if the same ID is read twice;
                // GetProductPricesByPriceIDsStr guards against that case with ContainsKey.
                productPrice.Add(reader.GetInt32(reader.GetOrdinal("ID")), reader.GetFloat(reader.GetOrdinal("FinallyPrice")));
            }


        }
        reader.Close();

        return productPrice;
    }

    /// <summary>
    /// Loads a favourite group set in two passes. First it reads every FavoriteGroup row whose
    /// GroupRelationGUID equals guid, then it reads the products of all those groups. Each
    /// product's GroupGUID ties it back to one entry in groupList.
    /// </summary>
    public FavoritesGroup fnFavoritesGroupDataByGUID(string guid)
    {
        FavoritesGroup supFavoritesGroup = new FavoritesGroup();
        supFavoritesGroup.groupList = new List<HouseGroupProduct>();
        supFavoritesGroup.groupProList = new List<RoomProductDto>();
        // Collects the GUID of each group read in the first pass; it becomes the IN list for the
        // product query.
        List<string> groupGUIDList = new List<string>();
        string cmdStr = "SELECT * FROM FavoriteGroup WHERE GroupRelationGUID =  @guid";
        if (null == dbCmd)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.CommandText = cmdStr;
        dbCmd.Parameters.Clear();
        IDbDataParameter guidParam = dbCmd.CreateParameter();
        guidParam.ParameterName = "@guid";
        // A null guid is sent as an empty string, so the query runs and normally returns no rows
        // instead of binding a null value.
        guidParam.Value = guid ?? string.Empty;
        dbCmd.Parameters.Add(guidParam);
        reader = dbCmd.ExecuteReader();
        dbCmd.Parameters.Clear();
        while (reader.Read())
        {
            HouseGroupProduct group = new HouseGroupProduct();

            group.GUID = reader.GetString(reader.GetOrdinal("GUID"));
            groupGUIDList.Add(group.GUID);
            // Layout and product links are left null here; the group's products are returned
            // separately in groupProList rather than attached to each group.
            group.HouseLayoutGUID = null;
            group.Products = null;
            if (reader.IsDBNull(reader.GetOrdinal("ParentGUID")))
            {
                group.ParentGUID = null;
            }
            else
                group.ParentGUID = reader.GetString(reader.GetOrdinal("ParentGUID"));
            group.Level = reader.GetInt32(reader.GetOrdinal("Level"));
            group.key = reader.GetString(reader.GetOrdinal("key"));
            // NULL columns get fixed fallbacks: angel 0, coordinate "0_0", FlipStatus "00" and
            // realSize "100_100_100", so downstream code always receives a value to parse.
            if (reader.IsDBNull(reader.GetOrdinal("angel")))
            {
                group.angel = 0;

            }
            else
                group.angel = reader.GetDouble(reader.GetOrdinal("angel"));

            if (reader.IsDBNull(reader.GetOrdinal("coordinate")))
            {
                group.coordinate = "0_0";
            }
            else
                group.coordinate = reader.GetString(reader.GetOrdinal("coordinate"));

            if (reader.IsDBNull(reader.GetOrdinal("FlipStatus")))
            {
                group.FlipStatus = "00";
            }
            else
                group.FlipStatus = reader.GetString(reader.GetOrdinal("FlipStatus"));
            if (reader.IsDBNull(reader.GetOrdinal("realSize")))
            {
                group.realSize = "100_100_100";
            }
            else
                group.realSize = reader.GetString(reader.GetOrdinal("realSize"));
            group.DeleteStatus = 0;
            supFavoritesGroup.groupList.Add(group);
        }


        reader.Close();

        dbCmd.Parameters.Clear();
        // GUIDs are bound as string parameters. If the first pass found no groups, the clause
        // becomes "in(NULL)" and no products are loaded. The left join keeps favourite products
        // that have no Products row, with IsMaterial and IsMiniVersion then NULL.
        cmdStr = "SELECT FavoriteGroupProduct.*,Products.IsMaterial,Products.IsMiniVersion FROM FavoriteGroupProduct left join Products on FavoriteGroupProduct.productID = Products.ID WHERE FavoriteGroupProduct.GroupGUID in(" + AddInParameters(groupGUIDList, false) + ")";
        dbCmd.CommandText = cmdStr;
        reader = dbCmd.ExecuteReader();
        dbCmd.Parameters.Clear();

        while (reader.Read())
        {
            RoomProductDto groupProduct = new RoomProductDto();
            groupProduct.id = "0";
            // Each load gives every product a new random GUID and an id of "0", so the same
            // favourite gets a different gUID on every call.
            groupProduct.gUID = Guid.NewGuid().ToString();
            groupProduct.RoomDtoGuid = null;
            groupProduct.productID = reader.GetString(reader.GetOrdinal("productID"));
            groupProduct.categoryID = reader.GetInt32(reader.GetOrdinal("categoryID"));
            if (reader.IsDBNull(reader.GetOrdinal("productCompanyID")))
            {
                groupProduct.productCompanyID = null;
            }
            else
                groupProduct.productCompanyID = reader.GetString(reader.GetOrdinal("productCompanyID"));
            groupProduct.productPriceID = reader.GetString(reader.GetOrdinal("productPriceID"));
            groupProduct.price = reader.GetDouble(reader.GetOrdinal("price"));
            groupProduct.originalSize = reader.GetString(reader.GetOrdinal("originalSize"));
            groupProduct.realSize = reader.GetString(reader.GetOrdinal("realSize"));
            groupProduct.coordinate = reader.GetString(reader.GetOrdinal("coordinate"));
            groupProduct.FlipStatus = reader.GetString(reader.GetOrdinal("FlipStatus"));
            groupProduct.isPendant = reader.GetInt32(reader.GetOrdinal("isPendant"));

            groupProduct.wallGUID = null;
            groupProduct.lightRange = reader.GetDouble(reader.GetOrdinal("lightRange"));
            groupProduct.lightness = reader.GetDouble(reader.GetOrdinal("lightness"));
            // IsMaterial comes from the left-joined Products table and is NULL when the product is
            // missing there; that case is treated as 0.
            if (!reader.IsDBNull(reader.GetOrdinal("isMaterial")))
            {
                groupProduct.isMaterial = reader.GetInt32(reader.GetOrdinal("isMaterial"));
            }
            else
            {
                groupProduct.isMaterial = 0;
            }
            groupProduct.isInSaling = 0;
            groupProduct.angle = reader.GetDouble(reader.GetOrdinal("angle"));
            groupProduct.marginFloor = reader.GetDouble(reader.GetOrdinal("marginFloor"));

            groupProduct.marginLeft = 0;
            groupProduct.productTimeStamp = null;
            groupProduct.productOverdue = reader.GetInt32(reader.GetOrdinal("productOverdue"));
            groupProduct.productRootID = reader.GetString(reader.GetOrdinal("productRootID"));

            if (reader.IsDBNull(reader.GetOrdinal("ProductDtoTextureURL")))
            {
                groupProduct.ProductDtoTextureURL = string.Empty;
            }
            else
                groupProduct.ProductDtoTextureURL = reader.GetString(reader.GetOrdinal("ProductDtoTextureURL"));
            groupProduct.DeleteStatus = 0;

            if (reader.IsDBNull(reader.GetOrdinal("ModelID")))
            {
                groupProduct.ModelID = null;
            }
            else
                groupProduct.ModelID = reader.GetString(reader.GetOrdinal("ModelID"));
            if (reader.IsDBNull(reader.GetOrdinal("MakeupID")))
            {
                groupProduct.MakeupID = null;
            }
            else
                groupProduct.MakeupID = reader.GetString(reader.GetOrdinal("MakeupID"));

            groupProduct.UpProductGUID = null;
            groupProduct.OnProductsGUID = null;

            groupProduct.BeddingGUID = null;

            if (reader.IsDBNull(reader.GetOrdinal("PriceOptionalDetailGUID")))
            {
                groupProduct.PriceOptionalDetailGUID = "0";
            }
            else
                groupProduct.PriceOptionalDetailGUID = reader.GetString(reader.GetOrdinal("PriceOptionalDetailGUID"));

            if (reader.IsDBNull(reader.GetOrdinal("PriceOptionDetailID")))
            {
                groupProduct.PriceOptionDetailID = "0";
            }
            else
                groupProduct.PriceOptionDetailID = reader.GetInt32(reader.GetOrdinal("PriceOptionDetailID")).ToString();
            groupProduct.GroupGUID = reader.GetString(reader.GetOrdinal("GroupGUID"));

            if (reader.IsDBNull(reader.GetOrdinal("isUserCreate")))
            {
                groupProduct.isUserCreate = 0;
            }
            else
                groupProduct.isUserCreate = reader.GetInt32(reader.GetOrdinal("isUserCreate"));

            if (reader.IsDBNull(reader.GetOrdinal("RelationProductID")))
            {
                groupProduct.RelationProductID = 0;
            }
            else
                groupProduct.RelationProductID = reader.GetInt32(reader.GetOrdinal("RelationProductID"));

            // The column is first read as a boolean. If the provider rejects that, it is read as
            // an integer, where 0 means false and any other value means true. If both reads fail,
            // it falls back to false. When the column is NULL, isMiniVersion is not assigned at
            // all.
            if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion")))
            {
                try
                {
                    groupProduct.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
                }
                catch
                {
                    try
                    {
                        int miniVersionValue = reader.GetInt32(reader.GetOrdinal("IsMiniVersion"));
                        if (miniVersionValue == 0)
                        {
                            groupProduct.isMiniVersion = false;
                        }
                        else
                            groupProduct.isMiniVersion = true;
                    }
                    catch
                    {
                        groupProduct.isMiniVersion = false;
                    }

                }

            }

            supFavoritesGroup.groupProList.Add(groupProduct);
        }


        reader.Close();
        return supFavoritesGroup;
    }

    /// <summary>
    /// Returns the screenshot records linked to one house layout solution. A null guid is sent as
    /// an empty string, and rows without a Guid are left out.
    /// </summary>
    public List<D3ProductScreenshotRelationshipDto> getHouseImageByHouseGUID(string guid)
    {
        if (null == dbCmd)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string cmdStr = "SELECT * FROM D3ProductScreenshotRelationshipDto WHERE HouseLayoutSolutionDtoGUID = @guid";
        dbCmd.CommandText = cmdStr;
        dbCmd.Parameters.Clear();
        IDbDataParameter guidParam = dbCmd.CreateParameter();
        guidParam.ParameterName = "@guid";
        guidParam.Value = guid ?? string.Empty;
        dbCmd.Parameters.Add(guidParam);
        reader = dbCmd.ExecuteReader();
        dbCmd.Parameters.Clear();
        List<D3ProductScreenshotRelationshipDto> imageList = new List<D3ProductScreenshotRelationshipDto>();
        while (reader.Read())
        {
            D3ProductScreenshotRelationshipDto img = new D3ProductScreenshotRelationshipDto();
            // Rows with a NULL Guid are still read but not added, so every returned record has
            // gUID set.
            bool hasGuid = true;
            if (reader.IsDBNull(reader.GetOrdinal("Guid")))
            {
                hasGuid = false;
            }
            else
                img.gUID = reader.GetString(reader.GetOrdinal("Guid"));
            // NULL roomGuid, downLoadUrl and SmallImageUrl values leave those fields at whatever
            // the new DTO starts with; only Type, isMainPhoto and CloudRenderProgress get explicit
            // fallbacks.
            if (reader.IsDBNull(reader.GetOrdinal("roomGuid")))
            {

            }
            else
                img.RoomGUID = reader.GetString(reader.GetOrdinal("roomGuid"));
            if (reader.IsDBNull(reader.GetOrdinal("downLoadUrl")))
            {

            }
            else
                img.downLoadUrl = reader.GetString(reader.GetOrdinal("downLoadUrl"));

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageUrl")))
            {

            }
            else
                img.SmallImageUrl = reader.GetString(reader.GetOrdinal("SmallImageUrl"));

            if (reader.IsDBNull(reader.GetOrdinal("Type")))
            {
                img.Type = 0;
            }
            else
                img.Type = reader.GetInt32(reader.GetOrdinal("Type"));

            if (reader.IsDBNull(reader.GetOrdinal("isMainPhoto")))
            {
                img.isMainPhoto = false;
            }
            else
                img.isMainPhoto = reader.GetBoolean(reader.GetOrdinal("isMainPhoto"));

            if (reader.IsDBNull(reader.GetOrdinal("isMainPhoto")))
            {
                img.isMainPhoto = false;
            }
            else
                img.isMainPhoto = reader.GetBoolean(reader.GetOrdinal("isMainPhoto"));

            // A NULL render progress becomes 0.
            if (reader.IsDBNull(reader.GetOrdinal("CloudRenderProgress")))
            {
                img.CloudRenderProgress = 0;
            }
            else
                img.CloudRenderProgress = reader.GetInt32(reader.GetOrdinal("CloudRenderProgress"));

            if (hasGuid)
            {
                imageList.Add(img);
            }
        }


        reader.Close();
        return imageList;
    }
    /// <summary>
    /// Same mapping as getHouseImageByHouseGUID but filtered by roomGuid. It fills only gUID,
    /// RoomGUID, the two URLs and Type, so isMainPhoto and CloudRenderProgress keep the DTO's
    /// initial values.
    /// </summary>
    public List<D3ProductScreenshotRelationshipDto> getHouseImageByRoomGUID(string guid)
    {
        if (null == dbCmd)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string cmdStr = "SELECT * FROM D3ProductScreenshotRelationshipDto WHERE roomGuid = @guid";
        dbCmd.CommandText = cmdStr;
        dbCmd.Parameters.Clear();
        IDbDataParameter guidParam = dbCmd.CreateParameter();
        guidParam.ParameterName = "@guid";
        guidParam.Value = guid ?? string.Empty;
        dbCmd.Parameters.Add(guidParam);
        reader = dbCmd.ExecuteReader();
        dbCmd.Parameters.Clear();
        List<D3ProductScreenshotRelationshipDto> imageList = new List<D3ProductScreenshotRelationshipDto>();
        while (reader.Read())
        {
            D3ProductScreenshotRelationshipDto img = new D3ProductScreenshotRelationshipDto();
            bool hasGuid = true;
            if (reader.IsDBNull(reader.GetOrdinal("Guid")))
            {
                hasGuid = false;
            }
            else
                img.gUID = reader.GetString(reader.GetOrdinal("Guid"));
            if (reader.IsDBNull(reader.GetOrdinal("roomGuid")))
            {

            }
            else
                img.RoomGUID = reader.GetString(reader.GetOrdinal("roomGuid"));
            if (reader.IsDBNull(reader.GetOrdinal("downLoadUrl")))
            {

            }
            else
                img.downLoadUrl = reader.GetString(reader.GetOrdinal("downLoadUrl"));

            if (reader.IsDBNull(reader.GetOrdinal("SmallImageUrl")))
            {

            }
            else
                img.SmallImageUrl = reader.GetString(reader.GetOrdinal("SmallImageUrl"));

            if (reader.IsDBNull(reader.GetOrdinal("Type")))
            {
                img.Type = 0;
            }
            else
                img.Type = reader.GetInt32(reader.GetOrdinal("Type"));

            if (hasGuid)
            {
                imageList.Add(img);
            }
        }


        reader.Close();
        return imageList;
    }

    /// <summary>
    /// Takes comma-separated screenshot GUIDs and returns a map from each found Guid to its
    /// SmallImageUrl. A NULL URL becomes an empty string, and requested GUIDs with no row are
    /// absent.
    /// </summary>
    public Dictionary<string, string> getNoSmallImgHouseImageByGUIDs(string guids)
    {
        if (null == dbCmd)
        {
            dbCmd = dbConn.CreateCommand();
        }
        dbCmd.Parameters.Clear();
        string cmdStr = "SELECT Guid,SmallImageUrl FROM D3ProductScreenshotRelationshipDto WHERE Guid in(" + AddInParameters(SplitInList(guids), false) + ")";
        dbCmd.CommandText = cmdStr;
        reader = dbCmd.ExecuteReader();
        dbCmd.Parameters.Clear();
        Dictionary<string, string> imageList = new Dictionary<string, string>();
        while (reader.Read())
        {

            bool hasGuid = true;
            string guid = string.Empty;
            string smallImgUrl = string.Empty;
            // A NULL Guid leaves hasGuid false, so the row is skipped and its SmallImageUrl is
            // never read.
            if (reader.IsDBNull(reader.GetOrdinal("Guid")))
            {
                hasGuid = false;
            }
            else
            {
                guid = reader.GetString(reader.GetOrdinal("Guid"));
                if (reader.IsDBNull(reader.GetOrdinal("SmallImageUrl")))
                {
                    smallImgUrl = string.Empty;
                }
                else
                    smallImgUrl = reader.GetString(reader.GetOrdinal("SmallImageUrl"));

            }

            if (hasGuid)
            {
                // Dictionary.Add throws if two returned rows share the same Guid.
                imageList.Add(guid, smallImgUrl);
            }
        }


        reader.Close();
        return imageList;
    }

    /// <summary>
    /// Splits a comma-separated list and strips whitespace and surrounding single or double quotes
    /// from each item, then drops empty items. Example: " 12, '34' ,,\"x\" " yields "12", "34",
    /// "x". The second Trim handles quoted padding such as "' 5'" becoming "5". A null list yields
    /// nothing.
    /// </summary>
    private static IEnumerable<string> SplitInList(string list)
    {
        return (list ?? string.Empty).Split(',').Select(s => s.Trim().Trim('\'', '"').Trim()).Where(s => s.Length > 0);
    }

    /// <summary>
    /// Adds one parameter to the shared dbCmd per item and returns the comma-joined parameter names
    /// for use inside an IN clause. It must run after the caller clears dbCmd.Parameters and before
    /// ExecuteReader.
    /// </summary>
    private string AddInParameters(IEnumerable<string> items, bool numeric)
    {
        List<string> names = new List<string>();
        foreach (string item in items)
        {
            IDbDataParameter param = dbCmd.CreateParameter();
            // Names are numbered from the count of parameters added so far in this call, so three
            // items give @p0, @p1 and @p2; numbering restarts at @p0 on every call.
            param.ParameterName = "@p" + names.Count;
            long number;
            // With numeric set, an item that parses as a long is bound as a number, so "12"
            // compares as 12. An item that does not parse, such as "abc", is still bound as a
            // string rather than rejected.
            if (numeric && long.TryParse(item, out number))
                param.Value = number;
            else
                param.Value = item;
            dbCmd.Parameters.Add(param);
            names.Add(param.ParameterName);
        }
        // An empty list returns "NULL" so the SQL reads "in (NULL)", which is valid and matches
        // nothing, instead of "in ()", which is a syntax error.
        return names.Count == 0 ? "NULL" : string.Join(",", names.ToArray());
    }
}
