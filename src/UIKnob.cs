/*
 * Works a rotary knob whose foreground rotation from min_angle to max_angle stands for a value
 * from 0 to 1. A vertical drag nudges the value, and a double click restores default_value. Every
 * value write clamps the value, rotates the sprite and runs OnValueChange.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIKnob : MonoBehaviour {

	public Transform foreground;

	[Range(0f, 1f)]
	public float default_value;
	
	private Vector3 pos;
	private float _angle;
	public float min_angle = -135.0f;
	public float max_angle = 135.0f;

	public float drag_amount = 0.005f;

	[Range(0f, 1f)]
	public float collider_scale = 1f;

	public List<EventDelegate> OnValueChange = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		
		if(pressed){
			GetComponent<UIKnob>().enabled=true;
		} else {
			GetComponent<UIKnob>().enabled=false;
		}
	}

	void Start () {
		value = default_value;

		SphereCollider knobCollider = this.gameObject.GetComponent<SphereCollider>();
		if (knobCollider == null)
		{
			knobCollider = this.gameObject.AddComponent<SphereCollider>();
		}
		// The collider's radius is half the sprite's width times collider_scale.
		knobCollider.radius = foreground.GetComponent<UISprite>().width/2 * collider_scale;

	}

  public float value {
    get {
      // With the default ±135 limits, an angle of 0 reads as 0.5.
      return (_angle - min_angle) / (max_angle - min_angle);
    }
    set {
	  float new_value;
	  // Out-of-range input is clamped, so 1.3 becomes 1 (135°) and -0.2 becomes 0.
	  if(value < 0){new_value = 0;}
	  else if(value > 1){new_value = 1;}
	  else {new_value = value;}

      angle = min_angle + (max_angle - min_angle) * new_value;

	  Debug.Log("ChangeValue = " + value);

      Notify();
    }
  }

  private float angle {
    get {
      return _angle;
    }
    set {
      // The sprite turns by the difference between the old and new angle, so it must start at the
      // orientation for _angle 0.
      foreground.RotateAround(foreground.position, new Vector3(0,0,1), _angle - value);
      _angle = value;
    }
  }

  void OnDrag (Vector2 delta) {
    // With drag_amount 0.005, an upward drag of 100 pixels adds 0.5.
    value += delta.y * drag_amount;
  }

	void OnDoubleClick () {
	value = default_value;
	}

  void Notify () {
    if (EventDelegate.IsValid(OnValueChange)) {
      EventDelegate.Execute(OnValueChange);
    }
  }
}
