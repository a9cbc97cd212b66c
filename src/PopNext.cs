/*
 * Between-level popup that shows the next block and an unlock text and scales in like the rating
 * prompt. Its single button slides it out, and complete then opens the rating prompt through
 * GemGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopNext : MonoBehaviour
{
	public UIButton btn_resume;

	public UISprite block;
	public UISprite fx;
	public List<GameObject> ar_txt;

	void Start ()
	{
		
	}

	public void onActive ()
	{
		GameData.onPopup = true;
		gameObject.SetActive (true);

		// Same clamp as the game-over panel: "block" plus max_type + 1, capped at COUNT_BLOCK.
		int type = Math.Min ((int)GameData.max_type + 1, GameData.COUNT_BLOCK);
		block.spriteName = "block" + type;
		
		UnlockManager.update ();
		int _type = UnlockManager.getType ();
		
		for (int i = 0; i < ar_txt.Count; i++) {
			GameObject pp = ar_txt[i];
			if ((_type - 1) == i) {
						pp.SetActive (true);
			} else {
						pp.SetActive (false);
			}
		}

		tween ();
	}
	
	void tween ()
	{
		transform.localPosition = new Vector3 (0, -568, 0);
		iTween.ScaleFrom (gameObject, iTween.Hash ("x", 0.1f, "y", 0.1f, "islocal", true, "easeType", "easeOutBack", "time", 0.5f, "oncomplete", "init"));

		fx.alpha = 0.7f;
		TweenAlpha.Begin (fx.gameObject, 0.3f, 0);
	}
	
	void init ()
	{
		// Wired after the scale-in tween; Set replaces the handler of an earlier activation.
		EventDelegate.Set (btn_resume.onClick, new EventDelegate (this.onClickResume));
	}
	
	void onClickResume ()
	{
		// Slides up to local y 180 in 0.3 seconds, and iTween then calls complete by name.
		iTween.MoveTo (gameObject, iTween.Hash ("y", 180, "islocal", true, "easeType", "easeInBack", "time", 0.3f, "oncomplete", "complete"));
	}

	public void complete ()
	{
		GameData.onPopup = false;
		gameObject.SetActive (false);
		GemGame.instance.ShowPopComment ();
	}
}
