/*
 * Builds a deck's track list. Start sizes the panel like the effects panels and fills its UIGrid
 * with one row for each two songs in SoundPack. Loaded tracks are added later one row at a time,
 * and labels and layout are refreshed after a half-second delay. Each row's TrackControl gets its
 * number and deck side, which MainControl uses to find and highlight rows.
 */
using UnityEngine;

public class Playlist : MonoBehaviour 
{
	public GameObject bg;
	public GameObject grid;
	public GameObject trackPrefab;
	public GameObject root;
	/// <summary>
	/// Added to numTrack*2 to pick this deck's entry among the interleaved song names.
	/// </summary>
	public int leftOrRight;
	public GameObject trackLoadPrefab;
	// Use this for initialization
	void Start ()
	{
		bg = GameObject.Find ("MainBackground");
		gameObject.GetComponent<UIWidget> ().height = bg.GetComponent<UISprite> ().height * 3 / 4;
		gameObject.GetComponent<UIWidget> ().width = bg.GetComponent<UISprite> ().width / 3;
		if (this.gameObject.name == "RightPlaylist") 
		{
			transform.localPosition = new Vector2 (bg.GetComponent<UISprite> ().width / 2 + gameObject.GetComponent<UIWidget> ().width / 2 + 5, 0);
			GetComponent<TweenPosition> ().from = this.gameObject.transform.localPosition;
			GetComponent<TweenPosition> ().to = new Vector2 (bg.GetComponent<UISprite> ().width / 2 - gameObject.GetComponent<UIWidget> ().width / 2, 0);
		}

		if (this.gameObject.name == "LeftPlaylist")
		{
			transform.localPosition = new Vector2 (-1 * bg.GetComponent<UISprite> ().width / 2 - gameObject.GetComponent<UIWidget> ().width / 2 - 5, 0);
			GetComponent<TweenPosition> ().from = this.gameObject.transform.localPosition;
			GetComponent<TweenPosition> ().to = new Vector2 (-1 * bg.GetComponent<UISprite> ().width / 2 + gameObject.GetComponent<UIWidget> ().width / 2, 0);
		}
		for (int i = 0; i < root.GetComponent<SoundPack>().songs.Length/2; i++)
		{
			GameObject track = Instantiate (trackPrefab);
			track.transform.parent = grid.transform;
			track.transform.localScale = Vector2.one;
			track.transform.localPosition = new Vector2 (0, 0);
			// Rows are an eighth of the panel high, so eight rows span its height.
			track.GetComponent<UISprite>().height=gameObject.GetComponent<UIWidget>().height/8;
			track.GetComponent<UISprite>().width=gameObject.GetComponent<UIWidget>().width;
			track.GetComponent<TrackControl>().numTrack=i;
			track.GetComponent<TrackControl>().leftOrRight=leftOrRight;
		}
		grid.GetComponent<UIGrid>().cellHeight=gameObject.GetComponent<UIWidget>().height/8;
		// Moves the grid down from the top edge by half a row, since height/2 - height/16 =
		// height*7/16; a 640-high panel gives 280.
		grid.transform.localPosition=new Vector2(0,gameObject.GetComponent<UIWidget>().height*7/16);
		UpdateGrid ();
		UpdateNames ();
	}
	public void UpdatePlaylist()
	{
		foreach (Transform child in grid.transform) 
		{
			// Destroy takes effect at the end of the frame, so new rows are added while the old
			// ones are still children. Loaded-track rows are removed here too.
			Destroy(child.gameObject);
		}
		for (int i = 0; i < root.GetComponent<SoundPack>().songs.Length/2; i++)
		{
			GameObject track = Instantiate (trackPrefab);
			track.transform.parent = grid.transform;
			track.transform.localScale = Vector2.one;
			track.transform.localPosition = new Vector2 (0, 0);
			track.GetComponent<UISprite>().height=gameObject.GetComponent<UIWidget>().height/8;
			track.GetComponent<UISprite>().width=gameObject.GetComponent<UIWidget>().width;
			track.GetComponent<TrackControl>().numTrack=i;
			track.GetComponent<TrackControl>().leftOrRight=leftOrRight;
		}
		Invoke ("UpdateGrid",0.5f);
	}
	public void UpdateGrid () 
	{
		grid.GetComponent<UIGrid>().Reposition();

	}
	public void UpdateNames()
	{
		Invoke ("UpdateNames2", 0.5f);
	}
	public void UpdateNames2()
	{
		foreach (Transform child in grid.transform) 
		{
			// Left row 3 reads nameTrack[3*2 + 1], which is nameTrack[7].
			child.GetChild(0).GetComponent<UILabel>().text=root.GetComponent<SoundPack>().nameTrack[child.GetComponent<TrackControl>().numTrack*2+leftOrRight];
		}
	}
	public void CreateLoadedTrack(int Num)
	{
		GameObject track = Instantiate (trackLoadPrefab);
		track.transform.parent = grid.transform;
		track.transform.localScale = Vector2.one;
		track.transform.localPosition = new Vector2 (0, 0);
		track.GetComponent<UISprite>().height=gameObject.GetComponent<UIWidget>().height/8;
		track.GetComponent<UISprite>().width=gameObject.GetComponent<UIWidget>().width;
		track.GetComponent<TrackControl>().numTrack=Num;
		track.GetComponent<TrackControl>().leftOrRight=leftOrRight;
		// Loaded numbers start at 30, so track 30 reads nameLoadTrack[0].
		track.GetComponentInChildren<UILabel>().text=root.GetComponent<SoundPack>().nameLoadTrack[Num-30];
		UpdateGrid ();
	}
}
