/*
 * Requests the account's login methods and, once the reply arrives, turns its loginMethods object
 * into a dictionary keyed by AuthType for GoogleAnalytics. An error reply is shown to the player,
 * and nothing is passed on.
 */
using System;
using System.Collections.Generic;
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.AstroLords.Net;

namespace AstroLords.AccountSettings
{
    public static class AccountSettingsController
    {
        /// <summary>
        /// Asks the server for the player's login methods and hands them to the analytics.
        /// </summary>
        public static void SendGetLoginRequestForAnalytics()
        {
            NetworkCommandsProcessor.Instance.Send(new CommandData(ServerCommand.GetLoginMethods), (response, request) =>
            {
                if (NetworkCommandsProcessor.ShowErrorIfExists(response))
                {
                    return;
                }

                Dictionary<AuthType, string> methods = new Dictionary<AuthType, string>();
                CommandData loginMethods = response.GetData("loginMethods");
                foreach (string key in loginMethods.Keys)
                {
                    // Each key must be the exact name of an AuthType member, since Enum.Parse
                    // matches names. The value is kept as text.
                    methods[(AuthType)Enum.Parse(typeof(AuthType), key)] = loginMethods.GetString(key);
                }
                GoogleAnalytics.Instance.SetAuthMethods(methods);
            });
        }
    }
}
