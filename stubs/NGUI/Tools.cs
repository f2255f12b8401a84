// Stand-in for the engine UI toolkit's UIRoot, UIAtlas, Localization and NGUITools: the root list, language and child helpers the scripts call.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    static readonly List<UIRoot> mList = new List<UIRoot>();

    // Enabled roots, in the order they were enabled.
    public static List<UIRoot> list
    {
        get
        {
            mList.RemoveAll(r => r == null);
            return mList;
        }
    }

    void OnEnable()
    {
        if (!mList.Contains(this)) mList.Add(this);
    }

    void OnDisable()
    {
        mList.Remove(this);
    }

    void OnDestroy()
    {
        mList.Remove(this);
    }
}

// A sprite atlas; the stand-in draws nothing, so it only names the art a sprite refers to.
public class UIAtlas : MonoBehaviour
{
}

public static class Localization
{
    public static string language { get; set; } = "EN";
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        Attach(go, parent);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Attach(go, parent);
        return go;
    }

    // A new child named after T without its "UI" prefix, carrying a T.
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        string name = typeof(T).Name;
        go.name = name.StartsWith("UI") ? name.Substring(2) : name;
        return go.AddComponent<T>();
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    // Inclusive of both ends.
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }

    static void Attach(GameObject go, GameObject parent)
    {
        if (go == null || parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }
}
