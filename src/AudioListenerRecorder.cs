/*
 * Captures the samples passing through this object's audio filter into a buffer and turns them
 * into a clip. StartRecording empties the buffer and arms capture. OnAudioFilterRead appends each
 * block unless paused. StopRecording builds the clip at the output rate, hands it to the
 * AudioSource on "UI Root" and sets PlayerPrefs "hasRec" to 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


public class AudioListenerRecorder : MonoBehaviour {

	public GameObject Play;

	void Awake()
	{
		outputRate = AudioSettings.outputSampleRate;
		PlayerPrefs.SetInt ("hasRec", 0);
	}


	private bool recOutput;
	private int outputRate = 44100;
	private List<float> buffer = null;
	public float maxRecTime=30f; // максимальное время записи
	
	public bool paused;
	
	public float duration;
	
	public float timer = 0.0f;
	
	// Use this for initialization
	void Start () {
		paused = false;


	}

	public void pause() {
		paused = true;
	}
	public void unpause() {
		paused = false;
	}

	public void StartRecording() {
		buffer = new List<float>();
		recOutput = true;
		timer = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (recOutput) {
			
			if (!paused && timer<duration){
				timer += Time.deltaTime;
			}
			
			if (timer >= duration) {

				PlayerPrefs.SetInt("rec", 0);
			}
		}
		
		
		
		// timer stops rising near duration, so this stop fires only when duration exceeds
		// maxRecTime. With duration 10, timer halts near 10 and capture runs until StopRecording
		// is called.
		if (timer > maxRecTime) {
			StopRecording ();}
	}
	
	public void StopRecording() {
		if (recOutput) {
			recOutput = false;
			// The capture is interleaved stereo, so the clip takes half the sample count as frames.
			AudioClip clip = AudioClip.Create ("recorded", buffer.Count / 2, 2, outputRate, false, false);
			clip.SetData (buffer.ToArray (), 0);
			GameObject.Find ("UI Root").GetComponent<AudioSource> ().clip = clip;
			PlayerPrefs.SetInt ("hasRec", 1);
            clip = null;
            Resources.UnloadUnusedAssets();
			Debug.Log ("stoprec");
		}
	}
	
	
	
	void OnAudioFilterRead(float[] data, int channels) {
		if (recOutput && !paused) {
			foreach (float d in data)
				buffer.Add (d);
		}
		
	}
}
