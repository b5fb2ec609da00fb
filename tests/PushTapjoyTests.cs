/*
 * Covers push-token subscription and the Tapjoy offer wall reached from the shop. The constructor
 * resets Tapjoy's static initialized and connected flags, which the base class does not clear.
 * ClickTheShopsOfferWall builds the controller and the shop, lets them start for a frame, and then
 * clicks the shop's offer-wall entry. Results are read from the console, the popup label and the
 * server's saved data.
 */
using System;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.Base.Logic;
using AstroLords.Player;
using UnityEngine;
using Xunit;

public class PushTapjoyTests : PlayerTest
{
    public PushTapjoyTests()
    {
        SetStatic(typeof(TapJoyController), "_isInitialized", false);
        SetStatic(typeof(TapjoyPlugin), "connected", false);
    }

    [Fact]
    public void APushTokenIsSubscribedWithThePlatformsDeviceType()
    {
        Data = StartServer();
        PushNotificationsController push = Add<PushNotificationsController>();
        foreach (string platform in new[] { "IPhonePlayer", "Android" })
        {
            // The platform is read at each registration, so IPhonePlayer gives IPHONE and Android
            // gives ANDROID.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
            push.gameObject.SendMessage("onRegisteredForPushNotifications", platform + "-token");
        }
        Frames();

        JsonArray saved = Saved("pushSubscriptions").AsArray();
        Assert.Equal("{\"token\":\"IPhonePlayer-token\",\"deviceType\":\"IPHONE\",\"notificationTypes\":[\"ALL\"]}", saved[0].ToJsonString());
        Assert.Equal("ANDROID", (string)saved[1]["deviceType"]);
        Assert.Contains("OnPushSubscription", Output);
    }

    private void ClickTheShopsOfferWall(GameObject offerWallButton)
    {
        Add<TapJoyController>("AppId", "app");
        IAPView shop = Add<IAPView>("_itemsTable", Add<UITable>(), "_itemsPanel", Add<UIDraggablePanel>(), "_tapJoyParent", offerWallButton);
        Frames();
        shop.gameObject.SendMessage("OnTapJoyClicked");
    }

    [Fact]
    public void TheShopsOfferWallGainIsReportedOnceAfterTheNextBaseLoad()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        LogIn(AuthType.IDC, "pilot");
        UILabel alert = Popups();
        GameObject offerWall = new GameObject();
        ClickTheShopsOfferWall(offerWall);
        TapJoyController.Instance.ShowOffers();
        foreach (string deuterium in new[] { "230", "300" })
        {
            // Each pass replaces the saved deuterium with the player's current count and reloads.
            // The first reload raises 150 to 230, a gain of 80.
            Edit("\"Deuterium\": " + PlayerModel.CurrPlayer.EntitiesCount(EntityType.Deuterium), "\"Deuterium\": " + deuterium);
            BaseModel.LoadBases();
            Frames(2);
        }

        Assert.True(offerWall.activeSelf);
        Assert.Contains("Tapjoy offer wall shown to Pilot", Output);
        // Only the first base load after the offer wall reports its gain. The second reload raises
        // deuterium again but adds no alert.
        Assert.Equal("IAP_SUCCESS_3 80 IAP_SUCCESS_4", alert.text);
        Assert.Single(Regex.Matches(Output, "Alert: IAP_SUCCESS_3"));
    }

    [Fact]
    public void OnDesktopTapjoyStaysOffAndABadPlayerNameIsMailedToTheDevelopers()
    {
        // UNITY_PLATFORM is left cleared by the base class, and Tapjoy never connects, so the
        // offer wall stays hidden.
        Data = StartServer();
        UILabel alert = Popups();
        PlayerModel.CurrPlayer = new PlayerModel("Al");
        GameObject offerWall = new GameObject();
        ClickTheShopsOfferWall(offerWall);
        Frames();

        Assert.False(offerWall.activeSelf);
        Assert.DoesNotContain("Tapjoy connected", Output);
        Assert.Equal("TAPJOY_FAILED", alert.text);
        // The mail body ends with the player's name, or with null when there is no current player.
        Assert.Equal("tapjoy problem bad name   Al", (string)Saved("mails")[0]["body"]);

        PlayerModel.CurrPlayer = null;
        TapJoyController.Instance.ShowOffers();
        Assert.Equal("tapjoy problem bad name   null", (string)Saved("mails")[1]["body"]);
    }
}
