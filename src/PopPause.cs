/*
 * Pause menu that disables clloder while open and re-enables it on every close. Resume, restart
 * and menu each close the panel and advance a stored counter that shows an interstitial on every
 * third close.
 */
using UnityEngine;

public class PopPause : MonoBehaviour
{

		public UIButton btn_resume;
		public UIButton  btn_restart;
		public UIButton btn_menu;
		public BoxCollider clloder;
		public static PopPause Instances;
		// Use this for initialization
		void Start ()
		{
				// Static handle, set on first activation when Start runs.
				Instances = this;
				btn_resume.onClick.Add (new EventDelegate (this.onClickResume));
				btn_restart.onClick.Add (new EventDelegate (this.onClickRestart));
				btn_menu.onClick.Add (new EventDelegate (this.onClickMenu));
		}
		void onClickResume ()
		{
				clloder.enabled = true;
				UnityHelper.swit = true;
				UnityHelper.IsHomeClick = true;
				remove ();
				ShowPopAD ();
		}
		
		void onClickRestart ()
		{
				clloder.enabled = true;
				UnityHelper.swit = true;	
				remove ();
				ShowPopAD ();
				GemGame.instance.retry ();
				UnityHelper.IsHomeClick = true;
		}
		
		void onClickMenu ()
		{

				UnityHelper.PopSwitch = "Open";

				clloder.enabled = true;
				UnityHelper.swit = true;	
				// Resets the highest block type before GemGame.onQuit runs.
				GameData.max_type = 1;	
				                      
				remove ();
				ShowPopAD ();
				UnityHelper.IsSceneTitleAudioOpen = false;
				UnityHelper.Unity_CloseBannerAD ();
				GemGame.instance.onQuit ();
		}
		void ShowPopAD ()
		{
				// Counts 1 and 2 do nothing; the third resets the count to 0 and calls
				// Unity_PopAD. The count is kept in PlayerPrefs, so it carries across sessions.
				PlayerPrefs.SetInt ("IsClickPauseBtn", PlayerPrefs.GetInt ("IsClickPauseBtn") + 1);
				if (PlayerPrefs.GetInt ("IsClickPauseBtn") >= 3) {
						PlayerPrefs.SetInt ("IsClickPauseBtn", 0);
						UnityHelper.Unity_PopAD ();
				}
		}
	
		public void onActive ()
		{
				clloder.enabled = false;
				GameData.onPopup = true;
				gameObject.SetActive (true);
				UnityHelper.IsHomeClick = false;
		}
	
		public void remove ()
		{
				clloder.enabled = true;
				GameData.onPopup = false;
				gameObject.SetActive (false);
		}
}
