/*
 * Hard-mode version of the lock popup. It tracks "unlock_hard" progress toward
 * GameData.TOTAL_UNLOCK_HARD, adds 100 points per rewarded video and counts rewards in
 * "VideoLockHard". Once the total is reached it calls SceneTitle.RestModeUnlock.
 */
using UnityEngine;

public class PopLockHard : MonoBehaviour
{
		public UILabel tf_score;
		public UISlider bar;
		public UIButton btn_ok;
		public UIButton btn_ViodeScore;
		/// <summary>
		/// Starts false, so Update can enable the video button before onActive runs.
		/// </summary>
		bool IsShowVideo = false;

		// Use this for initialization
		void Start ()
		{
				btn_ok.onClick.Add (new EventDelegate (this.onClickOk));
				btn_ViodeScore.onClick.Add (new EventDelegate (this.onClickPlayAD));
				CurrenLockProg ();
		}

		void CurrenLockProg ()
		{
				int curScore = PlayerPrefs.GetInt ("unlock_hard");
				int max = GameData.TOTAL_UNLOCK_HARD;
				tf_score.text = curScore + "/" + max;
				bar.value = (float)curScore / max;
		}
		
		void OnEnable ()
		{
				UnityHelper.VideoLockHard += vedioSuccess;
		}
		void OnDisable ()
		{
				UnityHelper.VideoLockHard -= vedioSuccess;
		}

		void vedioSuccess ()
		{
	
				if (PlayerPrefs.GetInt ("VideoLockHard") == 0) {
						UnityHelper.Instance.ShowIsPopLock ();
				}
				PlayerPrefs.SetInt ("VideoLockHard", PlayerPrefs.GetInt ("VideoLockHard") + 1);
				// Example: with a total of 300, three rewards from 0 reach it. The third reward
				// both dims the button and closes the popup below.
				PlayerPrefs.SetInt ("unlock_hard", PlayerPrefs.GetInt ("unlock_hard") + 100); 
		
				CurrenLockProg ();
				ShowIsVideoBtn (true);
				int Score = PlayerPrefs.GetInt ("unlock_hard");
				int max = GameData.TOTAL_UNLOCK_HARD;
				if (Score >= max) {
						remove ();
						SceneTitle._instance.RestModeUnlock ();
				}
				
				
		}
	
		void ShowIsVideoBtn (bool isremove)
		{
				if (PlayerPrefs.GetInt ("VideoLockHard") >= 3) {
						onMediaIsPreparedComp (0.5f, false);
						if (isremove) {
								remove ();
								GameData.onPopup = true;
								gameObject.SetActive (true);
						}
				}
		}

		void onMediaIsPreparedComp (float a, bool _enabed)
		{

				btn_ViodeScore.gameObject.GetComponent<UISprite> ().color = new Color (1, 1, 1, a);
				// defaultColor is set as well, so the UIButton state colours return to the same
				// alpha.
				btn_ViodeScore.gameObject.GetComponent<UIButton> ().defaultColor = new Color (1, 1, 1, a);
				btn_ViodeScore.gameObject.GetComponent<BoxCollider> ().enabled = _enabed;
		}

		void onClickOk ()
		{
				remove ();
		}
		
		public void onClickPlayAD ()
		{
				UnityHelper.Unity_PlayVideoAD ("PlayADLockHard");
				// When "AudioIsClose" is 1, "PlayVideoADClose" is stored and
				// SceneTitle.PlayADVideoCloseAudio(true) is called right after the ad request.
				if (PlayerPrefs.GetInt ("AudioIsClose") == 1) {
						PlayerPrefs.SetInt ("PlayVideoADClose", 1);
						SceneTitle._instance.PlayADVideoCloseAudio (true);
				}
		}
		public void onActive ()
		{
				IsShowVideo = false;
				GameData.onPopup = true;
				gameObject.SetActive (true);
				onMediaIsPreparedComp (0.5f, false);
		}

		void Update ()
		{
				if (UnityHelper.playADIsLoadPrepared == true && IsShowVideo == false) {
						if (PlayerPrefs.GetInt ("VideoLockHard") >= 3) {
								onMediaIsPreparedComp (0.5f, false);
								IsShowVideo = true;
						} else {
								onMediaIsPreparedComp (1f, true);
								IsShowVideo = true;
						}
				}
		}

		void remove ()
		{
				GameData.onPopup = false;
				gameObject.SetActive (false);
		}
}
