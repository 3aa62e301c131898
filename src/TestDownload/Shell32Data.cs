/*
 * Wraps shell32 ShellExecuteEx in four static helpers: show a file's properties dialog, open it in
 * Explorer, run an installer with silent switches, and run a downloaded program with a URL
 * argument. Each one fills a fresh SHELLEXECUTEINFO with the same size, show and mask values,
 * changes only the verb, file and parameters, and returns ShellExecuteEx's success flag.
 */
using System.Runtime.InteropServices;

namespace TestDownload
{
    /// <summary>
    ///  使用系统组件Shell32打开文件并显示文件属性
    ///  需要包含命名空间：using System.Runtime.InteropServices;
    /// </summary>
    public static class Shell32Data
    {
        /// <summary>
        /// 打开文件并且查看文件属性
        /// </summary>
        /// <param name="lpExecInfo"></param>
        /// <returns></returns>
        [DllImport("shell32.dll", EntryPoint = "ShellExecuteEx", CharSet = CharSet.Auto)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);
        public static bool ShowFileProperties(string Filename)
        {
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            // cbSize must hold the struct size before the call, or ShellExecuteEx rejects the
            // request.
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "properties";
            info.lpFile = Filename;
            info.nShow = 5;
            info.fMask = 12;
            return ShellExecuteEx(ref info);
        }
        /// <summary>
        /// 在资源管理器中打开
        /// </summary>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public static bool ShowFileExplorer(string Filename)
        {
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "explore";
            info.lpFile = Filename;
            info.nShow = 5;
            info.fMask = 12;
            return ShellExecuteEx(ref info);
        }

        public static bool RunInstallPackage(string Filename)
        {
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            info.cbSize = Marshal.SizeOf(info);
            // The open verb runs the file, and lpParameters becomes its command line.
            info.lpVerb = "open";
            info.lpFile = Filename;
            info.nShow = 5;
            info.fMask = 12;
            info.lpParameters = "/verysilent /norestart /suppressmsgboxes"; //指定静默安装模式和不显示完成提示
            return ShellExecuteEx(ref info);
        }
        //执行下载的可执行程序
        public static bool RunDownLoadExe(string Filename, string url)
        {
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = Filename;
            info.nShow = 5;
            info.fMask = 12;
            // The URL is passed as the whole parameter string exactly as given, without quoting.
            info.lpParameters = url;
            return ShellExecuteEx(ref info);
        }
    }
}
