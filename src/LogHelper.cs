/*
 * Filters Unity console logging by a single static level. Each method prints only when LogLevel is
 * at least its own threshold, and the information method also passes the message to
 * WriteToTextFile.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public static class LogHelper
{
    /// <summary>
    /// Higher numbers enable more output. For example, LogLevel 20 lets D (20), W (10) and E (5)
    /// through but blocks I (30).
    /// </summary>
    public const int InformationLevel = 30;
    public const int DebugLevl = 20;
    public const int WarningLevel = 10;
    public const int ErrorLevel = 5;
    public const int NONE = -1;//屏蔽所有 Log输出


    private static object lockObject = new object(); 

    static LogHelper()
    {
        // NONE is below every threshold, so all output stays off until some caller raises
        // LogLevel.
        LogLevel = NONE;
    }

    public static int LogLevel { get; set; }

    public static void I(string referencreCode, string message)
    {
        if (LogLevel >= InformationLevel)
        {
            UnityEngine.Debug.Log(message);
            WriteToTextFile(referencreCode, message);
        }
    }


    public static void D(string referencreCode, string message)
    {
        if (LogLevel >= DebugLevl)
        {
            UnityEngine.Debug.Log(message);
        }
    }

    public static void W(string referencreCode, string messasge)
    {
        if (LogLevel >= WarningLevel)
        {
            UnityEngine.Debug.LogWarning(messasge);
        }
    }

    public static void E(string referencreCode, string messasge)
    {
        if (LogLevel >= ErrorLevel)
        {
            UnityEngine.Debug.LogError(messasge);
        }
    }

    
    /// <summary>
    /// 格式化日志信息
    /// </summary>
    /// <param name="referencreCode">类和方法</param>
    /// <param name="message">要打印的信息</param>
    private static void WriteToTextFile(string referencreCode, string message)
    {
        message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " "+ referencreCode+" " + message;
        lock (lockObject)
        {
        }
    }
}
