/*
 * Drives the title scene through the Play harness, pressing buttons, keys and waits by name and
 * then checking scenes, shown objects, PlayerPrefs keys, label text and the logged platform calls.
 * Each test starts from a launched title screen. Tests that need another starting state set
 * PlayerPrefs first and call Launch again. The tests cover starting modes, the two lock popups and
 * their video rewards, the sound toggle, the platform buttons, the back key and the language
 * choice. They end with the falling particles.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : Play
{
    [Fact]
    public void Start_runs_init_then_the_title_with_the_ad_sdk_ready()
    {
        // A fresh launch has already passed the init scene, so the title is loaded and exactly one
        // banner request has reached the SDK.
        Assert.Equal("title", Application.loadedLevelName);
        Assert.True(Shown("UnityHelper"));
        Assert.True(UnityHelper.playADIsLoadPrepared);
        Assert.Equal(1, Logged("com.yumi.android.sdk.ads.publish.iAdAgent.showBannerAd(UnityPlayerActivity)"));
    }

    [Fact]
    public void Modes_start_from_their_buttons_keeping_a_save_of_the_same_mode_only()
    {
        // The last row handed to Start comes back as Board()[4], which shows that a saved easy
        // game is restored when easy starts again.
        Start("btn1", null, ". . . . .", ". . . . .", ". . . . .", ". . . . .", "1 2 . . .");
        Assert.Equal(GameData.MODE_EASY, GameData.mode);
        Assert.Equal("1 2 . . .", Board()[4]);
        Assert.True(Shown("mode_easy"));

        Do("click btn_pause", "click btn_menu");
        PlayerPrefs.SetInt("unlock", 2);
        // Relaunching after the unlock value changes makes the title rebuild its lock icons, so
        // the hard button becomes playable.
        Launch();
        Start("btn2");
        Assert.Equal("puzzle", Application.loadedLevelName);
        Assert.Equal(GameData.MODE_HARD, GameData.mode);
        // Starting a different mode drops the easy save rather than loading it into hard, so both
        // the stored map and the board row come back empty.
        Assert.False(PlayerPrefs.HasKey("save_map"));
        Assert.Equal(". . . . .", Board()[4]);
        Assert.True(Shown("mode_hard"));

        // The mode buttons also work after returning from a pause menu, without a relaunch.
        Do("click btn_pause", "click btn_menu", "click btn3");
        Assert.Equal(GameData.MODE_EXTRA, GameData.mode);
        Assert.True(Shown("mode_extra"));
    }

    [Fact]
    public void Locked_modes_open_their_lock_popups_and_unlock_opens_them()
    {
        Assert.True(Shown("lock2") && Shown("lock3"));
        Do("click btn2");
        // A locked mode keeps the player on the title and opens its popup instead.
        Assert.Equal("title", Application.loadedLevelName);
        Assert.Equal("0/5000", Text("PopLockHard/tf_score"));
        Do("click btn3");
        // While the hard popup is open, a second lock button is ignored, so only one popup shows
        // at a time.
        Assert.False(Shown("PopLockExtreme"));
        Do("click PopLockHard/btn_ok", "click btn3");
        Assert.Equal("0/8000", Text("PopLockExtreme/tf_score"));

        // Each unlock level reveals one more mode: 1 frees hard only and 2 frees extreme as well.
        PlayerPrefs.SetInt("unlock", 1);
        Launch();
        Assert.False(Shown("lock2"));
        Assert.True(Shown("lock3"));
        PlayerPrefs.SetInt("unlock", 2);
        Launch();
        Assert.False(Shown("lock2") || Shown("lock3"));
    }

    [Fact]
    public void Hard_lock_popup_counts_three_videos_at_most_and_unlocks_at_5000()
    {
        Do("click btn2");
        var video = Host.Find("btn_ViodeScore");
        Assert.True(video.GetComponent<BoxCollider>().enabled);
        Do("click btn_ViodeScore");
        // Each counted video adds 100 toward 5000, so the bar reads 100/5000 = 0.02.
        Assert.Equal("100/5000", Text("PopLockHard/tf_score"));
        Assert.Equal(0.02f, Host.Find("PopLockHard/bar").GetComponent<UISlider>().value, 3);
        Assert.Equal(1, Logged("com.alvara.ad.AlvaraAdsMgr.show(UnityPlayerActivity)"));
        Do("click btn_ViodeScore", "click btn_ViodeScore", "click btn_ViodeScore");
        // Four clicks store only 300 because the third video uses up the allowance, and the button
        // is then disabled and faded to half alpha.
        Assert.Equal(300, PlayerPrefs.GetInt("unlock_hard"));
        Assert.False(video.GetComponent<BoxCollider>().enabled);
        Assert.Equal(0.5f, video.GetComponent<UISprite>().alpha);
        Assert.Equal(1, Logged("com.alvara.ad.AlvaraAdsMgr.show(UnityPlayerActivity)"));

        PlayerPrefs.SetInt("unlock_hard", 4900);
        // Resetting VideoLockHard lets the relaunched popup count videos again. From 4900, one
        // video reaches 5000, which sets unlock to 1, closes the popup and clears onPopup.
        PlayerPrefs.SetInt("VideoLockHard", 0);
        Launch();
        Do("click btn2", "click btn_ViodeScore");
        Assert.Equal(1, PlayerPrefs.GetInt("unlock"));
        Assert.False(Shown("PopLockHard") || Shown("lock2"));
        Assert.False(GameData.onPopup);
    }

    [Fact]
    public void Extreme_lock_popup_unlocks_at_8000_after_hard_play()
    {
        PlayerPrefs.SetInt("unlock", 1);
        PlayerPrefs.SetInt("unlock_extra", 7900);
        Launch();
        // A hard game is played first so that returning to the menu reaches the extreme popup with
        // hard already open.
        Start("btn2");
        Do("click btn_pause", "click btn_menu", "click btn3");
        Assert.Equal("7900/8000", Text("PopLockExtreme/tf_score"));
        Do("click btn_Video");
        // 7900 + 100 = 8000 meets the extreme target, which raises unlock to 2 and removes the
        // last lock.
        Assert.Equal(8000, PlayerPrefs.GetInt("unlock_extra"));
        Assert.Equal(2, PlayerPrefs.GetInt("unlock"));
        Assert.False(Shown("PopLockExtreme") || Shown("lock3"));
    }

    [Fact]
    public void Sound_is_on_at_first_launch_and_its_toggle_is_remembered_for_music_and_every_effect()
    {
        var music = Host.Find("SceneTitle").GetComponent<AudioSource>();
        Assert.False(music.mute);
        Assert.True(Shown("AudioOpen") && !Shown("AudioClose"));
        Do("click AudioOpenBtn");
        Assert.True(music.mute);
        Assert.Equal(0, PlayerPrefs.GetInt("AudioIsClose"));

        Launch();
        Assert.True(Host.Find("SceneTitle").GetComponent<AudioSource>().mute);
        Assert.True(Shown("AudioClose") && !Shown("AudioOpen"));
        Start("btn1", "1 1");
        Do("tap 0", "tap 1");
        // The two taps still change the board, so a move really ran while Player.Sounds stayed
        // empty. This shows that muting silences effects as well as the music.
        Assert.Equal("2", Board()[4].Split(' ')[1]);
        Assert.Empty(Player.Sounds);

        Do("click btn_pause", "click btn_menu", "click AudioOpenBtn");
        Assert.False(Host.Find("SceneTitle").GetComponent<AudioSource>().mute);
        Start("btn1");
        Do("tap 0");
        Assert.Contains("sound_tock", Player.Sounds);
    }

    [Fact]
    public void Platform_buttons_reach_game_center_google_play_and_the_thumb_up_page()
    {
        // Each platform button is pressed once, and each must produce exactly one matching call.
        Do("click Leaderboard", "click Achievement", "click ThumbUp", "click btn4", "click Facebook");
        Assert.Equal(1, Logged("UnityPlayerActivity.Unity_ShowGooglePlayLeaderboards(1111)"));
        Assert.Equal(1, Logged("UnityPlayerActivity.Unity_ShowGooglePlayAchievementWin()"));
        Assert.Equal(1, Logged("OpenURL https://social.example/publisherpage/"));
        Assert.Equal(1, Logged("GameCenter leaderboards: "));
        Assert.Equal(1, Logged("UnityPlayerActivity.Unity_ShareCircle(9999999)"));
    }

    [Fact]
    public void Back_key_opens_the_exit_dialog_unless_a_popup_is_open()
    {
        Do("key Escape");
        Assert.True(Shown("Exit") && GameData.onPopup);
        Do("click Exit/btn_no");
        Assert.False(Shown("Exit") || GameData.onPopup);

        // With the hard lock popup open, Escape does nothing. Once that popup closes, Escape opens
        // the exit dialog again.
        Do("click btn2", "key Escape");
        Assert.False(Shown("Exit"));
        Do("click PopLockHard/btn_ok", "key Escape", "click Exit/btn_yes");
        Assert.True(Player.Quit);
    }

    [Fact]
    public void System_language_picks_the_atlas_and_the_quit_dialogs_text()
    {
        // Japanese gets the same language, code and atlas as Simplified Chinese.
        foreach (var (culture, language, code, atlas) in new[] {
            ("zh-TW", LanguageType.ChineseF, "FT", "FT/title_FT"), ("en-US", LanguageType.English, "EN", "EN/title_EN"),
            ("zh-CN", LanguageType.ChineseJ, "CH", "title"), ("ja-JP", LanguageType.ChineseJ, "CH", "title") })
        {
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            // Clearing PlayerPrefs removes the stored exit language, so each launch derives it
            // again from the culture.
            PlayerPrefs.DeleteAll();
            Launch();
            Assert.Equal(language, GameData.languageType);
            Assert.Equal(code, PlayerPrefs.GetString("ExitlanguageType"));
            Assert.Equal(atlas, Host.Find("logo").GetComponent<UISprite>().atlas.name);
            Do("key Escape");
            // Single fails unless exactly one of the three language labels is shown, both in the
            // exit dialog and in the in-game quit popup.
            Assert.Equal(code, new[] { "EN", "CH", "FT" }.Single(c => Shown("Exit/" + c)));
            Do("click Exit/btn_no");
            Start("btn1");
            Do("key Escape");
            Assert.Equal(code, new[] { "EN", "CH", "FT" }.Single(c => Shown("PopQuit/" + c)));
        }

        // Back to Simplified Chinese, the logo takes its starting atlas again.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
        Launch();
        GameData.languageType = LanguageType.ChineseJ;
        Host.Find("logo").GetComponent<AtlasManage>().UpdateAtlas();
        Assert.Equal("title", Host.Find("logo").GetComponent<UISprite>().atlas.name);
    }

    [Fact]
    public void Title_particles_fall_and_are_gone_in_time()
    {
        int Particles() => Player.Objects.Count(g => g.GetComponent<Particle>() != null);
        // Particles already exist at launch and stay within 60. After the wait, every one of them
        // has been removed.
        Assert.InRange(Particles(), 1, 60);
        Do("wait 60");
        Assert.Equal(0, Particles());
    }
}
