/*
 * Shows a cloud panorama and lets the user turn it into a QR code. Close builds a code from
 * PictureLibraryPanel.CloudPanorama and hands it to CSencesController, then brings back the
 * picture-library and camera-scale panels. Share sends the request data stored by InitializeUrl
 * and passes the returned result to QrCodeManger.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudPanoramaPanel : UIBase
{
    public Button closeBtn, shareBtn;

    RenderHousePanoramaRequestData data;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => 
        {
            // With CloudPanorama equal to 42, the string sent is "0_42_0".
            string str = string.Format("0_{0}_0", UIBaseManger.GetWindow<PictureLibraryPanel>().CloudPanorama);
            CSencesController.Instance.fnCheckCloudPanorama(str);
            Close();
            UIBaseManger.GetWindow<PictureLibraryPanel>().gameObject.SetActive(true);
            UIBaseManger.GetWindow<SetCameraScalePanel>().gameObject.SetActive(true);
            UIBaseManger.Instance.Open();
        });

        shareBtn.onClick.AddListener(() => 
        {
            // The loading panel opens only when a request is sent; its answer closes it.
            if (data != null && !string.IsNullOrEmpty(data.ImageURL))
            {
                ZFTools.OpenLoadingPanel("正在生成二维码，请稍后...");
                // Both outcomes close the loading panel first. The QR code is built only when the
                // call succeeded and the response reports success; otherwise the response's error
                // message is shown as a toast.
                PCController.pcController.personRenderHousePanorama(data, (n, response) =>
                {
                    ZFTools.CloseLoadingPanel();
                    if (n && response.IsOperationSuccess)
                    {
                        QrCodeManger.Instance.InitializeQC(response.Result);
                }
                else
                {
                   
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS(response.ErrorMessage, 0);
                }
                });
            }
        });
    }

    static PCController.PersonRenderHousePanoramaCallBack vj;
    /// <summary>
    /// Share does nothing until this has been called with a non-empty image URL. Each call replaces
    /// the request data from the one before.
    /// </summary>
    public void InitializeUrl(string imageUrl, string roomGuid, string solutionGuid, string imageGuid)
    {
        data = new RenderHousePanoramaRequestData()
        {
            ImageURL = imageUrl,
            RoomGUID = roomGuid,
            SolutionGUID = solutionGuid,
            ImageGUID = imageGuid,
        };
    }
}
