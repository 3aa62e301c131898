/// <summary>
/// Shared reply envelope with a success flag, error message and trace; defaultAddData adds a string
/// ErrorCode, and defaultRequestData gives requests an OS type and device type.
/// </summary>
public class defaultData
{
    public bool IsOperationSuccess { get; set; }

    public string ErrorMessage { get; set; }

    public string Trace { get; set; }
}
public class defaultAddData : defaultData
{
  

    /// <summary>
    /// 错误码
    /// </summary>
    public string ErrorCode { get; set; }
}

/// <summary>
/// 所有请求基类
/// </summary>
public class defaultRequestData
{
    public int ClientOSType { get; set; }

    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }
}
