/*
 * Component whose Awake, Start and Update are all empty, so it does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

public class MoblieBottomPanel : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
