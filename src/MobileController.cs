/*
 * Sends four kinds of requests through UnityToService.unityToService: community names, solution
 * layout data, material categories and materials by category. Each public request method stores
 * the caller's delegate in a field for that kind, then passes its own success and fail handlers to
 * the service. Each handler parses the returned string with LitJson into that request's response
 * type and calls the stored delegate with true on success or false on failure. There is one field
 * per kind, so if a second request of the same kind starts before the first answers, both answers
 * go to the newer delegate. Instance lazily creates one shared object; this is a plain class, not
 * a MonoBehaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 个人产品使用控制类
/// </summary>
public class MobileController
{

    /// <summary>
    /// 获取HLL小区名称
    /// </summary>
    /// <param name="names">小区名称(如果有参数country则可以为空)</param>
    /// <param name="country">国家名称（如果参数name为空）</param>
    /// <param name="callBack">回调Action<bool, GetCommunityReponseResultData></param>
    public delegate void PersonGetHLLCommunityCallBack(bool isSuccess, GetCommunityReponseResultData resultData);
    /// <summary>
    /// Holds only the latest callback; it is never cleared, so it receives any later response of
    /// this kind.
    /// </summary>
    private PersonGetHLLCommunityCallBack myPersonGetHLLCommunityCallBack;
    public void personalCommunityNames(string names, string country, PersonGetHLLCommunityCallBack callBack)
    {
        myPersonGetHLLCommunityCallBack = callBack;
        // The handlers are passed as method groups, so the result comes back through this class's
        // handlers, not directly to the caller.
        UnityToService.unityToService.GetHLLCommunityNames(names, country, PersonalGetHLLCommunitySuccessCallback, PersonalGetHLLCommunityFailCallback);
    }
    public void PersonalGetHLLCommunitySuccessCallback(string str)
    {
        // With no stored callback the response is dropped without being parsed.
        if (myPersonGetHLLCommunityCallBack != null)
        {
            GetCommunityReponseResultData resultData = LitJson.JsonMapper.ToObject<GetCommunityReponseResultData>(str);
            myPersonGetHLLCommunityCallBack(true, resultData);
        }
    }
    public void PersonalGetHLLCommunityFailCallback(string str)
    {
        if (myPersonGetHLLCommunityCallBack != null)
        {
            // The failure text is parsed as the same response type, so text that is not valid JSON
            // makes ToObject throw before the callback runs.
            GetCommunityReponseResultData resultData = LitJson.JsonMapper.ToObject<GetCommunityReponseResultData>(str);
            myPersonGetHLLCommunityCallBack(false, resultData);
        }
    }

    /// <summary>
    /// 获取方案自动布局信息
    /// </summary>
    /// <param name="names">小区中英文名称,中文名需URL编码（示例值：东城一号或DONGCHENGYIHAO）</param>
    /// <param name="commitPos">小区坐标（示例值：“经度,纬度”）</param>
    /// <param name="index">当前页（示例值：缺省值为1）</param>
    /// <param name="pagesize">单页记录数（示例值：缺省值为20）</param>
    /// <param name="callBack">回调Action<bool, SolutionJsonsReponseResultData>"/></param>
    public delegate void PersonGetSolutionCallBack(bool isSuccess, SolutionJsonsReponseResultData resultData);
    private PersonGetSolutionCallBack myPersonGetSolutionCallBack;
    public void personalSolutionJson(string names, string commitPos, int index, int pagesize, PersonGetSolutionCallBack callBack)
    {
        // Overwrites any callback still waiting for an earlier solution request.
        myPersonGetSolutionCallBack = callBack;
        UnityToService.unityToService.GetHLLSolutionJsonData(names, commitPos, index, pagesize, PersonalSolutionJsonSuccessCallback, PersonalSolutionJsonFailCallback);
    }
    public void PersonalSolutionJsonSuccessCallback(string str)
    {
        if (myPersonGetSolutionCallBack != null)
        {
            // paging values are passed through unchecked; the parsed page comes back in
            // SolutionJsonsReponseResultData.
            SolutionJsonsReponseResultData resultData = LitJson.JsonMapper.ToObject<SolutionJsonsReponseResultData>(str);
            myPersonGetSolutionCallBack(true, resultData);
        }
    }
    public void PersonalSolutionJsonFailCallback(string str)
    {
        if (myPersonGetSolutionCallBack != null)
        {
            SolutionJsonsReponseResultData resultData = LitJson.JsonMapper.ToObject<SolutionJsonsReponseResultData>(str);
            myPersonGetSolutionCallBack(false, resultData);
        }
    }

    /// <summary>
    /// ——————————————————分类筛选——————————————————
    /// </summary>
    /// <param name="productID">版式ID(为0则筛选所有版式，如果不为0则根据版式筛选)</param>
    public delegate void PersonGetMaterialCategoriesCallBack(bool isSuccess, MaterialCategoryReponseResultData resultData);
    private PersonGetMaterialCategoriesCallBack myPersonGetMaterialCategoriesCallBack;
    public void personGetMaterialCategories(long? productID, PersonGetMaterialCategoriesCallBack callBack)
    {
        // productID is nullable and is forwarded as-is, null included.
        myPersonGetMaterialCategoriesCallBack = callBack;
        UnityToService.unityToService.GetMaterialCategory(productID, PersonalGetMaterialCategorySuccessCallback, PersonalGetMaterialCategoryFailCallback);
    }
    /// <summary>
    /// These handlers are private, while the first two handler pairs are public and can also be
    /// called from outside.
    /// </summary>
    private void PersonalGetMaterialCategorySuccessCallback(string str)
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            MaterialCategoryReponseResultData resultData = LitJson.JsonMapper.ToObject<MaterialCategoryReponseResultData>(str);
            myPersonGetMaterialCategoriesCallBack(true, resultData);
        }
    }
    private void PersonalGetMaterialCategoryFailCallback(string str)
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            // Same flow as the success path, except isSuccess is false.
            MaterialCategoryReponseResultData resultData = LitJson.JsonMapper.ToObject<MaterialCategoryReponseResultData>(str);
            myPersonGetMaterialCategoriesCallBack(false, resultData);
        }
    }

    /// <summary>
    /// ——————————————————搜索材质——————————————————
    /// </summary>
    /// <param name="categoryID">分类ID</param>
    /// <param name="pageIndex">当前页(缺省为1)</param>
    /// <param name="pageSize">单页记录数(缺省为10)</param>
    public delegate void PersonMaterialCallBack(bool isSuccess, MaterialsReponseResultData resultData);
    private PersonMaterialCallBack myPersonMaterialCallBack;
    public void personGetMaterials(int categoryID, int pageIndex, int pageSize, PersonMaterialCallBack callBack)
    {
        myPersonMaterialCallBack = callBack;
        // categoryID, pageIndex and pageSize are forwarded without range checks.
        UnityToService.unityToService.GetMaterialByCategoryID(categoryID, pageIndex, pageSize, PersonalMaterialsSuccessCallback, PersonalMaterialsFailCallback);
    }
    private void PersonalMaterialsSuccessCallback(string str)
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData resultData = LitJson.JsonMapper.ToObject<MaterialsReponseResultData>(str);
            myPersonMaterialCallBack(true, resultData);
        }
    }
    private void PersonalMaterialsFailCallback(string str)
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData resultData = LitJson.JsonMapper.ToObject<MaterialsReponseResultData>(str);
            // A failure reply still reaches the caller with parsed data, so callers must check
            // isSuccess rather than rely on a null result.
            myPersonMaterialCallBack(false, resultData);
        }
    }
    /// <summary>
    /// Public and writable, so code may read it directly and see null before Instance has been
    /// read, or replace the shared object.
    /// </summary>
    public static MobileController instance;
    public static MobileController Instance
    {
        get
        {
            // Lazily creates the object; there is no locking, so concurrent first reads could each
            // create one.
            if(instance == null)
            {
                instance = new MobileController();
            }
            return instance;
        }
    }
}
