/// <summary>
/// DiffuseWidth and DiffuseHeight are the pixel size of the large diffuse image; RGBColor is kept
/// as text, as received.
/// </summary>
public class MaterialLibraryData
{
    /// <summary>
    ///  素材ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public int CategoryID { get; set; }
    /// <summary>
    /// 大漫反射图URL
    /// </summary>
    public string DiffuseUrl { get; set; }
    /// <summary>
    /// 列表图url
    /// </summary>
    public string DisplayImageUrl { get; set; }
    /// <summary>
    /// 大漫反射图颜色值
    /// </summary>
    public string RGBColor { get; set; }
    /// <summary>
    /// 大漫反射图宽
    /// </summary>
    public int DiffuseWidth { get; set; }
    /// <summary>
    /// 大漫反射图高
    /// </summary>
    public int DiffuseHeight { get; set; }
}
