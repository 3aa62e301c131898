/*
 * Reads TCPScanningConfig.xml from the streaming assets folder into two static properties, the TCP
 * listen port and the logging switch. Until Init runs they hold 0 and false.
 */
using System.IO;
using System.Xml.Linq;
using UnityEngine;


public class AppSettings
{
    /// <summary>
    /// 监听端口
    /// </summary>
    public static int Port
    {
        get;
        set;
    }

    /// <summary>
    /// 是否写日志
    /// </summary>
    public static bool IsWriteLog
    {
        get;
        set;
    }


    /// <summary>
    /// Load Config
    /// </summary>
    public static void Init()
    {
        string strFileName = "TCPScanningConfig.xml";
        string TCPScanningConfigpath = Path.Combine(Application.streamingAssetsPath, strFileName);
        string TCPScanningConfig = File.ReadAllText(TCPScanningConfigpath);

        XDocument document = XDocument.Parse(TCPScanningConfig);
        Port = int.Parse(document.Root.Element("TcpListenPort").Value);
        // Only the exact lowercase text "true" turns logging on. "True" or "1" leave it false.
        IsWriteLog = document.Root.Element("IsWriteLog").Value.Equals("true");
    }
}
