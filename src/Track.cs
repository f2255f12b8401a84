/*
 * Holds a track's name, path and length as plain read-write properties on a component.
 */
using UnityEngine;

public class Track : MonoBehaviour {

	string name_Track;
	string path_Track;
	float length;

	public string Name{
		get{return name_Track;}
		set{name_Track = value;}
	}

	public string Path{
		get{return path_Track;}
		set{path_Track = value;}
	}

	public float Length{
		get{return length;}
		set{length = value;}
	}
}
