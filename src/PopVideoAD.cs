/*
 * Offer popup for a video ad. It scales in and keeps the play button dimmed until UnityHelper
 * reports a prepared ad. It slides out through complete, which clears GemGame.IsShowPlayAD and
 * GameData.onPopup.
 */
using UnityEngine;


public class PopVideoAD : MonoBehaviour
{

     public UIButton btn_resume;
     public UIButton btn_platAD;

     public UISprite fx;
		bool IsShowVideo = false;

		public void onActive ()
		{
				GameData.onPopup = true;
				gameObject.SetActive (true);
				tween ();
                // Dimmed and unclickable here; Update turns the button on once an ad is ready.
                onMediaIsPreparedComp(0.5f, false);
				IsShowVideo = false;
		}
				
		void Update ()
		{	
					
								if (UnityHelper.playADIsLoadPrepared == true && IsShowVideo == false) {	
										onMediaIsPreparedComp (1f, true);
										IsShowVideo = false;
								}
								
		}

		private void tween ()
		{
				transform.localPosition = new Vector3 (0, -568, 0);
				// Scales in from 0.1 over 0.5 seconds. The buttons have no handlers from this
				// class until init runs at the end.
				iTween.ScaleFrom (gameObject, iTween.Hash ("x", 0.1f, "y", 0.1f, "islocal", true, "easeType", "easeOutBack", "time", 0.5f, "oncomplete", "init"));

				fx.alpha = 0.7f;
				TweenAlpha.Begin (fx.gameObject, 0.3f, 0);
		}

		/// <summary>
		/// Runs as the scale-in oncomplete; Set replaces the handlers of an earlier activation.
		/// </summary>
		private void init ()
		{
				EventDelegate.Set (btn_resume.onClick, new EventDelegate (this.onClickResume));
				EventDelegate.Set (btn_platAD.onClick, new EventDelegate (this.onClickPlayAD));

		}
		void onClickPlayAD ()
		{
				Logger.Log ("开始展示视屏了");
				UnityHelper.Unity_PlayVideoAD ("PlayADVideoDouble");
				// The ad request and the slide-out start together; the panel does not wait for the
				// video result.
				onClickResume ();

		}

		void onClickResume ()
		{
				iTween.MoveTo (gameObject, iTween.Hash ("y", 180, "islocal", true, "easeType", "easeInBack", "time", 0.3f, "oncomplete", "complete"));
		}

        void onMediaIsPreparedComp(float a, bool _enabed){
        btn_platAD.gameObject.GetComponent<UISprite>().color = new Color(1,1,1,a);
        btn_platAD.gameObject.GetComponent<BoxCollider>().enabled = _enabed;
        }

		public void complete ()
		{
				GemGame.IsShowPlayAD = false;
				GameData.onPopup = false;
				gameObject.SetActive (false);
		}
}
