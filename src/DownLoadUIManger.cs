/*
 * Shows images in UI Image components, reading them from files under persistentDataPath when
 * present and downloading them otherwise. Without a productID the file lives in the ClientMenu
 * folder under the URL's file name; with one, ShareMethods.ReturnChoosePath supplies the path and
 * ShareMethods.CreateAssetsFile writes it. DownLoadTexture chooses between the cached file and a
 * download, DisplaySprite and ReadTexture turn a file into a sprite, and the LoadTexture coroutine
 * downloads, saves and assigns the texture. The Instance singleton creates its own GameObject,
 * which hosts the coroutines and survives scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DownLoadUIManger : MonoBehaviour
{
    private List<string> wiatLoading = new List<string>();
    private List<string> loading = new List<string>();
    const string exterion = "/ClientMenu";
    public delegate void LoadCallBack(Texture2D texture);
    private static DownLoadUIManger instance;
    public string ClientMenuPath
    {
        get
        {
            return Application.persistentDataPath + "/App/ClientMenu";
        }
    }
    /// <summary>
    /// Reading this creates the ClientMenu folder if needed, so callers can write into it directly;
    /// the result ends with "/".
    /// </summary>
    private string ClientMenuCreatePath
    {
        get
        {
            if (!Directory.Exists(ClientMenuPath))
            {
                Directory.CreateDirectory(ClientMenuPath);
            }
            return ClientMenuPath + "/";
        }
    }

    public static DownLoadUIManger Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("DownLoadUIManger");
                instance = obj.AddComponent<DownLoadUIManger>();
                DontDestroyOnLoad(instance);
            }
            return DownLoadUIManger.instance;
        }
    }

    public LoadCallBack loadCallBack;

    /// <summary>
    /// 下载图片方法
    /// </summary>
    /// <param name="url">下载链接</param>
    /// <param name="image">显示img</param>
    /// <param name="productID">产品编号，配置的时候对goods类型进行处理   
    /// 针对gods类型对产品进行处理</param>
    public void DownLoadTexture(string url, Image image, string productID = "")
    {
        // Nothing happens unless ZFTools.IsCurrentScene(1) is true; null, empty or
        // shorter-than-five-character URLs are also ignored.
        if (!ZFTools.IsCurrentScene(1))
        {
            return;
        }
        if (string.IsNullOrEmpty(url) || url.Length < 5)
        {
            return;
        }
        List<string> listP = new List<string>();
        listP.Add(url);
        //Client菜单的默认配置，不存路径中，存在ClientMenu文件中.
        if (string.IsNullOrEmpty(productID))
        {
            string path = ClientMenuCreatePath;
            // Only the URL's file name is the cache key, so ".../menu/b.png" is stored as "b.png"
            // and two URLs with the same file name share one cached file.
            string name = Path.GetFileName(url);
            FileInfo file = new FileInfo(path + name);
            if (file.Exists)
            {
                image.sprite = DisplaySprite(path + name);
            }
            else
            {
                StartCoroutine(LoadTexture(url, productID, image));
            }
        }
        else
        {
            if (isContain(url, productID))
            {
                string choose = localUrl(url, productID);
                //这边需要把图片转化为Sprite
                choose = choose.Replace("file://", string.Empty);               ;
                image.sprite = DisplaySprite(choose);
                image.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(145, 144);
            }
            else
            {
                StartCoroutine(LoadTexture(url, productID, image));
            }
        }
    }

    /// <summary>
    /// 获取图片转化为Sprite
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    private Sprite DisplaySprite(string url)
    {
        // Returns null when the file does not exist; otherwise the sprite covers the whole texture
        // with a centred pivot.
        Sprite choosedSprite = null;
        Texture2D choosedTexture = ReadTexture(url);
        if (choosedTexture != null)
        {
            choosedSprite = Sprite.Create(choosedTexture, new Rect(0, 0, choosedTexture.width, choosedTexture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return choosedSprite;
    }
    /// <summary>
    ///  读取二进制数据转化为 Texture
    /// </summary>
    /// <param name="url">本地图片路径</param>
    /// <returns></returns>
    private Texture2D ReadTexture(string url)
    {
        if (!File.Exists(url))
        {
            return null;
        }
        FileStream filei = new FileStream(url, FileMode.Open);
        filei.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[filei.Length];
        filei.Read(bytes, 0, bytes.Length);
        filei.Close();
        filei.Dispose();
        filei = null;
        // The 2x2 size is only initial; LoadImage resizes the texture to the decoded image.
        Texture2D mytexture = new Texture2D(2, 2);
        bool isload = mytexture.LoadImage(bytes);
        mytexture.Apply();
        return mytexture;
    }

    /// <summary>
    /// 以png格式保存图片
    /// </summary>
    /// <param name="texture">需要保存的Texture2D 图片资源</param>
    /// <param name="url">需要保存的图片路径，带后缀名</param>
    private void SaveImage(Texture2D texture, string url)
    {
        // Encodes as PNG and writes with File.WriteAllBytes, replacing any existing file at url.
        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(url, bytes);
    }

    /// <summary>
    /// 下载对应的图片方法
    /// </summary>
    /// <param name="url">下载地址</param>
    /// <param name="productID">产品编号</param>
    /// <param name="image">显示图片</param>
    /// <returns></returns>
    IEnumerator LoadTexture(string url, string productID, Image image)
    {
        // On a failed request nothing is saved and the image is not touched. On success the bytes
        // are cached first; the image is only updated when it already has a sprite, otherwise the
        // file is saved but the Image keeps its current state.
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (string.IsNullOrEmpty(productID))
            {
                string name = Path.GetFileName(url);
                string path = ClientMenuCreatePath + name;
                // Forward slashes keep the cache path the same as the one used for lookup.
                path = path.Replace(@"\", @"/");
                File.WriteAllBytes(path, www.bytes);
                Texture2D texture = www.texture;
                if (image != null && image.sprite != null)
                {
                    image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
            else
            {
                string path = ShareMethods.ReturnChoosePath(url, productID);
                FileInfo file = new FileInfo(path.Replace("file://", string.Empty));
                ShareMethods.CreateAssetsFile(path.Replace("file://", string.Empty), www.bytes, www.bytes.Length);
                Texture2D texture = www.texture;
                if (image != null && image.sprite != null)
                {
                    image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    image.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                    image.GetComponent<RectTransform>().sizeDelta = new Vector2(145, 144);
                }
            }
        }
    }

    public string localUrl(string url, string productID)
    {
        return ShareMethods.ReturnChoosePath(url, productID);
    }

    /// <summary>
    /// 判断productID对应的图片是否存在，创建唯一标识
    /// </summary>
    /// <param name="url"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool isContain(string url, string id)
    {
        string path = localUrl(url, id);
        path = path.Replace("file://", string.Empty);
        FileInfo file = new FileInfo(path);
        return file.Exists;
    }
}
