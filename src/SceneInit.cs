/*
 * Boot scene: caps the frame rate at 60 and loads the title scene after 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class SceneInit : MonoBehaviour
{	
		// Use this for initialization
		void Start ()
		{
				Application.targetFrameRate = 60;
				StartCoroutine (initData ());
		}

		IEnumerator initData ()
		{
				yield return new WaitForSeconds (0.2f);
				Application.LoadLevel ("title");
		}
	
		void gotoNext ()
		{
				// A saved "save_mode" sets GameData.mode and goes straight to the puzzle scene;
				// otherwise the title scene loads.
				if (PlayerPrefs.HasKey ("save_mode")) {
						GameData.mode = PlayerPrefs.GetString ("save_mode");
						Application.LoadLevel ("puzzle");
				} else {
						Application.LoadLevel ("title");
				}
		}
	
		IEnumerator goTitle ()
		{
				yield return new WaitForSeconds (1);
		
				if (PlayerPrefs.HasKey ("save_mode")) {
						GameData.mode = PlayerPrefs.GetString ("save_mode");
						Application.LoadLevel ("puzzle");
				} else {
						Application.LoadLevel ("title");
				}
		}
}
