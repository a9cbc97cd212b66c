/*
 * Shows a rating prompt that scales in and wires its three buttons once the scale-in ends. Each
 * choice slides the panel out. When the prompt was opened at game over, the game-over popup is
 * shown after the slide. The "PopComment" preference stores 1 after the no button and 2 after
 * rating or the later button.
 */
using UnityEngine;


public class PopComment : MonoBehaviour
{
    public UIButton btn_commentOK;
    public UIButton btn_commentNO;
    public UIButton btn_commentLater;
    public UISprite fx;
	private bool _isGameOver;

		public void onActive (bool isGameOver)
		{
				GameData.onPopup = true;
				base.gameObject.SetActive (true);
				// Kept until complete runs; complete shows the game-over popup when this is true
				// and then clears it.
				_isGameOver = isGameOver;
				tween ();

		}

		private void tween ()
		{
				// Starts below the view at y -568. ScaleFrom grows the panel from 0.1 of its scale
				// over 0.5 seconds and calls init by name when it finishes.
				transform.localPosition = new Vector3 (0, -568, 0);
				iTween.ScaleFrom (gameObject, iTween.Hash ("x", 0.1f, "y", 0.1f, "islocal", true, "easeType", "easeOutBack", "time", 0.5f, "oncomplete", "init"));

				// The flash starts at 0.7 alpha and fades to 0 over 0.3 seconds, before the
				// scale-in ends.
				fx.alpha = 0.7f;
				TweenAlpha.Begin (fx.gameObject, 0.3f, 0);
		}

		/// <summary>
		/// Runs as the iTween oncomplete of the scale-in. Set replaces the handlers of an earlier
		/// activation, so a prompt shown twice still has one each.
		/// </summary>
		private void init ()
		{
				EventDelegate.Set (btn_commentOK.onClick, new EventDelegate (this.onClickCommentOk));
				EventDelegate.Set (btn_commentLater.onClick, new EventDelegate (this.onClickCommentLater));
				EventDelegate.Set (btn_commentNO.onClick, new EventDelegate (this.onClickCommentNo));
		}

		void onClickCommentOk ()
		{
                OpenURL();
		}

		void onClickCommentNo ()
		{
            PlayerPrefs.SetInt("PopComment",1);
            onClickResume();
		}

		void onClickCommentLater ()
		{
            onClickResume();
						PlayerPrefs.SetInt ("PopComment", 2);
						UnityHelper.Instance.ShowIsPopLock ();
		}

		#region

		private void OpenURL ()
		{
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.puzzlegame");
						PlayerPrefs.SetInt ("PopComment", 2);
						UnityHelper.Instance.ShowIsPopLock ();
				onClickResume ();
		}
		#endregion

		private void onClickResume ()
		{
				iTween.MoveTo (gameObject, iTween.Hash ("y", 180, "islocal", true, "easeType", "easeInBack", "time", 0.3f, "oncomplete", "complete"));
		}

		public void complete ()
		{
				GemGame.IsShowPlayAD = false;
				GameData.onPopup = false;
				gameObject.SetActive (false);
				if (_isGameOver) {
						GemGame.instance.ShowPopGameOver ();
				}
				_isGameOver = false;

		}
}
