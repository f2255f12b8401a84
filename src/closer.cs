/*
 * On click, calls OnClick on each listed object whose OtherButtonControl state is true.
 */
using UnityEngine;

public class closer : MonoBehaviour {

	public GameObject[] objs;

	void OnClick () {

		for(int i=0; i<objs.Length; i++){
			if(objs[i].GetComponent<OtherButtonControl>().state)
			  objs[i].GetComponent<OtherButtonControl>().OnClick();
		}
	}
}
