using UnityEngine;

public class GridManager :MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Set in Awake, overriding the inspector value before the grid lays out its cells.
        GetComponent<UIGrid>().cellWidth = 1500f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
