// Stand-in for the engine UI toolkit's EventDelegate: a callback held in a list, run by buttons, sliders and tweens.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    // A callback bound to a destroyed engine object no longer runs.
    public bool isValid
    {
        get
        {
            if (mCallback == null) return false;
            if (mCallback.Target is UnityEngine.Object target) return target != null;
            return true;
        }
    }

    public bool Execute()
    {
        if (!isValid) return false;
        mCallback();
        return true;
    }

    public bool Equals(Callback call)
    {
        return mCallback != null && call != null && mCallback.Equals(call);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return null;
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Equals(callback)) return del;
        }
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        return Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    // Runs over a copy, so a callback may add or remove entries of the list.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null) del.Execute();
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate del in list)
        {
            if (del != null && del.isValid) return true;
        }
        return false;
    }
}
