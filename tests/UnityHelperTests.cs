/*
 * Checks UnityHelper as the go-between for the ad SDK and the activity. Video rewards are
 * requested by key and paid through events on the next frame. Banner, interstitial, promotion and
 * Google Play calls must reach the log in order, with the ready flag set only after a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UnityHelperTests : Play
{
    [Fact]
    public void A_video_asked_for_by_key_grants_that_key_s_reward_alone_on_a_later_frame()
    {
        int hard = 0, other = 0;
        UnityHelper.VideoLockHard += () => hard++;
        UnityHelper.VideoLockExtreme += () => other++;
        UnityHelper.VideoResurrection += () => other++;

        UnityHelper.Unity_PlayVideoAD(AlvaraConstant.PlayADLockHard);
        Assert.Equal(0, hard);
        // The reward waits for a frame, so nothing fires straight after the request.
        Player.Frame();

        // Only the handler matching the requested key runs, and the score-double flag stays off.
        Assert.Equal(1, hard);
        Assert.Equal(0, other);
        Assert.False(UnityHelper.PlayADIsScoreDouble);

        // A video that failed or was skipped grants nothing.
        UnityHelper.Instance.SendMessage("receiverVideoStatus", "1");
        Assert.Equal(1, hard);
    }
}

public class UnityHelperBridgeTests : Play
{
    [Fact]
    public void Banner_interstitial_promotion_and_google_play_go_through_the_sdk_and_the_activity()
    {
        const string agent = "com.yumi.android.sdk.ads.publish.iAdAgent.";
        // Clearing the flag and the log means that anything asserted afterwards comes from the
        // calls below.
        UnityHelper.playADIsLoadPrepared = false;
        Player.Log.Clear();
        AdsYumiUtil.init();
        UnityHelper.Unity_BannerAD();
        UnityHelper.Unity_PopAD();
        UnityHelper.Unity_CloseBannerAD();
        UnityHelper.Instance.ShowIsPopLock();
        UnityHelper.Unity_GooglePlayLeaderboardsCommit("board|5");
        UnityHelper.Unity_GooglePlayUnLockAchievement("achievement_make13");
        Assert.False(UnityHelper.playADIsLoadPrepared);
        // The SDK's init status is only answered on the next frame, which is when
        // playADIsLoadPrepared turns true.
        Player.Frame();

        Assert.True(UnityHelper.playADIsLoadPrepared);
        // The first log entry is skipped. The next seven must match in call order, and the init
        // status comes last.
        Assert.Equal(new[] {
            agent + "showBannerAd(UnityPlayerActivity)", agent + "showInterstitial(UnityPlayerActivity)",
            agent + "closeBannerAd(UnityPlayerActivity)", "com.alvara.ad.AlvaraAdsMgr.show(UnityPlayerActivity)",
            "UnityPlayerActivity.Unity_GooglePlayLeaderboardsCommit(board|5)",
            "UnityPlayerActivity.Unity_GooglePlayUnLockAchievement(achievement_make13)",
            "receiverInitStatus:0" }, Player.Log.Skip(1).Take(7));
        // The banner and interstitial statuses only need to appear somewhere in the log.
        Assert.Contains("receiverBannerStatus:0", Player.Log);
        Assert.Contains("receiverInterstitialStatus:0", Player.Log);
    }
}
