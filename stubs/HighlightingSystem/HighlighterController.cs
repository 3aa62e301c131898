// Stand-in for the HighlightingSystem plugin's base controller script (global namespace): it finds
// or adds the object's Highlighter for the scripts derived from it.
using UnityEngine;
using HighlightingSystem;

public class HighlighterController : MonoBehaviour
{
    protected Highlighter h;

    protected void Awake()
    {
        h = GetComponent<Highlighter>();
        if (h == null) h = gameObject.AddComponent<Highlighter>();
    }

    protected void Start()
    {
    }

    protected void Update()
    {
    }
}
