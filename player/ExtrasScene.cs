// Scene 2 "Extras": the components Main does not use, opened from Main's ExtrasBtn.
using System;
using UnityEngine;

public static partial class Scenes
{
    static void BuildExtras()
    {
        GameObject root = Make(null, "UI Root", typeof(UIRoot));
        Make(root, "Camera", typeof(Camera), typeof(AudioListener));
        AudioSource sound = Get<AudioSource>(Make(root, "Sound", typeof(AudioSource)));
        AudioClip[] songs = Clips("Snd/preset4");
        sound.clip = songs.Length > 0 ? songs[0] : null;

        // The file browser: picks a .wav/.mp3 into "Sound".
        GameObject dialog = Make(root, "FileDialog");
        BuildFileDialog(dialog, typeof(UIOpenFileDialog));

        // The waveform of "Sound": read from its clip by one button, redrawn by another and by its slider.
        WaveRenderer wave = Get<WaveRenderer>(At(Make(root, "Wave", typeof(UITexture), typeof(WaveRenderer)), 0, 300));
        wave._audio = sound.gameObject;
        Click(Button(root, "SoundPlayBtn", "play"), sound.Play);
        Click(Button(root, "WaveLoadBtn", "load"), wave.InitMain);
        Click(Button(root, "WaveUpdateBtn", "refresh"), wave.UpdateDraw);
        UISlider seek = Get<UISlider>(Make(root, "WaveSlider", typeof(UISlider)));
        seek.value = 0;
        EventDelegate.Add(seek.onChange, wave.SlidedDraw);

        // The scratch turntable over "Sound": child 0 is the platter it turns.
        GameObject substrate = At(Sprite(root, "Substrate", "substrate", 500, 500).gameObject, -500, -200);
        GameObject center = At(Sprite(substrate, "SubstrateCenter", "center", 20, 20).gameObject, 0, 0);
        Rotate rotate = Get<Rotate>(Sprite(root, "Turntable", "turntable", 400, 400, typeof(SphereCollider), typeof(Rotate)).gameObject);
        Sprite(rotate.gameObject, "Platter", "platter", 400, 400);
        rotate._audio = sound.gameObject;
        rotate.Substrate = substrate;
        rotate.SubstrateCenter = center;

        MicrophoneRecord mic = Get<MicrophoneRecord>(Make(root, "Mic", typeof(MicrophoneRecord)));
        Click(Button(mic.gameObject, "MicStartBtn", "rec"), mic.StartRecording);
        Click(Button(mic.gameObject, "MicPauseBtn", "pause"), mic.Pause);
        Click(Button(mic.gameObject, "MicResumeBtn", "play"), mic.Unpause);
        Click(Button(mic.gameObject, "MicStopBtn", "stop"), mic.StopRecording);

        // The loading overlay, made anew by its button: scales in and runs onShow; a tap on its
        // background closes it.
        Click(Button(root, "LoadingBtn", "loading"), () =>
        {
            GameObject shown = NGUITools.AddChild(root, LoadingProgress);
            Click(shown.transform.GetChild(0).gameObject, shown.GetComponent<UILoadingProgress>().Close);
        });

        // Inventory: a database of four items, equipment with two of them, a random-item button
        // and a slot for each kind.
        InvDatabase db = Get<InvDatabase>(Make(root, "ItemDatabase", typeof(InvDatabase)));
        string[] items = { "Sword", "Shield", "Armor", "Boots" };
        InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots };
        for (int i = 0; i < items.Length; i++)
            db.items.Add(new InvBaseItem { id16 = i, name = items[i], slot = slots[i], iconName = items[i].ToLowerInvariant(), minItemLevel = 1, maxItemLevel = 10 });
        GameObject equipment = Make(root, "Equipment", typeof(InvEquipment), typeof(EquipItems));
        Get<EquipItems>(equipment).itemIDs = new[] { 0, 1 };
        Get<EquipRandomItem>(Button(root, "RandomItemBtn", "random", typeof(EquipRandomItem))).equipment = Get<InvEquipment>(equipment);
        for (int i = 0; i < slots.Length; i++)
        {
            UIEquipmentSlot slot = Get<UIEquipmentSlot>(Sprite(root, slots[i] + "Slot", "slot", 80, 80, typeof(BoxCollider), typeof(UIEquipmentSlot)).gameObject);
            slot.equipment = Get<InvEquipment>(equipment);
            slot.slot = slots[i];
            slot.icon = Sprite(slot.gameObject, "Icon", "", 60, 60);
            slot.label = Label(slot.gameObject, "Label", "Empty");
        }

        BackButton back = Get<BackButton>(Make(root, "Back", typeof(BackButton)));
        back.uIButtonBack = Get<UIButton>(Button(root, "BackBtn", "back"));
    }
}
