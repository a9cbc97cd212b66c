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
        Player.Frame();

        Assert.Equal(1, hard);
        Assert.Equal(0, other);
        Assert.False(UnityHelper.PlayADIsScoreDouble);
    }
}
