// Stand-in for the engine UI toolkit's UIButton and UISlider: a click runs onClick; a value change, and the slider's start, run onChange.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public float duration = 0.2f;
    public string normalSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // Enabled behaviour and, when the object has a collider, an enabled collider.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
    }

    protected virtual void Awake()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            if (enabled && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
        }
    }

    // Like the toolkit, a slider reports its value once when it starts: at the end of that frame,
    // after the Start of the scripts that listen to it.
    void Start()
    {
        StartCoroutine(Report());
    }

    IEnumerator Report()
    {
        yield return new WaitForEndOfFrame();
        EventDelegate.Execute(onChange);
    }
}
