/*
 * Builds a pop-up column of link buttons above or below the host button, plus a full-screen
 * backdrop, all at Start. Clicking the host button toggles the list, clicking the backdrop closes
 * it, and clicking a link closes the list and opens the URL at the same index in urls. Open and
 * Close play the same three tweens forward or in reverse. They also push or pop a BackButton
 * action, and the showing flag makes each push pair with exactly one pop.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIButton))]
public class UIFollowUs : MonoBehaviour {

	public enum ListSide { Top, Bottom }
	public ListSide popupSide;
	[HideInInspector]
	public bool showing = false;
	[Range(0, 2)]
	public float popupWidth = 1f;
	public Color colorTint = new Color(1, 1, 1, 1);
	UIButton btnShowList;
	UIButton fade;
	UIWidget container;
	UIButton[] btns;
	TweenAlpha ta;
	TweenAlpha ta2;
	TweenScale ts;
	/// <summary>
	/// Entry i pairs with sprites[i]; both arrays hold six entries, and the button loop relies on
	/// that.
	/// </summary>
	readonly string[] urls = {
		"http://www.sample-studio.example",
		"https://www.facebook.com/pages/Sample-Studio/000000000000000",
		"https://twitter.com/SampleStudio",
		"https://soundcloud.com/samplestudio",
		"http://www.youtube.com/channel/SAMPLE_CHANNEL_ID",
		"https://instagram.com/samplestudio/"
	};
	readonly string[] sprites = {
		"logo-cyrcle",
		"mp-fb", "mp-twitter", "mp-soundcloud", "mp-youtube", "mp-instagram"
	};

	void Start () {
		btnShowList = GetComponent<UIButton>();
		btnShowList.tweenTarget.GetComponent<UIWidget>().depth = 0;

		// Load sprites
		UIAtlas atlas = Resources.Load("FollowUs/FollowUsArt", typeof(UIAtlas)) as UIAtlas;

		// Create fadeout background
		fade = NGUITools.AddChild<UIButton>(this.gameObject);
		// Every state uses the same tint, so the backdrop never changes color on hover or press.
		fade.defaultColor = fade.hover = fade.pressed = fade.disabledColor = colorTint;
		fade.duration = 0f;
		NGUITools.AddMissingComponent<BoxCollider>(fade.gameObject);
		UISprite fadeSprite = NGUITools.AddMissingComponent<UISprite>(fade.gameObject);
		fadeSprite.depth = -1;
		fadeSprite.autoResizeBoxCollider = true;
		// Anchored to the first UI root, so the backdrop covers the whole screen and catches taps
		// outside the list.
		fadeSprite.SetAnchor(UIRoot.list[0].transform);
		fadeSprite.ResetAnchors();
		fadeSprite.atlas = atlas;
		fadeSprite.spriteName = "fade";
		// The backdrop starts invisible; only ta2 fades it in.
		fadeSprite.alpha = 0f;

		// Create container
		container = NGUITools.AddChild<UIWidget>(this.gameObject);
		container.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		// Height follows width at 1/0.2 of it, so a 100-unit-wide container is 500 units tall.
		container.aspectRatio = 0.2f;
		// The pivot sits on the edge that touches the host button, so scaling up from zero grows
		// the list away from it.
		container.pivot = popupSide == ListSide.Bottom ? UIWidget.Pivot.Top : UIWidget.Pivot.Bottom;
		container.leftAnchor.target = container.rightAnchor.target = btnShowList.tweenTarget.transform;
		// With popupWidth 1 the edges land on 0 and 1 of the host's width; with 2 they land on
		// -0.5 and 1.5, which is twice as wide and still centered.
		container.leftAnchor.Set(0.5f * (1f - popupWidth), 0f);
		container.rightAnchor.Set(0.5f * (1f + popupWidth), 0f);
		if (popupSide == ListSide.Top) {
			container.bottomAnchor.target = btnShowList.tweenTarget.transform;
			container.bottomAnchor.Set(1f, 0f);
			container.topAnchor.target = null;
		} else {
			container.topAnchor.target = btnShowList.tweenTarget.transform;
			container.topAnchor.Set(0f, 0f);
			container.bottomAnchor.target = null;
		}
		container.ResetAnchors();
		// A zero scale keeps the list hidden until ts plays.
		container.transform.localScale = new Vector3(0, 0, 1);
		container.alpha = 0f;

		// Create all buttons
		btns = new UIButton[urls.Length];
		for (int i = 0; i < btns.Length; i++) {
			btns[i] = NGUITools.AddChild<UIButton>(container.gameObject);
			btns[i].defaultColor = btns[i].hover = btns[i].pressed = btns[i].disabledColor = colorTint;
			NGUITools.AddMissingComponent<BoxCollider>(btns[i].gameObject);
			UISprite sprite = NGUITools.AddMissingComponent<UISprite>(btns[i].gameObject);
			sprite.atlas = atlas;
			sprite.spriteName = sprites[i];
			btns[i].normalSprite = sprites[i];
			sprite.depth = 1;
			sprite.color = colorTint;
			sprite.topAnchor.target = sprite.bottomAnchor.target = sprite.leftAnchor.target = sprite.rightAnchor.target = container.transform;
			// Each button fills a band 0.2 of the container's height. With Top, i=0 spans 1.0–1.2
			// and i=5 spans 0–0.2. With Bottom, i=0 spans -0.2–0 and i=5 spans 0.8–1.0. Either
			// way, entry 0 ends up farthest from the host button.
			sprite.topAnchor.Set(0.2f*(popupSide == ListSide.Bottom ? i : 6 - i), 0f);
			sprite.bottomAnchor.Set(0.2f*(popupSide == ListSide.Bottom ? i - 1 : 5 - i), 0f);
			sprite.leftAnchor.Set(0f, 0f);
			sprite.rightAnchor.Set(1f, 0f);
			sprite.autoResizeBoxCollider = true;
			sprite.ResetAnchors();
			// Apply button's tween animation with hover effect
			btns[i].tweenTarget = sprite.gameObject;
		}

		// Configure TweenAlpha/TweenScale to show the button list
		ta = NGUITools.AddMissingComponent<TweenAlpha>(container.gameObject);
		// The tweens are added disabled so they stay still until Open or Close plays them.
		ta.enabled = false;
		ta.from = 0f;
		ta.to = 1f;
		ta.duration = 0.3f;
		ts = NGUITools.AddMissingComponent<TweenScale>(container.gameObject);
		ts.enabled = false;
		ts.from = new Vector3(0, 0, 1);
		ts.to = new Vector3(1, 1, 1);
		ts.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		ts.duration = 0.3f;

		// Configure TweenAlpha to show the background fade
		fade.tweenTarget = null;
		ta2 = NGUITools.AddMissingComponent<TweenAlpha>(fadeSprite.gameObject);
		ta2.enabled = false;
		ta2.from = 0f;
		ta2.to = 1f;
		ta2.duration = 0.3f;

		// Bind events
		EventDelegate.Set(btnShowList.onClick, delegate() {
			if (!showing) Open();
			else Close();
		});
		EventDelegate.Set(fade.onClick, delegate() {
			Close();
		});
		for (int i = 0; i < urls.Length; i++) {
			// j is a fresh copy for each pass, so each closure keeps its own index instead of the
			// shared loop variable.
			int j = i;
			EventDelegate.Set(btns[j].onClick, delegate() {
				Close();
				Application.OpenURL(urls[j]);
			});
		}
	}

	public void Open () {
		if (showing) return;
		// The backdrop collider is live only while the list is open; Close disables it so taps
		// reach the controls beneath.
		fade.GetComponent<BoxCollider>().enabled = true;
		showing = true;
		ta.Play();
		ta2.Play();
		ts.Play();
		// Pressing back while the list is open closes it; Close pops this action again.
		BackButton.AddAction(delegate(){Close();});
	}
	public void Close () {
		if (!showing) return;
		fade.GetComponent<BoxCollider>().enabled = false;
		showing = false;
		ta.PlayReverse();
		ta2.PlayReverse();
		ts.PlayReverse();
		BackButton.RemoveLastAction();
	}
}
