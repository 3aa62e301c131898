// Stand-in for the NGUI plugin's widgets (UIWidget, UISprite, UITexture, UILabel): they hold what
// the program sets and reads; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    [SerializeField] int mWidth = 100, mHeight = 100;
    public int depth;
    /// <summary>Whether the widget's BoxCollider takes the widget's size (ResizeCollider): as it wakes (a prefab's copy
    /// as the editor left it sized) and as its width or height is set.</summary>
    public bool autoResizeBoxCollider;

    public int width { get { return mWidth; } set { mWidth = value; if (autoResizeBoxCollider) ResizeCollider(); } }
    public int height { get { return mHeight; } set { mHeight = value; if (autoResizeBoxCollider) ResizeCollider(); } }
    public Vector2 localSize { get { return new Vector2(width, height); } }

    void Awake() { if (autoResizeBoxCollider) ResizeCollider(); }

    /// <summary>The BoxCollider on the widget's object made the widget's flat box, centred on it (as the widget stands
    /// centred on its pivot).</summary>
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        box.center = Vector3.zero;
        box.size = new Vector3(mWidth, mHeight, 0f);
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UIScrollView : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
}
