using System.Collections.Generic;

/// <summary>
/// 灯光类型列表
/// </summary>
public class LightTypeList
{
    /// <summary>
    /// The two lists are kept separate by light kind, and either can be null if its key is missing.
    /// </summary>
    public LightTypeList()
    {

    }

    /// <summary>
    /// 射灯灯光
    /// </summary>
    public List<LightTypeData> SheDengList { get; set; }

    /// <summary>
    /// 面光灯光
    /// </summary>
    public List<LightTypeData> MianGuangList { get; set; }
}

/// <summary>
/// 灯光类型
/// </summary>
public class LightTypeData
{
    /// <summary>
    /// DefaultLight is an int while LightType and DefaultColor are strings, and none of them is
    /// checked against the lists.
    /// </summary>
    public LightTypeData()
    {

    }

    /// <summary>
    /// 灯光类型
    /// </summary>
    public string LightType { get; set; }

    /// <summary>
    /// 灯光名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 默认灯光
    /// </summary>
    public int DefaultLight { get; set; }

    /// <summary>
    /// 光亮值
    /// </summary>
    public List<LightBrightNess> Brightness { get; set; }

    /// <summary>
    /// 默认色温
    /// </summary>
    public string DefaultColor { get; set; }

    /// <summary>
    /// 色板值
    /// </summary>
    public List<string> Colors { get; set; }
}

/// <summary>
/// 灯光信息
/// </summary>
public class LightBrightNess
{
    /// <summary>
    /// Name is shown to the user, and Number is the value actually applied.
    /// </summary>
    public LightBrightNess()
    {

    }

    /// <summary>
    /// 显示名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 具体值
    /// </summary>
    public int Number { get; set; }
}
