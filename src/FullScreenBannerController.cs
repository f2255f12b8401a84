/*
 * Shows a full-screen interstitial on a repeating timer or when any listed button is clicked, and
 * pauses the app behind an overlay panel while the ad is up. A pause sets the PlayerPrefs flag
 * "FSPaused" to 1, runs the registered pause actions, shows the panel and hooks its button to
 * UnpauseApp. Unpausing reverses these steps and re-arms the timer. The action lists are static,
 * so all instances share them, and other code fills them through AddPauseAction and
 * AddUnpauseAction.
 */
using UnityEngine;
using System.Collections.Generic;
using AMEvents;

public class FullScreenBannerController : MonoBehaviour
{
	public UIButton[] buttonsToShowFSBanner;
	public GameObject pauseScreen;
	public bool isTest,
				showBannerAfterTime = true;
				
	public float 	bannerShowTime = 60f;
	
	/// <summary>
	/// Actions are only ever added here, and they run in the order they were registered.
	/// </summary>
	private static List<Action> pauseActions = new List<Action>(),
								unpauseActions = new List<Action>();
	
	public delegate void Action();
	
	private void Start()
	{
		// The overlay starts hidden; a flag left at 1 when the app closed under it would stop every later pause.
		PlayerPrefs.SetInt("FSPaused", 0);
		SetBtnsDelegate();
		if(showBannerAfterTime)
		{
			Invoke("ShowFullScreenBanner", bannerShowTime);
		}
				
		AMEvents.Ad.Interstitial.Impression += InterstitialImpression;
		AMEvents.Ad.Banner.Click += BannerClick;
	}
	
	private void BannerClick()
	{
		PauseApp();
	}
	
	private void SetBtnsDelegate()
	{
		if(buttonsToShowFSBanner.Length > 0)
		{
			foreach(UIButton btn in buttonsToShowFSBanner)
			{
				EventDelegate.Add(btn.onClick, delegate() {
					ShowFullScreenBanner();
				});
			}
		}
	}
	
	public void ShowFullScreenBanner()
	{
		if(isTest)
		{
			PauseApp();
		}
		
		// When an ad is loaded, the pause comes later from InterstitialImpression. In test mode
		// the flag is already 1 by then, so the impression does not pause a second time.
		if(AMEvents.Ad.Interstitial.IsInterstitialLoaded())
		{
			AMEvents.AMEvents.OnApplicationInactive();
		}
		else
		{
			// No ad and so no pause to resume from: the timer is re-armed here.
			StartNextBanner();
		}
	}
	
	public void InterstitialImpression()
	{
		if(showBannerAfterTime && PlayerPrefs.GetInt("FSPaused") == 0)
		{
			PauseApp();
		}
	}
	
	public void StartNextBanner()
	{
		if(showBannerAfterTime)
		{
			CancelInvoke("ShowFullScreenBanner");
			Invoke("ShowFullScreenBanner", bannerShowTime);
		}
	}
	
	public void UnpauseApp()
	{
		// Each PauseApp adds this handler again, so removing it here stops the button from
		// collecting several copies.
		EventDelegate.Remove(pauseScreen.GetComponentInChildren<UIButton>().onClick, UnpauseApp);	
		pauseScreen.GetComponent<UIPanel>().alpha = 0f;
		
		PlayerPrefs.SetInt("FSPaused", 0);
		
		CallActions(unpauseActions);
		
		// Each resume schedules the next banner bannerShowTime seconds on, in place of one still pending.
		StartNextBanner();
	}
	
	public void PauseApp()
	{
		PlayerPrefs.SetInt("FSPaused", 1);
		
		CallActions(pauseActions);
		
		pauseScreen.GetComponent<UIPanel>().alpha = 1f;
		
		InitPauseEvent();
	}
	
	public static void AddPauseAction(Action method)
	{
		pauseActions.Add(method);
	}
	
	public static void AddUnpauseAction(Action method)
	{
		unpauseActions.Add(method);
	}
	
	private void CallActions(List<Action> actions)
	{
		foreach(Action method in actions)
		{
			method();
		}
	}
	
	private void InitPauseEvent()
	{
		EventDelegate.Add(pauseScreen.GetComponentInChildren<UIButton>().onClick, UnpauseApp);	
	}

	private void OnDestroy()
	{
		AMEvents.Ad.Interstitial.Impression -= InterstitialImpression;
		AMEvents.Ad.Banner.Click -= BannerClick;
	}
}
