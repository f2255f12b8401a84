/*
 * Runs a countdown on the launch screen, then loads the next scene and requests a mandatory
 * interstitial. If the remove-ads package is already owned, it skips straight ahead. The
 * remove-ads button and cross-ad clicks set a static flag and leave early; the shop reads that
 * flag once through GetStoreStatus and opens itself to buy the full package.
 */
using System;
using UnityEngine;

public class LaunchScreenManager : MonoBehaviour
{
    public const float startTime = 10;
    public const float finishTime = 1;
    public float currentTime = 10;
    float retrySeconds = 10;
    float timer = 0;
    public int numberRepetitions = 1;
    float timeLimit = 1.2f;
    public int currentNumberRepetitions = 0;
    static bool enableShopOnStart = false;

    public string inscription = "Application will be launched in ";
    public UILabel DescriptionText;
    public UIButton RemoveAdsBtn;

    void Start ()
    {
        if (PlayerPrefs.GetInt("BuyPackage_0") == 1)
        {
            HideObjects();
            NextScene();
        }
        else
        {
            EventDelegate.Add(RemoveAdsBtn.onClick, ClickRemoveAds);
            CrossAds.AddAction(() => ClickCrossAds());
            CrossAds.AddAction(() => Debug.Log("Click"));
        }
    }

    void HideObjects()
    {
        RemoveAdsBtn.gameObject.SetActive(false);
        DescriptionText.gameObject.SetActive(false);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= timeLimit)
        {
            if (currentTime > finishTime)
            {
                timer = 0;
                // Each 1.2-second tick steps the count once, and the starting value repeats
                // numberRepetitions extra times. With the defaults, the ticks show 10, 10, 9, down
                // to 2, then reaching 1 on the tenth tick (about twelve seconds in) loads the
                // scene.
                if (retrySeconds.Equals(currentTime) && currentNumberRepetitions < numberRepetitions)
                {
                    currentNumberRepetitions++;
                }
                else
                {
                    currentTime--; currentNumberRepetitions = 0;
                }

                if (currentTime == finishTime)
                {
                    NextScene();
                    ShowAds();
                }
            }
        }
        WriteDescription();
    }

    void WriteDescription()
    {
        DescriptionText.text = inscription + (int)currentTime;
    }

    void NextScene()
    {
        Application.LoadLevel(Application.loadedLevel+1);
    }

    void ShowAds()
    {
        Debug.Log("ShowMandatoryInterstitial");
        AMEvents.Ad.Interstitial.ShowMandatoryInterstitial();
    }


    void ClickRemoveAds()
    {
        enableShopOnStart = true;
        NextScene();
    }

    void ClickCrossAds()
    {
        ClickRemoveAds();
    }

    public static bool GetStoreStatus()
    {
        // The flag is read once: it resets here, so only the first caller sees true.
        bool returnValue = enableShopOnStart;
        enableShopOnStart = false;
        return returnValue;
    }

}
