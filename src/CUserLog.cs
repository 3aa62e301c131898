/*
 * Reports the first Unity error or exception on devices where ShareMethods.isIOSandAndroid() is
 * true, as a JSON record with device details. Start registers a main-thread and a threaded log
 * callback. Both read and set the same isGameOver flag, so reporting stops once that flag is set.
 * Each forwards to UpLoadException. UpLoadException serialises a LogData built from the message,
 * SystemInfo and ShareMethods.currentUpLoadLog, appends it to the ShareMethods log buffer and
 * writes that buffer out. Outside debug mode it then calls CSencesController.
 */
using UnityEngine;
using System;
using LitJson;

public class CUserLog:MonoBehaviour {
    /// <summary>
    /// Set by the first reported error and never cleared, so later errors from either callback are
    /// skipped for the rest of this component's life.
    /// </summary>
    bool isGameOver = false;

	// Use this for initialization
	void Start () 
    {

        // On any other platform no callback is registered and nothing is reported.
        if (ShareMethods.isIOSandAndroid())
        {
            Application.RegisterLogCallback(ProgressExceptionReport);
            Application.RegisterLogCallbackThreaded(ProgressThreadExceptionReport);
        }
       
	}

    public void ProgressExceptionReport(string condtion, string statckTracr, LogType type)
    {
        if (!isGameOver)
        {
            // Warnings, asserts and plain logs fall through; only Error and Exception trigger an
            // upload.
            if (type == LogType.Exception || type == LogType.Error)
            {
                statckTracr = statckTracr.Replace(" ", "_");
                condtion = condtion.Replace(" ", "_");
                // Here the stack trace is passed as module and the message as affair.
                UpLoadException(statckTracr, "error", condtion);
                isGameOver = true;
            }
        }
    }

    public void ProgressThreadExceptionReport(string condtion, string statckTracr, LogType type)
    {
        if (!isGameOver)
        {
            if (type == LogType.Exception || type == LogType.Error)
            {
                statckTracr = statckTracr.Replace(" ", "_");
                condtion = condtion.Replace(" ", "_");
                // The threaded handler passes the message as module and the stack trace as affair,
                // the reverse of ProgressExceptionReport.
                UpLoadException(condtion, "error", statckTracr);
                isGameOver = true;
            }
        }
    }

    /// <param name="module"></param>
    /// <param name="affairType"></param>
    /// <param name="affair"></param>
    public void UpLoadException(string module, string affairType, string affair)
    {
        // Spaces become underscores, so "Null ref" is stored as "Null_ref"; affairType is used as
        // given.
        module = module.Replace(" ", "_");
        affair = affair.Replace(" ", "_");
        string json = JsonMapper.ToJson(new LogData
        {
            module = module,
            affairType = affairType,
            affair = affair,
            Browser      = SystemInfo.operatingSystem,
            CPU          = SystemInfo.processorType,
            GPU          = SystemInfo.graphicsDeviceName + " 显卡着色器级别:" + SystemInfo.graphicsShaderLevel + " 显卡版本:" + SystemInfo.graphicsDeviceVersion + " 当前现存:" + SystemInfo.graphicsDeviceName,
            Memory       = SystemInfo.systemMemorySize.ToString(),
            CurrentOperation = ShareMethods.currentUpLoadLog.OperateType,
            Memo             = ShareMethods.currentUpLoadLog.OperateMessage,
            logtime      = System.DateTime.Now.ToString()
        });
        // The summary line and the JSON record are appended to the shared log buffer before
        // exceptionWriteAllLog writes it, so the record is part of what gets saved.
        ShareMethods.shareMethods.AddLogStrMessage("end Operation Log Tmer:" + System.DateTime.Now.ToString() + " Cur Memory = " + ShareMethods.useMemoryInPadValue + "M");
        ShareMethods.shareMethods.AddLogStrMessage("\n\nError Message:" + json);
        //将U3d堆栈信息保存到本地
        ShareMethods.shareMethods.exceptionWriteAllLog();
        // In debug mode handling ends after the local write.
        if (!ShareMethods.shareMethods.isDebugModel)
        {
            CSencesController.Instance.ListeningLogMessage(string.Empty);
        }
    }

    private void fnWriteLogOnU3d(string strLogMessage) {
        // Null or empty text writes nothing.
        if (string.IsNullOrEmpty(strLogMessage)) {
            return;
        }
        string FileCache = ShareMethods.ReturnChoosePath("LogError_u3d_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", string.Empty);
        string UploadCache = FileCache.Replace("file://", string.Empty).Replace("/Furnitures/", "/U3dWriterLog/");
        ShareMethods.CreateU3dLogFile(UploadCache, strLogMessage, 0);
    }
}

/// <summary>
/// Record that UpLoadException hands to LitJson's JsonMapper.ToJson. Each public property becomes a
/// JSON key under its own name, so renaming one changes the output.
/// </summary>
public class LogData {
    public string module {
        get;
        set;
    }
    public string affairType {
        get;
        set;
    }
    public string affair {
        get;
        set;
    }
    public string Browser {
        get;
        set;
    }
    public string CPU {
        get;
        set;
    }
    public string GPU {
        get;
        set;
    }
    public string Memory {
        get;
        set;
    }
    public string CurrentOperation {
        get;
        set;
    }
    public string Memo {
        get;
        set;
    }
    public string logtime {
        get;
        set;
    }

}



/// <summary>
/// Holds the module name and operation detail that UpLoadException copies into CurrentOperation and
/// Memo.
/// </summary>
public class UploadLog {
    /// <summary>
    /// 进入的模块名称
    /// </summary>
    public string OperateType {
         set;
        get;
    }

    /// <summary>
    /// 操作所加载到详细信息
    /// </summary>
    public string OperateMessage {
        set;
        get;
    }
}
