// Stand-in for the standalone file browser plugin (native open/save file dialogs). No dialog is
// shown: every panel answers at once as the user would who picks the path that the setting
// FILE_DIALOG_PATH names (a save panel given a folder: the suggested name in it); unset, as if the
// user cancelled.
using System;
using System.IO;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        static string Picked { get { return Environment.GetEnvironmentVariable("FILE_DIALOG_PATH") ?? string.Empty; } }

        /// <summary>Calls back with the file picked, or none.</summary>
        public static void OpenFilePanelAsync(string title, string directory, ExtensionFilter[] extensions, bool multiselect, Action<string[]> cb)
        {
            cb(Picked.Length == 0 ? new string[0] : new[] { Picked });
        }

        /// <summary>Calls back with the path picked (in a folder: the suggested name with the first filter's
        /// extension), or an empty path.</summary>
        public static void SaveFilePanelAsync(string title, string directory, string defaultName, ExtensionFilter[] extensions, Action<string> cb)
        {
            string path = Picked;
            if (Directory.Exists(path))
                path = Path.Combine(path, extensions.Length > 0 && extensions[0].Extensions.Length > 0 ? defaultName + "." + extensions[0].Extensions[0] : defaultName);
            cb(path);
        }
    }
}
