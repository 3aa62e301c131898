// Stand-in for the standalone file browser plugin (native open/save file dialogs). No dialog is
// shown: every panel answers at once as if the user cancelled.
using System;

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
        /// <summary>Calls back with no paths selected.</summary>
        public static void OpenFilePanelAsync(string title, string directory, ExtensionFilter[] extensions, bool multiselect, Action<string[]> cb)
        {
            cb(new string[0]);
        }

        /// <summary>Calls back with an empty path (nothing chosen).</summary>
        public static void SaveFilePanelAsync(string title, string directory, string defaultName, ExtensionFilter[] extensions, Action<string> cb)
        {
            cb(string.Empty);
        }
    }
}
