/*
 * Offers a continue after a video ad, or ends the game. A successful video arrives through
 * UnityHelper.VideoResurrection, which is subscribed only while the panel is enabled. The handler
 * applies the item through GemGame and closes the panel.
 */
using UnityEngine;
using System.Collections;

public class PopContinue : MonoBehaviour
{
		public UIButton btn_more;
		public UIButton btn_end;
		
		void OnEnable ()
		{
				UnityHelper.VideoResurrection += vedioSuccess;
		}
		void OnDisable ()
		{
				UnityHelper.VideoResurrection -= vedioSuccess;
		}

		// Use this for initialization
		void Start ()
		{
				btn_more.onClick.Add (new EventDelegate (this.onClickMore));
				btn_end.onClick.Add (new EventDelegate (this.onClickEnd));
				
				// The button starts dimmed and unclickable. It is enabled only if an ad was
				// already prepared when Start ran, and Start runs once per object.
				onMediaIsPreparedComp (0.5f, false);
				if (UnityHelper.playADIsLoadPrepared == true) {
						onMediaIsPreparedComp (1f, true);
				}
		}
		
		public void onClickMore ()
		{
				UnityHelper.Unity_PlayVideoAD ("PlayADContinue");
				
		}
		
		private void onMediaIsPreparedComp (float a, bool _enabed)
		{
				btn_more.gameObject.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, a);
				btn_more.gameObject.GetComponent<BoxCollider> ().enabled = _enabed;
				
		}

		void vedioSuccess ()
		{
				GemGame.instance.useItem ();
				gameObject.SetActive (false);
				remove ();
		}
	
		public void onClickEnd ()
		{
				remove ();
				GemGame.instance.GameOverEndClickBtn ();
				
		}
	
		public void onActive ()
		{
				GameData.onPopup = true;
				gameObject.SetActive (true);
		}
	
		void remove ()
		{
				GameData.onPopup = false;
				gameObject.SetActive (false);
		}
	
	
	
		IEnumerator onContinue ()
		{
				yield return new WaitForSeconds (0.1f);
				remove ();
		}
}
