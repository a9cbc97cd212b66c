/*
 * Locked-mode popup that shows progress from the "unlock_extra" preference toward
 * GameData.TOTAL_UNLOCK_EXTRA. Each rewarded video adds 100 points and increments the
 * "VideoLockExtreme" count. Update enables the video button once an ad is prepared, but keeps it
 * dimmed after three counted rewards. Reaching the total closes the popup and calls
 * SceneTitle.RestModeUnlock.
 */
using UnityEngine;

public class PopLockExtreme : MonoBehaviour
{
		public UILabel tf_score;
		public UISlider bar;
		public UIButton btn_ok;
		public UIButton btn_Video;
		/// <summary>
		/// Starts true, so Update leaves the button alone until onActive clears this flag.
		/// </summary>
		private bool IsShowVideo = true;
		// Use this for initialization
		void Start ()
		{
				btn_ok.onClick.Add (new EventDelegate (this.onClickOk));
				btn_Video.onClick.Add (new EventDelegate (this.onClickPlayAD));
				CurrenLockProg ();
		}

		void CurrenLockProg ()
		{
				int curScore = PlayerPrefs.GetInt ("unlock_extra");
				int max = GameData.TOTAL_UNLOCK_EXTRA;
				tf_score.text = curScore + "/" + max;
				// Float division gives the fill; for example, 250 of 500 gives 0.5 and the label
				// "250/500".
				bar.value = (float)curScore / max;
		}

		void onClickOk ()
		{
				remove ();
		}
		public void onClickPlayAD ()
		{
				UnityHelper.Unity_PlayVideoAD ("PlayADLockExtreme");
				if (PlayerPrefs.GetInt ("AudioIsClose") == 1) {
						PlayerPrefs.SetInt ("PlayVideoADClose", 1);
						SceneTitle._instance.PlayADVideoCloseAudio (true);
				}
		}

		void OnEnable ()
		{
				UnityHelper.VideoLockExtreme += vedioSuccess;
		}

		void OnDisable ()
		{
				UnityHelper.VideoLockExtreme -= vedioSuccess;
		}

		void vedioSuccess ()
		{
				if (PlayerPrefs.GetInt ("VideoLockExtreme") == 0) {
						// Only the first reward calls ShowIsPopLock.
						UnityHelper.Instance.ShowIsPopLock ();
				}
				PlayerPrefs.SetInt ("VideoLockExtreme", PlayerPrefs.GetInt ("VideoLockExtreme") + 1);
				PlayerPrefs.SetInt ("unlock_extra", PlayerPrefs.GetInt ("unlock_extra") + 100);
				CurrenLockProg ();
				ShowIsVideoBtn (true);
				int Score = PlayerPrefs.GetInt ("unlock_extra");
				int max = GameData.TOTAL_UNLOCK_EXTRA;
				if (Score >= max) {
						remove ();
						SceneTitle._instance.RestModeUnlock ();
				}
				
		}

		void ShowIsVideoBtn (bool isremove)
		{
				if (PlayerPrefs.GetInt ("VideoLockExtreme") >= 3) {
						onMediaIsPreparedComp (0.5f, false);
						if (isremove) {
								// At three rewards the panel is hidden and shown again. This runs
								// OnDisable and then OnEnable, so this handler is unsubscribed and
								// subscribed again.
								remove ();
								GameData.onPopup = true;
								gameObject.SetActive (true);
						}
						
				}
				// Cleared in every case, so the next Update applies the button state again.
				IsShowVideo = false;
		}
    private void onMediaIsPreparedComp(float a, bool _enabed){
        btn_Video.gameObject.GetComponent<UISprite>().color = new Color(1,1,1,a);
        btn_Video.gameObject.GetComponent<BoxCollider>().enabled = _enabed;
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
						if (PlayerPrefs.GetInt ("VideoLockExtreme") >= 3) {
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
