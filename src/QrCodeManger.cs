/*
 * Shows a URL as a QR code in a popup, and offers helpers that draw QR codes into textures and
 * paste one over a base image. Instance lazily instantiates a prefab from Resources, wires the
 * close and download buttons once, and keeps the object across scene loads. InitializeQC opens the
 * popup and fills the RawImage with a 256 by 256 texture that Encode builds through the ZXing
 * pixel writer. The download button passes that texture to SelectPicturePanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using Color = UnityEngine.Color;

public class QrCodeManger : MonoBehaviour {
    /// <summary>
    /// The first access loads the prefab, so the RawImage and both buttons must be assigned on it;
    /// Initialize runs only on that first access.
    /// </summary>
    public static QrCodeManger Instance {
        get {
            if (instance == null) {
                GameObject manger = Instantiate(Resources.Load<GameObject>("PC/3D/QrCodeManger"));
                instance = manger.GetComponent<QrCodeManger>();
                instance.Initialize();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }
    private static QrCodeManger instance;
    public RawImage image;
    public Button closeBtn;
    public Button downLoadBtn;

    private void Initialize() {
        // Closing hides the popup and drops the texture reference, which InitializeQC replaces on
        // the next show.
        closeBtn.onClick.AddListener(() => {
            this.gameObject.SetActive(false);
            image.texture = null;
        });
        downLoadBtn.onClick.AddListener(() => {
            SelectPicturePanel.Instance.SaveProject((Texture2D)image.texture);
        });
    }

    public void InitializeQC(string url) {
        this.gameObject.SetActive(true);
        image.texture = QcTex(url);
    }

    private Texture2D QcTex(string url) {
        Texture2D qcImage = new Texture2D(256, 256);
        Color32[] color = Encode(url, qcImage.width, qcImage.height);
        qcImage.SetPixels32(color);
        qcImage.Apply();
        return qcImage;
    }

    private Color32[] Encode(string textForEncoding, int width, int height) {
        var writer = new BarcodeWriterPixelData {
            Format = BarcodeFormat.QR_CODE,
            Options = new ZXing.QrCode.QrCodeEncodingOptions {
                Height = height,
                Width = width
            }
        };
        // The package's writer gives BGRA bytes with the top row first; the texture wants its
        // bottom row first.
        var data = writer.Write(textForEncoding);
        Color32[] pixels = new Color32[data.Width * data.Height];
        for (int i = 0; i < pixels.Length; i++) {
            // Maps output pixel i to the source byte offset in the mirrored row: with width and
            // height 256, i = 0 reads row 255, column 0, at byte (255 * 256) * 4 = 261120.
            int p = ((data.Height - 1 - i / data.Width) * data.Width + i % data.Width) * 4;
            pixels[i] = new Color32(data.Pixels[p + 2], data.Pixels[p + 1], data.Pixels[p], data.Pixels[p + 3]);
        }
        return pixels;
    }

    /// <summary>
    /// 底图与二维码组合成一张图片
    /// </summary>
    /// <param name="tex_base">底图</param>
    /// <param name="tex_code">二维码图片</param>
    /// <returns></returns>
    public Texture2D MixImagAndQRCode(Texture2D tex_base, Texture2D tex_code) {
        // Copies the base so the caller's texture is left unchanged; code pixels replace base
        // pixels outright, with no blending.
        Texture2D tex_to = Texture2D.Instantiate(tex_base);
        Vector2 mix_pos = new Vector2((float)(tex_base.width - tex_code.width) / tex_base.width,
            (float)(tex_base.height - tex_code.height) / tex_base.height);
        for (int i = 0; i < tex_code.width; i++) {
            for (int j = 0; j < tex_code.height; j++) {

                // Example: a 512-wide base and a 128-wide code give mix_pos.x 0.75, so pos_x = 384
                // - 128 + i, and columns 256 to 383 are overwritten; rows follow the same formula
                // with heights.
                float pos_x = mix_pos.x * tex_base.width - tex_code.width + i;
                float pos_y = mix_pos.y * tex_base.height - tex_code.height + j;
                var basePixel = tex_to.GetPixel((int)pos_x, (int)pos_y);
                var codePixel = tex_code.GetPixel(i, j);
                tex_to.SetPixel((int)pos_x, (int)pos_y, codePixel);
            }
        }
        tex_to.Apply();
        return tex_to;
    }


    /// <summary> 
    /// 生成二维码 
    /// </summary> 
    /// <param name="content">内容</param> 
    /// <param name="width">生成二维码图片的宽带</param> 
    /// <param name="height">高度</param> 
    /// <returns>返回二维码图片</returns> 
    public static Texture2D GenerateQRImageFreeSize(string content, int width, int height) {
        ZXing.MultiFormatWriter write = new ZXing.MultiFormatWriter();
        Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
        hints.Add(EncodeHintType.CHARACTER_SET, "UTF-8");
        hints.Add(EncodeHintType.MARGIN, 1);
        hints.Add(EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.M);
        // Encodes with UTF-8 text, a one-module margin and error correction level M; the matrix
        // size comes back from ZXing, so w and h are read from it rather than taken from the
        // request.
        ZXing.Common.BitMatrix bm = write.encode(content, BarcodeFormat.QR_CODE, width, height, hints);
        int w = bm.Width;
        int h = bm.Height;
        print(string.Format("w={0},h={1}", w, h));
        Texture2D texture = new Texture2D(w, h);
        // The outer loop walks rows and the inner one walks columns, so bm[y, x] and SetPixel(y,
        // x) both take the column first; set bits become black and the rest white.
        for (int x = 0; x < h; x++) {
            for (int y = 0; y < w; y++) {
                if (bm[y, x] == true) {
                    texture.SetPixel(y, x, UnityEngine.Color.black);
                } else {
                    texture.SetPixel(y, x, UnityEngine.Color.white);
                }
            }
        }
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// Requests a QR code page from a web service, then takes the text starting 12 characters after
    /// the first "&lt;img src=" up to the next quote, and only logs it.
    /// </summary>
    private IEnumerator CliQrCode(string url) {
        string cliUrl = $"https://cli.im/api/qrcode/code?text={url}&mhid=" + "YOUR_MHID";
        WWW www = new WWW(cliUrl);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error)) {
            string result = www.text.Substring(www.text.IndexOf("<img src=") + 12, www.text.Length - (www.text.IndexOf("<img src=") + 12));
            string cliQrUrl = result.Substring(0, result.IndexOf("\""));
            Debug.Log(cliQrUrl);
        }
    }

}
