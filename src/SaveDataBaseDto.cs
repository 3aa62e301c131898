using Newtonsoft.Json;

public class SaveDataBaseDto
{
    /// <summary>
    /// The parameter names match the property names. Newtonsoft can therefore bind this constructor
    /// during deserialization without a parameterless one.
    /// </summary>
    public SaveDataBaseDto(int DisplayType, int IsShowSaveSucMsg)
    {
        this.DisplayType = DisplayType;
        this.IsShowSaveSucMsg = IsShowSaveSucMsg;
    }
    /// <summary>
    /// 整体json保存远程或本地方案调用方法
    /// </summary>
    /// <returns></returns>
    public string toJsonStr()
    {
        // Every public property is written, so renaming a property changes the JSON key that saved
        // plans are read back with.
        return JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// 转成SaveDataBaseDto对象
    /// </summary>
    public static SaveDataBaseDto toObject(string json) {
        // A null argument throws, and the JSON text "null" returns null. Callers must handle both
        // cases.
        return JsonConvert.DeserializeObject<SaveDataBaseDto>(json);
    }

    /// <summary>
    /// (0备份方案1正常更新方案,2C端新建方案)
    /// </summary>
    /// <value>The type of the display.</value>
    public int DisplayType { get; set; }
    /// <summary>
    /// 1保存成功后弹出保存成功弹窗2不弹出弹窗不处理3弹窗自动消失
    /// </summary>
    /// <value>The is show save suc message.</value>
    public int IsShowSaveSucMsg { get; set; }
}
