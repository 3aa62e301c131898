/*
 * A single-instance window manager. On Start it maps each UIBase child, including inactive ones,
 * by its concrete type, runs every Init, closes all, then opens the main windows. GetWindow looks
 * windows up by type through the static instance, and ClosePopPanel closes together the popups
 * registered with AddPop. On quit it asks whether to save, and saving waits for more than two
 * seconds of Updater time before quitting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBaseManger : MonoBehaviour {
    private Dictionary<Type, UIBase> dict = new Dictionary<Type, UIBase>();
    [HideInInspector]
    private UIBase[] uIBases;
    private List<UIBase> _listPop = new List<UIBase>();
    private static UIBaseManger _instance;
    public static UIBaseManger Instance
    {
        get
        {
            return _instance;
        }
    }
    private float elpise = 0;
    private void Awake()
    {
        // A second manager destroys its own object at once, keeping the first one as the instance.
        if (Instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        _instance = this;

    }

     
    public void Start() {
        ExitSystem = false;
        elpise = 0;
        uIBases = transform.GetComponentsInChildren<UIBase>(true);
        for (int i = 0; i < uIBases.Length; i++)
        {
            // Each concrete window type may appear only once: Dictionary.Add throws on a duplicate
            // key, ending Start there.
            dict.Add(uIBases[i].GetType(), uIBases[i]);
            uIBases[i].Init();
        }
        // Hides every window and restores the wall labels before the main set is reopened.
        CloseAll();
        Open();
        // SetCameraScalePanel is opened before TopOpratePanel.SetCameraScale runs.
        GetWindow<SetCameraScalePanel>().Open(string.Empty);
        GetWindow<TopOpratePanel>().SetCameraScale();
    }
    public static T GetWindow<T>() where T : UIBase
    {
        // The key is the exact type, so a base type does not match a derived window. An
        // unregistered type throws KeyNotFoundException, and the call fails if no manager has
        // woken.
        return _instance.dict[typeof(T)] as T;
    }

    public void Open() {
        GetWindow<SetCameraScalePanel>().Open(string.Empty);
        GetWindow<MenuListManger>().Open(string.Empty);
        GetWindow<TopOpratePanel>().Open(string.Empty);
        GetWindow<RightBottomPanel>().Open(string.Empty);
    }
    public static void CloseOpenPane() {
        GetWindow<MenuListManger>().Close();
        GetWindow<TopOpratePanel>().Close();
        GetWindow<RightBottomPanel>().Close();
    }
    public static void AddPop(UIBase bases)
    {
        // Contains keeps each popup listed once; entries are never removed here.
        if (!_instance._listPop.Contains(bases))
            _instance._listPop.Add(bases);
    }

    public static void ClosePopPanel()
    {
        // Closes every registered popup whether it is open or not, then the right panel's own
        // popups.
        for (int i = 0; i < _instance._listPop.Count; i++)
        {
            _instance._listPop[i].Close();
        }
        GetWindow<RightBottomPanel>().CloseRightPop();
    }

    public void CloseAll () {
        int count = uIBases.Length;
        for (int i = 0; i < count; i++)
        {
            uIBases[i].Close();
        }
    }

    /// <summary>
    /// Stays false until the user has answered the prompt; while it is false, a quit request is
    /// cancelled.
    /// </summary>
    private bool ExitSystem { get; set; }
    private void OnApplicationQuit()
    {
        if (!ExitSystem)
        {
            Application.CancelQuit();
        }
        GlobalAlterPanel.Instance.Open("是否保存当前方案", "取消", "确定", (confirmed) => {
            if (confirmed==false)
            {
                ExitSystem = true;
                // confirmed false means the user chose not to save, so the app exits at once.
                Application.Quit();

            }
            else
            {
                SaveDataBaseDto m_saveDataBaseDto = new SaveDataBaseDto((int)SaveType.FastSave, 1);
                CUserInterface.userInterface.fnModifySaveDataBase(m_saveDataBaseDto.toJsonStr());
                // elpise adds up the timer values Updater passes. At 0.5 per call it reaches 2.5
                // on the fifth call, which passes 2 and quits.
                Updater.Instance.AddFun((timer) =>
                {
                    elpise += timer;
                    if (elpise > 2)
                    {
                        ExitSystem = true;
                        Application.Quit();
                    }
                });               
            }
        });    
    }

    /// <summary>
    /// Coroutine form of the same two-second wait before quitting.
    /// </summary>
    IEnumerator WaitFor()
    {
        yield return new WaitForSeconds(2);
        ExitSystem = true;
        Application.Quit();
    }
}
