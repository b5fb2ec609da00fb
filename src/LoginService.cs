using System;
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.AstroLords.Net;
using Assets.Scripts.Base.Logic;
using AstroLords.Configs;
using AstroLords.Player;
using AstroLords.Quests;

namespace AstroLords.Services
{
    public static class LoginService
    {
        public static event Action OnLoginComplete;

        /// <summary>
        /// On success the player, the login type and the quests are set, the configs are asked for,
        /// the listeners are told, and the bases load. A refusal is shown to the player.
        /// </summary>
        public static void Login(AuthType authType, string login, string passwordMd5, Action<bool> callback)
        {
            CommandData data = new CommandData(ServerCommand.Login);
            data.SetString("authType", authType.ToString());
            data.SetString("login", login);
            data.SetString("password", passwordMd5);
            NetworkCommandsProcessor.Instance.Send(data, (response, request) =>
            {
                bool success = !NetworkCommandsProcessor.ShowErrorIfExists(response);
                if (success)
                {
                    PlayerModel.CurrPlayer = new PlayerModel(response.GetData("player").GetString("name"));
                    AppGlobalVariables.authType = authType;
                    QuestsModel.Instance.SetQuests(response.GetArray("quests"));
                    BaseModel.LoggedIn = true;
                    // The exchange, the shop and the registrations read the configs.
                    _ = ConfigController.Instance;
                    FacebookModel.OnLoggedIn();
                    if (PushNotificationsController.Instance != null)
                    {
                        PushNotificationsController.Instance.OnLoginComplete();
                    }
                    if (OnLoginComplete != null)
                    {
                        OnLoginComplete();
                    }
                    BaseModel.LoadBases();
                }
                if (callback != null)
                {
                    callback(success);
                }
            });
        }
    }
}
