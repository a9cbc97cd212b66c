/*
 * Tracks mode unlocking in the PlayerPrefs key "unlock": 0 means easy only, 1 adds hard and 2 adds
 * extra. update grants the next mode when the player is in the highest open mode and either
 * max_type + 1 reaches 11 or a stored counter reaches its GameData total. new_unlock latches, so
 * at most one unlock happens until init clears it. getType classifies the current state as one of
 * the TYPE_ constants.
 */
using UnityEngine;

public class UnlockManager : MonoBehaviour
{
    public static bool new_unlock = false;

    public const int TYPE_NORMAL = 0;
    public const int TYPE_PLAY_NORMAL = 1;
    public const int TYPE_PLAY_HARD = 2;
    public const int TYPE_NEW_HARD = 3;
    public const int TYPE_NEW_EXTRA = 4;

    public static void init()
    {
        new_unlock = false;
    }

    public static void update()
    {
		var unlock = PlayerPrefs.GetInt("unlock");

        // 現在解放されているモード
		int unlock_current = 0;
		// 動的に解放される条件
		int unlock_limit = 0;

        if (new_unlock == false)
        {
			// Only the highest open mode can unlock the next one; playing easy when unlock is
			// already 1 changes nothing.
			if(GameData.mode == "MODE_EASY" && unlock == 0){
				unlock_current = PlayerPrefs.GetInt("unlock_hard");
				unlock_limit = GameData.TOTAL_UNLOCK_HARD;

                // For example, max_type 10 gives 11, which unlocks even when the counter is below
                // its limit.
                if (GameData.max_type + 1 >= 11 || unlock_current >= unlock_limit)
                {
					unlock = 1;
                    PlayerPrefs.SetInt("unlock", unlock);
                    // Latches, so later update calls skip all checks until init resets it.
                    new_unlock = true;
                }
			}
			if(GameData.mode == "MODE_HARD" && unlock == 1){
				unlock_current = PlayerPrefs.GetInt("unlock_extra");
				unlock_limit = GameData.TOTAL_UNLOCK_EXTRA;

                if (GameData.max_type + 1 >= 11 || unlock_current >= unlock_limit)
                {
					unlock = 2;
                    PlayerPrefs.SetInt("unlock", unlock);
                    new_unlock = true;
                }
			}
        }
    }
    public static int getType()
    {
        var unlock = PlayerPrefs.GetInt("unlock");

        // Before an unlock, this returns TYPE_PLAY_* for the mode that can still unlock.
        // Afterwards it returns TYPE_NEW_* for the mode just opened. Extra mode, or any other
        // case, returns TYPE_NORMAL.
        if (new_unlock == false)
        {
            if (GameData.mode == "MODE_EASY" && unlock == 0)
            {
                return TYPE_PLAY_NORMAL;
            }
            if (GameData.mode == "MODE_HARD" && unlock == 1)
            {
                return TYPE_PLAY_HARD;
            }
        }
        else
        {
            if (GameData.mode == "MODE_EASY")
            {
                return TYPE_NEW_HARD;
            }
            if (GameData.mode == "MODE_HARD")
            {
                return TYPE_NEW_EXTRA;
            }
        }
        return TYPE_NORMAL;
    }
}
