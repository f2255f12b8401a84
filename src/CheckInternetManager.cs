/*
 * Checks connectivity by requesting a fixed page and shows an alert object when the request fails.
 * Other code starts a check through the static CallInternetCheck and
 * CallInternetCheckAndPerformAction hooks or the ShoppingManagement.OnCheckInternetConnection
 * event, all wired while the component is enabled. An action passed with a check is held in
 * currentAction. It runs only when the user dismisses the alert through its first child button,
 * after an interstitial is requested.
 */
using System;
using System.Collections;
using UnityEngine;

public class CheckInternetManager : MonoBehaviour
{
    public GameObject InternetAlert;
    private string verificationLink = "https://connection-check.example/admin/files/check_connection.html";
    [HideInInspector]
    public bool isConnected = true;

    public static Action<bool> CallInternetCheck;
    public static Action<Action> CallInternetCheckAndPerformAction;
    private Action currentAction;

    private void Awake()
    {
        // Expects the alert's first child to carry the UIButton that dismisses it.
        UIButton button = InternetAlert.transform.GetChild(0).GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, delegate () { ShowInternetOff(false); });
    }

    // Paired with OnDisable, so the hooks come back when the manager is enabled again.
    private void OnEnable()
    {
        CallInternetCheck += CheckInternetConnection;
        CallInternetCheckAndPerformAction += CheckInternetConnection;
        ShoppingManagement.OnCheckInternetConnection += CheckInternetConnection;
    }

    public void ShowInternetOff(bool _active)
    {
        InternetAlert.SetActive(_active);
        if (_active == false)
        {
            AMEvents.Ad.Interstitial.ShowInterstitial();
            Debug.Log("AMEvents.Ad.Interstitial.ShowInterstitial CheckInternet");

            if(currentAction != null) currentAction.Invoke();
            currentAction = null;
        }
    }

    public void CheckInternetConnection(bool _show)
    {
        StartCoroutine(ProcessCheckInternetConnection(_show));
    }

    public void CheckInternetConnection(Action _action)
    {
        currentAction = _action;
        StartCoroutine(ProcessCheckInternetConnection(false));
    }

    /// <summary>
    /// Shows the alert when offline; when online and _show is true, it requests an interstitial
    /// instead.
    /// </summary>
    public IEnumerator ProcessCheckInternetConnection(bool _show)
    {
        WWW www = new WWW(verificationLink);
        StartCoroutine(WaitForRequest(www));
        yield return StartCoroutine(WaitForRequest(www));
        // Online, the pending action is dropped, so a later alert does not run it.
        if (isConnected) currentAction = null;
        if (!isConnected)
        {
            ShowInternetOff(true);
        }
        else if(_show)
        {
                AMEvents.Ad.Interstitial.ShowInterstitial();
                Debug.Log("AMEvents.Ad.Interstitial.ShowInterstitial CheckInternet");
        }
    }

    public IEnumerator WaitForRequest(WWW www)
    {
        yield return www;
        // Any request error counts as offline, and isConnected keeps its last value until a
        // request completes.
        isConnected = www.error == null;
    }

    private void OnDisable()
    {
        // Clears the static hooks completely, which drops every other subscriber as well as this
        // one.
        CallInternetCheck = null;
        CallInternetCheckAndPerformAction = null;
        ShoppingManagement.OnCheckInternetConnection -= CheckInternetConnection;
    }
}
