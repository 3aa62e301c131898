/*
 * Sizes and positions the standalone player window through Unity's Screen API and user32 calls.
 * The first PCStart to run CheckInit becomes the shared Instance and sets a windowed resolution
 * from the desktop size; any later copy destroys its own GameObject. The public no-argument
 * SetWindowPos() and SetWindowLong() wrappers fit the Unity window to the desktop area not covered
 * by the taskbar and strip its title bar and sizing border. Both wrappers do nothing in the
 * Windows editor, so they only act in a built player.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class PCStart : MonoBehaviour
{
    /// <summary>
    /// Field order must stay Left, Top, Right, Bottom, because GetWindowRect fills this struct by
    /// position as the Win32 RECT layout.
    /// </summary>
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public const uint SWP_SHOWWINDOW = 0x0040;                       //显示窗口
    public const int GWL_STYLE = -0x0010;                            //窗口为普通窗口（非弹窗类型）
    public const int WS_BORDER = 1;
    public const int SM_CXSCREEN = 0;                                //最大屏幕宽度
    public const int SM_CYSCREEN = 1;                                //最大屏幕高度

    /// <summary>
    /// Style bits that SetWindowLong() clears: the title bar and the resizable border.
    /// </summary>
    private const int WS_CAPTION = 0x00C00000;
    private const int WS_THICKFRAME = 0x00040000;

    /// <summary>
    ///显示窗口
    /// </summary>
    /// <param name="hwnd"></param>
    /// <param name="nCmdShow"></param>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);

    /// <summary>
    /// 获取当前窗口句柄
    /// </summary>
    /// <returns></returns>
    [DllImport("user32.dll")]
    private static extern System.IntPtr GetForegroundWindow();

    /// <summary>
    /// 获取指定程序窗口句柄
    /// </summary>
    /// <param name="plClassName"></param>
    /// <param name="lpWindowName"></param>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern System.IntPtr FindWindow(string plClassName, string lpWindowName);

    /// <summary>
    /// 设置窗口位置和大小
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool SetWindowPos(
           System.IntPtr hWnd,                  // window handle可以用FindWindow设定
           int hWndInsertAfter,
           int x,                   //水平方向
           int y,                   //垂直方向
           int cx,
           int cy,
           uint uFlag);

    /// <summary>
    /// 该函数检索指定窗口的边框矩形的尺寸。该尺寸相对于屏幕坐标的左上角。
    /// </summary>
    /// <param name="hWnd"></param>
    /// <param name="rc"></param>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern bool GetWindowRect(IntPtr hWnd, out RECT rc);

    /// <summary>
    /// 设置窗口行为方式
    /// </summary>
    /// <param name="hWnd"></param>
    /// <param name="nIndex"></param>
    /// <param name="dwNewLong"></param>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    /// <summary>
    /// 获取窗口行为方式
    /// </summary>
    /// <param name="hWnd"></param>
    /// <param name="nIndex"></param>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
    /// <summary>
    /// 获取激活窗口
    /// </summary>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern IntPtr GetActiveWindow();

    private int tempHeight;
    private IntPtr hwnd;

    /// <summary>
    /// Singleton reference, set in CheckInit by the first instance that runs it.
    /// </summary>
    public static PCStart Instance;

    private void OnEnable()
    {
        CheckInit();
    }
    private void Awake()
    {
        CheckInit();
    }

    /// <summary>
    /// Awake runs before OnEnable, so Awake does the real work; the later OnEnable call, and any
    /// re-enable, finds Instance == this and does nothing. Init, and with it the resolution change,
    /// therefore runs only once per Instance.
    /// </summary>
    void CheckInit()
    {
        if (Instance == null)
        {
            Instance = this;
           
            Init();
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }
    void Init()
    {
        SetFullScrene();
    }
    private void Start()
    {
        // Keeps the surviving instance across scene loads, so the window setup is not repeated by
        // a new scene.
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// 设置窗口全屏
    /// </summary>
    void SetFullScrene()
    {
        // currentResolution is the desktop resolution, not the window size, so these are the
        // monitor's dimensions.
        int width = Screen.currentResolution.width;
        int height = Screen.currentResolution.height;
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {

            // A portrait desktop gets a fixed 1080x608 window. A landscape one keeps the full
            // width and loses 100 pixels of height: 1920x1080 becomes a 1920x980 window. The false
            // argument keeps the player windowed.
            if (height > width)
                Screen.SetResolution(1080, 608, false);
            else
                Screen.SetResolution(width, height - 100, false);
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Mac players always get a fixed 1920x900 window; other platforms, the editors
            // included, keep their resolution.
            Screen.SetResolution(1920, 900, false);
        }
    }

    /// <summary>
    /// 设置窗口位置
    /// </summary>
    public bool SetWindowPos()
    {
        // In the editor there is no player window to find, so the method returns false without
        // calling user32.
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return false;

        // The player window is looked up by window class name. This local shadows the hwnd field,
        // which stays unset.
        IntPtr hwnd = FindWindow("UnityWndClass", null);
        int x = 0;
        int y = 0;
        int width = Screen.currentResolution.width;
        int height = Screen.currentResolution.height;

        tempHeight = Screen.currentResolution.height;
        IntPtr ipTaskBar = FindWindow("Shell_TrayWnd", null);   //获取任务栏句柄
        RECT lpWndRect;                                         //定义规定窗口边框矩形尺寸的结构
        //获取任务栏边框矩形尺寸
        if (GetWindowRect(ipTaskBar, out lpWndRect))
        {
            // A taskbar wider than tall lies along the top or bottom, so its height comes off the
            // window height. y stays 0, so a top taskbar still overlaps. Example: 1920x1080 with a
            // 1920x40 bottom bar gives a 1920x1040 window at 0,0.
            if (lpWndRect.Right - lpWndRect.Left >= lpWndRect.Bottom - lpWndRect.Top)
                height -= lpWndRect.Bottom - lpWndRect.Top;
            else
            {
                width -= lpWndRect.Right - lpWndRect.Left;
                // A vertical taskbar at the left edge pushes the window right by its width.
                // Example: Left 0, Right 62 gives x = 62 and width 1858. If GetWindowRect fails,
                // the window covers the full screen size.
                if (lpWndRect.Left <= 0)
                    x = lpWndRect.Right;
            }
        }
        // Calls the seven-argument user32 overload and returns its success flag.
        return SetWindowPos(hwnd, 0, x, y, width, height, SWP_SHOWWINDOW);
    }
    /// <summary>
    /// 设置行为
    /// </summary>
    public int SetWindowLong()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return 0;
        IntPtr hwnd = FindWindow("UnityWndClass", null);
        // Reads the current style first, so every other style bit is kept and only the caption and
        // thick-frame bits are cleared. The return value is whatever user32 SetWindowLong returns.
        return SetWindowLong(hwnd, GWL_STYLE, (GetWindowLong(hwnd, GWL_STYLE) & ~WS_CAPTION & ~WS_THICKFRAME));
    }



}
