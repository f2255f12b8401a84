/*
 * After a 0.1-second delay, sets this widget's width to its parent UIPanel's width.
 */
using UnityEngine;

public class Reposition : MonoBehaviour {

	void Start () {
        Invoke("ReSize", 0.1f);
	}

    void ReSize()
    {
        GetComponent<UIWidget>().width = (int)GetComponentInParent<UIPanel>().width;
    }
}
