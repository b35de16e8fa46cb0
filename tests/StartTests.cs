/*
 * Checks the home screen of a fresh install: three coins, the button labels, level 1's state, a
 * visible remove-ad button and background music that starts after a delay.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    // The home screen of a fresh install.
    [Fact]
    public void HomeScreenShowsCoinsLabelsAndMusic()
    {
        Start("home");
        Assert.Equal("3", TextAt("Canvas_scene/homePanel/root/Gold/Text"));
        Assert.Equal(otherInfo.getInfo(24), TextAt("Canvas_scene/homePanel/root/sport_btn/Text"));
        Assert.NotEqual(string.Empty, otherInfo.getInfo(24));
        Assert.Equal("Restore purchase", TextAt("Canvas_scene/homePanel/root/reBuy_btn/Text"));
        Assert.Equal(1, GameManager.GetLevelState(1));
        Assert.True(Find("Canvas_scene/homePanel/root/removeAd_btn").activeSelf);
        // The music is not logged at once, but it is logged within 1 s.
        Assert.False(Logged("[sound] music mainMusic (loop)"));
        Host.Wait(1);
        Assert.True(Logged("[sound] music mainMusic (loop)"));
    }
}
