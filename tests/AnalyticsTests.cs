/*
 * Checks the Flurry and Google Analytics services by adding them, running frames and reading
 * either the console Output or the offline hit queue file in Dir. Google Analytics hits are read
 * from that file, and Steam achievements and registration calls from Output. StartAnalytics
 * empties the queue after start-up, so Events sees only the hits a test sends. The registration
 * tests start the server and log in first, and some rewrite the server's data file to make calls
 * fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Assets.Scripts.AstroLords.Config;
using AstroLords.Services;
using UnityEngine;
using Xunit;

public class AnalyticsTests : GameTest
{
    /// <summary>
    /// One line per hit; Events reads the ea= part of each line.
    /// </summary>
    private string Cache
    {
        get { return Path.Combine(Dir, "GUA-offline-queue.dat"); }
    }

    [Fact]
    public void FlurryStartsTheSessionOnMobileAndLogsEventsWithTheirProperties()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        FlurryController flurry = Add<FlurryController>("AndroidApiKey", "android-key");
        Frames();
        flurry.LogTutorialCycle("fleet");
        flurry.LogGeneralLevelUp(5);
        flurry.LogAsteroidCapture(3);

        Assert.Contains("Flurry session started: android-key", Output);
        Assert.Contains("Flurry event: TutorialCycle {cycle=fleet}", Output);
        Assert.Contains("Flurry event: GeneralLevelUp {level=5}", Output);
        Assert.Contains("Flurry event: AsteroidCapture {num_of_asteroids=3}", Output);
    }

    [Fact]
    public void OnlyIPhoneAndAndroidStartAFlurrySessionEachWithItsKey()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
        Add<FlurryController>("IOSApiKey", "ios-key", "AndroidApiKey", "android-key");
        Frames();
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WindowsPlayer");
        Add<FlurryController>();
        Frames();

        // Together with the next assertion, this requires exactly one session line in all, and
        // that line uses ios-key, so the Windows controller starts none.
        Assert.Single(Output.Split('\n'), line => line.StartsWith("Flurry session started: ios-key"));
        Assert.Single(Output.Split('\n'), line => line.StartsWith("Flurry session"));
    }

    [Fact]
    public void TheInitMakesTheClientIdOnceAndSendsTheSystemInfoOnce()
    {
        Add<GoogleAnalytics>();
        Frames();
        // The hits from the first run, system info included; the second run must add exactly one
        // more, its screenview.
        int sent = File.ReadAllLines(Cache).Length;
        // Quit comes before Reset so that PlayerPrefs, saved by Quit, carry the client id into the
        // second run.
        Application.Quit();
        EngineHost.Reset();
        Add<GoogleAnalytics>();
        Frames();

        string[] hits = File.ReadAllLines(Cache);
        // The third '&' field of each screenview hit, such as cid= followed by 24 hex digits; both
        // runs must give the same one.
        string[] clientIds = hits.Where(hit => hit.Contains("&t=screenview&")).Select(hit => hit.Split('&')[2]).ToArray();
        Assert.Equal(2, clientIds.Length);
        Assert.Matches("^cid=[0-9A-Fa-f]{24}$", clientIds[0]);
        Assert.Equal(clientIds[0], clientIds[1]);
        Assert.Contains(hits, hit => hit.Contains("&ea=operatingSystem&"));
        Assert.Equal(sent + 1, hits.Length);
    }

    [Fact]
    public void OnlyTheThreeTutorialStepPairsSendTheirEvents()
    {
        GoogleAnalytics analytics = StartAnalytics();
        // Scattered and repeated steps come first, then the full run 1 to 23. Across all of them,
        // each of the three events is expected once and in order, and only the middle and complete
        // steps give achievements.
        foreach (int step in new[] { 2, 17, 23, 16, 23, 22, 22, 1, 3 }.Concat(Enumerable.Range(1, 23)))
        {
            analytics.SendStepTutorial(step);
        }

        Assert.Equal(new[] { "UserEnterGameAtFirst", "Middle%20of%20tutorial", "UserCompleteTutorial" }, Events());
        Assert.Equal(new[] { "TUTORIAL_MIDDLE", "TUTORIAL_COMPLETE" }, Achievements());
    }

    [Fact]
    public void LevelUpsAtFiveAndTenAndTheMainBuildingAreSentWithTheirAchievements()
    {
        GoogleAnalytics analytics = StartAnalytics();
        // Levels 4 and 11 must send nothing. The main building sends at 9 and 10, but only 10
        // gives an achievement.
        foreach (int level in new[] { 4, 5, 10, 11 })
        {
            analytics.SendGeneralLevelUp(level);
        }
        analytics.SendUpgradeMainBuidingToLevel(9);
        analytics.SendUpgradeMainBuidingToLevel(10);

        Assert.Equal(new[] { "GenerallevelUp&el=5&ev=5", "GenerallevelUp&el=10&ev=10", "MainBuildingLevelUp&el=9&ev=9", "MainBuildingLevelUp&el=10&ev=10" }, Events());
        Assert.Equal(new[] { "GENERAL_LEVEL_5", "GENERAL_LEVEL_10", "MAIN_BUILDING_LEVEL_10" }, Achievements());
    }

    [Fact]
    public void TheActiveRegistrationIsSentWithItsMd5Key()
    {
        StartServer();
        LoggedInAnalytics().SendActiveRegistration();
        Frames();

        // The expected key is the lower-case MD5 hex of the user name followed by the salt text.
        string key = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("pilotYOUR_REGISTRATION_SALT")));
        Assert.Contains(Server.Url + "registration?u=pilot&id=" + SystemInfo.deviceUniqueIdentifier + "&platform=LinuxPlayer&key=" + key, Output);
        Assert.Contains("Active registration is sent", Output);
    }

    [Fact]
    public void AFailingActiveRegistrationIsTriedTenTimesThenMailedToTheDevelopers()
    {
        string data = StartServer();
        // Renaming the path in the server's data makes every registration request fail.
        File.WriteAllText(data, File.ReadAllText(data).Replace(Server.Url + "registration", Server.Url + "registrations"));
        LoggedInAnalytics().SendActiveRegistration();
        Frames(15);

        // Splitting on the message gives one more piece than it has occurrences, so this counts
        // exactly 10 tries.
        Assert.Equal(10, Output.Split("Error in active registration").Length - 1);
        Assert.Contains("Failed to send 10 active registrations. USER: Pilot", File.ReadAllText(data));
    }

    [Fact]
    public void TheEffectiveRegistrationSendsTheRefCodeForThePlatform()
    {
        StartServer();
        LoggedInAnalytics().SendEffectiveRegistration();
        Frames(2);

        // The ref call carries the login, the auth type and the name; the event name takes the
        // platform, and its label is the ref code from the reply.
        Assert.Contains(Server.Url + "ref?login=pilot_steam&type=STEAM&name=pilot&platform=LinuxPlayer", Output);
        Assert.Equal(new[] { "effective_register_linux&el=REF-2741" }, Events());
    }

    [Fact]
    public void AFailingRefCallIsTriedTenTimesAndSendsNothing()
    {
        string data = StartServer();
        File.WriteAllText(data, File.ReadAllText(data).Replace(Server.Url + "ref", Server.Url + "refs"));
        LoggedInAnalytics().SendEffectiveRegistration();
        Frames(25);

        // Failed ref calls log the same text as the active registration and are expected to stop
        // after 10 tries.
        Assert.Equal(10, Output.Split("Error in active registration").Length - 1);
        Assert.Empty(Events());
    }

    /// <summary>
    /// Two frames let the start-up hits be written, and deleting the file leaves only what the test
    /// sends.
    /// </summary>
    private GoogleAnalytics StartAnalytics()
    {
        GoogleAnalytics analytics = Add<GoogleAnalytics>();
        Frames(2);
        File.Delete(Cache);
        return analytics;
    }

    private GoogleAnalytics LoggedInAnalytics()
    {
        // Logs in before analytics starts, so the registration calls have a user.
        LoginService.Login(AuthType.STEAM, "pilot_steam", "5ebe2294ecd0e0f08eab7690d2a6ee69", null);
        return StartAnalytics();
    }

    private string[] Events()
    {
        // Keeps everything after the first ea=; for example, a level-up hit yields
        // GenerallevelUp&el=5&ev=5. With no queue file, it gives an empty array.
        return File.Exists(Cache) ? File.ReadAllLines(Cache).Select(hit => hit.Substring(hit.IndexOf("ea=") + 3)).ToArray() : new string[0];
    }

    private string[] Achievements()
    {
        // 19 is the length of "Steam achievement: ".
        return Output.Split('\n').Where(line => line.StartsWith("Steam achievement: ")).Select(line => line.Substring(19).TrimEnd()).ToArray();
    }
}
