using UnityEngine;

/// <summary>
/// Quit dialog driven by buttons wired in the scene. The language codes are "EN", "FT" and "CH", as
/// in PopQuit.
/// </summary>
public class PopQuitNew : MonoBehaviour
{
		public GameObject CH;
		public GameObject FN;
		public GameObject EN;

		void Start ()
		{
				string language = PlayerPrefs.GetString ("ExitlanguageType");
				if (language == "EN") {
						EN.SetActive (true);
						CH.SetActive (false);
						FN.SetActive (false);
				} else if (language == "FT") {
						FN.SetActive (true);
						EN.SetActive (false);
						CH.SetActive (false);
				} else if (language == "CH") {
						CH.SetActive (true);
						FN.SetActive (false);
						EN.SetActive (false);
				}
		}

		public void onClickYes ()
		{
				remove ();
				GemGame.instance.retry ();
				// The board is reset before the title scene loads.
				Application.LoadLevel ("title");
		}
		
		public void onClickNo ()
		{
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
