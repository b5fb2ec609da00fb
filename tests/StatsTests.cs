/*
 * Tests the play-time counter in StatsModel. The constructor gives every non-constant private
 * static a new default value, so earlier tests leave no time or fired flags behind. Milestone
 * events fire once as the cumulative seconds cross their thresholds. The total and the fired flags
 * persist through PlayerPrefs across a relaunch.
 */
using System;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

public class StatsTests : GameTest
{
    public StatsTests()
    {
        foreach (FieldInfo field in typeof(StatsModel).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (!field.IsLiteral)
            {
                field.SetValue(null, Activator.CreateInstance(field.FieldType));
            }
        }
    }

    [Fact]
    public void PlayTimeAddsUpIsSavedAndFiresEachMilestoneOnceAcrossLaunches()
    {
        int fired15 = 0;
        int fired30 = 0;
        StatsModel.inGameFor15MinutesCumulativeEvent = () => fired15++;
        StatsModel.inGameFor30MinutesCumulativeEvent = () => fired30++;
        Add<StatsController>();

        // Three 20 s frames give 60 s, not yet saved to PlayerPrefs.
        Frames(3, 20f);
        Assert.Equal(60f, StatsModel.SecondsInGameCumulative);
        Assert.False(PlayerPrefs.HasKey("SecondsInGameCumulative"));
        // Another 900 s brings the total to 960 s. That is past the 15-minute mark of 900 s but
        // short of the 30-minute mark of 1800 s. By the end of the next frame the total is saved.
        Frames(1, 900f);
        Frames(1, 1f);
        Assert.Equal(960f, PlayerPrefs.GetFloat("SecondsInGameCumulative"));
        Assert.Equal(1, fired15);
        Assert.Equal(0, fired30);

        Application.Quit();
        EngineHost.Reset();
        // A new collectible load context gives a fresh copy of StatsModel with unset statics, so
        // its values can only come from what was saved.
        Type relaunched = new AssemblyLoadContext("relaunch", true).LoadFromAssemblyPath(typeof(StatsModel).Assembly.Location).GetType("StatsModel");
        Assert.Equal(960f, relaunched.GetProperty("SecondsInGameCumulative").GetValue(null));
        Assert.Equal(true, relaunched.GetProperty("InGameFor15MinutesCumulativeEventFired").GetValue(null));
    }

    [Fact]
    public void AMilestoneWithoutSubscriberWaitsForOne()
    {
        // With no subscriber, crossing 3600 s does not mark the milestone fired. The next increase
        // after subscribing fires it.
        StatsModel.inGameFor60MinutesCumulativeEvent = null;
        StatsModel.SecondsInGameCumulative = 3600f;
        Assert.False(StatsModel.InGameFor60MinutesCumulativeEventFired);

        bool fired = false;
        StatsModel.inGameFor60MinutesCumulativeEvent = () => fired = true;
        StatsModel.SecondsInGameCumulative += 1f;
        Assert.True(fired && StatsModel.InGameFor60MinutesCumulativeEventFired);
    }
}
