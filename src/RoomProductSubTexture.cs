public class RoomProductSubTexture
{
    /// <summary>
    /// MemberwiseClone is shallow, which is enough here because every field is a string, number or
    /// bool, so the copy can be edited without touching the source.
    /// </summary>
    public RoomProductSubTexture Clone()
    {
        return (RoomProductSubTexture)this.MemberwiseClone();
    }

    public string gUID { get; set; }

    public string subName { get; set; }

    public string roomProductGUID { get; set; }

    public string roomGUID { get; set; }

    public int myLayer { get; set; }

    public string productID { get; set; }

    public int categoryID { get; set; }

    public string productPriceID { get; set; }

    /// <summary>
    /// Price and the size strings travel as plain values; size text is kept as given and is not
    /// parsed here.
    /// </summary>
    public double price { get; set; }

    // (//3D模型自己本身的size)

    public string originalSize { get; set; }

    //(//0 没有替换 1 只有价格 2有价格有贴图)

    //EnumMaterialMakeupUse

    public string realSize { get; set; }

    // DeleteStatus    0正常    1删除

    public int DeleteStatus { get; set; }

    //替换模型 的GUID
    public string ModelID { get; set; }

    // 当前贴图组成的GUID 字符串

    public string MakeupID { get; set; }

    // X方向贴图个数 影响X 的UV

    public double TexTilingX { get; set; }

    //Y方向贴图个数 影响Y 的UV

    public double TexTilingY { get; set; }

    //    //X方向贴图偏移量 影响X 的UV

    public double TexOffsetX { get; set; }
    //    //Y方向贴图偏移量 影响Y 的UV

    public double TexOffsetY { get; set; }

    //变色的 16进制数

    public string ChangeColorGUID { get; set; }
    //uv裁剪下载地址
    public string GuiZaoNiTuAnImageURL { get; set; }

    /// <summary>
    /// When true the texture fills the surface, so the tiling and offset values above may be
    /// ignored by the renderer.
    /// </summary>
    public bool isPuMan { get; set; }  // 是否是铺满的
}
