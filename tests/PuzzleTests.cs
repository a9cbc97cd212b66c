/*
 * Plays the board through the host's tap, click, key and home commands and checks the rules of a
 * session. A tap drops the front of the queue into a column and scores a point, and equal
 * neighbours merge (two in easy, three in hard) and chain. New highest blocks bring notices, and
 * pause, hold, double score, resume and the back key each behave as their test names say. Boards
 * read top row first, so Board()[4] is the bottom row.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : Play
{
    const string Empty = ". . . . .";

    [Fact]
    public void A_tap_drops_the_queued_tile_into_its_column_and_scores_one()
    {
        // The 1 lands on the bottom row and the 2 on top of it. As they differ, nothing merges.
        Start("btn1", "1 2 1 2");
        Do("tap 2", "tap 2");
        Assert.Equal(new[] { Empty, Empty, Empty, ". . 2 . .", ". . 1 . ." }, Board());
        Assert.Equal("2", Text("tf_score"));
        Assert.Equal("2", Text("tf_best"));
        Assert.Equal(2, PlayerPrefs.GetInt("best_easy"));
        Assert.Equal(1, Logged("UnityPlayerActivity.Unity_GameCenterUploadTheScore(make_commonly|2)"));
        // The queue refills from behind, so after two drops the remaining 1 and 2 lead it.
        Assert.Equal("1 2", string.Join(" ", Queue().Split(' ').Take(2)));
    }

    [Fact]
    public void A_full_column_takes_no_tile_and_only_a_full_top_row_ends_the_game()
    {
        // Column 0 is full with no equal neighbours, so tapping it changes nothing: no drop, no
        // point and no queue move.
        Start("btn1", "3 3", "1 . . . .", "2 . . . .", "1 . . . .", "2 . . . .", "1 . . . .");
        Do("tap 0");
        Assert.Equal("1 . . . .", Board()[0]);
        Assert.Equal("0", Text("tf_score"));
        Assert.Equal("3 3", string.Join(" ", Queue().Split(' ').Take(2)));
        Do("tap 1");
        Assert.Equal("1 3 . . .", Board()[4]);
        // Column 0 reaches the top, yet the top row still has four free cells, so the game goes
        // on.
        Assert.False(Shown("PopContinue") || GameData.pause);
    }

    [Fact]
    public void Easy_merges_a_pair_and_hard_a_three_into_the_lowest_then_rightmost_cell()
    {
        Start("btn1", "1", Empty, Empty, Empty, Empty, "1 . . . .");
        Do("tap 1");
        // The pair on the bottom row merges into column 1, the rightmost of its two cells.
        Assert.Equal(". 2 . . .", Board()[4]);

        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("unlock", 1);
        Launch();
        Start("btn2", "1 1", Empty, Empty, Empty, Empty, "1 . . . .");
        Do("tap 1");
        Assert.Equal(new[] { Empty, "1 1 . . ." }, Board().Skip(3));
        // The third 1 lands in column 0 above the first. Of the three cells, the bottom row is
        // lowest and column 1 its rightmost cell, so the 2 forms there.
        Do("tap 0");
        Assert.Equal(new[] { Empty, ". 2 . . ." }, Board().Skip(3));
    }

    [Fact]
    public void A_chain_merges_again_with_combo_sounds_tiles_fall_and_the_background_follows_the_highest()
    {
        Start("btn1", "1", Empty, Empty, Empty, "4 . . . .", "2 1 . . .");
        // The 1 lands above the bottom 1 in column 1 and merges down into a 2. That 2 merges with
        // the 2 beside it into a 3 in column 1, and the 4 falls into the emptied cell of column 0.
        Do("tap 1");
        Assert.Equal(new[] { Empty, "4 3 . . ." }, Board().Skip(3));
        Assert.Equal(new[] { "sound_tock", "sound_union1", "sound_union2", "sound_reaction1" },
            Player.Sounds.Where(s => s.StartsWith("sound_tock") || s.StartsWith("sound_union") || s.StartsWith("sound_reaction")));
        // The highest block is now 4, which is type 3, so the background takes bg_color[3].
        Assert.Equal(GemGame.instance.bg_color[3], Host.Find("bg_img").GetComponent<UISprite>().color);
    }

    [Fact]
    public void The_queue_moves_up_after_each_drop_and_a_tile_below_type_start_is_no_drop()
    {
        Start("btn1", "1 2 3 4");
        Do("tap 0");
        Assert.StartsWith("2 3 4 ", Queue());
        Assert.Equal(4, Queue().Split(' ').Length);

        // Block 2 is type 1, below type_start 2. The tap leaves the board as it was, but the tile
        // still leaves the queue.
        GameData.type_start = 2;
        Do("tap 1");
        Assert.Equal("1 . . . .", Board()[4]);
        Assert.StartsWith("3 4 ", Queue());
    }

    [Fact]
    public void Hold_is_used_once_a_drop_discarding_at_first_and_swapping_later()
    {
        Start("btn1");
        Assert.False(Shown("btn_hold"));

        PlayerPrefs.SetInt("unlock", 1);
        Launch();
        Start("btn2", "1 2 3 4");
        // With nothing held, hold takes the front 1 out of the queue, and a second hold before a
        // drop does nothing.
        Do("click btn_hold");
        Assert.StartsWith("2 3 4 ", Queue());
        Assert.Equal("block1", Host.Find("btn_hold/block").GetComponent<UISprite>().spriteName);
        Do("click btn_hold");
        Assert.StartsWith("2 3 4 ", Queue());
        // After the 2 is dropped, hold swaps: the held 1 returns to the front and the 3 is held.
        Do("tap 0", "click btn_hold");
        Assert.StartsWith("1 4 ", Queue());
        Assert.Equal("block3", Host.Find("btn_hold/block").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void A_new_highest_tile_sounds_unlocks_its_achievement_and_shows_the_next_block_then_the_rating_prompt()
    {
        PlayerPrefs.SetInt("is_start_user", 1);
        Start("btn1", "10", Empty, Empty, Empty, Empty, "10 . . . .");
        Do("tap 1");
        Assert.Equal(". 11 . . .", Board()[4]);
        Assert.Contains("sound_upgrade1", Player.Sounds);
        Assert.Equal(1, Logged("UnityPlayerActivity.Unity_GooglePlayUnLockAchievement(achievement_make11)"));
        Assert.Equal("block11", Host.Find("PopNext/block").GetComponent<UISprite>().spriteName);
        Assert.True(Shown("PopNext/txt_new_hard"));
        Do("click PopNext/btn_resume");
        Assert.False(Shown("PopNext"));
        Assert.True(Shown("PopComment"));
    }

    [Fact]
    public void A_new_player_gets_no_next_block_notice_until_block_5_and_others_from_5_on()
    {
        Start("btn1", "4 5", Empty, Empty, Empty, Empty, "4 . . . .");
        // The 4 merges into a 5, which marks the player but brings no notice.
        Do("tap 1");
        Assert.Equal(1, PlayerPrefs.GetInt("is_start_user"));
        Assert.False(Shown("PopNext"));

        // The queued 5 lands beside that 5, and they merge into a 6 in column 2, the rightmost.
        Do("tap 2");
        Assert.Equal(". . 6 . .", Board()[4]);
        Assert.True(Shown("PopNext"));
        Assert.False(Shown("PopComment"));
        Do("click PopNext/btn_resume");
        Assert.False(Shown("PopComment"));
    }

    [Fact]
    public void The_double_score_video_doubles_score_best_and_unlock_counter_and_extreme_has_no_counter()
    {
        // Without Start there is no save. The double-score video is taken, so one drop counts
        // twice in score, in best and in hard's unlock counter.
        Do("click btn1", "click btn_platAD", "tap 0");
        Assert.True(UnityHelper.PlayADIsScoreDouble);
        Assert.Equal("2", Text("tf_score"));
        Assert.Equal(2, PlayerPrefs.GetInt("best_easy"));
        Assert.Equal(2, PlayerPrefs.GetInt("unlock_hard"));
        Do("click btn_pause", "click btn_restart", "click PopVideoAD/btn_platAD");
        Assert.Equal(2, Logged("com.yumi.android.sdk.ads.publish.iAdAgent.showVideo(UnityPlayerActivity)"));

        PlayerPrefs.SetInt("unlock", 2);
        Launch();
        // In extreme, the doubled point reaches best_extra but no unlock counter.
        Do("click btn3", "click btn_platAD", "tap 0");
        Assert.Equal(2, PlayerPrefs.GetInt("best_extra"));
        Assert.Equal(2, PlayerPrefs.GetInt("unlock_hard"));
        Assert.False(PlayerPrefs.HasKey("unlock_extra"));
    }

    [Fact]
    public void Pause_resumes_restarts_or_returns_to_the_title_with_an_interstitial_every_third_close()
    {
        const string interstitial = "com.yumi.android.sdk.ads.publish.iAdAgent.showInterstitial(UnityPlayerActivity)";
        Start("btn1", "1 2");
        Do("tap 0", "click btn_pause");
        Assert.True(Shown("PopPause"));
        Assert.False(Host.Find("btn_pause").GetComponent<BoxCollider>().enabled);
        // A tap while paused drops nothing, so the bottom row keeps only the first drop.
        Do("tap 1");
        Assert.Equal("1 . . . .", Board()[4]);
        Do("click btn_resume", "tap 1", "click btn_pause", "click btn_restart");
        // Restart clears the board and score without an interstitial. Leaving for the title
        // afterwards shows one.
        Assert.Equal(0, Logged(interstitial));
        Assert.All(Board(), row => Assert.Equal(Empty, row));
        Assert.Equal("0", Text("tf_score"));
        Do("click PopVideoAD/btn_resume", "click btn_pause", "click btn_menu");
        Assert.Equal(1, Logged(interstitial));
        Assert.Equal(0, PlayerPrefs.GetInt("IsClickPauseBtn"));
        Assert.Equal("title", Application.loadedLevelName);
    }

    [Fact]
    public void The_home_button_pauses_only_while_IsHomeClick()
    {
        Start("btn1");
        UnityHelper.IsHomeClick = false;
        Do("home");
        Assert.False(Shown("PopPause"));
        UnityHelper.IsHomeClick = true;
        Do("home");
        Assert.True(Shown("PopPause"));
    }

    [Fact]
    public void A_mode_left_midgame_resumes_with_its_board_score_queue_and_continue_flag()
    {
        Start("btn1");
        Do("tap 0", "tap 1", "tap 1", "tap 3");
        var board = Board();
        string queue = Queue();
        Do("click btn_pause", "click btn_menu");
        // Set by hand, so the resumed game has its continue already used and the flag goes
        // straight to the results.
        PlayerPrefs.SetInt("save_continue", 1);
        Launch();
        Start("btn1");
        Assert.Equal(board, Board());
        Assert.Equal(queue, Queue());
        Assert.Equal("4", Text("tf_score"));

        GemGame.instance.test_gameover = true;
        Do("wait 0");
        Assert.False(Shown("PopContinue"));
        Assert.True(Shown("PopGameOver"));
    }

    [Fact]
    public void The_back_key_opens_the_quit_dialog_whose_yes_restarts_and_leaves_for_the_title()
    {
        Start("btn1");
        Do("tap 0", "click btn_pause", "key Escape");
        Assert.False(Shown("PopQuit"));
        Do("click btn_resume", "key Escape");
        Assert.True(Shown("PopQuit") && GameData.onPopup);
        Do("click PopQuit/btn_no");
        Assert.False(Shown("PopQuit") || GameData.onPopup);
        Do("key Escape", "click PopQuit/btn_yes");
        Assert.Equal("title", Application.loadedLevelName);
        // Yes also deletes the saved game.
        Assert.False(PlayerPrefs.HasKey("save_map"));
    }

    [Fact]
    public void One_sound_master_serves_every_scene()
    {
        var sound = SoundMaster.instance;
        Start("btn1");
        Do("click btn_pause", "click btn_menu");
        Assert.Same(sound, SoundMaster.instance);
        Assert.Single(Player.Objects, g => g.GetComponent<SoundMaster>() != null);
    }
}
