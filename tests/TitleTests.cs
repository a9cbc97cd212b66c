using UnityEngine;
using Xunit;

public class TitleTests : Play
{
    [Fact]
    public void Facebook_shares_through_the_activity()
    {
        Do("click Facebook");
        Assert.Contains("UnityPlayerActivity.Unity_ShareCircle(9999999)", Player.Log);
    }
}
