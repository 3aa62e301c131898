/*
 * Asks whether to save before the current design is cleared. Both choices set saveStatus to
 * FastSave, send fnClearCurrentProgramData and close the render panel, and Save first sends a
 * FastSave request. When leaving the design, the clear command becomes "QuitUnity" instead of
 * "ClearView", and the menu scene may be loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBuildPanel : UIBase
{
    public Button closeBtn, dontSaveBtn, saveBtn;
    public Text text;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            // Closing without choosing resets the new-build flag and sends nothing.
            PCController.isNewBuildBtnClick = false;
            Close();
        });
        dontSaveBtn.onClick.AddListener(() =>
        {
            var clearCommand = "ClearView";
            PCController.saveStatus = (int)SaveType.FastSave;
            if(PCController.backExitDesign)
            {
                clearCommand = "QuitUnity";
            }
            CUserInterface.userInterface.fnClearCurrentProgramData(clearCommand);
            Close();
            if(PCController.backExitDesign && !UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
            {
                UIBaseManger.GetWindow<MenuListManger>().LoadScene();
            }
            UIBaseManger.GetWindow<StartRenderPanel>().CloseRender();
        });
        saveBtn.onClick.AddListener(() =>
        {
            var clearCommand = "ClearView";
            // Unlike the don't-save path, Save also needs fascimlie to be false before it sends
            // "QuitUnity". The menu scene below still loads whenever backExitDesign is set.
            if (PCController.backExitDesign && !UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
            {
                clearCommand = "QuitUnity";
            }
            PCController.saveStatus = (int)SaveType.FastSave;
            SaveDataBaseDto saveData = new SaveDataBaseDto((int)SaveType.FastSave, 1);
            CUserInterface.userInterface.fnModifySaveDataBase(saveData.toJsonStr());
            CUserInterface.userInterface.fnClearCurrentProgramData(clearCommand);
            if (PCController.backExitDesign)
            {
                UIBaseManger.GetWindow<MenuListManger>().LoadScene();
            }
            Close();
            UIBaseManger.GetWindow<StartRenderPanel>().CloseRender();
        });
    }

    public void SetContent(string content)
    {
        base.Open(string.Empty);
        text.text = content;
    }
}
