/*
 * Survives scene loads so that a click can build start-up data with no saved solution and open the
 * house layout scene. Once scene index 1 has loaded with the mobile UI, it waits a second and then
 * hands the database path and that data, as JSON, to the user interface.
 */
using UnityEngine;
using System.Collections;

using LitJson;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnterDesign : MonoBehaviour
{
    public Button designBtn;                              // 进入设计按钮

    private PlayU3DData playU3DData;                      // 保存Ｕｎｉｔｙ开始的数据
    void Start()
    {
        // Surviving the scene change lets OnLevelWasLoaded and MobileLoadScene run afterwards and
        // still read playU3DData.
        DontDestroyOnLoad(gameObject);     // DontDestroy设置不销毁
        designBtn.onClick.AddListener(LoadToDesign);
    }
    private void LoadToDesign()
    {
        playU3DData = new PlayU3DData();
        playU3DData.houseLayoutSolutionID = -1;     // 进入没有解决方案 id 为 -1 
        playU3DData.houseLayoutSolutionData = null; // 户型布局解决方案 数据
        playU3DData.ProviderVersion = 1;
        playU3DData.RoomGUID = null;                // 源房屋类型的 GUID

        SceneManager.LoadScene("Scene_HouseLayout"); // 加载户型布局页
      

    }// LoadToDesign
    /// <summary>
    /// 加载ｕｎｉｔｙ到设计页
    /// </summary>
    /// <param name="level"></param>
    private void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            if (DrawRoomScript.drawRoomScript.isUnityMobileUI)
            {
                StartCoroutine(MobileLoadScene()); 
            }
        }

    }

    private IEnumerator MobileLoadScene()
    {
        yield return new WaitForSeconds(1f);
        // Every "Assets" is removed from the data path, so /proj/Assets becomes /proj/ and the
        // database is read from AssetBundles inside the project folder.
        string pcDBPath = Application.dataPath.Replace("Assets", string.Empty) + @"AssetBundles/app.sqlite3";
        string curHouseLayoutJson = JsonMapper.ToJson(playU3DData);

        CUserInterface.userInterface.fnSetDataBase(pcDBPath);  // 设置数据库路径
        CUserInterface.userInterface.fnLoadProgectList(curHouseLayoutJson); // 加载 项目列表
    }
}
