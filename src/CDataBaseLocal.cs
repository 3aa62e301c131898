/*
 * Reads and updates a local SQLite database through one shared connection, one shared command and
 * one shared reader. Every query method lazily creates the command from the open connection, loads
 * SQL and positional parameters through fnSetCommandText, runs it with ExecuteReader (writes too),
 * and closes the reader before returning. OpenDB must run before any query method, because they
 * all call dbConn.CreateCommand; CloseDB tears down reader, command and connection in that order.
 * Reads use the last matching row and fall back to defaults when nothing matches.
 * fnCheckHouseLayoutDownloadStatus also edits the product-ID list in
 * ShareMethods.currentProgramData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class CDataBaseLocal
{
    /// <summary>
    /// Set by OpenDB and cleared by CloseDB; every query method builds its command from it.
    /// </summary>
    private IDbConnection dbConn;
    /// <summary>
    /// Reused by every query method, so each call replaces the text and parameters left by the
    /// previous one.
    /// </summary>
    private IDbCommand dbCmd;
    private IDbCommand dbCmdChild;          //row with child view
    private IDataReader readerchild;
    /// <summary>
    /// Shared across methods; each method closes it before returning so the next command can run,
    /// and CloseDB closes any reader still open.
    /// </summary>
    private IDataReader reader;             // data return as a table  

    private static Dictionary<string, int> aps = null;

    public CDataBaseLocal() { }

    public void OpenDB(string path)
    {
        // The argument is handed to SqliteConnection as its connection string.
        dbConn = new SqliteConnection(path);
        dbConn.Open();
    }

    public void CloseDB()
    {
        // Release reader or it will create exception "SqliteException: unknown error" when updating database
        if (reader != null)
        {
            reader.Close();
            reader = null;
        }
        // Nulling the command makes the next query method create a fresh one from the connection
        // opened by a later OpenDB.
        if (dbCmd != null)
        {
            dbCmd.Dispose();
            dbCmd = null;
        }
        if (dbConn != null)
        {
            dbConn.Close();
            dbConn = null;
        }
    }

    private void fnSetCommandText(string query, params object[] values)
    {
        dbCmd.CommandText = query;
        dbCmd.Parameters.Clear();
        for (int i = 0; i < values.Length; i++)
        {
            IDbDataParameter parameter = dbCmd.CreateParameter();
            parameter.ParameterName = "@p" + i;
            parameter.Value = values[i] ?? string.Empty;
            dbCmd.Parameters.Add(parameter);
        }
    }

    #region Download Manager Begin

    /// <summary>
    /// 更新LOAD 流程,Furniture LOAD 下载流程
    /// </summary>
    public void fnUpdateLoadStatusModel(string strProductID, string strRenew)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string queryString = "select * from Products where Products.ID = @p0";
        fnSetCommandText(queryString, strProductID);
        reader = dbCmd.ExecuteReader();

        string productName = null;
        string productImageUrl = null;

        // If several Products rows match, the last non-null Name and ImageURL win.
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("Name")))
            {
                productName = reader.GetString(reader.GetOrdinal("Name"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ImageURL")))
            {
                productImageUrl = reader.GetString(reader.GetOrdinal("ImageURL"));
            }
        }
        reader.Close();

        // Nothing is written unless the product exists and both its Name and ImageURL are
        // non-null.
        if (productName != null && productImageUrl != null)
        {
            bool isInDownloadManagerTable = false;

            // Existence check for an upsert: any returned row means an entry for this product
            // already exists.
            string existsQueryString = "select Name from DownloadManagerList where DownloadType = 'Furnitures_single' and ID = @p0";
            fnSetCommandText(existsQueryString, strProductID);
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                isInDownloadManagerTable = true;
            }
            reader.Close();

            string writeQueryString = null;
            string downloadStatus = strRenew;

            if (isInDownloadManagerTable)
            {
                // An existing entry has only its DownloadStatus changed; its name, URL and time
                // are kept.
                writeQueryString = "update DownloadManagerList set DownloadStatus = @p0 where DownloadType = 'Furnitures_single' and ID = @p1";
                fnSetCommandText(writeQueryString, downloadStatus, strProductID);
            }
            else
            {
                writeQueryString = "INSERT INTO DownloadManagerList (ID ,Name ,DownloadUrl ,DownloadType ,DownloadStatus,FinishTime,resourceSize) VALUES (@p0,@p1,@p2,'Furnitures_single',@p3,@p4,0)";
                // A new entry stores the current local time as text and a resourceSize of 0.
                fnSetCommandText(writeQueryString, strProductID, productName, productImageUrl, downloadStatus, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            // The write goes through ExecuteReader like the reads, and its reader is closed at
            // once.
            reader = dbCmd.ExecuteReader();
            reader.Close();   // 记得更新完数据要CLOSE不然以后无法使用
        }
    }

    /// <summary>
    /// 根据home design的GUID查询出HouseLayout的Id
    /// </summary>
    public int fnGetHouseLayoutIDByGUID(string guid)
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        int houseLayoutId = 0;
        // 这个home design要check的状态还是在数据库检索
        string queryStringCheckStatus = "SELECT id FROM HouseLayoutSolutionDto WHERE gUID = @p0";
        fnSetCommandText(queryStringCheckStatus, guid);
        reader = dbCmd.ExecuteReader();
        // Returns 0 when no layout has this GUID, or the last id read if several do.
        while (reader.Read())
        {
            houseLayoutId = reader.GetInt32(0);
        }
        reader.Close();
        return houseLayoutId;
    }

    public void fnCheckHouseLayoutDownloadStatus()
    {
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }

        // 防止出现图片ID为数字时变成科学计数法,先过滤掉不正常的图片再查询数据库

        for (int i = ShareMethods.currentProgramData.houseLayoutProIDs.Count-1; i >=0; i--)
        {
            // Entries longer than 10 characters or empty are removed from the shared list itself,
            // so callers see the filtered list afterwards. Walking backwards keeps RemoveAt from
            // skipping the element that slides into the freed index.
            if (ShareMethods.currentProgramData.houseLayoutProIDs[i].Length > 10 || string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutProIDs[i]))
            {
                ShareMethods.currentProgramData.houseLayoutProIDs.RemoveAt(i);
            }
        }

        // 因为是数组查询，需要组装成可以执行的SQL语句(逗号分割的)
        string[] idParameterNames = new string[ShareMethods.currentProgramData.houseLayoutProIDs.Count];
        // One placeholder per remaining ID, e.g. three IDs give "@p0,@p1,@p2", matched in order to
        // the values passed below.
        for (int i = 0; i < idParameterNames.Length; i++)
        {
            idParameterNames[i] = "@p" + i;
        }
        string query_ID_String = String.Join(",", idParameterNames);

        // 这个home design要check的状态还是在数据库检索
        string queryStringCheckStatus = "SELECT count() from DownloadManagerList where DownloadType = 'Furnitures_single' and DownloadStatus = '2' and ID in ("+ query_ID_String + ")";
        fnSetCommandText(queryStringCheckStatus, ShareMethods.currentProgramData.houseLayoutProIDs.ToArray());
        reader = dbCmd.ExecuteReader();
        int countRecord = 0;
        while (reader.Read())
        {
            countRecord = reader.GetInt32(0);
        }
        reader.Close();

        //只有所有SKU数目，数据库有记录下载状态"2"(SourcesLoadStatus.DownloadComplete)才更新Othe step按钮为活动状态
        if (countRecord == ShareMethods.currentProgramData.houseLayoutProIDs.Count && ShareMethods.currentProgramData.originalGUID != null && ShareMethods.currentProgramData.originalGUID != string.Empty && ShareMethods.currentProgramData.originalGUID.Length>0)
        {
            string updateStatusQueryString = "update HouseLayoutSolutionDto set statusLoad = '1' where gUID = @p0";
            fnSetCommandText(updateStatusQueryString, ShareMethods.currentProgramData.originalGUID);
            reader = dbCmd.ExecuteReader();
            reader.Close();   // 记得更新完数据要CLOSE不然以后无法使用
        }

    }

    public UserCustomImage fnGetUserCustomImageData(string customID)
    {
        string queryString = "select * from UserCustomImage where GUID = @p0";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        fnSetCommandText(queryString, customID);
        reader = dbCmd.ExecuteReader();
        // With no matching row the object keeps its default values and GUID stays unset.
        UserCustomImage customImage = new UserCustomImage();

        while (reader.Read())
        {
            customImage.GUID = customID;
            // The integer ID column is turned into a string for the model.
            customImage.ID = reader.GetInt32(reader.GetOrdinal("ID"))+"";
            customImage.DownloadUrl = reader.GetString(reader.GetOrdinal("DownloadUrl"));
            customImage.State = reader.GetInt32(reader.GetOrdinal("State"));
            customImage.DefaultWidth = reader.GetDouble(reader.GetOrdinal("DefaultWidth"));
            customImage.DefaultHeight = reader.GetDouble(reader.GetOrdinal("DefaultHeight"));
        }
        reader.Close();// 记得更新完数据要CLOSE不然以后无法使用

        // 确保返回的对象不能是空引用
        return customImage;
    }

    public string fnGetD3ProductTexDownloadNameByProID(long productID)
    {
        // The scalar subquery picks one model for the product (SQLite uses its first row), then
        // every texture of that model is scanned.
        string queryString = "select ProductModelTextures.ImageU3DUrl from ProductModelTextures where ModelID = (SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  '"+ productID+"')";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        // Called without values, so any parameters left on the shared command are cleared.
        fnSetCommandText(queryString);
        reader = dbCmd.ExecuteReader();
        string D3ProductTexDownloadName = null;

        // Returns the last non-null ImageU3DUrl found, or null when the product has no model or
        // texture.
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")))
            {
                D3ProductTexDownloadName = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }
        }
        reader.Close();// 记得更新完数据要CLOSE不然以后无法使用

        return D3ProductTexDownloadName;
    }

    #endregion Download Manager End

    #region AIHouseLayout Begin

    /// <summary>
    /// 根据GUID查询AIroom的数据集合
    /// </summary>
    public MyDBAIRoomData fnGetAIRoomDataByGUID(string guid)
    {
        MyDBAIRoomData myData=new MyDBAIRoomData();

        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string query = "select * from AiRooms where GUID = @p0";
        fnSetCommandText(query, guid);
        reader = dbCmd.ExecuteReader();

        while (reader.Read())
        {
            // GUID is only filled in when a row exists, so an unset GUID tells the caller nothing
            // was found.
            myData.GUID = guid;

            if (!reader.IsDBNull(reader.GetOrdinal("StyleID")))
            {
                myData.StyleID = reader.GetInt32(reader.GetOrdinal("StyleID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("RoomType")))
            {
                myData.RoomType = reader.GetInt32(reader.GetOrdinal("RoomType"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("JsonFilePath")))
            {
                myData.JsonFilePath = reader.GetString(reader.GetOrdinal("JsonFilePath"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ImageFilePath")))
            {
                myData.ImageFilePath = reader.GetString(reader.GetOrdinal("ImageFilePath"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("SmallImageFilePath")))
            {
                myData.SmallImageFilePath = reader.GetString(reader.GetOrdinal("SmallImageFilePath"));
            }

            if (!reader.IsDBNull(reader.GetOrdinal("ProductIDs")))
            {
                myData.ProductIDs = reader.GetString(reader.GetOrdinal("ProductIDs"));
            }
            // The SolutionJsonUrl column is stored in the AIHouseJsonURL field.
            if (!reader.IsDBNull(reader.GetOrdinal("SolutionJsonUrl")))
            {
                myData.AIHouseJsonURL = reader.GetString(reader.GetOrdinal("SolutionJsonUrl"));
            }
        }
        reader.Close();

        return myData;
    }

    #endregion AIHouseLayout End

    /*QR code*/

    public ProductPriceOptionDetails fnGetD3ProductPriceOptionDetailByIDOrGUID(string dID, string dGUID)
    {
        ProductPriceOptionDetails qrModel = new ProductPriceOptionDetails();
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        string queryString = null;

        // Only a non-empty dID other than "0" selects the lookup by ID.
        if (dID != null && dID != string.Empty && dID!="0" && dID.Length!=0)
        {
            queryString = "select * from ProductPriceOptionDetails where ID = @p0";
        }
        fnSetCommandText(queryString, dID);

        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("ID")))
            {
                qrModel.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("PriceOptionID")))
            {
                qrModel.PriceOptionID = reader.GetInt32(reader.GetOrdinal("PriceOptionID"))+"";
            }
            if (!reader.IsDBNull(reader.GetOrdinal("ProductDraftID")))
            {
                qrModel.ProductDraftID = reader.GetString(reader.GetOrdinal("ProductDraftID"));
            }
        }
        reader.Close();// 记得更新完数据要CLOSE不然以后无法使用

        // The same dID is used here as a ProductID to fetch that product's model texture URL and
        // size.
        queryString = "select ProductModelTextures.ImageU3DUrl,ProductModelTextures.Width,ProductModelTextures.Height from ProductModelTextures where ModelID = (SELECT ProductModels.ID FROM ProductModels WHERE ProductID =  @p0)";
        fnSetCommandText(queryString, dID);
        reader = dbCmd.ExecuteReader();
        while (reader.Read())
        {
            if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")))
            {
                qrModel.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("Width")))
            {
                qrModel.Width = reader.GetDouble(reader.GetOrdinal("Width"));
            }
            if (!reader.IsDBNull(reader.GetOrdinal("Height")))
            {
                qrModel.Height = reader.GetDouble(reader.GetOrdinal("Height"));
            }
        }
        reader.Close();// 记得更新完数据要CLOSE不然以后无法使用

        return qrModel;
    }

    /// <summary>
    /// 更新组为已下载完成
    /// </summary>
    /// <param name="groupGUID"></param>
    public void fnGroupDownloadedUpdateDB(string groupGUID)
    {
        // Sets the group's downloaded flag to '1'; a GUID with no row changes nothing and raises
        // no error.
        string query = "update FavoriteGroupRelation set allProIsDownloaded = '1' where GUID = @p0";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        fnSetCommandText(query, groupGUID);
        reader = dbCmd.ExecuteReader();
        reader.Close();
    }

    /* Gaia Web AR */

    /// <summary>
    ///  this method use to get the A Texture ID that map to A Product id, from Model Aplication; (For WebAR)
    /// </summary>
    public long getTextureIDByProductID(string proID)
    {
        long textureID = 0; ;
        string query = "select ID from ProductModelTextures where ProductID = @p0";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        fnSetCommandText(query, proID);
        reader = dbCmd.ExecuteReader();
        // Returns 0 when no texture matches or its ID is NULL; with several matches the last one
        // read wins.
        while (reader.Read())
        {
            if (reader.IsDBNull(reader.GetOrdinal("ID")))
            {
                textureID = 0;
            }
            else
            {
                textureID = reader.GetInt64(reader.GetOrdinal("ID"));
            }
        }
        reader.Close();

        return textureID;
    }

    // 为了兼容不是第一次新建房子导致GUID一样的问题
    public bool fnCheckHouseNeedFixGUIDByGUID(string guid)
    {
        //第一步-查询是否打开了表FixHouseLayoutAutoUpload
        string fixHouseLayoutAutoUploadQueryString = "select name from sqlite_master where type = 'table' and name = 'FixHouseLayoutAutoUpload'";
        // Looks the table up in sqlite_master first, so the second query never runs against a
        // table that is not there.
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        fnSetCommandText(fixHouseLayoutAutoUploadQueryString);
        reader = dbCmd.ExecuteReader();
        bool isFixTableExist = false;
        while (reader.Read())
        {
            isFixTableExist = true;
        }
        reader.Close();

        // True only when the table exists and holds a row with this SolutionGUID.
        bool isFixGUIDExist = false;
        // 第二步-查询是否是GUID日期最后一次记录GUID是否存在
        if (isFixTableExist)
        {
            string fixHouseLayoutAutoUploadGUIDQueryString = "select * from FixHouseLayoutAutoUpload where SolutionGUID = @p0";
            if (dbCmd == null)
            {
                dbCmd = dbConn.CreateCommand();
            }
            fnSetCommandText(fixHouseLayoutAutoUploadGUIDQueryString, guid);
            reader = dbCmd.ExecuteReader();
            while (reader.Read())
            {
                isFixGUIDExist = true;
            }
            reader.Close();
        }

        return isFixGUIDExist;
    }

    public void fnDeleteHouseImageData(List<string> guids)
    {
        string query_GUID_String = "";
        // Builds one placeholder per GUID, e.g. two GUIDs give "@p0,@p1", bound in list order
        // below.
        for (int i = 0; i < guids.Count; i++)
        {
            if (i == guids.Count - 1)
            {
                query_GUID_String += "@p" + i;
            }
            else
            {
                query_GUID_String += "@p" + i + ",";
            }
        }
        // Deletes the screenshot-relationship rows of every listed layout solution.
        string queryStringDelete = "delete from D3ProductScreenshotRelationshipDto where HouseLayoutSolutionDtoGUID in ("+ query_GUID_String + ")";
        if (dbCmd == null)
        {
            dbCmd = dbConn.CreateCommand();
        }
        fnSetCommandText(queryStringDelete, guids.ToArray());
        reader = dbCmd.ExecuteReader();
        reader.Close();

    }
} //Enf of 'CDataBaseLocal '
