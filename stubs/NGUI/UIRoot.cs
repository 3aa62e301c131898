// Stand-in for the NGUI plugin's UIRoot: the root of the 2D world, scaled so that one unit under it is one pixel
// of the screen's height as its UI camera (orthographic, size 1) sees it.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    void Awake() { Update(); }

    void Update()
    {
        float size = 2f / Screen.height;
        transform.localScale = new Vector3(size, size, size);
    }
}
