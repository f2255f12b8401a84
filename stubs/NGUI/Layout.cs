// Stand-in for the engine UI toolkit's UIGrid, UIScrollView and UIDragScrollView: grid layout of children, scrolling as no-ops.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    protected virtual void Start()
    {
        Reposition();
    }

    // The children laid out, in child order: active ones not waiting to be destroyed.
    List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.pendingDestroy || !t.gameObject.activeSelf) continue;
            list.Add(t);
        }
        return list;
    }

    // Places child n in one line: at (n * cellWidth, 0) across or (0, -n * cellHeight) down, keeping its z.
    public void Reposition()
    {
        int n = 0;
        foreach (Transform t in GetChildList())
        {
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * n, 0f, t.localPosition.z)
                : new Vector3(0f, -cellHeight * n, t.localPosition.z);
            ++n;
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
