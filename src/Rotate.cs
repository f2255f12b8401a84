/*
 * Turns a disk with the pointer. Pressing mutes the linked AudioSource and holds its pitch at 0,
 * each drag measures the change in pointer angle around the centre, and FixedUpdate spins child 0
 * by that change. Release restores volume and pitch to 1. Position and collider size are fixed up
 * on the second frame.
 */
using UnityEngine;

public class Rotate: MonoBehaviour {
	private bool ispress=false;
	private int isfirst=1;
	private float alpha;
	private float beta;
	private float _delta;
	private float angle=0;
	private Vector2 mouseposition;
	public GameObject _audio;
	public GameObject SubstrateCenter;
	public GameObject Substrate;
	public GameObject Scroller;
	private Vector2 centerpos;
	private float _time;
	private float drag_time;
	private Vector3 rot;
	private float time_degree;
	private float start_time;
	private float end_time;
	private double lamda;
	private double lamda_n;
	private bool wasDragging;
	float rot_angle=0.5f;
	float todegree=180/Mathf.PI;
	GameObject Scratch;
	void Awake () 
	{
	}
	void Start()
	{
		isfirst = 1;
		centerpos = transform.localPosition;
		time_degree = Time.fixedDeltaTime;
		lamda = rot_angle / time_degree;
	}
	void FixedUpdate()
	{
		if (ispress) {
			// _delta is in radians and is cleared after each step, so each drag's change is
			// applied once.
			transform.GetChild(0).RotateAround (transform.position, rot, _delta * todegree);
			_delta=0;
			_audio.GetComponent<AudioSource> ().pitch = 0;
			_time += Time.fixedDeltaTime;
		}

		if ((_audio.GetComponent<AudioSource> ().isPlaying) && (!ispress)) {
			rot = new Vector3 (0, 0, -1);
		}
		if ((!_audio.GetComponent<AudioSource> ().isPlaying)&&(!ispress)) {
			rot = new Vector3 (0, 0, 0);
		}			
		

	}
	void Update () {
		if (isfirst == 1) 
		{
			isfirst = 2;

		} 
	else if (isfirst == 2)
		{
			// After one skipped frame, aligns to SubstrateCenter's x and Substrate's y, sizes the
			// collider to half the sprite height and records the centre used by the angle maths.
			transform.position=new Vector3(SubstrateCenter.transform.position.x, Substrate.transform.position.y);
			gameObject.GetComponent<SphereCollider>().radius = gameObject.GetComponent<UISprite> ().height/2;
			centerpos = transform.localPosition;
			
			isfirst = 0;
		}
	}
	void OnDrag (Vector2 delta)
	{
		mouseposition = GameObject.Find ("Camera").GetComponent<Camera> ().ScreenToWorldPoint (Input.mousePosition)*360;
		// Atan of the slope gives angles only between -pi/2 and pi/2.
		beta = Mathf.Atan((mouseposition.y-centerpos.y)/(mouseposition.x-centerpos.x));
		if (alpha < beta && alpha < 0 && beta > 0) {
			alpha *= -1;
		}

		// When the angle changes sign, the previous angle is mirrored first, so alpha -0.2 and
		// beta 0.3 give _delta 0.1.
		if (alpha > beta && alpha > 0 && beta < 0) {
			alpha *= -1;
		}

		_delta = beta - alpha;
		alpha = beta;
		drag_time = _time;
		_time = 0;
		if (drag_time != 0) {
			// Radians per second since the previous drag, timed by FixedUpdate while pressed; zero
			// if no fixed step has passed.
			lamda_n = _delta / drag_time;
		} else {
			lamda_n = 0;
		}
	}

	void OnDragFinished()
	{
		Debug.Log ("finish");
	}
	void OnPress (bool isDown)
	{
		ispress = isDown;
		if (isDown) 
		{
			_audio.GetComponent<AudioSource>().volume=0;
			rot = new Vector3 (0, 0, 1);
			mouseposition = GameObject.Find ("Camera").GetComponent<Camera> ().ScreenToWorldPoint (Input.mousePosition)*360;
			alpha = Mathf.Atan((mouseposition.y-centerpos.y)/(mouseposition.x-centerpos.x));
		}
		else 
		{
			rot = new Vector3 (0, 0, -1);
			_audio.GetComponent<AudioSource> ().volume = 1;
			_audio.GetComponent<AudioSource> ().pitch = 1;
			_time=0;
		}
	}
}
