/*
 * Links the UISlider on this object to a volume saved in PlayerPrefs under "volume" plus the
 * string form of NameDisk, and switches a mute icon between the OnS and OffS textures. Start
 * restores the saved level first, then registers the slider-change and icon-click handlers. A
 * first icon click saves the level under "vol" plus NameDisk and sets the slider to 0. The next
 * click brings that level back.
 */
using UnityEngine;

public class RegulValue : MonoBehaviour
{
    UIButton
                icon;
    /// <summary>
    /// True while the icon shows OffS; ClickIcon reads it to decide whether to mute or restore.
    /// </summary>
    bool
                click;
    
    public Sel
                NameDisk;

    UISlider
                CrossFader;

    public AudioSource
                Vinils;

    void
                Start()
    {
        icon = GameObject.Find("OnVolum" + NameDisk).GetComponent<UIButton>();
        CrossFader = GameObject.Find("CrossFade").GetComponent<UISlider>();

        // With no saved level the slider starts at full volume 1, and the icon and flag are left
        // as they are.
        if (!PlayerPrefs.HasKey("volume" + NameDisk))
        {
            GetComponent<UISlider>().value = 1;
            PlayerPrefs.SetFloat("volume" + NameDisk, GetComponent<UISlider>().value);
        }
        else
        if (PlayerPrefs.GetFloat("volume" + NameDisk) <= 0)
        {
            GetComponent<UISlider>().value = 0;
            PlayerPrefs.SetFloat("volume" + NameDisk, GetComponent<UISlider>().value);
            icon.GetComponent<UITexture>().mainTexture = Resources.Load("OffS") as Texture;
            click = true;
        }
        else
        if (PlayerPrefs.GetFloat("volume" + NameDisk) > 0)
        {
            GetComponent<UISlider>().value = PlayerPrefs.GetFloat("volume" + NameDisk);
            icon.GetComponent<UITexture>().mainTexture = Resources.Load("OnS") as Texture;
            click = false;
        }

        // Each change saves the level and recomputes Vinils.volume from the crossfader: index 0
        // gets (1 - fader) times volumeLeft, any other index gets fader times volumeRight; e.g.
        // fader 0.25 with volumeLeft 0.8 gives 0.6.
        EventDelegate.Add(GetComponent<UISlider>().onChange, () =>
        {
            PlayerPrefs.SetFloat("volume" + NameDisk, GetComponent<UISlider>().value);

            if ((int)NameDisk == 0)
                Vinils.volume = (1 - CrossFader.value) * PlayerPrefs.GetFloat("volumeLeft");
            else
                Vinils.volume = (CrossFader.value) * PlayerPrefs.GetFloat("volumeRight");

            
            // A level at zero shows the muted texture and sets click, so the next icon tap
            // restores instead of muting.
            if (GetComponent<UISlider>().value <= 0)
            {
                icon.GetComponent<UITexture>().mainTexture = Resources.Load("OffS") as Texture;
                click = true;
            }
            else
            if (GetComponent<UISlider>().value > 0)
            {
                icon.GetComponent<UITexture>().mainTexture = Resources.Load("OnS") as Texture;
                click = false;
            }
        });

        EventDelegate.Add(icon.onClick, () =>
        {
            ClickIcon();
        });
    }

    void 
                ClickIcon()
    {
        // The level goes under the separate "vol" key, so it outlasts the slider dropping to 0.
        if (!click)
        {
            PlayerPrefs.SetFloat("vol" + NameDisk, GetComponent<UISlider>().value);
            GetComponent<UISlider>().value = 0;
            icon.GetComponent<UITexture>().mainTexture = Resources.Load("OffS") as Texture;
            click = true;
        }
        else
        {
            // If nothing was ever saved under "vol", GetFloat returns 0 and the slider stays at 0.
            GetComponent<UISlider>().value = PlayerPrefs.GetFloat("vol" + NameDisk);
            icon.GetComponent<UITexture>().mainTexture = Resources.Load("OnS") as Texture;
            click = false;
        }
    }

    void
                Update()
    {

    }
}
