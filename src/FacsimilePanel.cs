/*
 * Runs a house layout scan from an image. UploadImage reads the local image named in the JSON,
 * re-encodes it as JPEG, uploads it and starts a scan on the returned server path. The scan
 * callback passes the result to CSencesController and shows endUI. Rescanning reuses that path
 * with a rising index. Confirm and clear report "1" or "2" and return to wall drawing, and Open
 * resets the path, scan path and index.
 */
using LitJson;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class FacsimilePanel : UIBase
{
    public GameObject endUI;
    public Button sureBtn;
    public Button agaginBtn;
    public Button clearBtn;
    string path;
    string scanPath;
    int scaninIndex;
    public override void Init()
    {
        base.Init();
        sureBtn.onClick.AddListener(() =>
        {
            SetIndex("1");
        });
        agaginBtn.onClick.AddListener(() =>
        {
            // scaninIndex starts at 1 on Open. Rescans run while it is at most 7, so it climbs
            // from 2 to 8, giving seven rescans before the toast appears.
            if (scaninIndex > 7)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("扫描超过上限", 0);
                return;
            }
            scaninIndex++;
            ZFTools.OpenLoadingPanel("正在扫描");
            PCController.pcController.personScanHouseLayoutDiagram(scanPath, scaninIndex, ScanHouseLaoutCallback);
        });
        clearBtn.onClick.AddListener(() =>
        {
            SetIndex("2");
        });
    }

    /// <summary>
    /// Reports the choice, closes every window, reopens the manager's default view, clears the
    /// fascimlie flag and simulates a click on the draw-wall button.
    /// </summary>
    private void SetIndex(string index)
    {
        CSencesController.Instance.closeFacsimileScanningStatus(index);
        UIBaseManger.Instance.CloseAll();
        UIBaseManger.Instance.Open();
        UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = false;
        UIBaseManger.GetWindow<TopOpratePanel>().drawWallBtn.onClick.Invoke();
    }

    public override void Open(string str)
    {
        base.Open(str);
        endUI.SetActive(false);
        path = string.Empty;
        scanPath = string.Empty;
        scaninIndex = 1;
    }
    /// <summary>
    /// Coroutine that waits 0.1 s first. An empty json closes the loading panel and stops.
    /// </summary>
    public IEnumerator UploadImage(string json)
    {
        yield return new WaitForSeconds(0.1f);

        if (string.IsNullOrEmpty(json))
        {
            ZFTools.CloseLoadingPanel();
            yield break;
        }
        path = json;
        FacsimileRealScaleEndReturnData imageData = JsonMapper.ToObject<FacsimileRealScaleEndReturnData>(json);

        string extension = Path.GetExtension(imageData.url);
        byte[] bytes = File.ReadAllBytes(imageData.url);

        // LoadImage resizes the texture to the file's own size, so ScaleTexture brings it back to
        // the width and height given in the JSON.
        Texture2D tex = new Texture2D((int)imageData.width, (int)imageData.height);
        tex.LoadImage(bytes);
        Texture2D scaledTex = ShareMethods.shareMethods.ScaleTexture(tex, (int)imageData.width, (int)imageData.height);
        byte[] jpgBytes = scaledTex.EncodeToJPG();
        PCController.pcController.personUploadFiles(jpgBytes, extension, (n, uploadResult) =>
        {
            if (n && uploadResult.IsOperationSuccess)//上传成功
            {
                // If the upload succeeds but returns no entries, no scan starts.
                if (uploadResult.Result.Count > 0)
                {
                    scanPath = uploadResult.Result[0].ServerPathInfo;

                    ZFTools.OpenLoadingPanel("正在扫描");
                    PCController.pcController.personScanHouseLayoutDiagram(scanPath, scaninIndex, ScanHouseLaoutCallback);
                }
            }
            else
            {
                // On upload failure the error is shown as a toast and the manager's default view
                // is reopened.
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(uploadResult.ErrorMessage, 0);
                UIBaseManger.Instance.Open();
            }
        });

    }

    /// <summary>
    /// The loading panel closes on every result, and endUI is shown on success and on failure
    /// alike, so the confirm, rescan and clear buttons stay reachable.
    /// </summary>
    private void ScanHouseLaoutCallback(bool state, ScanCoreHouseLayoutDiagramReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        if (state && data.IsOperationSuccess)
        {
            CSencesController.Instance.facsimileScanningEnd(data.Result.Json);
            endUI.SetActive(true);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            endUI.SetActive(true);
        }
    }

}
