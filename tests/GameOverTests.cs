/*
 * Drives the end of a game through host commands. A full top row, or the test_gameover flag, opens
 * the continue offer. Its video button clears tiles up to three times per game, and its end button
 * leads to the results. The results report scores, unlock the next mode and may first show the
 * rating prompt. Checks read the board, the shown objects, PlayerPrefs and the log of platform
 * calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests : Play
{
    // No two neighbours alike, and one top cell free for the last drop.
    static readonly string[] Checkered = { "1 2 1 2 .", "2 1 2 1 2", "1 2 1 2 1", "2 1 2 1 2", "1 2 1 2 1" };

    /// <summary>
    /// Raises the flag, lets one frame run with "wait 0" so the game reacts and opens the continue
    /// offer while continues remain, then answers it with end: btn_end by default, btn_more for the
    /// video continue.
    /// </summary>
    static void GameOver(string end = "click btn_end")
    {
        GemGame.instance.test_gameover = true;
        Do("wait 0", end);
    }

    [Fact]
    public void A_full_top_row_offers_a_continue_and_then_ends_with_flash_reports_and_results()
    {
        // Only the top right cell is free, and the queued 3 differs from both of its neighbours
        // there (a 2 to the left, a 2 below), so the drop fills the top row without a merge.
        Start("btn1", "3", Checkered);
        Do("tap 4");
        Assert.True(Shown("PopContinue") && GameData.pause);
        // Emptied so that the sound check below sees only the sounds made by ending the game.
        Player.Sounds.Clear();
        Do("click btn_end");
        Assert.True(Shown("PopGameOver"));
        Assert.False(Shown("tileList"));
        Assert.Contains("sound_tock", Player.Sounds);
        Assert.False(PlayerPrefs.HasKey("save_map") || PlayerPrefs.HasKey("save_mode"));
        Assert.Equal(1, Logged("com.yumi.android.sdk.ads.publish.iAdAgent.showInterstitial(UnityPlayerActivity)"));
        Assert.Equal(1, Logged("UnityPlayerActivity.Unity_GooglePlayLeaderboardsCommit(leaderboard_leaderboard|1)"));
        Assert.Equal(1, GameCenterManager.Best[0]);
    }

    [Fact]
    public void The_continue_video_clears_the_12_lowest_tiles_three_times_then_the_game_ends_at_once()
    {
        // Each of the twelve 1s is fenced by distinct higher blocks, so nothing can merge and the
        // queued 15 fills the last top cell.
        Start("btn1", "15", "2 1 3 1 .", "1 4 1 5 1", "6 1 7 1 8", "1 9 1 10 1", "11 1 12 1 13");
        Do("tap 4");
        Assert.Equal("2 1 3 1 15", Board()[0]);
        Do("click btn_more");
        Assert.False(Shown("PopContinue"));
        // The twelve lowest tiles are exactly the twelve 1s, so none is left and twelve cells
        // stand empty.
        Assert.DoesNotContain("1", Board().SelectMany(row => row.Split(' ')));
        Assert.Equal(12, Board().SelectMany(row => row.Split(' ')).Count(b => b == "."));

        GameOver("click btn_more");
        GameOver("click btn_more");
        Assert.Equal(3, Logged("com.yumi.android.sdk.ads.publish.iAdAgent.showVideo(UnityPlayerActivity)"));
        Assert.False(Shown("PopGameOver"));
        // With three continues spent, the flag leads straight to the results and no click is
        // needed.
        GemGame.instance.test_gameover = true;
        Do("wait 0");
        Assert.False(Shown("PopContinue"));
        Assert.True(Shown("PopGameOver"));

        // A retry has its own three continues.
        Do("click btn_retry", "click PopVideoAD/btn_resume");
        GameOver("click btn_more");
        GameOver("click btn_more");
        GameOver("click btn_more");
        Assert.Equal(6, Logged("com.yumi.android.sdk.ads.publish.iAdAgent.showVideo(UnityPlayerActivity)"));
        Assert.False(Shown("PopGameOver"));
    }

    [Fact]
    public void Results_show_score_best_a_new_record_on_a_tie_and_the_block_then_retry_share_and_home()
    {
        Start("btn1", "1");
        Do("tap 0");
        GameOver();
        Assert.Equal("1", Text("PopGameOver/tf_score"));
        // The best is saved during play, so at game over score and best are both 1, and the tie
        // still counts as a new record.
        Assert.Equal("1", Text("PopGameOver/tf_best"));
        Assert.True(Shown("txt_new") && Shown("txt_play_normal"));
        Assert.Equal("block2", Host.Find("PopGameOver/block").GetComponent<UISprite>().spriteName);
        Do("click btn_share");
        Assert.Equal(1, Logged("GameCenter leaderboards: 0=1"));

        Do("click btn_retry");
        Assert.False(Shown("PopGameOver"));
        Assert.All(Board(), row => Assert.Equal(". . . . .", row));
        Assert.Equal("0", Text("tf_score"));
        Do("click PopVideoAD/btn_resume");
        GameOver();
        // The retried game scores 0, below the best of 1, so the new-record label stays hidden.
        Assert.False(Shown("txt_new"));
        Do("click btn_home");
        Assert.Equal("title", Application.loadedLevelName);
    }

    [Fact]
    public void Unlocking_steps_one_mode_from_the_one_below_by_block_11_or_by_points()
    {
        // One point short. The single drop's point, added to this count, unlocks hard.
        PlayerPrefs.SetInt("unlock_hard", 4999);
        Launch();
        Start("btn1", "1");
        Do("tap 0");
        GameOver();
        Assert.Equal(1, PlayerPrefs.GetInt("unlock"));
        Assert.True(Shown("txt_new_hard"));
        Do("click btn_home");
        Assert.False(Shown("lock2"));
        Assert.True(Shown("lock3"));

        PlayerPrefs.SetInt("unlock_extra", 7999);
        // The best_hard of 7 beats this game's score of 1, so the leaderboard commit below carries
        // 7.
        PlayerPrefs.SetInt("best_hard", 7);
        Launch();
        Start("btn2", "1");
        Do("tap 0");
        GameOver();
        Assert.Equal(2, PlayerPrefs.GetInt("unlock"));
        Assert.True(Shown("txt_new_extra"));
        Assert.Equal(1, Logged("UnityPlayerActivity.Unity_GooglePlayLeaderboardsCommit(leaderboard_leaderboard|7)"));

        PlayerPrefs.DeleteAll();
        Launch();
        // No queue and no drop. The block 11 on the board alone unlocks hard at game over.
        Start("btn1", null, ". . . . .", ". . . . .", ". . . . .", ". . . . .", "11 . . . .");
        GameOver();
        Assert.Equal(1, PlayerPrefs.GetInt("unlock"));
        Do("click btn_retry", "click PopVideoAD/btn_resume");
        // The retried board is empty and scores nothing, so unlock stays at 1 and none of the mode
        // labels shows.
        GameOver();
        Assert.Equal(1, PlayerPrefs.GetInt("unlock"));
        Assert.DoesNotContain(new[] { "txt_play_normal", "txt_play_hard", "txt_new_hard", "txt_new_extra" }, n => Shown(n));
    }

    [Fact]
    public void The_rating_prompt_comes_at_game_over_from_the_fifth_session_while_unanswered()
    {
        // Starting from 3, the first game over below has no prompt and the second has it. After a
        // No, a third game leaves the counter at 5.
        PlayerPrefs.SetInt("PopCommentNum", 3);
        Launch();
        Start("btn1");
        GameOver();
        Assert.True(Shown("PopGameOver"));
        Assert.False(Shown("PopComment"));

        Do("click btn_retry", "click PopVideoAD/btn_resume");
        GameOver();
        Assert.True(Shown("PopComment"));
        Assert.False(Shown("PopGameOver"));
        Do("click btn_commentNO");
        Assert.Equal(1, PlayerPrefs.GetInt("PopComment"));
        Assert.True(Shown("PopGameOver"));

        Do("click btn_retry", "click PopVideoAD/btn_resume");
        GameOver();
        Assert.False(Shown("PopComment"));
        Assert.Equal(5, PlayerPrefs.GetInt("PopCommentNum"));
    }

    [Fact]
    public void The_rating_prompt_opens_the_store_page_on_OK_and_asks_later_on_Later()
    {
        foreach (string answer in new[] { "btn_commentOK", "btn_commentLater" })
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("PopCommentNum", 4);
            Launch();
            Start("btn1");
            GameOver();
            Do("click " + answer);
            // Both answers store 2 and show the ad once, but only OK opens the store page.
            Assert.Equal(2, PlayerPrefs.GetInt("PopComment"));
            Assert.Equal(1, Logged("com.alvara.ad.AlvaraAdsMgr.show(UnityPlayerActivity)"));
            Assert.Equal(answer == "btn_commentOK" ? 1 : 0, Player.Log.Count(l => l.StartsWith("OpenURL https://play.google.com")));
            Assert.True(Shown("PopGameOver"));
        }
    }
}
