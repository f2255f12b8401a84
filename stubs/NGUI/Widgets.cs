// Stand-in for the engine UI toolkit's rects: UIRect with anchors, UIWidget, UISprite, UILabel, UITexture, UIPanel.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // One edge of an anchored rect: a point at `relative` (0 = left/bottom, 1 = right/top) of the
    // target's rect, plus `absolute` pixels.
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public abstract float alpha { get; set; }

    // Midpoints of the left, top, right and bottom edges in relativeTo's space (world if null).
    public abstract Vector3[] GetSides(Transform relativeTo);

    protected static Vector3[] Sides(Transform own, float x0, float y0, float x1, float y1, Transform relativeTo)
    {
        float cx = (x0 + x1) * 0.5f;
        float cy = (y0 + y1) * 0.5f;
        Vector3[] sides = { new Vector3(x0, cy, 0f), new Vector3(cx, y1, 0f), new Vector3(x1, cy, 0f), new Vector3(cx, y0, 0f) };
        for (int i = 0; i < 4; ++i)
        {
            sides[i] = own.TransformPoint(sides[i]);
            if (relativeTo != null) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
        }
        return sides;
    }

    // Sides of an anchor target: its rect, or the screen for a root without a rect; null for a bare transform.
    protected static Vector3[] SidesOf(Transform target, Transform relativeTo)
    {
        UIRect rect = target.GetComponent<UIRect>();
        if (rect != null) return rect.GetSides(relativeTo);
        if (target.GetComponent<UIRoot>() != null)
        {
            float w = Screen.width * 0.5f;
            float h = Screen.height * 0.5f;
            return Sides(target, -w, -h, w, h, relativeTo);
        }
        return null;
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    // width / height, kept when keepAspectRatio is not Free.
    public float aspectRatio = 1f;
    public bool autoResizeBoxCollider;

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    int mWidth = 100;
    int mHeight = 100;

    public const int minWidth = 2;
    public const int minHeight = 2;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            if (keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(value, mHeight);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            if (keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, value);
        }
    }

    // Where the transform's origin sits in the rect: (0,0) bottom-left .. (1,1) top-right.
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)pivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    public bool isAnchored
    {
        get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = System.Math.Max(w, minWidth);
        mHeight = System.Math.Max(h, minHeight);
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio != 0f) mHeight = System.Math.Max(Mathf.RoundToInt(mWidth / aspectRatio), minHeight);
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = System.Math.Max(Mathf.RoundToInt(mHeight * aspectRatio), minWidth);
        else if (keepAspectRatio == AspectRatioSource.Free) aspectRatio = mWidth / (float)mHeight;
        ResizeCollider();
    }

    // Stretches all four edges over the target (relative 0 and 1, no offset) and lays out now.
    public void SetAnchor(Transform t)
    {
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        leftAnchor.Set(0f, 0f);
        bottomAnchor.Set(0f, 0f);
        rightAnchor.Set(1f, 0f);
        topAnchor.Set(1f, 0f);
        UpdateAnchors();
    }

    public void ResetAnchors()
    {
        UpdateAnchors();
    }

    // Places and sizes the widget from its anchors; an edge without a target stays where it is.
    public void UpdateAnchors()
    {
        if (!isAnchored) return;
        Transform parent = transform.parent;
        Vector3 pos = transform.localPosition;
        Vector2 pvt = pivotOffset;
        float lt = pos.x - pvt.x * mWidth;
        float bt = pos.y - pvt.y * mHeight;
        float rt = lt + mWidth;
        float tt = bt + mHeight;
        lt = Edge(leftAnchor, parent, true, lt);
        rt = Edge(rightAnchor, parent, true, rt);
        bt = Edge(bottomAnchor, parent, false, bt);
        tt = Edge(topAnchor, parent, false, tt);

        Vector3 newPos = new Vector3((float)System.Math.Round(Lerp(lt, rt, pvt.x)), (float)System.Math.Round(Lerp(bt, tt, pvt.y)), pos.z);
        int w = Mathf.FloorToInt(rt - lt + 0.5f);
        int h = Mathf.FloorToInt(tt - bt + 0.5f);
        if (keepAspectRatio != AspectRatioSource.Free && aspectRatio != 0f)
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight) w = Mathf.RoundToInt(h * aspectRatio);
            else h = Mathf.RoundToInt(w / aspectRatio);
        }
        w = System.Math.Max(w, minWidth);
        h = System.Math.Max(h, minHeight);
        if (pos.x != newPos.x || pos.y != newPos.y) transform.localPosition = newPos;
        if (w != mWidth || h != mHeight)
        {
            mWidth = w;
            mHeight = h;
            ResizeCollider();
        }
    }

    public override Vector3[] GetSides(Transform relativeTo)
    {
        Vector2 pvt = pivotOffset;
        float x0 = -pvt.x * mWidth;
        float y0 = -pvt.y * mHeight;
        return Sides(transform, x0, y0, x0 + mWidth, y0 + mHeight, relativeTo);
    }

    protected virtual void Update()
    {
        UpdateAnchors();
    }

    static float Edge(AnchorPoint a, Transform parent, bool horizontal, float current)
    {
        if (a.target == null) return current;
        Vector3[] sides = SidesOf(a.target, parent);
        if (sides != null)
        {
            return horizontal
                ? Lerp(sides[0].x, sides[2].x, a.relative) + a.absolute
                : Lerp(sides[3].y, sides[1].y, a.relative) + a.absolute;
        }
        Vector3 p = parent != null ? parent.InverseTransformPoint(a.target.position) : a.target.position;
        return (horizontal ? p.x : p.y) + a.absolute;
    }

    static float Lerp(float from, float to, float f)
    {
        return from * (1f - f) + to * f;
    }

    void ResizeCollider()
    {
        if (!autoResizeBoxCollider) return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector2 pvt = pivotOffset;
        box.center = new Vector3((0.5f - pvt.x) * mWidth, (0.5f - pvt.y) * mHeight, box.center.z);
        box.size = new Vector3(mWidth, mHeight, box.size.z);
    }
}

/// <summary>
/// Only stores the atlas and sprite name, while NGUI's sprite also builds its geometry from the
/// atlas and draws it. Nothing is rendered here.
/// </summary>
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

/// <summary>
/// Keeps only the text string. NGUI's label also has a font, wrapping and drawing, none of which
/// exists here.
/// </summary>
public class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

/// <summary>
/// Only holds the texture reference. Unlike NGUI's texture widget, it is never drawn.
/// </summary>
public class UITexture : UIWidget
{
    public Texture mainTexture;
}

// A panel draws its widgets; its size is the screen.
public class UIPanel : UIRect
{
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public float width
    {
        get { return Screen.width; }
    }

    public float height
    {
        get { return Screen.height; }
    }

    /// <summary>
    /// This panel has no clipping. Its sides are always the whole fixed screen rect, while an NGUI
    /// panel that clips reports its clip region.
    /// </summary>
    public override Vector3[] GetSides(Transform relativeTo)
    {
        float w = width * 0.5f;
        float h = height * 0.5f;
        return Sides(transform, -w, -h, w, h, relativeTo);
    }
}
