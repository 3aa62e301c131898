using System.Collections.Generic;

/// <summary>
/// 窗函、窗帘标题下 有一个贴图替换卖点
/// </summary>
public class ProductTitleData
{
    /// <summary>
    /// Each entry is one replacement texture offered under the title; an empty list means no
    /// texture swap is shown, and the list is never null unless reassigned.
    /// </summary>
    public List<Textures> textures = new List<Textures>();
}
