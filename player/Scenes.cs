// The scenes of the app, built in code the way the editor's scene files hold them: objects, names,
// hierarchy, components and their inspector fields. Launch (0), Main (1), Extras (2).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Built once by BuildPrefabs and shared by the scene builders; they stay null until Register
    /// runs.
    /// </summary>
    public static GameObject TrackRow, LoadedTrackRow, PopupOpenFile, FileItem, PadPrefab, LockPrefab, LoadingProgress, FollowUsArt;

    // Registers the three scenes and the prefabs and resources they use. Call after Engine.Reset().
    public static void Register()
    {
        // Prefabs come first because the scene builders read them; the scenes get indices 0, 1 and
        // 2.
        BuildPrefabs();
        Engine.RegisterScene(0, "Launch", BuildLaunch);
        Engine.RegisterScene(1, "Main", BuildMain);
        Engine.RegisterScene(2, "Extras", BuildExtras);
    }

    // A new object under parent with the given components, their fields filled as the editor
    // serializes them (empty strings, arrays and lists rather than null).
    public static GameObject Make(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        // With false, the new object keeps its local transform values under the parent instead of
        // its world position.
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        foreach (Type type in components)
            Serialize(go.AddComponent(type));
        return go;
    }

    static void Serialize(Component c)
    {
        // Only components from the Assembly-CSharp assembly are filled; library and engine
        // components are left as they come.
        if (c.GetType().Assembly.GetName().Name != "Assembly-CSharp")
            return;
        // Walks the type and its base types while they stay in the same assembly, filling only
        // public instance fields that are null and not readonly. Null strings become "", arrays
        // become zero-length arrays, and List<T> becomes a new empty list; fields of other types
        // stay null.
        for (Type t = c.GetType(); t != null && t.Assembly == c.GetType().Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (f.GetValue(c) != null || f.IsInitOnly)
                    continue;
                if (f.FieldType == typeof(string))
                    f.SetValue(c, "");
                else if (f.FieldType.IsArray)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }
    }

    static T Get<T>(GameObject go) => go.GetComponent<T>();

    static GameObject At(GameObject go, float x, float y)
    {
        // z is always set to 0, and the same object is returned so calls can be nested.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static UISprite Sprite(GameObject parent, string name, string spriteName, int w, int h, params Type[] extra)
    {
        // UISprite is always the first component, with the extras added after it.
        var types = new List<Type> { typeof(UISprite) };
        types.AddRange(extra);
        UISprite s = Get<UISprite>(Make(parent, name, types.ToArray()));
        s.spriteName = spriteName;
        s.width = w;
        s.height = h;
        return s;
    }

    /// <summary>
    /// The default alpha is 1; the builders pass 0 for labels that start hidden.
    /// </summary>
    static UILabel Label(GameObject parent, string name, string text, float alpha = 1)
    {
        UILabel l = Get<UILabel>(Make(parent, name, typeof(UILabel)));
        l.text = text;
        l.alpha = alpha;
        return l;
    }

    // A tappable sprite button (UISprite, UIButton, BoxCollider) with extra scripts.
    static GameObject Button(GameObject parent, string name, string spriteName, params Type[] extra)
    {
        var types = new List<Type> { typeof(UIButton), typeof(BoxCollider) };
        types.AddRange(extra);
        // Every button is a 120x120 sprite.
        return Sprite(parent, name, spriteName, 120, 120, types.ToArray()).gameObject;
    }

    static UIButton Click(GameObject button, EventDelegate.Callback call)
    {
        UIButton b = Get<UIButton>(button);
        // The callback is added to the button's onClick list.
        EventDelegate.Add(b.onClick, call);
        return b;
    }

    static TweenPosition PanelTween(GameObject go)
    {
        TweenPosition t = go.AddComponent<TweenPosition>();
        t.duration = 0.3f;
        // The tween starts disabled, so the panel stays where it is until something enables it.
        t.enabled = false;
        return t;
    }

    /// <summary>
    /// Every loaded object is cast to AudioClip, so a non-clip asset in the folder throws
    /// InvalidCastException.
    /// </summary>
    static AudioClip[] Clips(string folder) => Array.ConvertAll(Resources.LoadAll(folder), o => (AudioClip)o);

    static void BuildPrefabs()
    {
        // A playlist row: the sprite is the highlight, child 0 the song name.
        TrackRow = Engine.Prefab("Track");
        // Both track rows get the same components, all serialized; they differ only in sprite
        // name.
        foreach (Type t in new[] { typeof(UISprite), typeof(TrackControl), typeof(UIDragScrollView), typeof(BoxCollider), typeof(UIButton) })
            Serialize(TrackRow.AddComponent(t));
        Get<UISprite>(TrackRow).spriteName = "Track";
        Label(TrackRow, "Label", "");
        LoadedTrackRow = Engine.Prefab("LoadedTrack");
        foreach (Type t in new[] { typeof(UISprite), typeof(TrackControl), typeof(UIDragScrollView), typeof(BoxCollider), typeof(UIButton) })
            Serialize(LoadedTrackRow.AddComponent(t));
        Get<UISprite>(LoadedTrackRow).spriteName = "LoadedTrack";
        Label(LoadedTrackRow, "Label", "");

        // A file or folder entry of the file dialogs: child 0 its name, child 1 its icon.
        FileItem = Engine.Prefab("FileItem");
        foreach (Type t in new[] { typeof(UISprite), typeof(UIButton), typeof(UIDragScrollView), typeof(BoxCollider) })
            FileItem.AddComponent(t);
        Get<UISprite>(FileItem).spriteName = "Item";
        Label(FileItem, "Label", "");
        // Child 1, the icon, starts with the folder sprite.
        Sprite(FileItem, "Icon", "icon-folder", 40, 40);

        // The add-track dialog that SoundPack opens under UI Root.
        PopupOpenFile = Engine.Prefab("PopupOpenFile");
        BuildFileDialog(PopupOpenFile, typeof(UIOpenFileDialogClassic));

        PadPrefab = Engine.Prefab("Pad");
        foreach (Type t in new[] { typeof(UISprite), typeof(AudioSource), typeof(Pad), typeof(BoxCollider), typeof(UIButton) })
            Serialize(PadPrefab.AddComponent(t));
        Get<UISprite>(PadPrefab).spriteName = "Pad";
        // The pad's sprite names for its idle, pressed and looping states.
        Get<Pad>(PadPrefab).off = "Pad";
        Get<Pad>(PadPrefab).on = "Pad pressed";
        Get<Pad>(PadPrefab).loop = "Pad loop";

        // The lock overlay LockManager puts over a locked control; its click opens the shop.
        LockPrefab = Engine.Prefab("Lock");
        foreach (Type t in new[] { typeof(UIWidget), typeof(UIButton), typeof(BoxCollider) })
            LockPrefab.AddComponent(t);
        Sprite(LockPrefab, "Icon", "lock", 60, 60);
        // Registered as the resource "Lock", so a load by that name returns this prefab.
        Engine.RegisterResource("Lock", LockPrefab);

        // The loading overlay: child 0 its background, child 1 a spinner.
        LoadingProgress = Engine.Prefab("LoadingProgress");
        foreach (Type t in new[] { typeof(UILoadingProgress), typeof(UIWidget), typeof(TweenScale) })
            Serialize(LoadingProgress.AddComponent(t));
        TweenScale scale = Get<TweenScale>(LoadingProgress);
        // The overlay scales in from 0.01 over 0.2.
        scale.from = new Vector3(0.01f, 0.01f, 1);
        scale.duration = 0.2f;
        UILoadingProgress progress = Get<UILoadingProgress>(LoadingProgress);
        // Child 0 is the background button and child 1 the spinner, which loops a rotation to -360
        // around z.
        progress.mBackgroud = Get<UIButton>(Button(LoadingProgress, "Background", "black"));
        progress.progress = Sprite(LoadingProgress, "Spinner", "spinner", 100, 100).gameObject.AddComponent<TweenRotation>();
        progress.progress.style = UITweener.Style.Loop;
        progress.progress.to = new Vector3(0, 0, -360);
        // Showing and cancelling are logged, so both can be seen in the console.
        progress.onShow.Add(new EventDelegate(() => Debug.Log("Loading: shown")));
        progress.onCancel.Add(new EventDelegate(() => Debug.Log("Loading: cancelled")));

        FollowUsArt = Engine.Prefab("FollowUsArt");
        FollowUsArt.AddComponent<UIAtlas>();
        // Registered under the resource path "FollowUs/FollowUsArt".
        Engine.RegisterResource("FollowUs/FollowUsArt", FollowUsArt);
    }

    // The common shape of both file dialogs: 0 background, 1 scroll view with grid, 2 scroll bar,
    // 3 cancel, 4 title, 5 loading overlay; the dialog scales in when it starts.
    static void BuildFileDialog(GameObject dialog, Type script)
    {
        // Only the dialog script is serialized; the UIWidget and TweenScale added next are not.
        Component c = dialog.AddComponent(script);
        Serialize(c);
        dialog.AddComponent<UIWidget>();
        TweenScale scale = dialog.AddComponent<TweenScale>();
        scale.from = new Vector3(0.01f, 0.01f, 1);
        scale.to = Vector3.one;
        scale.duration = 0.2f;
        // The children must be made in this order, because the GetChild calls below read them by
        // index: 0 background, 2 scroll bar, 3 cancel.
        Make(dialog, "Background", typeof(UITexture), typeof(UIButton), typeof(BoxCollider));
        GameObject view = Make(dialog, "Scroll View", typeof(UIPanel), typeof(UIScrollView));
        UIGrid grid = Get<UIGrid>(Make(view, "Grid", typeof(UIGrid)));
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.cellHeight = 60;
        Sprite(dialog, "Scroll Bar", "scrollbar", 20, 600);
        Button(dialog, "Cancel", "cancel");
        Label(dialog, "Title", "Open file");
        GameObject loading = Make(dialog, "Loading", typeof(UIPanel));
        Get<UIPanel>(loading).alpha = 0;
        Label(loading, "Label", "Loading...");
        // Both dialog scripts name their parts alike.
        script.GetField("ui_grid").SetValue(c, grid);
        script.GetField("scroll_bar").SetValue(c, dialog.transform.GetChild(2).gameObject);
        script.GetField("mCancel").SetValue(c, Get<UIButton>(dialog.transform.GetChild(3).gameObject));
        script.GetField("mBackgroud").SetValue(c, Get<UIButton>(dialog.transform.GetChild(0).gameObject));
        script.GetField("fileItem_prefab").SetValue(c, FileItem);
    }

    static void BuildLaunch()
    {
        // Launch has only a root, a camera and the launch screen, whose remove-ads button gets a
        // "Label" child.
        GameObject root = Make(null, "UI Root", typeof(UIRoot));
        Make(root, "Camera", typeof(Camera), typeof(AudioListener));
        GameObject launch = Make(root, "LaunchScreen", typeof(LaunchScreenManager), typeof(BackButton), typeof(back), typeof(DontGoToSleep));
        var manager = Get<LaunchScreenManager>(launch);
        manager.DescriptionText = Label(launch, "Description", "");
        manager.RemoveAdsBtn = Get<UIButton>(Button(launch, "RemoveAdsBtn", "button"));
        Label(manager.RemoveAdsBtn.gameObject, "Label", "Remove Ads");
    }
}
