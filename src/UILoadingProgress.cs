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
	// Set by the first OnCancel, so a second tap while closing pops no other screen's back action.
	bool closing = false;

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
		if (closing) return;
		closing = true;
		var tween = GetComponent<TweenScale>();
		var obj = this.gameObject;
		// Set replaces the onShow handler, so only onCancel runs when the reverse tween ends.
		EventDelegate.Set(tween.onFinished, delegate() {
			EventDelegate.Execute(onCancel);

			Destroy(obj);
		});

		BackButton.RemoveLastAction();

		tween.PlayReverse();
	}
}
