// Scene 1 "Main": the two-deck mixer with its panels, shop, ads and helpers.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

public static partial class Scenes
{
    /// <summary>
    /// Collects one deck's objects while it is built, so that BuildMain can cross-wire the two
    /// decks. locked holds the Flange, Echo and Distor knobs, each of which carries a lock.
    /// </summary>
    class Deck
    {
        public GameObject disk, needle, play, stop, next, prev, loop, playlist, playlistBtn, effectsBtn, effects;
        public DiskControl control;
        public GameObject[] locked = new GameObject[3];
    }

    /// <summary>
    /// Builds the Main object tree under UI Root and fills the inspector fields. The order matters:
    /// both decks exist before the pad and side buttons are wired to them, and the shop exists
    /// before the lock clicks that open it.
    /// </summary>
    static void BuildMain()
    {
        GameObject root = Make(null, "UI Root", typeof(UIRoot), typeof(SoundPack), typeof(MainControl), typeof(AudioSource), typeof(SaveWav), typeof(Track));
        GameObject camera = Make(root, "Camera", typeof(Camera), typeof(AudioListener), typeof(AudioListenerRecorder));
        Get<AudioListenerRecorder>(camera).duration = 30;
        SoundPack pack = Get<SoundPack>(root);
        string[] presets = { "preset1", "preset2", "preset3", "preset4", "preset5", "preset6", "preset7", "preset8", "preset9", "preset10", "preset11", "preset12" };
        // Each presetN field is set by reflection to an empty array sized by the sound files in a
        // folder three numbers higher: preset1 uses Snd/preset4, preset12 uses Snd/preset15. A
        // missing folder gives length 0, and a renamed field makes GetField return null.
        for (int i = 0; i < presets.Length; i++)
            typeof(SoundPack).GetField(presets[i]).SetValue(pack, new AudioClip[ClipCount("Snd/preset" + (i + 4))]);
        pack.padSounds = new AudioClip[30];
        pack.fileDialog_prefab = PopupOpenFile;

        Sprite(root, "MainBackground", "Background", 1920, 1080);
        UISlider cross = Get<UISlider>(At(Make(root, "CrossFade", typeof(UISlider), typeof(UISprite)), 0, -380));
        // The crossfade starts at the middle, and both decks get this object as their crossFade.
        cross.value = 0.5f;
        Get<UISprite>(cross.gameObject).spriteName = "CrossFade";
        Sprite(cross.gameObject, "Thumb", "Thumb", 40, 80);

        // The right deck is built first (isLeft 0), then the left (isLeft 1). Each DiskControl is
        // then given the other deck's disk, which needs both decks to exist.
        Deck right = BuildDeck(root, "Right", 0, cross.gameObject);
        Deck left = BuildDeck(root, "Left", 1, cross.gameObject);
        right.control.anotherDisk = left.disk;
        left.control.anotherDisk = right.disk;

        // Pad panels slide up from the bottom; each holds ten pads made by PadCreator.
        GameObject[] pads = new GameObject[3];
        GameObject[] padBtns = new GameObject[3];
        GameObject padBar = At(Make(root, "PadButtons", typeof(UIWidget)), 0, -470);
        for (int i = 0; i < 3; i++)
        {
            pads[i] = Make(root, "Pads" + (i + 1), typeof(PanelSettings), typeof(PadCreator), typeof(UIWidget));
            PanelTween(pads[i]);
            // The three panels get numPads 0, 10 and 20.
            Get<PadCreator>(pads[i]).numPads = i * 10;
            Get<PadCreator>(pads[i]).padPref = PadPrefab;
            // The pad buttons sit at x -140, 0 and 140 in the pad bar.
            padBtns[i] = At(Button(padBar, "Pads" + (i + 1) + "Btn", "pads", typeof(OtherButtonControl)), (i - 1) * 140, 0);
        }
        GameObject[] sideBtns = { right.playlistBtn, right.effectsBtn, left.playlistBtn, left.effectsBtn };
        GameObject[] panels = { right.playlist, right.effects, left.playlist, left.effects };
        // Each side button opens its own panel (obj1) and gets the other three side buttons in
        // rotation. For i = 0, the right playlist button: obj2 is right effects, obj3 is left
        // playlist, and obj4 and obj5 are both left effects.
        for (int i = 0; i < 4; i++)
        {
            var b = Get<OtherButtonControl>(sideBtns[i]);
            b.obj1 = panels[i];
            b.obj2 = sideBtns[(i + 1) % 4];
            b.obj3 = sideBtns[(i + 2) % 4];
            b.obj4 = b.obj5 = sideBtns[(i + 3) % 4];
        }
        // Pad button i opens its panel, takes the other two pad buttons as obj6 and obj7 (for i =
        // 2 these are buttons 0 and 1), and gets both playlist buttons as obj4 and obj5.
        for (int i = 0; i < 3; i++)
        {
            var b = Get<OtherButtonControl>(padBtns[i]);
            b.obj1 = pads[i];
            b.obj6 = padBtns[(i + 1) % 3];
            b.obj7 = padBtns[(i + 2) % 3];
            b.obj4 = right.playlistBtn;
            b.obj5 = left.playlistBtn;
        }

        // The top bar of global buttons; ButtonsControl picks its action by the button's name.
        GameObject bar = At(Make(root, "TopBar", typeof(UIWidget)), 0, 480);
        // The preset button's extra objects are both playlists and the first pad panel; Automix
        // gets both disks and its off/on sprite names; Rec gets the camera that holds the
        // recorder.
        GameObject preset = TopButton(bar, "PresetBtn", root, right.playlist, left.playlist, pads[0]);
        GameObject automix = TopButton(bar, "AutomixBtn", root, right.disk, left.disk, null, "Automix", "Automix on");
        automix.AddComponent<Automix>();
        GameObject rec = TopButton(bar, "RecBtn", root, null, null, camera, "Rec", "Rec on");
        TopButton(bar, "SynhBtn", root, right.disk, left.disk, null);
        GameObject info = Make(root, "Info", typeof(InfoShow));
        TopButton(bar, "InfoBtn", root, info, null, null);
        TopButton(bar, "GetProBtn", root, null, null, null);
        GameObject shopBtn = Button(bar, "ShopBtn", "shop");
        GameObject settingsBtn = Button(bar, "SettingsBtn", "settings", typeof(Settings));
        GameObject extrasBtn = Button(bar, "ExtrasBtn", "extras");
        GameObject backBtn = Button(bar, "BackBtn", "back");
        GameObject adBtn = Button(bar, "AdBtn", "ad");
        Button(bar, "InterstitialBtn", "ad", typeof(button_showInterstitial));
        Button(bar, "FollowUs", "follow", typeof(UIFollowUs));
        // Must run after the last bar button is made. The children are spaced 130 apart from -840
        // in creation order, so the 13th, FollowUs, lands at 720; a button added later would keep
        // x 0.
        for (int i = 0; i < bar.transform.childCount; i++)
            bar.transform.GetChild(i).localPosition = new Vector3(-840 + i * 130, 0, 0);

        closer close = Get<closer>(Make(root, "Closer", typeof(UIWidget), typeof(BoxCollider), typeof(closer)));
        // The closer gets all four side buttons and the three pad buttons.
        close.objs = new[] { right.playlistBtn, right.effectsBtn, left.playlistBtn, left.effectsBtn, padBtns[0], padBtns[1], padBtns[2] };

        // Recording: the save dialog (shown by alpha) and the "Saving" label.
        UISprite saveDialog = Sprite(root, "SaveDialog", "dialog", 600, 300);
        saveDialog.alpha = 0;
        Label(saveDialog.gameObject, "Text", "Save the record?");
        ButtonsControl save = Get<ButtonsControl>(Button(saveDialog.gameObject, "SaveBtn", "save", typeof(ButtonsControl)));
        // The save button has root both as root and as dopObj1, and the dialog as dopObj2; cancel
        // gets no dopObj1.
        save.root = save.dopObj1 = root;
        save.dopObj2 = saveDialog.gameObject;
        ButtonsControl cancel = Get<ButtonsControl>(Button(saveDialog.gameObject, "CanselBtn", "cancel", typeof(ButtonsControl)));
        cancel.root = root;
        cancel.dopObj2 = saveDialog.gameObject;
        // The record button also gets the save dialog, so recording can show it.
        Get<ButtonsControl>(rec).dopObj2 = saveDialog.gameObject;
        // The "Saving" label starts hidden at alpha 0.
        Label(root, "Saving", "Saving...", 0);

        GameObject vis = At(Make(root, "Visualizer", typeof(UIWidget), typeof(VisualizerInit)), 0, 250);
        UISprite visBg = Sprite(vis, "Visualizer_BG", "frame", 600, 160);
        Sprite(visBg.gameObject, "Visualizer_element", "bar", 10, 10);
        VisualizerInit visualizer = Get<VisualizerInit>(vis);
        // Sixteen columns, colored vertically from C_down to C_up, fed by the camera's listener
        // and both disks' audio sources.
        visualizer.V_xnum = 16;
        visualizer.isVerticalColor = true;
        visualizer.V_dark = 0.6f;
        visualizer.C_down = new Color(0, 0.8f, 1, 1);
        visualizer.C_up = new Color(1, 0.2f, 0.4f, 1);
        visualizer.Obj_aud_list = camera;
        visualizer.Obj_aud_sor = new[] { right.disk, left.disk };

        // Runs after the decks and the top bar, because the bonus panel takes the preset button
        // and both effects panels.
        BuildBonus(root, preset, left.effects, right.effects);

        // The guided tour: a dark background and three captions.
        InfoShow tour = Get<InfoShow>(info);
        tour.bg = Sprite(info, "InfoBg", "black", 1920, 1080).gameObject;
        tour.bg.GetComponent<UISprite>().alpha = 0;
        // Four labels start hidden at alpha 0, the first with empty text; btns has three entries,
        // the first null.
        string[] captions = { "", "Your playlist", "Pads: tap to play, hold to loop", "Have fun!" };
        tour.labels = new GameObject[4];
        for (int i = 0; i < 4; i++)
            tour.labels[i] = Label(info, "InfoLabel" + i, captions[i], 0).gameObject;
        tour.btns = new[] { null, right.playlistBtn, padBtns[0] };

        UISprite settingsPanel = Sprite(root, "SettingsPanel", "panel", 600, 800);
        // The settings panel is hidden by alpha, and its exit button is a child with a collider,
        // so it can be touched.
        settingsPanel.alpha = 0;
        Get<Settings>(settingsBtn).PanelSet = settingsPanel;
        Get<Settings>(settingsBtn).ExitCollider = Get<UIButton>(Make(settingsPanel.gameObject, "SettingsExit", typeof(UIWidget), typeof(UIButton), typeof(BoxCollider)));

        // Six knobs, right deck first. Child 0 of each knob is its Lock instance, the only child
        // Knob gives it, and its click opens the shop at the Effect pack.
        GameObject[] locked = right.locked.Concat(left.locked).ToArray();
        CurrentShop shop = BuildShop(root, shopBtn, preset, locked);
        foreach (GameObject control in locked)
            Click(control.transform.GetChild(0).gameObject, () => shop.OpenShopAndBuy((int)ShopManager.PackType.Effect));

        GameObject alert = Sprite(root, "InternetAlert", "alert", 600, 300).gameObject;
        Button(alert, "OkBtn", "ok");
        Label(alert, "Text", "No internet connection");
        // Hidden with SetActive rather than by alpha, so nothing in the alert can be touched until
        // it is activated.
        alert.SetActive(false);
        Get<CheckInternetManager>(Make(root, "InternetCheck", typeof(CheckInternetManager))).InternetAlert = alert;

        GameObject pause = Make(root, "PauseScreen", typeof(UIPanel));
        // The pause screen starts hidden at alpha 0. The ad controller gets it, fires from the ad
        // button, and also shows after a time, with bannerShowTime 60.
        Get<UIPanel>(pause).alpha = 0;
        Label(pause, "Text", "Paused");
        Button(pause, "ResumeBtn", "play");
        var banner = Get<FullScreenBannerController>(Make(root, "Ads", typeof(FullScreenBannerController), typeof(AudioSourcePauseManager)));
        banner.pauseScreen = pause;
        banner.buttonsToShowFSBanner = new[] { Get<UIButton>(adBtn) };
        banner.showBannerAfterTime = true;
        banner.bannerShowTime = 60;

        Make(root, "Parser", typeof(Parser));
        Get<KeyboardManager>(Make(root, "Keyboard", typeof(KeyboardManager))).Enabled = true;
        WatchControl watch = Get<WatchControl>(Make(root, "Watch", typeof(WatchControl)));
        watch.playBtnL = left.play;
        watch.nextBtnL = left.next;
        watch.prevBtnL = left.prev;
        watch.playBtnR = right.play;
        watch.nextBtnR = right.next;
        watch.prevBtnR = right.prev;
        // Found by its name under the bar, so it must stay "SynhBtn" to match the name given
        // above.
        watch.synhBtn = bar.transform.Find("SynhBtn").gameObject;
        watch.crossFade = cross.gameObject;
        BackButton back = Get<BackButton>(Make(root, "Back", typeof(BackButton)));
        back.uIButtonBack = Get<UIButton>(backBtn);
        // Parallel arrays: the extras button opens the scene "Extras".
        back.uIbuttonsStartScene = new[] { Get<UIButton>(extrasBtn) };
        back.sceneNames = new[] { "Extras" };
    }

    static int ClipCount(string folder)
    {
        // Counts only .wav and .mp3 files in Resources/folder beside the app's base directory, and
        // returns 0 when the folder is missing.
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", folder);
        return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.wav").Length + Directory.GetFiles(dir, "*.mp3").Length : 0;
    }

    static GameObject TopButton(GameObject bar, string name, GameObject root, GameObject obj1, GameObject obj2, GameObject obj3, string off = "", string on = "")
    {
        // The sprite is the off name, or the button's own name when off is empty: SynhBtn gets
        // sprite "SynhBtn", AutomixBtn gets "Automix".
        GameObject go = Button(bar, name, off == "" ? name : off, typeof(ButtonsControl));
        ButtonsControl b = Get<ButtonsControl>(go);
        b.root = root;
        b.dopObj1 = obj1;
        b.dopObj2 = obj2;
        b.dopObj3 = obj3;
        b.off = off;
        b.on = on;
        return go;
    }

    // A deck: 0 disk, 1 needle, 2 transport buttons (PlayBtn first), 3 playlist, then volume,
    // mute icon, add-track button, panel buttons and the effects panel.
    static Deck BuildDeck(GameObject root, string side, int isLeft, GameObject cross)
    {
        var d = new Deck();
        // The left deck (isLeft 1) sits at x -480 and the right at 480; the needle is placed 340
        // further out, at -820 or 820.
        float x = isLeft == 1 ? -480 : 480;
        GameObject deck = Make(root, side + "Deck", typeof(UIWidget));
        d.disk = At(Sprite(deck, side + "Disk", "Disk", 600, 600, typeof(BoxCollider), typeof(AudioSource), typeof(DiskControl)).gameObject, x, 0);
        d.needle = At(Sprite(deck, side + "Needle", "Needle", 60, 420, typeof(RotationControl)).gameObject, x + (isLeft == 1 ? -340 : 340), 120);
        GameObject controls = At(Make(deck, side + "Controls", typeof(UIWidget)), x, -360);
        // DeckButton places each button by the child count once it has been added, so the order
        // sets x: Play -130, Stop 0, Next 130, Prev 260, Loop 390.
        d.play = DeckButton(controls, "PlayBtn", d.disk, "Pause", "Play");
        d.stop = DeckButton(controls, "StopBtn", d.disk, "", "");
        d.next = DeckButton(controls, "NextBtn", d.disk, "", "");
        d.prev = DeckButton(controls, "PrevBtn", d.disk, "", "");
        d.loop = DeckButton(controls, "LoopBtn", d.disk, "Loop", "Loop on");
        // These replace the sprite names that DeckButton set from the button names.
        Get<UISprite>(d.play).spriteName = "Play";
        Get<UISprite>(d.loop).spriteName = "Loop";

        d.playlist = Make(deck, side + "Playlist", typeof(Playlist), typeof(UIWidget));
        PanelTween(d.playlist);
        GameObject view = Make(d.playlist, "Scroll View", typeof(UIScrollView), typeof(UIPanel));
        UIGrid grid = Get<UIGrid>(Make(view, "Grid", typeof(UIGrid)));
        grid.arrangement = UIGrid.Arrangement.Vertical;
        Playlist list = Get<Playlist>(d.playlist);
        list.grid = grid.gameObject;
        list.trackPrefab = TrackRow;
        list.trackLoadPrefab = LoadedTrackRow;
        list.root = root;
        // leftOrRight here is isLeft itself: 1 on the left deck, 0 on the right.
        list.leftOrRight = isLeft;

        // The volume slider is on the inner side: x -150 on the left deck and 150 on the right,
        // and it drives this disk's AudioSource.
        GameObject volume = At(Make(deck, side + "Volume", typeof(UISlider), typeof(RegulValue)), x + (isLeft == 1 ? 330 : -330), -150);
        Get<RegulValue>(volume).NameDisk = isLeft == 1 ? Sel.Left : Sel.Right;
        Get<RegulValue>(volume).Vinils = Get<AudioSource>(d.disk);
        // The name here is "OnVolum" followed by the side, unlike the side-first names elsewhere,
        // so a lookup must use it as it stands. The texture comes from the resource "OnS", and "as
        // Texture" gives null when that resource is not a texture.
        GameObject icon = At(Make(deck, "OnVolum" + side, typeof(UITexture), typeof(UIButton), typeof(BoxCollider)), x + (isLeft == 1 ? 330 : -330), -250);
        Get<UITexture>(icon).mainTexture = Resources.Load("OnS") as Texture;
        GameObject add = At(Button(deck, side + "AddTrackBtn", "add", typeof(OtherButtonControl)), x, 360);
        // The add button opens this deck's playlist and gets root as obj2.
        Get<OtherButtonControl>(add).obj1 = d.playlist;
        Get<OtherButtonControl>(add).obj2 = root;
        d.playlistBtn = At(Button(deck, side + "PlaylistBtn", "playlist", typeof(OtherButtonControl)), x + 150, 360);
        d.effectsBtn = At(Button(deck, side + "EffectsBtn", "effects", typeof(OtherButtonControl)), x + 300, 360);

        d.control = Get<DiskControl>(d.disk);
        d.control.root = root;
        d.control.loopBtn = d.loop;
        d.control.crossFade = cross;
        // Each deck gets its own new mixer, so effect values set on one deck do not reach the
        // other.
        d.control.mixer = new AudioMixerGroup(new AudioMixer());
        d.control.needle = d.needle;
        d.control.isLeft = isLeft;
        // curSong starts at isLeft (0 right, 1 left), while leftOrRight is 1 on the left deck and
        // -1 on the right.
        d.control.curSong = isLeft;
        d.control.leftOrRight = isLeft == 1 ? 1 : -1;

        // Effects: knob 0 (pitch) is always usable; 1..3 carry a lock (an instance of the Lock
        // prefab, its click wired to the shop) that Bonus shows and LockManager removes.
        d.effects = Make(deck, side + "Effects", typeof(PanelSettings), typeof(UIWidget));
        PanelTween(d.effects);
        DiskControl disk = d.control;
        // Knob order sets each knob's grid cell: Pitch (-80,240), Flange (80,240), Echo (-80,80),
        // Distor (80,80), Low (-80,-80), Mid (80,-80), High (-80,-240). The three locked knobs
        // start at 0, the others at 0.5.
        Knob(d.effects, side + "Pitch", 0.5f, false, v => disk.PitchEffect(v));
        d.locked[0] = Knob(d.effects, side + "Flange", 0, true, v => disk.FlangerEffect(v));
        d.locked[1] = Knob(d.effects, side + "Echo", 0, true, v => disk.EchoEffect(v));
        d.locked[2] = Knob(d.effects, side + "Distor", 0, true, v => disk.DistorEffect(v));
        Knob(d.effects, side + "Low", 0.5f, false, v => disk.LowEffect(v));
        Knob(d.effects, side + "Mid", 0.5f, false, v => disk.MidEffect(v));
        Knob(d.effects, side + "High", 0.5f, false, v => disk.HighEffect(v));
        return d;
    }

    static GameObject DeckButton(GameObject controls, string name, GameObject disk, string off, string on)
    {
        // At reads childCount after Button has added this child, because arguments are evaluated
        // left to right, so the first button gets count 1 and x -130.
        GameObject go = At(Button(controls, name, name, typeof(ButtonsControl)), controls.transform.childCount * 130 - 260, 0);
        ButtonsControl b = Get<ButtonsControl>(go);
        // The disk's parent is the deck and the deck's parent is UI Root, so this relies on the
        // disk being built directly under a deck that sits directly under root.
        b.root = disk.transform.parent.parent.gameObject;
        b.disk = disk;
        b.off = off;
        b.on = on;
        return go;
    }

    static GameObject Knob(GameObject panel, string name, float value, bool locked, Action<float> effect)
    {
        int n = panel.transform.childCount;
        // n is the child count before this knob is added, which gives two columns 160 apart. For n
        // = 3: column 1 at x 80, row 1 at y 80.
        GameObject go = At(Sprite(panel, name, "Knob", 100, 100, typeof(SphereCollider), typeof(UIKnob)).gameObject, (n % 2) * 160 - 80, 240 - (n / 2) * 160);
        if (locked)
        {
            // A locked knob is touched through its BoxCollider, which the locks switch; its own
            // SphereCollider, which UIKnob reuses, starts off.
            go.AddComponent<BoxCollider>();
            Get<SphereCollider>(go).enabled = false;
            // The Lock object is the knob's only child, which BuildMain relies on when it reads
            // GetChild(0).
            GameObject lockUI = UnityEngine.Object.Instantiate(LockPrefab);
            lockUI.name = "Lock";
            lockUI.transform.SetParent(go.transform, false);
            Get<UIWidget>(lockUI).alpha = 0;
        }
        UIKnob knob = Get<UIKnob>(go);
        knob.foreground = go.transform;
        knob.default_value = value;
        // The callback reads knob.value when it fires, so the effect always gets the current
        // value.
        knob.OnValueChange.Add(new EventDelegate(() => effect(knob.value)));
        return go;
    }

    static void BuildBonus(GameObject root, GameObject preset, GameObject leftEffects, GameObject rightEffects)
    {
        GameObject go = At(Make(root, "BonusPanel", typeof(Bonus)), 0, 380);
        Bonus bonus = Get<Bonus>(go);
        UISprite note = Sprite(go, "Notification", "notification", 500, 120, typeof(BoxCollider), typeof(OtherButtonControl));
        note.alpha = 0;
        Sprite(note.gameObject, "Icon", "gift", 80, 80);
        Label(note.gameObject, "Text", "");
        GameObject[] sides = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Two bonus buttons at x -300 and 300. Each opens the notification and gets a "01:30"
            // time label and a progress slider at 0.
            sides[i] = At(Button(go, i == 0 ? "ThirstBonus" : "ThirstBonus (1)", "bonus", typeof(OtherButtonControl)), i == 0 ? -300 : 300, 0);
            Get<OtherButtonControl>(sides[i]).obj1 = note.gameObject;
            UILabel time = Label(sides[i], "Time", "01:30");
            UISlider slider = Get<UISlider>(Make(sides[i], "Progress", typeof(UISlider)));
            slider.value = 0;
            // The first button fills the unsuffixed fields and bonusL; the second fills the fields
            // ending in 2 and bonusR.
            if (i == 0) { bonus.time = time; bonus.slid = slider; bonus.bonusL = sides[i]; }
            else { bonus.time2 = time; bonus.slid2 = slider; bonus.bonusR = sides[i]; }
        }
        bonus.butPreset = preset;
        bonus.leftEffects = leftEffects;
        bonus.rightEffects = rightEffects;
        bonus.notifi = note.gameObject;
    }

    static CurrentShop BuildShop(GameObject root, GameObject openBtn, GameObject preset, GameObject[] effects)
    {
        // CurrentShop and LockManager share one object, so the shop and the locks are found
        // together.
        GameObject go = Make(root, "Shop", typeof(CurrentShop), typeof(LockManager));
        CurrentShop shop = Get<CurrentShop>(go);
        GameObject panel = Make(go, "ShopPanel", typeof(UIPanel));
        Get<UIPanel>(panel).alpha = 0;
        shop.ShopPanel = panel;
        GameObject header = At(Make(panel, "ShopHeader", typeof(UIWidget), typeof(Reposition)), 0, 400);
        Label(header, "Title", "Shop");
        GameObject grid = Make(panel, "ShopGrid", typeof(UIGrid), typeof(GridManager));
        // Three items in the order Cam, Effect, FullPackage; each Bundle is a fixed prefix
        // followed by the lowercased name.
        string[] names = { "Cam", "Effect", "FullPackage" };
        string[] about = { "All presets", "All effects", "Everything, no ads" };
        shop.PurchaseItems = new PurchaseItem[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject item = Sprite(grid, names[i] + "Item", "item", 400, 500).gameObject;
            Label(item, "Name", about[i]);
            shop.PurchaseItems[i] = new PurchaseItem
            {
                Name = names[i],
                Description = about[i],
                Bundle = "com.sample.djmixer." + names[i].ToLowerInvariant(),
                BuyBtn = Get<UIButton>(Button(item, "BuyBtn", "buy")),
                PriceLabel = Label(item, "Price", ""),
                NoPrice = Label(item, "NoPrice", "no price").gameObject,
                CheckMark = Sprite(item, "CheckMark", "check", 60, 60).gameObject,
            };
        }
        // A 60x60 close button near the top right of the panel.
        GameObject close = At(Make(panel, "CloseBtn", typeof(UITexture), typeof(UIButton), typeof(BoxCollider)), 860, 440);
        Get<UITexture>(close).width = Get<UITexture>(close).height = 60;
        shop.CloseBtn = Get<UIButton>(close);
        shop.OpenBtns = new[] { Get<UIButton>(openBtn) };
        shop.Store = StoreName.AndroidGooglePlay;
        LockManager locks = Get<LockManager>(go);
        // The locks get the preset button's ButtonsControl and the six locked knobs that BuildMain
        // passes in.
        locks.Presets = Get<ButtonsControl>(preset);
        locks.Effects = effects;
        return shop;
    }
}
