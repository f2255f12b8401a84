/*
 * Plays a timed walkthrough: InfoStart dims the screen, then NextStep and CloseBtn call each other
 * through 2-second Invokes. Steps 1 and 2 click a button, enlarge it and show its label, then
 * click it again, restore it and hide the label; step 3 only shows labels[3]. The overlay clears
 * after 10 seconds, and btns[0] and labels[0] are never used.
 */
using UnityEngine;

public class InfoShow : MonoBehaviour
{
    public GameObject[] labels;
    public GameObject[] btns;
    public GameObject bg;
    private GameObject currentBtn;
    private int state;

    public void InfoStart()
    {
        bg.GetComponent<UISprite>().alpha = 0.7f;
        state = 1;
        NextStep();
    }

	void NextStep ()
    {
	    if (state < 3)
	    {
	        currentBtn = btns[state];
            currentBtn.GetComponent<OtherButtonControl>().OnClick();
	        currentBtn.transform.localScale = new Vector2(1.5f, 1.5f);
            labels[state].GetComponent<UILabel>().alpha = 1;
	        Invoke("CloseBtn", 2);
	    }
	    else
	    {
            labels[3].GetComponent<UILabel>().alpha = 1;
            Invoke("CloseBtn", 2);
        }
	}

    void CloseBtn()
    {
        if (state < 3)
        {
            currentBtn.GetComponent<OtherButtonControl>().OnClick();
            currentBtn.transform.localScale = new Vector2(1f, 1f);
            labels[state].GetComponent<UILabel>().alpha = 0;
            state++;
            Invoke("NextStep", 2);
        }
        else
        {
            labels[3].GetComponent<UILabel>().alpha = 0;
            bg.GetComponent<UISprite>().alpha = 0;
        }
    }
}
