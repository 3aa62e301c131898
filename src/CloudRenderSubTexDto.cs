/// <summary>
/// 云渲染传输dto
/// </summary>
public class CloudRenderSubTexDto
{
    /// <summary>
    /// Carries the same texture fields as RoomProductSubTexture for cloud rendering, but leaves out
    /// room, price, delete status and the UV crop image URL.
    /// </summary>
    public string gUID { get; set; }

    public string subName { get; set; }

    public string roomProductGUID { get; set; }

    public int myLayer { get; set; }

    public string productID { get; set; }

    public int categoryID { get; set; }

    //(//3D模型自己本身的size)

    public string originalSize { get; set; }

    //(//0 没有替换 1 只有价格 2有价格有贴图)

    //EnumMaterialMakeupUse

    public string realSize { get; set; }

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

    public bool isPuMan { get; set; }  // 是否是铺满的

    /// <summary>
    /// Sent together with isPuMan; the meaning of each number is set by whichever side reads it.
    /// </summary>
    public int GuiZaoNiSuCaiType { get; set; }
}
