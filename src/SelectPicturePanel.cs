/*
 * Wraps the standalone file browser for picking an image, saving a texture as PNG or JPG, and
 * choosing where a PDF export goes. A single lazily created instance keeps the callback given to
 * OpenDiaogBack in a field, and the asynchronous picker reads it when the user finishes, so a
 * second request made before then replaces the first callback. Saving copies the texture and
 * encodes by the chosen file extension, while PDF saving hands the chosen path to the PDF
 * generator.
 */
using UnityEngine;
using System;
using System.IO;

public class SelectPicturePanel {
    private static SelectPicturePanel _instance;
    Action<Texture2D, string, bool> CallBack;
    public static SelectPicturePanel Instance {
        get {
            if (_instance == null)
            {
                _instance = new SelectPicturePanel();
            }
            return _instance;
        }
    }
  
    public void OpenDiaogBack(Action<Texture2D, string, bool> callback)
    {
        this.CallBack = callback;
        this.OpenDialog();
    }
    private void OpenDialog()
    {
        Texture2D t2D = null;
        string imagePath = null;
        var paths = new[] {  new SFB.ExtensionFilter("Image Files", "png", "jpg" ) };
        SFB.StandaloneFileBrowser.OpenFilePanelAsync("打开文件", string.Empty, paths, false, (path) => {
#region  获取文件

            string selectedPath = string.Empty;
            // A cancelled picker returns no paths; the callback then gets a null texture, a null
            // path and false.
            if (path.Length == 0)
            {
                if (CallBack != null)
                {
                    CallBack(t2D, imagePath, false);
                }
            }
            else
            {
                foreach (var p in path)
                {
                    // Multiple selection is disabled, so this yields one path plus a newline,
                    // which Trim below removes after backslashes are turned into forward slashes.
                    selectedPath = selectedPath + p + "\n";
                }
                UnityEngine.Debug.Log(selectedPath);
                selectedPath = selectedPath.Replace("\\", "/").Trim();
                UnityEngine.Debug.Log(selectedPath);
                FileStream fs = new FileStream(selectedPath, FileMode.Open, FileAccess.Read);
                byte[] fileByte = new byte[fs.Length];
                fs.Read(fileByte, 0, fileByte.Length);
                fs.Close();
                // The 2x2 size is only a starting size; LoadImage replaces it with the decoded
                // image's dimensions.
                t2D = new Texture2D(2, 2);
                bool loaded = t2D.LoadImage(fileByte);//反编码后，返回的结果
                t2D.Apply();
                byte[] pngBytes = t2D.EncodeToPNG();
                imagePath = selectedPath;
                if (CallBack != null)
                {
                    CallBack(t2D, imagePath, true);
                }
            }
            #endregion
        });
    }
    public void SaveProject(Texture2D texture)
    {
        var paths = new[] {  new SFB.ExtensionFilter("", "png" ) ,new SFB.ExtensionFilter("", "jpg" )  };
        string fileName = System.DateTime.Now.ToString("yyMMddHHmmss");
       
        SFB.StandaloneFileBrowser.SaveFilePanelAsync("保存文件", string.Empty, fileName, paths, (path) => {
            if (string.IsNullOrEmpty(path))
            {
                Debug.Log("dontSave");
                return;
            }
            string imagpath = path;
            // The pixels are copied into an uncompressed ARGB32 texture before encoding, and this
            // copy is destroyed once the file is written.
            Texture2D result = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);                        
            result.SetPixels(0, 0, texture.width, texture.height, texture.GetPixels());
            result.Apply();

            string exension = Path.GetExtension(imagpath);
            byte[] bytes = null;
            // The comparison is exact and case-sensitive, so only a lowercase ".png" extension
            // gives PNG output, and every other extension is written as JPG.
            if (exension.Equals(".png"))
            {
                bytes = result.EncodeToPNG();
            }
            else
            {
                bytes = result.EncodeToJPG();
            }
            if (bytes != null)
            {
                File.WriteAllBytes(imagpath, bytes);
            }
            UnityEngine.Object.Destroy(result);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存图片", 1);
		});		
    }
    public void SavePdf(ExportData data) {
        var paths = new[] {  new SFB.ExtensionFilter("", "pdf") };

        string fileName = string.Empty;
        string time = System.DateTime.Now.ToString("yyMMddHHmmss");
        // In scene 0 the file is named client-time-suffix; in any other scene the current program
        // name goes between the client name and the time.
        if (ZFTools.IsCurrentScene(0))
        {
            fileName = string.Format("{0}-{1}-{2}",data.clientName,time, "方案") ;
        }
        else {
            fileName = string.Format("{0}-{1}-{2}-{3}", data.clientName, ShareMethods.currentProgramData.name,time, "方案");
        }
        SFB.StandaloneFileBrowser.SaveFilePanelAsync("保存文件", string.Empty, fileName, paths, (path) => {
            if (string.IsNullOrEmpty(path))
            {
                Debug.Log("dontSave");
                return;
            }
            // The success tip is shown as soon as the generator has been given the data and the
            // chosen path.
            GeneratingPdf.Instance.Open(data, path);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存pdf成功", 1);
        });
    }
}
