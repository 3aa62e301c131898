/*
 * Drives a cloud render: it submits a render request for the current room and solution, adds a
 * screenshot entry to the photo list, then polls the render status until the render ends. The
 * render click calls fnGetCloudRenderJSON and builds the request. RenderCallBack then stores the
 * returned task ID and a new screenshot GUID in tempGUID before polling starts. Polling runs
 * through OnUpdate, registered on RoomStyleAndType. About every five accumulated seconds it
 * requests the status, and StatusCallBack forwards the progress and stops polling through
 * renderAlert on status 2, 3 or 4. Init must run before any status arrives, because it creates the
 * shared progress object.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using UnityEngine;
using System;

public class StartRenderPanel : UIBase {

    

    public Button closeBtn;

    /// <summary>
    /// 光源设置
    /// </summary>
    public Button lightBtn;

    /// <summary>
    /// 机位设置
    /// </summary>
    public Button cameraBtn;

    /// <summary>
    /// 开始渲染
    /// </summary>
    public Button renderBtn;


    //图片类型
    [HideInInspector]
    public int imageType = 0;

    //渲染任务ID
    private int renderTaskID = 0;

    private int nowTimer;

    /// <summary>
    /// A single progress object, created in Init, is reused and overwritten on every status
    /// response.
    /// </summary>
    SetRenderProgressData setRenderData;
    //临时GUID
    public string tempGUID { get; set; }

    private bool cameraState = false;

    /// <summary>
    /// Opens or closes the camera setting panel only when the value actually changes, so repeated
    /// false assignments from other handlers do nothing.
    /// </summary>
    public bool CameraState {
        get {
            return cameraState;
        }
        set {
            if (cameraState == value) {
                return;
            }
            if (value) {
                UIBaseManger.GetWindow<CameraSettingPanel>().Open(String.Empty);
            } else {
                UIBaseManger.GetWindow<CameraSettingPanel>().Close();
            }
            cameraState = value;
        }
    }

    //渲染中
    private bool renderState = false;

    private float _elpise = 0f;
    /// <summary>
    /// Scale for nowTimer: 100 percent progress maps to 600.
    /// </summary>
    private float timerCount = 600f;
    public bool RenderState {
        get { return renderState; }
        set {
            renderBtn.interactable = value;
            renderBtn.GetComponentInChildren<Text>().color = value ? Color.white : Color.red;
            renderState = value;
        }
    }

    /// <summary>
    /// Assigning true makes the render button interactable; assigning false disables it.
    /// </summary>
    private bool SetRenderBtnDisableState {
        set {
            renderBtn.interactable = value;
        }
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => {
            CloseState();
        });

        lightBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnOpenOrCloseAddLight("Open");

            Close();
            UIBaseManger.GetWindow<RenderImageLightPanel>().Open(string.Empty);
            CameraState = false;
   
        });

        cameraBtn.onClick.AddListener(() => { 
            CameraState = !CameraState;
        });

        renderBtn.onClick.AddListener(() => {
            // fnGetCloudRenderJSON is called just before RetrunRequestData reads RenderResultJson.
            // The button stays disabled and greyed at 0.5 until Open, or a failed status request,
            // enables it again.
            CUserInterface.userInterface.fnGetCloudRenderJSON();
            SubmitRenderRequestData data =  RetrunRequestData();

            PCController.pcController.personSubmitRender(data, RenderCallBack);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae( "开始渲染...", 5f);
            SetRenderBtnDisableState = false;
            renderBtn.image.color = new Color(0.5f, 0.5f, 0.5f);
            CameraState = false;
        });

        setRenderData = new SetRenderProgressData();
    }


    public override void Open(string str)
    {
        // Enables the render button again with the darker 0.2 grey every time the panel opens.
        SetRenderBtnDisableState = true;
        renderBtn.image.color = new Color(0.2f, 0.2f, 0.2f);
        base.Open(str);
        if (imageType == (int)Dto.ProgramType.treeView)
        {
            //当场景设置为360图的时候 机位设置不能打开
            cameraBtn.gameObject.SetActive(false);
        }
        else
        {
            cameraBtn.gameObject.SetActive(true);
        }
    }

    private void RenderCallBack(bool state, SubmitRenderReponseResultData data) {
        // On success the screenshot entry gets its own GUID, kept in tempGUID so that a failed or
        // aborted render can delete it. Polling then starts from 0 percent and
        // TopOpratePanel.saveBtnAction is called; the panel closes in either case.
        if (data.IsOperationSuccess) {
            renderTaskID = data.Result.RenderTaskID;

            AddScreenshotRelationship screenModel = new AddScreenshotRelationship();
            screenModel.CloudRenderID = renderTaskID; //渲染任务ID
            screenModel.Type = imageType;

            screenModel.gUID = Guid.NewGuid().ToString();
            tempGUID = screenModel.gUID;
            string json = JsonMapper.ToJson(screenModel);
            CUserInterface.userInterface.fnAddCloudRenderToPhotoList(json);

            starGetRenderingStatus(renderTaskID, 0);

            UIBaseManger.GetWindow<TopOpratePanel>().saveBtnAction();
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
        }

        CloseState();
    }

    private void StatusCallBack(bool state, GetRenderProejctStatusReponseResultData data) {
      

        if (data.IsOperationSuccess) {
            //渲染状态
            //0：排队中；
            //1：渲染中；
            //2：队列异常中止；
            //3：渲染完成；
            //4：渲染失败；
            if (data.Result.Status == 4)
            {

                // Status 4 returns before ReturnProgressData, so no progress is forwarded for a
                // failed render.
                renderAlert("渲染失败,请重新尝试.",false);
                return;
            }

            ReturnProgressData(data.Result);
            
            // Status 2 (queue aborted) stops polling and removes the screenshot.
            switch (data.Result.Status) {
                case 2:
                    renderAlert("渲染队列异常中止,请重新尝试.", false);
                    break;
                case 3:
                    renderAlert("渲染完成",true);
                    break;
                case 1:
                    break;
                case 0:
                    nowTimer = 0;
                    break;
       
            }
        } else {
            // A failed status request does not stop polling; it only enables the render button
            // again.
            PCController.pcController.showAlertMessage("获取渲染状态错误 : " + data.ErrorMessage, 3f);
            SetRenderBtnDisableState = true;
            renderBtn.image.color = new Color(0.2f, 0.2f, 0.2f);
        }
    }

    private void renderAlert(string alertMessage,bool succeeded)
    {
        //渲染失败或中断  删除截图
        if (!succeeded) {
            // The texture delete runs with tempGUID as it stands; the library entry is removed and
            // tempGUID cleared only when it is non-empty.
            CUserInterface.userInterface.fnDeleteSolutionTexture(tempGUID);

            if (!string.IsNullOrEmpty(tempGUID))
            {
                List<string> deletedGuids = new List<string>();

                deletedGuids.Add(tempGUID);

                UIBaseManger.GetWindow<PictureLibraryPanel>().DeleteCallBack(deletedGuids, 1);
                tempGUID = string.Empty;
            }
        }


        PCController.pcController.showAlertMessage(alertMessage, 3f);

        RoomStyleAndType.Instance.RemoveUpdate(OnUpdate);

        nowTimer = 0;
    }

    public void starGetRenderingStatus(int renderID,int progress)
    {
        renderTaskID = renderID;

        // When RoomStyleAndType reports IsRender, only renderTaskID is updated and no second
        // update handler is added.
        if (RoomStyleAndType.Instance.IsRender)
        {
            return;
        }

        if (progress == 0)
        {
            nowTimer = 0;
        }
        else {
            // Resumes the estimate from a percentage: a progress of 50 gives ceil(0.5 * 600) =
            // 300.
            nowTimer = Mathf.CeilToInt(((float)progress / 100) * timerCount);
        }
        
        RoomStyleAndType.Instance.AddOnUpdate(OnUpdate);
    }

    private void OnUpdate(float timer)
    {

        // Sums the values passed by each update; once the sum exceeds 5, a status request is sent
        // and the sum restarts at 0.
        _elpise += timer;

        if (_elpise > 5f)
        {

            PCController.pcController.personRenderStatus(ZFTools.GetCustomerID(), renderTaskID, StatusCallBack);

            _elpise = 0f;
            //+3
            nowTimer += 3;

            //解决当渲染完成 但没有停止
            if (nowTimer >= timerCount - 11f)
            {
                // The threshold is 600 - 11 = 589 and the cap is 600 - 9 = 591. Starting from 0 at
                // +3 per poll, the cap is reached after 197 polls, and later polls go from 591 to
                // 594 and back to 591.
                nowTimer = (int)(timerCount) -9;
            }
        }
    }

    public void SetImageType(int type) {
        imageType = type;
    }

    private SubmitRenderRequestData RetrunRequestData()
    {
        // Builds the request from shared state: the customer ID, the image type, the current room
        // GUID and the current solution GUID.
        string json = UnityToPC.unityToPC.RenderResultJson;
        SubmitRenderRequestData data = new SubmitRenderRequestData()
        {
            CustomerID = ZFTools.GetCustomerID(),
            ExportImageType = imageType,
            InputJson = json,
            RoomGUID = ShareMethods.currentClickRoomGUID,
            SolutionGUID = ShareMethods.currentProgramData.gUID,

        };
        return data;
    }

    private void ReturnProgressData(GetRenderProejctStatusReponseData data)
    {
        setRenderData.RenderID = renderTaskID;
        // Status 3 always reports 100, whatever progress value the response carries.
        if (data.Status == 3)
        {
            setRenderData.RenderProgress = 100;
        }
        else {
            setRenderData.RenderProgress = data.Progress;
        }

        setRenderData.ImageURL = data.ExportImageUrl;
        setRenderData.SmallImageURL = data.ExportSmallImageUrl;

        string json = JsonMapper.ToJson(setRenderData);

        CUserInterface.userInterface.fnChangeCloudRenderProgress(json);


        // The picture library is updated only when it exists and is showing; the
        // fnChangeCloudRenderProgress call above runs either way.
        if (UIBaseManger.GetWindow<PictureLibraryPanel>() != null && UIBaseManger.GetWindow<PictureLibraryPanel>().gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<PictureLibraryPanel>().setCurRenderProgress(data.Status,setRenderData);
        }
    }

    public void CloseRender() {

        if (RoomStyleAndType.Instance.IsRender)
        {
            RoomStyleAndType.Instance.RemoveUpdate(OnUpdate);
            nowTimer = 0;
        }
    }

    private void CloseState() {
        // Resets the cloud render status and closes the camera panel, plus the cloud panorama for
        // the treeView type. It then closes this panel and the tip panel, closes the pop panel and
        // calls UIBaseManger.Instance.Open.
        CUserInterface.userInterface.fnSetCloudRenderStatus("0");
        CameraState = false;

        if (imageType == (int)Dto.ProgramType.treeView)
        {
            CSencesController.Instance.fnSetCurCloudPanorama("0");
        }
        Close();
        UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
        UIBaseManger.ClosePopPanel();
        UIBaseManger.Instance.Open();
    }
}
