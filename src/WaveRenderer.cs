/*
 * Draws a waveform of the AudioSource clip on _audio into a 2000×200 texture on this object's
 * UITexture. InitMain must run first: it reads every sample, averages them into bufL bar heights
 * in waveData, paints a full frame and drops the raw samples. After that, ReDraw repaints
 * everything around a playback column p, and DrawAtPoint repaints only a short strip just behind p
 * in the existing texture. UpdateDraw and SlidedDraw turn the source's current time into that
 * column.
 */
using UnityEngine;

public class WaveRenderer : MonoBehaviour {

	private float[] _partdata;
	private float[] _Alldata;
	private float[] waveData;


	private int w;
	private int h;

	private Color color;

	public GameObject _audio;
	public int bufL;


	// Use this for initialization
	public void Start () {

		Debug.Log(color);
		// Any bufL below 3000 becomes 2000, so 2500 becomes 2000 and 4000 is kept.
		if (bufL < 3000) {
						bufL = 2000;
				}

		waveData = new float[bufL];

		w = 2000;
		h = 200;

		InitMain ();
	}

	public void InitMain(){
		// Samples are interleaved across channels, so a stereo clip fills twice its sample count.
		_Alldata = new float [_audio.GetComponent<AudioSource> ().clip.samples * _audio.GetComponent<AudioSource> ().clip.channels];
		_audio.GetComponent<AudioSource> ().clip.GetData (_Alldata, 0);
		SetWaveArray ();
		ReDraw (0);

		Debug.Log ("INIT MAIN");
		_Alldata = null;

		Resources.UnloadUnusedAssets ();

	}

	public void SetWaveArray(){

		try {
						// This is the number of floats averaged per bar: 1,000,000 floats over
						// 2000 bars gives 500, and any remainder is ignored.
						int buf_len_track = _Alldata.Length / bufL;

						for (int bar = 0; bar < bufL; bar++) { 
			
								float mean = 0; 
								{ 
										for (int tr = 0; tr < buf_len_track; tr++) { 
												if (bar * buf_len_track + tr >= _Alldata.Length) {break;}
												float nowFloat = _Alldata [bar * buf_len_track + tr]; 
												if (Mathf.Abs (nowFloat) > 0.0f) { 
														mean += Mathf.Abs (nowFloat) / buf_len_track;}
										} 
								} 
			
								// h/2 is the integer 100, so a mean magnitude of 0.3 gives a
								// half-height of 60, clamped to ±100.
								waveData [bar] = Mathf.Clamp (h / 2 * mean * 2, -h / 2, h / 2);
						} 
				} catch (System.NullReferenceException e) {
				
				Debug.Log(e);
				}

	}


	public void UpdateDraw () {

		// This maps time to a column: 30 s into a 120 s clip gives column 500 of 2000.
		DrawAtPoint ((int)(_audio.GetComponent<AudioSource> ().time / _audio.GetComponent<AudioSource> ().clip.length * w));
		
	}
	public void SlidedDraw() {
		ReDraw ((int)(_audio.GetComponent<AudioSource> ().time / _audio.GetComponent<AudioSource> ().clip.length * w));
	}

	public void ReDraw(int p) {
		Texture2D texture = new Texture2D (w, h); 
		for (int x = 0; x < texture.width; x++) {
			for (int y = 0; y <= texture.height; y++) {
				texture.SetPixel(x, y, Color.clear); 
			}
		}
		
		int i; 
		for (int x = 0; x < texture.width; x++) { 
			// With bufL and the width both 2000, bar i is simply column x.
			i = Mathf.Clamp(bufL * x / texture.width, 0, bufL); 
			for (int tr = -h/2; tr <= h/2; tr++) {
			    // Columns right of p get the unplayed color on a clear background. Columns at or
			    // left of p are filled completely, with a dark wave on a cyan background.
			    if (x > p){ 
				         if (Mathf.Abs(tr) <= waveData[i]) {
					          texture.SetPixel(x, texture.height / 2 + tr, 
					                 new Color(0f, 136f / 255f, 238f / 255f));
					     }
				} else {
					if (Mathf.Abs(tr) > waveData[i]) {
						texture.SetPixel(x, texture.height / 2 + tr, new Color(0f, 1f, 1f));
					} else {
						texture.SetPixel(x, texture.height / 2 + tr, 
						                 new Color(0f, 0.25f, 0.25f));
					}
				}
			} 
		} 
		// The previous texture is destroyed before the new one replaces it.
		Destroy(GetComponent<UITexture>().mainTexture);
		GetComponent<UITexture>().mainTexture = texture; 
		texture.Apply();	
	}
	
	public void DrawAtPoint(int p) { 
		Texture2D texture = (Texture2D)GetComponent<UITexture>().mainTexture;
		int i;
		// The strip starts (int)(1 + 0.1 s worth of pixels) before p: for a 120 s clip that is
		// (int)2.67 = 2 columns.
		for (int x = Mathf.Clamp(p - (int)(1.0f + 0.1f/_audio.GetComponent<AudioSource>().clip.length * texture.width), 0, texture.width); x < Mathf.Clamp(p, 0, texture.width); x++) { 
			i = Mathf.Clamp(bufL * x / texture.width, 0, bufL); 
			for (int tr = -h/2; tr <= h/2; tr++) {
				if (x > p){ 
					if (Mathf.Abs(tr) <= waveData[i]) {
						texture.SetPixel(x, texture.height / 2 + tr, 
						                 new Color(0f, 204f / 255f, 204f / 255f));
					}
				} else {
					if (Mathf.Abs(tr) > waveData[i]) {
						texture.SetPixel(x, texture.height / 2 + tr, new Color(0f, 1f, 1f));
					} else {
						texture.SetPixel(x, texture.height / 2 + tr, 
						                 new Color(0f, 0.25f, 0.25f));
					}
				}
			} 
		} 
		// Apply uploads the pixels that SetPixel changed in place.
		GetComponent<UITexture>().mainTexture = texture; 
		texture.Apply();
	}
}
