/*
 * Game-over panel showing the score, the best score, the next block and an unlock text. Every
 * close path runs remove, which calls GemGame retry; the home button then also loads the title
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopGameOver : MonoBehaviour
{
	public UIButton btn_home;
	public UIButton btn_retry;
	public UIButton btn_share;
	public GameObject txt_new;
	public UISprite block;
	public UILabel tf_score;
	public UILabel tf_best;
	public List<GameObject> ar_txt;

	void Start ()
	{
		btn_home.onClick.Add (new EventDelegate (this.onClickHome));
		btn_retry.onClick.Add (new EventDelegate (this.onClickRetry));
		btn_share.onClick.Add (new EventDelegate (this.onClickShare));
		// The particle burst is created as a sibling of this panel at its origin. Because Start
		// runs only on first activation, it is created once.
		var particle = (GameObject)Instantiate (GemGame.instance.popParticle);
		particle.transform.parent = gameObject.transform.parent;
		particle.transform.localPosition = new Vector3 (0, 0, 0);
		particle.transform.localScale = new Vector2 (1, 1);
	}

	void onClickHome ()
	{
		UnityHelper.Unity_CloseBannerAD ();
		remove ();
		UnityHelper.IsSceneTitleAudioOpen = false;
		Application.LoadLevel ("title");

	}
	
	void onClickRetry ()
	{
		remove ();
	}
	
	void onClickShare ()
	{
		GameCenterManager.ShowLeaderboard ();
	}
	
	public void onActive ()
	{

		GameData.onPopup = true;
		gameObject.SetActive (true);
		// For example, max_type 3 gives "block4". Once max_type + 1 exceeds COUNT_BLOCK, the
		// sprite stays at "block" + COUNT_BLOCK.
		int type = Math.Min ((int)GameData.max_type + 1, GameData.COUNT_BLOCK);
		block.spriteName = "block" + type;
		
		UnlockManager.update ();
		int _type = UnlockManager.getType ();

		
		// Only entry _type - 1 is shown. A type of 0, or one beyond the list, hides every entry.
		for (int i = 0; i < ar_txt.Count; i++) {
			GameObject pp = ar_txt[i];
			if ((_type - 1) == i) {
						pp.SetActive (true);
			} else {
						pp.SetActive (false);
			}
		}
		
		
		
		int score = GameData.score;
		int best = GameData.best;
		
		// Ties count as a new best, so a score of 120 with a best of 120 shows the label.
		if (best <= score) {
			txt_new.SetActive (true);
		} else {
			txt_new.SetActive (false);
		}
		
		tf_score.text = score.ToString ();
		tf_best.text = best.ToString ();
		
		
		
		SoundMaster.instance.finish ();
	}
	
	void remove ()
	{
		GameData.onPopup = false;
		gameObject.SetActive (false);
		GemGame.instance.retry ();
	}
}
