/*
 * Relays the ad library's cross-click event to OnClick subscribers and turns the cross off at
 * start. With Simulate set, pressing A fires OnClick for testing.
 */
using UnityEngine;

public class CrossAdsManager : MonoBehaviour
{
    public delegate void MethodContainer();
    public event MethodContainer OnClick;

    [Header("Simulate the work of the cross with the A key")]
    public bool Simulate;

    void Start()
    {
        StartAMEvents();
    }

    private void StartAMEvents()
    {
        AMEvents.Ad.EnableCross(false);

        AMEvents.Ad.CrossClicked += CrossClick;
    }

    private void OnDestroy()
    {
        AMEvents.Ad.CrossClicked -= CrossClick;
    }

    private void CrossClick()
    {
        // The null check avoids invoking an event that has no subscribers.
        if (OnClick != null) OnClick();
    }

    private void Update()
    {
        if(Simulate == true && Input.GetKeyDown(KeyCode.A))
        {
            if (OnClick != null) OnClick();
        }
    }
}
