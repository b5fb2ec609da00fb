using System;
using System.IO;
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.AstroLords.Net;
using Assets.Scripts.Base.Logic;
using AstroLords.Configs;
using AstroLords.Player;
using AstroLords.Profile;
using AstroLords.Quests;
using AstroLords.Services;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
    private CommandData _reply;

    [Fact]
    public void AReplyReachesItsCallbackAndItsCommandsEvent()
    {
        StartServer();
        CommandData eventReply = null;
        NetworkCommandsProcessor.Instance.OnGetRatingPageResponse += reply => eventReply = reply;
        CommandData request = new CommandData(ServerCommand.GetRatingPage);
        request.SetString("filter", RatingFilter.ME.ToString());
        NetworkCommandsProcessor.Instance.Send(request, (reply, sent) => _reply = reply);
        Frames();

        Assert.Same(_reply, eventReply);
        Assert.Equal(12.9f, ((CommandData)_reply.GetArray("ratingRows")[0]).GetFloat("overall"));
    }

    [Fact]
    public void AnErrorReplyIsShownAndAnUnreachableServerIsAnError()
    {
        StartServer();
        UILabel alert = Add<UILabel>();
        PopUpController popups = Add<PopUpController>("_alertPopup", alert.gameObject, "_alertLabel", alert);
        CommandData request = new CommandData(ServerCommand.ConvertTritiumToDeuterium);
        request.SetInt("amount", 1000);
        NetworkCommandsProcessor.Instance.Send(request, (reply, sent) => _reply = reply);
        Frames();
        Assert.True(NetworkCommandsProcessor.ShowErrorIfExists(_reply));
        Assert.Equal("NOT_ENOUGH_TRITIUM", alert.text);

        Server.Stop();
        NetworkCommandsProcessor.Instance.Send(new CommandData(ServerCommand.GetStorage), (reply, sent) => _reply = reply);
        Frames();
        Assert.Equal("SERVER_UNAVAILABLE", _reply.GetString("error"));
        Assert.False(NetworkCommandsProcessor.ShowErrorIfExists(new CommandData()));
    }

    [Fact]
    public void TheConfigDownloadRaisesItsEvent()
    {
        StartServer();
        bool downloaded = false;
        ConfigController.Instance.OnDownloadConfigCompleteEvent += () => downloaded = true;
        Assert.False(ConfigController.Instance.IsDownloadedAllConfigs);
        Frames();

        Assert.True(downloaded);
        Assert.Equal(new[] { "deuterium_small", "deuterium_medium", "deuterium_large" }, ConfigMobileInApp.Instance.GetProductIds());
        Assert.Equal(0.5f, ConfigCurrencyExchange.Instance.GetFactor(EntityType.Tritium, EntityType.Deuterium));
        Assert.Equal(Server.Url + "ref", ConfigController.Instance.getConfig<ProfileConfig>().RefUrl);
    }

    [Fact]
    public void TheLoginSetsThePlayerAndLoadsTheBases()
    {
        StartServer();
        bool completed = false;
        bool loaded = false;
        LoginService.OnLoginComplete += () => completed = PlayerModel.CurrPlayer != null;
        BaseModel.OnLoadBases += () => loaded = true;
        LoginService.Login(AuthType.STEAM, "pilot_steam", "5ebe2294ecd0e0f08eab7690d2a6ee69", null);
        Frames(2);

        Assert.True(completed && loaded && BaseModel.LoggedIn);
        Assert.Equal(AuthType.STEAM, AppGlobalVariables.authType);
        Assert.Equal("Pilot", PlayerModel.CurrPlayerName);
        Assert.Equal(150, PlayerModel.CurrPlayer.EntitiesCount(EntityType.Deuterium));
        Assert.Equal(2, QuestsModel.Instance.ActiveQuests.Count);
    }

    [Fact]
    public void AWrongPasswordIsRefused()
    {
        StartServer();
        bool? result = null;
        LoginService.Login(AuthType.IDC, "pilot", "wrong", success => result = success);
        Frames();

        Assert.False(result);
        Assert.Null(PlayerModel.CurrPlayer);
        Assert.Contains("LOGIN_FAILED", Output);
    }
}
