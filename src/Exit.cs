/*
 * Shows the title's exit dialog. Start shows only the block whose language is stored under
 * "ExitlanguageType", leaves all three untouched for any other value, and wires the buttons.
 * onActive and remove open and close the dialog while setting GameData.onPopup, and yes quits.
 */
using UnityEngine;

/// <summary>
/// The title's exit dialog, showing the text block for the language stored in "ExitlanguageType".
/// </summary>
public class Exit : MonoBehaviour
{
		public UIButton btn_yes;
		public UIButton btn_no;
		public GameObject EN;
		public GameObject CH;
		public GameObject FT;
		void Start ()
		{
				string language = PlayerPrefs.GetString ("ExitlanguageType");
				if (language == "EN" || language == "FT" || language == "CH") {
						EN.SetActive (language == "EN");
						CH.SetActive (language == "CH");
						FT.SetActive (language == "FT");
				}

				btn_yes.onClick.Add (new EventDelegate (this.onClickYes));
				btn_no.onClick.Add (new EventDelegate (this.onClickNo));
		}

		void onClickYes ()
		{
				Application.Quit ();
		}

		void onClickNo ()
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
