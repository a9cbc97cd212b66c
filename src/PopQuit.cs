/*
 * Exit confirmation. Start shows the text object that matches the "ExitlanguageType" preference.
 * Each button sets UnityHelper.PopSwitch to "Close" before closing; yes also restarts the game and
 * loads the title scene.
 */
using UnityEngine;

public class PopQuit : MonoBehaviour
{
		public UIButton btn_yes;
		public UIButton btn_no;
		public GameObject EN;
		public GameObject CH;
		public GameObject FT;
		void Start ()
		{
				string language = PlayerPrefs.GetString ("ExitlanguageType");
				if (language == "EN") {
						EN.SetActive (true);
						CH.SetActive (false);
						FT.SetActive (false);
				} else if (language == "FT") {
						FT.SetActive (true);
						EN.SetActive (false);
						CH.SetActive (false);
				} else if (language == "CH") {
						CH.SetActive (true);
						FT.SetActive (false);
						// Any other stored value leaves the three objects as they were placed in
						// the scene.
						EN.SetActive (false);
				}

				btn_yes.onClick.Add (new EventDelegate (this.onClickYes));				
				btn_no.onClick.Add (new EventDelegate (this.onClickNo));
		}
		
		void onClickYes ()
		{
				UnityHelper.PopSwitch = "Close";
				remove ();
				GemGame.instance.retry ();
				Application.LoadLevel ("title");
		}
		
		void onClickNo ()
		{
				UnityHelper.PopSwitch = "Close";
				remove ();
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
}
