// Stand-in for the NGUI plugin's widgets (UIWidget, UISprite, UITexture, UILabel): they hold what
// the program sets and reads; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    [SerializeField] int mWidth = 100, mHeight = 100;
    public int depth;
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    /// <summary>The point of the widget's box that stands on its object (the prefab sets it).</summary>
    public Pivot pivot = Pivot.Center;
    /// <summary>Where the pivot lies in the box: 0 to 1 from its left and from its bottom.</summary>
    public Vector2 pivotOffset { get { return new Vector2((int)pivot % 3 * 0.5f, 1f - (int)pivot / 3 * 0.5f); } }
    /// <summary>Whether the widget's BoxCollider takes the widget's size (ResizeCollider): as it wakes (a prefab's copy
    /// as the editor left it sized) and as its width or height is set.</summary>
    public bool autoResizeBoxCollider;

    public int width { get { return mWidth; } set { mWidth = value; if (autoResizeBoxCollider) ResizeCollider(); } }
    public int height { get { return mHeight; } set { mHeight = value; if (autoResizeBoxCollider) ResizeCollider(); } }
    public Vector2 localSize { get { return new Vector2(width, height); } }

    void Awake() { if (autoResizeBoxCollider) ResizeCollider(); }

    /// <summary>The BoxCollider on the widget's object made the widget's flat box, placed by its pivot.</summary>
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        box.center = new Vector3((0.5f - pivotOffset.x) * mWidth, (0.5f - pivotOffset.y) * mHeight, 0f);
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
