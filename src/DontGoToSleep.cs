/*
 * Keeps the app running when unfocused and the screen never dimming.
 */
using UnityEngine;

public class DontGoToSleep : MonoBehaviour 
{
	void Start () 
	{
		Application.runInBackground = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
