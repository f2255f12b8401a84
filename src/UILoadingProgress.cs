using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loading overlay shown while a track loads; it holds one back-button slot whose action does
/// nothing.
/// </summary>
public class UILoadingProgress : MonoBehaviour {

	public TweenRotation progress;
	public UIButton mBackgroud;
	public List<EventDelegate> onShow;
	public List<EventDelegate> onCancel;

	void Start () {
		mBackgroud.GetComponent<UIWidget>().SetAnchor(UIRoot.list[0].transform);

		// This no-op action swallows the back press while loading. OnCancel removes it.
		BackButton.AddAction (delegate() {});

		var tween = GetComponent<TweenScale>();
		EventDelegate.Add(tween.onFinished, delegate() {
			EventDelegate.Execute(onShow);
		});
	}

	/// <summary>
	/// The reverse scale tween hides the overlay and runs onCancel before the object is destroyed.
	/// </summary>
	public void Close() {
		OnCancel();
	}

	void OnCancel() {
		var tween = GetComponent<TweenScale>();
		var obj = this.gameObject;
		EventDelegate.Add(tween.onFinished, delegate() {
			EventDelegate.Execute(onCancel);

			Destroy(obj);
		});

		BackButton.RemoveLastAction();

		tween.PlayReverse();
	}
}
