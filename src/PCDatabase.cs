/*
 * Each public insert method opens one connection and transaction through Write and stores every
 * object with Save, which reflects it into a column map, makes the table fit that map through
 * Ensure and then runs INSERT OR REPLACE. knownTables remembers which column sets were already
 * fitted, so Ensure runs only the first time a given table sees a given set of columns. Readers
 * open a connection of their own and return an empty list, null or empty string when the table
 * does not exist yet. No method here creates the file's tables in advance; they appear on the
 * first save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The PC client's writer of the local SQLite database (pcDBPath), which CDataBaseLocal reads: it
/// stores what the server sends (products with their models, textures, prices and options,
/// categories, category properties, smart rooms, favourite groups, design addresses) and the
/// service call log, and reads a few of them back. A row's columns are the stored object's public
/// fields and properties of simple type; a missing table or column is added first.
/// </summary>
public class PCDatabase
{
    /// <summary>
    /// Shared instance; knownTables belongs to the instance, so the table checks are skipped on
    /// later saves only while callers keep using this one.
    /// </summary>
    public static readonly PCDatabase pcDatabase = new PCDatabase();

    /// <summary>
    /// Static and writable; knownTables keys include this path, so pointing it at another file
    /// makes every table get checked again.
    /// </summary>
    public static string pcDBPath = Application.streamingAssetsPath + "/app.sqlite3";

    /// <summary>
    /// Entries are "path|table|column names" in the row's column order; a row with any other set or
    /// order of columns runs Ensure once more.
    /// </summary>
    readonly HashSet<string> knownTables = new HashSet<string>();

    /// <summary>
    /// Every call opens a new connection, and the callers own it and dispose it with using.
    /// </summary>
    SqliteConnection Open()
    {
        SqliteConnection conn = new SqliteConnection("URI=file:" + pcDBPath);
        conn.Open();
        return conn;
    }

    static bool IsSimple(Type t)
    {
        // Nullable types are unwrapped, so int? and DateTime? count as simple; lists and nested
        // objects do not, which is why product models and prices are saved as rows of their own.
        t = Nullable.GetUnderlyingType(t) ?? t;
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(double) || t == typeof(decimal) || t == typeof(DateTime);
    }

    /// <summary>
    /// A Dictionary row is used as it stands. For other objects properties go in first and fields
    /// second, so a field whose name differs from a property only in case overwrites that
    /// property's value.
    /// </summary>
    static Dictionary<string, object> Columns(object row)
    {
        var values = row as Dictionary<string, object>;
        if (values != null) return values;
        values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (PropertyInfo p in row.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            if (p.CanRead && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType)) values[p.Name] = p.GetValue(row, null);
        foreach (FieldInfo f in row.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (IsSimple(f.FieldType)) values[f.Name] = f.GetValue(row);
        return values;
    }

    /// <summary>
    /// The type comes from the first value a new table or column sees: a null gives TEXT, so a
    /// number column whose first value was null is declared TEXT; bool and enum values give
    /// INTEGER.
    /// </summary>
    static string SqlType(object value)
    {
        if (value is string || value is DateTime || value == null) return "TEXT";
        if (value is double || value is float || value is decimal) return "REAL";
        return "INTEGER";
    }

    static IDbCommand Command(IDbConnection conn, string sql, params object[] args)
    {
        IDbCommand cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        for (int i = 0; i < args.Length; i++)
        {
            IDbDataParameter p = cmd.CreateParameter();
            p.ParameterName = "@p" + i;
            p.Value = args[i] is Enum ? Convert.ToInt32(args[i]) : (args[i] ?? DBNull.Value);
            cmd.Parameters.Add(p);
        }
        return cmd;
    }

    static string InList(int count, int first = 0)
    {
        return string.Join(",", Enumerable.Range(first, count).Select(i => "@p" + i).ToArray());
    }

    /// <summary>
    /// Makes sure table exists with the columns of values (key the primary key of a new table).
    /// </summary>
    void Ensure(IDbConnection conn, string table, string key, Dictionary<string, object> values)
    {
        // Names compare case-insensitively, matching the column dictionary, so "id" and "ID" count
        // as the same column.
        var have = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        using (IDataReader r = Command(conn, "PRAGMA table_info(\"" + table + "\")").ExecuteReader())
            while (r.Read()) have.Add(r.GetString(1));
        if (have.Count == 0)
        {
            // key is marked PRIMARY KEY only here, when the table is created; with a null key, as
            // for LogInfo, the table has no primary key and every save adds a new row.
            string cols = string.Join(", ", values.Select(v => "\"" + v.Key + "\" " + SqlType(v.Value) + (v.Key.Equals(key, StringComparison.OrdinalIgnoreCase) ? " PRIMARY KEY" : "")).ToArray());
            Command(conn, "CREATE TABLE \"" + table + "\" (" + cols + ")").ExecuteNonQuery();
            return;
        }
        // An existing table only gains missing columns; the types and the key it was made with
        // stay as they are.
        foreach (var v in values)
            if (!have.Contains(v.Key)) Command(conn, "ALTER TABLE \"" + table + "\" ADD COLUMN \"" + v.Key + "\" " + SqlType(v.Value)).ExecuteNonQuery();
    }

    /// <summary>
    /// Stores row in table, replacing the row of the same key; extra adds or overrides columns as
    /// name, value pairs.
    /// </summary>
    void Save(IDbConnection conn, string table, string key, object row, params object[] extra)
    {
        // A null row is ignored, so callers can pass list items unchecked.
        if (row == null) return;
        // The copy makes extra override columns whatever their case and leaves a caller's
        // dictionary unchanged.
        var values = new Dictionary<string, object>(Columns(row), StringComparer.OrdinalIgnoreCase);
        // extra is read as name, value pairs; an odd last item is ignored.
        for (int i = 0; i + 1 < extra.Length; i += 2) values[(string)extra[i]] = extra[i + 1];
        if (knownTables.Add(pcDBPath + "|" + table + "|" + string.Join(",", values.Keys.ToArray())))
            Ensure(conn, table, key, values);
        string names = string.Join(",", values.Keys.Select(k => "\"" + k + "\"").ToArray());
        // INSERT OR REPLACE drops the old row with the same primary key and inserts the new one,
        // so columns this row does not name become NULL rather than keeping old values.
        Command(conn, "INSERT OR REPLACE INTO \"" + table + "\" (" + names + ") VALUES (" + InList(values.Count) + ")",
            values.Values.ToArray()).ExecuteNonQuery();
    }

    bool HasTable(IDbConnection conn, string table)
    {
        // The count comes back as an object, so it is compared as text with "0".
        return Command(conn, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@p0", table).ExecuteScalar().ToString() != "0";
    }

    /// <summary>
    /// Rows of sql as T, each column set on the field or property of the same name.
    /// </summary>
    List<T> Read<T>(string table, string sql, params object[] args) where T : class, new()
    {
        var list = new List<T>();
        using (SqliteConnection conn = Open())
        {
            // A missing table gives an empty list instead of an SQL error.
            if (!HasTable(conn, table)) return list;
            using (IDataReader r = Command(conn, sql, args).ExecuteReader())
            {
                while (r.Read())
                {
                    T item = new T();
                    for (int i = 0; i < r.FieldCount; i++)
                        if (!r.IsDBNull(i)) SetMember(item, r.GetName(i), r.GetValue(i));
                    list.Add(item);
                }
            }
        }
        return list;
    }

    static void SetMember(object target, string name, object value)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
        PropertyInfo p = target.GetType().GetProperty(name, flags);
        // A field is looked up only when there is no property of that name; a property without a
        // setter therefore leaves t null and the column is skipped.
        FieldInfo f = p == null ? target.GetType().GetField(name, flags) : null;
        Type t = p != null && p.CanWrite ? p.PropertyType : f != null ? f.FieldType : null;
        if (t == null || !IsSimple(t)) return;
        Type u = Nullable.GetUnderlyingType(t) ?? t;
        // SQLite returns integers as long, so for an int member the value 5L becomes 5 through
        // ChangeType; enums go through int, and a text "1" or "true" becomes true for a bool.
        object v = u.IsEnum ? Enum.ToObject(u, Convert.ToInt32(value)) : u == typeof(bool) && value is string ? (object)(value.ToString() == "1" || value.ToString().ToLower() == "true") : Convert.ChangeType(value, u);
        if (p != null) p.SetValue(target, v, null); else f.SetValue(target, v);
    }

    /// <summary>
    /// Returns the first column of each row as text, skipping NULLs.
    /// </summary>
    List<string> Column(string table, string sql, params object[] args)
    {
        var list = new List<string>();
        using (SqliteConnection conn = Open())
        {
            if (!HasTable(conn, table)) return list;
            using (IDataReader r = Command(conn, sql, args).ExecuteReader())
                while (r.Read()) if (!r.IsDBNull(0)) list.Add(r.GetValue(0).ToString());
        }
        return list;
    }

    /// <summary>
    /// One transaction per call: if work throws, Commit is never reached and disposing the
    /// transaction rolls all of its saves back.
    /// </summary>
    void Write(Action<IDbConnection> work)
    {
        using (SqliteConnection conn = Open())
        using (IDbTransaction tr = conn.BeginTransaction())
        {
            work(conn);
            tr.Commit();
        }
    }

    /// <summary>
    /// Stores the products with their models (textures, materials, sub groups), prices, price
    /// details, options and option details. keepExisting leaves products already stored as they
    /// are. False when storing fails.
    /// </summary>
    public bool insertProductByServiceResponseDatas(List<ServiceResponseProductData> products, bool keepExisting)
    {
        if (products == null) return false;
        try
        {
            // The stored IDs are read on a separate connection before the write starts and
            // compared as strings.
            List<string> stored = keepExisting ? getDownloadedProByProIDs(products.Select(p => p.ID.ToString()).ToList()) : new List<string>();
            Write(conn =>
            {
                foreach (ServiceResponseProductData p in products)
                {
                    if (p == null || stored.Contains(p.ID.ToString())) continue;
                    // Only the product's simple columns go into Products; its lists go to the
                    // tables below.
                    Save(conn, "Products", "ID", p);
                    foreach (var m in p.Models ?? new List<ServiceResponseProductModelData>())
                    {
                        // Models are linked to their product by the added ProductID column,
                        // textures to both model and product, materials and sub groups to the
                        // model.
                        Save(conn, "ProductModels", "ID", m, "ProductID", p.ID);
                        foreach (var t in m.Textures ?? new List<ServiceResponseProductModelTextureData>()) Save(conn, "ProductModelTextures", "ID", t, "ModelID", m.ID, "ProductID", p.ID);
                        foreach (var t in m.Materials ?? new List<ServiceResponseProductModelMaterialData>()) Save(conn, "ProductModelMaterials", "ID", t, "ModelID", m.ID);
                        foreach (var t in m.SubGroups ?? new List<ServiceResponseProductModelSubGroupData>()) Save(conn, "ProductModelSubGroups", "ID", t, "ModelID", m.ID);
                    }
                    // Prices and their details are saved with their own columns only; no product
                    // column is added here.
                    foreach (var x in p.Prices ?? new List<ServiceResponseProductPriceData>()) Save(conn, "ProductPrices", "ID", x);
                    foreach (var x in p.PriceDetails ?? new List<ServiceResponseProductPriceDetailData>()) Save(conn, "ProductPriceDetails", "ID", x);
                    foreach (var x in p.PriceOptions ?? new List<ServiceResponseProductPriceOptionData>()) Save(conn, "ProductPriceOptions", "ID", x);
                    foreach (var x in p.PriceOptionDetails ?? new List<ServiceResponseProductPriceOptionDetailData>()) Save(conn, "ProductPriceOptionDetails", "ID", x);
                }
            });
            return true;
        }
        catch (Exception e)
        {
            // Any failure rolls the whole batch back (see Write), and the caller sees only false.
            Debug.Log("insertProductByServiceResponseDatas " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// The IDs among proIDs whose product details are stored already.
    /// </summary>
    public List<string> getDownloadedProByProIDs(List<string> proIDs)
    {
        if (proIDs == null || proIDs.Count == 0) return new List<string>();
        // IDs absent from Products are simply missing from the result; an empty or null list skips
        // the query.
        return Column("Products", "SELECT ID FROM Products WHERE ID IN (" + InList(proIDs.Count) + ")", proIDs.Cast<object>().ToArray());
    }

    public List<ServiceResponseProductData> GetProduct(List<string> productIDs)
    {
        if (productIDs == null || productIDs.Count == 0) return new List<ServiceResponseProductData>();
        return Read<ServiceResponseProductData>("Products", "SELECT * FROM Products WHERE ID IN (" + InList(productIDs.Count) + ")", productIDs.Cast<object>().ToArray());
    }

    public List<ServiceResponseProductData> GetProduct(List<int> productIDs)
    {
        // Converts to strings and uses the string overload, so a null list gives an empty result.
        return GetProduct(productIDs == null ? null : productIDs.Select(i => i.ToString()).ToList());
    }

    /// <summary>
    /// Stores the product category tree (D3ProductCategory; mValue holds the name as well).
    /// </summary>
    public void insertProductCategoryByResponseDatas(List<ProductCategoryABCs> categories)
    {
        if (categories == null) return;
        // mValue repeats Value in its own column; a null category is skipped by Save, and the
        // lambda guards c.Value for it.
        Write(conn => { foreach (var c in categories) Save(conn, "D3ProductCategory", "ID", c, "mValue", c == null ? null : c.Value); });
    }

    public ProductCategoryABCs GetProductCatogory(int categoryID)
    {
        // Null when no category has that ID or the table does not exist.
        return Read<ProductCategoryABCs>("D3ProductCategory", "SELECT * FROM D3ProductCategory WHERE ID = @p0", categoryID).FirstOrDefault();
    }

    /// <summary>
    /// Stores which categories (CategoryID, comma separated) have which property (Properties).
    /// </summary>
    public void insertCategoryProperties(List<CategoryConfigResponseDataCategoryConfig> configs)
    {
        if (configs == null) return;
        Write(conn =>
        {
            foreach (var c in configs)
            {
                if (c == null) continue;
                // Built as a dictionary so the columns get these names: Mark is stored as
                // Properties, CategoryIDText as CategoryID.
                Save(conn, "CategoryProperties", "ID", new Dictionary<string, object> { { "ID", c.ID }, { "Properties", c.Mark }, { "CategoryID", c.CategoryIDText } });
            }
        });
    }

    /// <summary>
    /// The category IDs that have the property name (e.g. 环绕椅, chairs set round a table).
    /// </summary>
    public List<int> GetPutChairData(string name)
    {
        var ids = new List<int>();
        // Cells hold comma separated IDs: cells "3, 5" and "5,7" give 3, 5, 7 in order of first
        // appearance; parts that are not numbers are dropped.
        foreach (string cell in Column("CategoryProperties", "SELECT CategoryID FROM CategoryProperties WHERE Properties = @p0", name))
            foreach (string part in cell.Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id) && !ids.Contains(id)) ids.Add(id);
            }
        return ids;
    }

    /// <summary>
    /// Names of the categories categoryIDs.
    /// </summary>
    public List<string> GetChairCategory(List<int> categoryIDs)
    {
        if (categoryIDs == null || categoryIDs.Count == 0) return new List<string>();
        // Names come back in the order SQLite returns them, not the order of categoryIDs, and IDs
        // with no category are left out.
        return Column("D3ProductCategory", "SELECT Value FROM D3ProductCategory WHERE ID IN (" + InList(categoryIDs.Count) + ")", categoryIDs.Cast<object>().ToArray());
    }

    /// <summary>
    /// Stores the smart room layouts (AiRooms, ProductIDs comma separated).
    /// </summary>
    public void insertAIRooms(List<AIRoomsData> rooms)
    {
        if (rooms == null) return;
        Write(conn =>
        {
            foreach (var r in rooms)
                if (r != null) Save(conn, "AiRooms", "GUID", r, "ProductIDs", r.ProductIDs == null ? string.Empty : string.Join(",", r.ProductIDs.ToArray()));
        });
    }

    /// <summary>
    /// Stores a design's address (HouseSolutionArea, by SolutionGUID).
    /// </summary>
    public void InsertLocation(BuildingAddress address)
    {
        // A missing GUID would leave no key to store under, so such addresses are skipped;
        // HouseType is stored as text, empty when it has no value.
        if (address == null || string.IsNullOrEmpty(address.SolutionGUID)) return;
        Write(conn => Save(conn, "HouseSolutionArea", "SolutionGUID", address, "HouseType", address.HouseType.HasValue ? address.HouseType.Value.ToString() : string.Empty));
    }

    public string GetPriceDescription(int priceID)
    {
        // Empty string when the price or the table is missing.
        return Column("ProductPrices", "SELECT Description FROM ProductPrices WHERE ID = @p0", priceID).FirstOrDefault() ?? string.Empty;
    }

    /// <summary>
    /// Logs a call to the web API: its address, request, answer and outcome.
    /// </summary>
    public void AddServiceLogToLogInfo(string url, string requestJson, string output, string outputParams, bool isSuccess)
    {
        LogInfoObject log = new LogInfoObject();
        log.CallingFileName = "UnityToService";
        log.CallingFuncName = url;
        log.CallingOS = Application.platform.ToString();
        log.CallingTime = DateTime.Now;
        log.CallingJson = requestJson;
        log.CallingParams = string.Empty;
        log.TargetFunName = url;
        log.TargetOS = "Service";
        log.OutputJson = output;
        log.OutputParams = outputParams;
        log.IsSuccess = isSuccess;
        // On failure the answer itself serves as the error message.
        log.ErrorMessage = isSuccess ? string.Empty : output;
        log.ErrorType = string.Empty;
        log.CompletedTime = DateTime.Now;
        // The null key makes LogInfo a table without a primary key, so each call adds one row.
        Write(conn => Save(conn, "LogInfo", null, log));
    }

    public void ClearLogInfo()
    {
        // Runs outside Write; when no log was ever written there is no table and nothing is done.
        using (SqliteConnection conn = Open())
            if (HasTable(conn, "LogInfo")) Command(conn, "DELETE FROM LogInfo").ExecuteNonQuery();
    }

    /// <summary>
    /// Keeps the server's ID (GroupGUID) of a group just made a favourite, under the group's
    /// favourite GUID (RelationGUID).
    /// </summary>
    public void InsertFavrioutGroupCallBackGUID(FavoriteGroupsResultData data)
    {
        if (data == null) return;
        // Keyed by the server's GroupGUID, so saving the same group again replaces its relation.
        Write(conn => Save(conn, "FavoriteGroupRelation", "GUID", new Dictionary<string, object>
        {
            { "GUID", data.GroupGUID }, { "RelationGUID", data.RelationGUID }, { "RelationImageUrl", data.RelationImageUrl }
        }));
    }

    public string GetFavrioutGroupGUID(string relationGUID)
    {
        // Empty string when no group is stored for that favourite GUID.
        return Column("FavoriteGroupRelation", "SELECT GUID FROM FavoriteGroupRelation WHERE RelationGUID = @p0", relationGUID).FirstOrDefault() ?? string.Empty;
    }
}
