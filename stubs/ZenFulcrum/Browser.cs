// Stand-in for the embedded web browser plugin (namespace ZenFulcrum.EmbeddedBrowser). No page is
// fetched or rendered: setting Url records the address and reports a finished navigation.
using System;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        private string url = "";

        /// <summary>Raised when loading starts or stops.</summary>
        public event Action onNavStateChange;

        /// <summary>Whether a page is loading: never, as nothing is fetched.</summary>
        public bool IsLoadingRaw { get { return false; } }

        public string Url
        {
            get { return url; }
            set
            {
                url = value;
                if (onNavStateChange != null) onNavStateChange();
            }
        }
    }

    /// <summary>Mouse cursor shape the page asks for.</summary>
    public class BrowserCursor
    {
    }

    /// <summary>Input tuning for a browser UI.</summary>
    public class BrowserInputSettings
    {
    }

    /// <summary>Promise of a result with no value.</summary>
    public interface IPromise
    {
    }
}
