/*
 * Runs a TCP server inside a Unity scene that takes scan requests as JSON. It checks the input
 * file each request names and hands valid requests to DrawRoomScript. Failures are answered with a
 * serialized ScanImageResult. Start calls InitSocket, which picks a local IPv4 address, loads
 * AppSettings, opens the listener and starts a background thread looping in _Start. That loop
 * accepts one client at a time, stores it in myClient and handles it synchronously in
 * _StartClient, so the next connection waits until the current message is processed. Status
 * strings on DrawRoomScript.drawRoomScript are overwritten at each step as progress markers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using LantaVia;
using LantaVia.Utility;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using UnityEngine;


public class TCPScriptV2 : MonoBehaviour
{
    //监听对象
    private TcpListener objListener;

    //计时器
    private System.Timers.Timer objTimer;

    //线程
    Thread connectThread;

    Socket clientSocket;
    /// <summary>
    /// Holds the first IPv4 address of the host and is appended to failure messages. It stays null
    /// if the host has no IPv4 address.
    /// </summary>
    private string myIP4;
    /// <summary>
    /// Holds the most recently accepted connection. SocketSend writes to it, so a reply goes to
    /// whichever client _Start accepted last.
    /// </summary>
    private TcpClient myClient;

    #region TCP监听
    /// <summary>
    /// Its length decides how many trailing characters _StartClient strips from each message. It
    /// matches TcpClientReceiver.TCPDATAENDFLAG, which SendTcpData appends.
    /// </summary>
    string TCPDATAENDFLAG = "__END__";

    public TCPScriptV2()
    {
    }

    // The listener opens with the design scene that holds it, on the port of TCPScanningConfig.xml.
    void Start()
    {
        InitSocket();
    }

    /// <summary>
    /// 初始化通讯配置
    /// </summary>
    public void InitSocket()
    {
        //获取IP地址

        IPAddress[] ipEntry = Dns.GetHostAddresses(Dns.GetHostName());
        foreach (IPAddress item in ipEntry)
        {
            // Takes the first InterNetwork (IPv4) entry only. IPv6 entries are skipped.
            if (item.AddressFamily == AddressFamily.InterNetwork)
            {
                myIP4 = item.ToString();
                break;
            }
        }
        DrawRoomScript.drawRoomScript.tcpStatusStr = "Waiting input json";

        DrawRoomScript.drawRoomScript.tcpInputStr = "Waiting input json";
        DrawRoomScript.drawRoomScript.tcpRetrunStr =string.Empty;

        // Must run before _InitLicensers, because the listener binds to AppSettings.Port.
        AppSettings.Init();

        _InitLicensers();
        // AcceptTcpClient blocks, so the accept loop runs on its own thread instead of Unity's
        // main thread.
        connectThread = new Thread(_Start);
        connectThread.Start();
    }

    public void _tcpSendMessage(Boolean IsSuccess, string ErrorMessage)
    {
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_tcpSendMessage IsSuccess = "+ IsSuccess+ " ErrorMessage = "+ ErrorMessage;
        DrawRoomScript.drawRoomScript.beginReadScanning = false;

        ScanImageResult resultAlldata = new ScanImageResult();

        resultAlldata.IsSuccess = IsSuccess;
        if (IsSuccess == false)
        {
            // Only failures get the address appended, as the text " IP : " followed by myIP4.
            ErrorMessage = ErrorMessage + " IP : " + myIP4;
        }

        resultAlldata.ErrorMessage = ErrorMessage;
        resultAlldata.ErrorTrace   = string.Empty;
        string resultJSon = Newtonsoft.Json.JsonConvert.SerializeObject(resultAlldata);
        SocketSend(resultJSon);
    }

    public void SocketSend(string sendStr)
    {
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "SocketSend = " + sendStr;
        DrawRoomScript.drawRoomScript.tcpRetrunStr = sendStr;
        // SendTcpData appends the end flag and then closes the client socket, so each connection
        // gets at most one reply.
        myClient.SendTcpData(sendStr);
    }
    //创建连接线程
    private void _Start()
    {
        // Runs until SocketQuit aborts the thread. An exception while handling one client is
        // logged, and the loop moves on to the next.
        while (true)
        {
            //获取客户连接
            TcpClient client = objListener.AcceptTcpClient();
            try
            {
                //获取客户端IP
                string remoteIP = GetSocket(client).RemoteEndPoint.ToString().Split(':')[0];
                //客户端端口
                string port = GetSocket(client).RemoteEndPoint.ToString().Split(':')[1];
                // The endpoint text has the form address:port, so index 0 is the address and index
                // 1 is the port.
                int remotePort = Convert.ToInt32(port);

                DrawRoomScript.drawRoomScript.tcpInputStr = "Connect with "+ remoteIP+":"+ remotePort;
                myClient = client;
                //处理客户端消息
                _StartClient(client);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
    }
    //获取Socket连接组消息
    private Socket GetSocket(TcpClient cln)
    {
        return cln.Client;
    }
    //初始化消息监听
    private void _InitLicensers()
    {
        // Keeps a second listener from being opened if InitSocket runs again while one is active.
        if (objListener != null)
        {
            return;
        }
        IPAddress localAddr = IPAddress.Any;
        //初始化监听对象
        objListener = new TcpListener(localAddr, AppSettings.Port);
        // IPAddress.Any accepts connections on every local interface. The value 20 is the length
        // of the queue of pending connections.
        objListener.Start(20);
    }
    //处理客户端消息
    private void _StartClient(TcpClient client)
    {
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 1 ";
        //缓冲消息字节组
        byte[] _bytes = new byte[1024 * 1024 * 100];
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 1 a ";
        // The whole request is taken from this single Receive call, at most 1024*1024*100 bytes.
        int _recv = client.Client.Receive(_bytes);
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 1 b ";
        //消息字符串
        string recvStr = System.Text.Encoding.UTF8.GetString(_bytes, 0, _recv);
        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 2 recvStr =" + recvStr;
        DrawRoomScript.drawRoomScript.tcpInputStr = recvStr + " \r\n\r\ninputTimer : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        DrawRoomScript.drawRoomScript.tcpRetrunStr = string.Empty;

        try
        {

            // While a scan is running (beginReadScanning true), a request is neither processed nor
            // answered. _tcpSendMessage clears the flag again.
            if (DrawRoomScript.drawRoomScript.beginReadScanning == false)
            {
                try
                {
                    //生成消息对象
                
                    recvStr = recvStr.Substring(0, recvStr.Length - TCPDATAENDFLAG.Length);
                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 3 recvStr =" + recvStr;


                    ExportUnityDataDto inputDto = Newtonsoft.Json.JsonConvert.DeserializeObject<ExportUnityDataDto>(recvStr);

                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4";
                    string errorFileStr = string.Empty;
                    bool isError = false;
                    // An empty file name and a path that does not exist both lead to a failure
                    // reply instead of a scan.
                    if (string.IsNullOrEmpty(inputDto.InputJsonFileFullName))
                    {
                        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 a";
                        errorFileStr = "InputJsonFileFullName == null";
                        isError = true;
                    }
                    else
                    {
                        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 b";
                        if (!File.Exists(inputDto.InputJsonFileFullName))
                        {
                            DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 c";
                            errorFileStr = "Not Find File : " + inputDto.InputJsonFileFullName;
                            isError = true;
                        }
                    }
                    if (isError)
                    {
                        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 4 d";
                        _tcpSendMessage(false, errorFileStr);
                    }
                    else
                    {

                        DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 5";
                        // A valid request is handed over here, and no reply is sent from this
                        // method.
                        DrawRoomScript.drawRoomScript.readScanningData(inputDto);
                    }




                }
                catch (Exception ex)
                {
                    DrawRoomScript.drawRoomScript.readScanningStatusStr = "_StartClient 6";
                    _tcpSendMessage(false, ex.Message);
                }
            }
        }
        catch (Exception ex)
        {
            // Catches an exception thrown while the inner catch was sending its failure reply, and
            // tries one more reply.
            _tcpSendMessage(false, ex.Message);
        }
    }


    private void SocketQuit()
    {

        //关闭连接线程
        if (connectThread != null)
        {
            connectThread.Interrupt();
            // Stops the accept loop before the listener is closed.
            connectThread.Abort();
        }
        //关闭监听
        if (objListener != null)
        {
            objListener.Stop();
            // Clearing the field lets _InitLicensers open a new listener later.
            objListener = null;
        }
    }
    void OnApplicationQuit()
    {
        // OnDestroy also calls SocketQuit, and on a second call the null check skips the already
        // stopped listener.
        SocketQuit();
    }
    // and closes with it, so that a scene loaded again can open it.
    void OnDestroy()
    {
        SocketQuit();
    }

    #endregion

}
