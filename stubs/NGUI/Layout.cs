// Stand-in for the engine UI toolkit's UIGrid, UIScrollView and UIDragScrollView: grid layout of children, scrolling as no-ops.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    // Cells per row (Horizontal) or per column (Vertical); 0 = one line.
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Leave inactive children out of the layout (children waiting to be destroyed always are).
    public bool hideInactive = true;

    protected virtual void Start()
    {
        Reposition();
    }

    // The children laid out, in child order.
    List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.pendingDestroy || (hideInactive && !t.gameObject.activeSelf)) continue;
            list.Add(t);
        }
        return list;
    }

    // Places child n at column x, row y: (x * cellWidth, -y * cellHeight), keeping its z.
    public void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform t in GetChildList())
        {
            Vector3 pos = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
                : new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
            t.localPosition = pos;
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

// A scrolled panel; the stand-in keeps its content where the layout put it.
public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }

    public void UpdateScrollbars()
    {
    }
}

// Lets dragging a child scroll the scroll view it names.
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
