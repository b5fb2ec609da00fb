/*
 * Checks how the game's singleton services handle duplicates and level loads. For some, a second
 * instance replaces the first after a frame; for others, the first stays and the newcomer is
 * destroyed. A level load then clears scene objects while the kept services remain, and the menu's
 * load call switches level.
 */
using System;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    [Fact]
    public void TheNewestOrTheFirstServiceStaysAndKeptOnesSurviveALevelLoad()
    {
        Type[] newestWins = { typeof(PlayHavenController), typeof(GameCenterController), typeof(TwitterController), typeof(StatsController), typeof(FlurryController), typeof(PushNotificationsController), typeof(TapJoyController) };
        Type[] firstStays = { typeof(AppStoreController), typeof(FacebookController), typeof(IDCManager), typeof(GoogleAnalytics) };
        foreach (Type type in newestWins)
        {
            Component first = new GameObject().AddComponent(type);
            Component second = new GameObject().AddComponent(type);
            Frames();
            // Unity's == reports a destroyed component as null, which shows which of the two was
            // removed.
            Assert.True(first == null && second != null, type.Name);
            Assert.Same(second, type.GetProperty("Instance").GetValue(null));
        }
        foreach (Type type in firstStays)
        {
            Component first = new GameObject().AddComponent(type);
            Component second = new GameObject().AddComponent(type);
            Frames();
            Assert.True(first != null && second == null, type.Name);
        }
        GameObject scenery = new GameObject("scenery");

        // StatsController and FacebookController survive the load; the plain scenery object does
        // not.
        Application.LoadLevel("Arena");

        Assert.True(scenery == null);
        Assert.NotNull(StatsController.Instance);
        Assert.NotNull(FacebookController.Instance);
    }

    [Fact]
    public void TheMenuLoadsTheGameLevel()
    {
        MenuController menu = Add<MenuController>();
        menu.OnLoadGame();

        Assert.Equal("Test", Application.loadedLevelName);
        // The menu's own object is gone once the new level is loaded.
        Assert.True(menu == null);
    }
}
