/*
 * Holds the game state shared as statics by every script: the selected difficulty mode, the pause
 * and popup flags that block input, score values and the highest tile type reached. It also maps
 * the current mode to its merge threshold and to the save-key names used for unlocks and best
 * scores.
 */
using UnityEngine;

public class GameData : MonoBehaviour {
	public static string mode = MODE_EASY;
	public static LanguageType languageType;
	public static bool pause;
	public static bool onPopup;
	public static int score = 0;
	public static int best = 0;
	public const string MODE_EASY = "MODE_EASY";
	public const string MODE_HARD = "MODE_HARD";
	public const string MODE_EXTRA = "MODE_EXTRA";
	public const int COUNT_BLOCK = 25;
	public const int TOTAL_UNLOCK_HARD = 5000;
	public const int TOTAL_UNLOCK_EXTRA = 8000;
	public static uint max_type = 1;
	public static uint type_start;

	/// <summary>
	/// Minimum group size that merges: 2 in easy mode, 3 in every other mode, including an
	/// unrecognised one.
	/// </summary>
	public static int getUnionValue (){
		switch (mode){
		case MODE_EASY:
				return 2;
		case MODE_HARD:
			return 3;
		case MODE_EXTRA:
			return 3;
		default:
			return 3;
		}
	}

	/// <summary>
	/// Raises max_type only upward and plays the upgrade sound; returns whether a new highest type
	/// was reached.
	/// </summary>
	public static bool updateType (uint type){
		if (max_type < type){
			max_type = type;
			SoundMaster.instance.upgrade();
			return true;
		}
		return false;
	}

	/// <summary>
	/// PlayerPrefs.GetInt yields 0 for a missing key, so this is true until "is_start_user" has
	/// been stored as 1.
	/// </summary>
	public static bool isStartUser (){
		int cnt = PlayerPrefs.GetInt ("is_start_user");
		if (cnt == 1) return false;
		return true;
	}

	/// <summary>
	/// Extra mode and unknown modes have no next unlock and give null.
	/// </summary>
	public static string getStrUnlock (){
		string str = null;
		switch (mode){
		case MODE_EASY:
			str = "unlock_hard";
			break;
		case MODE_HARD:
			str = "unlock_extra";
			break;
		case MODE_EXTRA:
			break;
		}
		return str;
	}

	public static string getStrBest (){
		string str = null;
		switch (mode){
		case MODE_EASY:
			str = "best_easy";
			break;
		case MODE_HARD:
			str = "best_hard";
			break;
		case MODE_EXTRA:
			str = "best_extra";
			break;
		}
		return str;
	}


	void Start () {
	
    }

	void Update () {
	
    }
}
