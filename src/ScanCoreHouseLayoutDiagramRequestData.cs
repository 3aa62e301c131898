/*
 * Defines plain request and response data shapes for several service calls: favourite groups and
 * their details, house solutions, company logo lists, house layout scans and file uploads, profile
 * updates, and panorama rendering. Request classes carry CustomerID plus call-specific fields,
 * often with a ClientOSType number. Each response class derives from defaultAddData and adds a
 * single Result property holding its payload. That payload is a list, a nested object or, for
 * panorama rendering, a plain string.
 */
using System.Collections.Generic;
 
/// <summary>
/// Result lists group entries, each pairing a group GUID with a related GUID and its image URL.
/// </summary>
public class FavoriteGroupsReponseResultData : defaultAddData { 

    public List<FavoriteGroupsResultData> Result { set; get; }
     
}

public class FavoriteGroupsResultData {
    public string GroupGUID { set; get; }
    public string RelationGUID { set; get; }
    public string RelationImageUrl { set; get; }
}

public class RemoveFavoriteGroupRequestData {
		  public int CustomerID { set; get; }
    public string GUID { set; get; }
}

public class RemoveFavoriteReponseResulteData : defaultAddData {
     public FavoriteGroupsResultData Result { set; get; }
}
 

public class GetFavoriteGroupsRequestData {
    public int CustomerID { set; get; }
    /// <summary>
    /// This is a paged request; the matching response returns RecordCount alongside the
    /// FavoriateGroups list.
    /// </summary>
    public int PageSize { set; get; }
    public int PageIndex { set; get; }
}

public class GetFavoriteGroupsReponseResultData : defaultAddData { 
    public FavrioutAllGroupsResultData Result { set; get; }
}

public class FavrioutAllGroupsResultData {
    public int RecordCount { set; get; }
    public List<FavoriteGroupsData> FavoriateGroups { set; get; }
}

public class FavoriteGroupsData {
    public string GUID { set; get; }
	public string ImageUrl { set; get; }
}
  
#region 方案模式

public class HouseLayoutSolutionRoomFavrioutRequestData {
    public int CustomerID { set; get; }
    public string SolutionGUID { set; get; }
}

#endregion


#region 获取公司下拉列表
public class GetCompanyMiniLogosRequestData {
    public int CustomerID { set; get; }
    public int ClientOSType { set; get; }
}
public class CompanyMiniLogosReponseResultData : defaultAddData { 
    public List<MiniLogosData> Result { set; get; }
}
public class MiniLogosData {
    public int CompanyID { set; get; }
    public string LogoUrl { set; get; }
}

#endregion

 
#region 点击收藏获取收藏信息


public class FavrioutGroupsDetailsRequestData
{
	public int CustomerID { set; get; }
    public string RelationGUID { set; get; }
	public int ClientOSType { set; get; }
}
public class FavrioutGroupsDetailReponseData : defaultAddData
{ 
	public FavrioutGroupsDetailReponseResultData Result { set; get; }
}
/// <summary>
/// Bundles what is returned for one favourite: the group, its relation record, the group's products
/// and a separate list of core products.
/// </summary>
public class FavrioutGroupsDetailReponseResultData
{
     public RequestGroupsData FavoriteGroup { set; get; }

    public FavoriteGroupRelationData FavoriteGroupRelation { set; get; }
       

	public List<RequestGroupsProductsData> FavoriteGroupProducts { set; get; }
    public List<ServiceResponseProductData> CoreProducts { get; set; } 
}
public class FavoriteGroupRelationData
{
    public int ID { set; get; }
    public string GUID { set; get; }
    public string ImageURL { set; get; }
    public int LoginCustomID { set; get; }
    public int isDownloaded { set; get; }
    public int allProIsDownloaded { set; get; }
    public string GroupName { set; get; }
}
#endregion

#region 扫描户型号识别返回json 
public class ScanCoreHouseLayoutDiagramReqeustData { 
	public int CustomerID { set; get; }
	public string TmpFileLocalPath { set; get; }
	public int ScanType { set; get; }
    public int ClientOSType { set; get; }
}
public class ScanCoreHouseLayoutDiagramReponseData : defaultAddData { 
	public ScanCoreHouseLayoutDiagramReponseResultData Result { set; get; }
}
/// <summary>
/// The scan result comes back as a raw Json string, with AppliedScanType carried as its own field.
/// </summary>
public class ScanCoreHouseLayoutDiagramReponseResultData { 
	public string Json { set; get; }
	public int AppliedScanType { set; get; }
}
public class UploadFilesReponseData : defaultAddData { 
    public List<UploadFilesResultData> Result { set; get; }
}
public class UploadFilesResultData{ 
    public string ClientFileName { set; get; }
    public string ServerPathInfo { set; get; }
}




#endregion


#region 个人个人中心资料相关

public class UpdateCustomeIdentityTypeRequetData {
    public int CustomerID { set; get; }
    /// <summary>
    /// Nullable, so the identity type can be left null, unlike the plain int fields here, which
    /// default to 0.
    /// </summary>
    public int? IdentityType { set; get; }
}

public class UpdateIdentityAddress {
    public int CustomerID { set; get; }
    public string CustomerAddressDetail { set; get; }
}

public class UpdateIdentityName {
    public int CustomerID { set; get; }
    public string CustomerBasicInfoName { set; get; }
}


#endregion
#region 生成全景图
public class RenderHousePanoramaRequestData {
    public int CustomerID { set; get; }
    public string SolutionGUID { set; get; }
    public string RoomGUID { set; get; }
    public string ImageGUID { set; get; }
    public string ImageURL { set; get; }
    public int ClientOSType { set; get; }
}

public class RenderHousePanoramaReponseData : defaultAddData { 
    /// <summary>
    /// Result is a bare string here, unlike the object or list payloads of the other responses.
    /// </summary>
    public string Result { set; get; }  
}
#endregion
