using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the Text on the same GameObject vertically: whatever text is given to it is shown one
/// character a line.
/// </summary>
public class VerticalText : MonoBehaviour
{
    Text text;
    string shown;

    void LateUpdate()
    {
        if (text == null) text = GetComponent<Text>();
        if (text == null || text.text == shown) return;
        string flat = text.text.Replace("\n", string.Empty);
        shown = string.Join("\n", System.Array.ConvertAll(flat.ToCharArray(), c => c.ToString()));
        text.text = shown;
    }
}
