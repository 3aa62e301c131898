using System;

/// <summary>
/// 全量日志保存对象
/// </summary>
public class LogInfoObject
{
    /// <summary>
    /// 调用代码所在文件名
    /// </summary>
    public string CallingFileName { get; set; }

    /// <summary>
    /// 调用代码所在方法名
    /// </summary>
    public string CallingFuncName { get; set; }

    /// <summary>
    /// 调用代码所处的操作系统
    /// </summary>
    public string CallingOS { get; set; }

    /// <summary>
    ///  调用时间
    /// </summary>
    public DateTime CallingTime { get; set; }

    /// <summary>
    /// 调用Unity代码传入的Json Data
    /// </summary>
    public string CallingJson { get; set; }

    /// <summary>
    /// 调用代码传入的参数-Json格式
    /// </summary>
    public string CallingParams { get; set; }

    /// <summary>
    /// 目标调用的方法名称
    /// </summary>
    public string TargetFunName { get; set; }

    /// <summary>
    /// 目标代码所在的OS系统
    /// </summary>
    public string TargetOS { get; set; }

    /// <summary>
    /// 输出结果Json格式-如果执行成功
    /// </summary>
    public string OutputJson { get; set; }

    /// <summary>
    /// 输出结果-如果执行成功
    /// </summary>
    public string OutputParams { get; set; }

    /// <summary>
    /// 是否成功
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// 捕获到的错误信息-如果执行失败
    /// </summary>
    public string ErrorMessage { get; set; }

    /// <summary>
    /// 捕获到的错误信息类型-如果执行失败
    /// </summary>
    public string ErrorType { get; set; }

    /// <summary>
    /// 执行完成的时间
    /// </summary>
    public DateTime CompletedTime { get; set; }
}
