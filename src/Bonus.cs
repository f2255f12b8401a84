/*
 * Runs a one-time countdown bonus kept in PlayerPrefs. Start can wipe every pref first. When
 * "Effects" reads 0, which is also its value when unset, Start greys out and disables the last
 * three children of both effect panels, seeds "bonusNum" on first launch and calls CheckBonus.
 * CheckBonus starts a 90-second countdown only while the stored bonusNum is 0. TimerForBonus
 * reschedules itself each second and drives two labels, two sliders and the notification text
 * through SetTime, then raises bonusNum and rechecks, which ends the cycle.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
    /// <summary>
    /// Bonuses earned so far; saved to the "bonusNum" pref and reloaded from it by CheckBonus.
    /// </summary>
    public int bonusNum;
    public float timeForBonus;
    public float curTime;
    public UILabel time;
    public UILabel time2;
    public UISlider slid;
    public UISlider slid2;
    public GameObject butPreset;
    public GameObject cameraRec;
    public GameObject leftEffects;
    public GameObject rightEffects;
    public GameObject notifi;
    public GameObject bonusL;
    public GameObject bonusR;
    public bool clearPrefs;

	// Use this for initialization
	void Start ()
	{

	    if (clearPrefs)
	    {
	        PlayerPrefs.DeleteAll();
	    }

	    if (PlayerPrefs.GetInt("Effects") == 0)
	    {
	        // Children 1 to 3 of each effect panel get the same treatment: half-transparent,
	        // collider off, and their own child 0 shown at full alpha.
	        leftEffects.transform.GetChild(3).GetComponent<UISprite>().alpha = 0.5f;
	        leftEffects.transform.GetChild(3).GetComponent<BoxCollider>().enabled = false;
	        leftEffects.transform.GetChild(3).GetChild(0).GetComponent<UIWidget>().alpha = 1f;

	        rightEffects.transform.GetChild(3).GetComponent<UISprite>().alpha = 0.5f;
	        rightEffects.transform.GetChild(3).GetComponent<BoxCollider>().enabled = false;
	        rightEffects.transform.GetChild(3).GetChild(0).GetComponent<UIWidget>().alpha = 1f;


	        leftEffects.transform.GetChild(2).GetComponent<UISprite>().alpha = 0.5f;
	        leftEffects.transform.GetChild(2).GetComponent<BoxCollider>().enabled = false;
	        leftEffects.transform.GetChild(2).GetChild(0).GetComponent<UIWidget>().alpha = 1f;

	        rightEffects.transform.GetChild(2).GetComponent<UISprite>().alpha = 0.5f;
	        rightEffects.transform.GetChild(2).GetComponent<BoxCollider>().enabled = false;
	        rightEffects.transform.GetChild(2).GetChild(0).GetComponent<UIWidget>().alpha = 1f;


	        leftEffects.transform.GetChild(1).GetComponent<UISprite>().alpha = 0.5f;
	        leftEffects.transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
	        leftEffects.transform.GetChild(1).GetChild(0).GetComponent<UIWidget>().alpha = 1f;

	        rightEffects.transform.GetChild(1).GetComponent<UISprite>().alpha = 0.5f;
	        rightEffects.transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
	        rightEffects.transform.GetChild(1).GetChild(0).GetComponent<UIWidget>().alpha = 1f;

	        Debug.Log(butPreset.GetComponent<ButtonsControl>().maxPresetNum);

	        // A missing "firstStart" key reads as 0, so this runs on the first launch or after a
	        // prefs wipe, and starts the bonus count at zero.
	        if (PlayerPrefs.GetInt("firstStart") == 0)
	        {
	            PlayerPrefs.SetInt("firstStart", 1);
	            PlayerPrefs.SetInt("bonusNum", 0);
	        }
	        // The countdown is only started from inside this branch, so with "Effects" set to
	        // anything but 0 no timer runs.
	        CheckBonus();
	    }
    }

    void TimerForBonus()
    {
        // Invoke is scheduled before curTime is raised. With timeForBonus 90, calls happen at 0,
        // 1, ... 90 seconds; the first shows 01:29 with the sliders at 1/90, and the call at 90 s
        // takes the else branch and grants the bonus.
        if (curTime < timeForBonus)
        {
            Invoke("TimerForBonus", 1);
            curTime += 1;
            SetTime(timeForBonus - curTime);
            slid.value = curTime / timeForBonus;
            slid2.value = curTime / timeForBonus;
        }
        else
        {
            bonusNum += 1;
            PlayerPrefs.SetInt("bonusNum", bonusNum);
            Debug.Log(PlayerPrefs.GetInt("bonusNum"));
            // bonusNum is now nonzero, so CheckBonus does not restart the timer.
            CheckBonus();
        }
    }

    void CheckBonus()
    {
        bonusNum = PlayerPrefs.GetInt("bonusNum");

        if (bonusNum == 0)
        {
            curTime = 0;
            timeForBonus = 90;
            TimerForBonus();
        }
    }

    public void SetTime(float t)
    {

       // Whole seconds are split and each part zero-padded: t = 75 gives "01:15"; minutes of 10 or
       // more print as they are.
       int minutes = Mathf.FloorToInt(t) / 60;
       int seconds = Mathf.FloorToInt(t) % 60;

       string minutW;
       string secondsW;

       if (minutes < 10)
       {
           minutW = "0" + minutes.ToString();
       }
       else
       {
           minutW = minutes.ToString();
       }

       if (seconds < 10)
       {
           secondsW = "0" + seconds.ToString();
       }
       else
       {
           secondsW = seconds.ToString();
       }

       time.text = minutW + ":" + secondsW;
       time2.text = minutW + ":" + secondsW;

       notifi.transform.GetChild(1).GetComponent<UILabel>().text = "After " + minutW + ":" + secondsW;
    }
}
