/*
 * Sends every server command of the client. Callers build a CommandData for a ServerCommand and
 * call Send, directly or through the helpers below, and a coroutine posts it and waits for the
 * answer. The callback receives the reply first and the original request second, and callbacks
 * commonly begin with ShowErrorIfExists. A network failure is turned into a reply carrying an
 * error, so callers handle it like a server refusal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.Utilities;
using AstroLords.Profile;
using UnityEngine;

namespace Assets.Scripts.AstroLords.Net
{
    /// <summary>
    /// Posts each command to the game server as JSON. A reply goes to its request's callback, if
    /// any, and then to the event named for its command.
    /// </summary>
    public class NetworkCommandsProcessor : MonoSingleton<NetworkCommandsProcessor>
    {
        public event Action<CommandData> OnPushSubscription;
        public event Action<CommandData> OnSaveExternalInvite;
        public event Action<CommandData> OnActivateExternalInviteAward;
        public event Action<CommandData> OnSetOnceFacebookId;
        public event Action<CommandData> OnResetExternalIdLink;
        public event Action<CommandData> OnGetRatingPageResponse;

        protected override void Awake()
        {
            base.Awake();
            // Keeps the object, and the coroutines it runs, alive across scene loads, so a request
            // in flight is not dropped when the scene changes.
            DontDestroyOnLoad(gameObject);
        }

        public void Send(CommandData request, Action<CommandData, CommandData> callback)
        {
            // StartCoroutine runs SendRequest up to its first yield, so the post begins at once
            // and Send returns while it is in flight. The callback runs in a later frame.
            StartCoroutine(SendRequest(request, callback));
        }

        public static void SendToServer(CommandData data)
        {
            Instance.Send(data, null);
        }

        /// <summary>
        /// Shows the reply's error, if it has one, and tells whether it had.
        /// </summary>
        public static bool ShowErrorIfExists(CommandData reply)
        {
            // GetString gives an empty string for a missing key, so only a non-empty error counts.
            // The error text is passed to the alert as a message key.
            string error = reply.GetString("error");
            if (error == string.Empty)
            {
                return false;
            }
            PopUpController.Instance.showAlertWithMessageKey(error);
            return true;
        }

        private IEnumerator SendRequest(CommandData request, Action<CommandData, CommandData> callback)
        {
            // Giving WWW a body makes it a POST of the request's JSON in UTF-8.
            WWW www = new WWW(AppGlobalVariables.ServerUrl, Encoding.UTF8.GetBytes(request.ToJson()));
            yield return www;

            CommandData reply;
            if (string.IsNullOrEmpty(www.error))
            {
                // A reply that cannot be parsed arrives as an empty bag with neither cmd nor
                // error, so no event is raised for it.
                reply = CommandDataConverter.FromJsonStringToCommandData(www.text, "reply to " + request.GetString("cmd"));
            }
            else
            {
                Debug.LogError("Server request " + request.GetString("cmd") + " failed: " + www.error);
                reply = new CommandData();
                // The reply copies the request's cmd so the matching event is still raised below,
                // and the error lets ShowErrorIfExists report the failure.
                reply.SetString("cmd", request.GetString("cmd"));
                reply.SetBool("success", false);
                reply.SetString("error", "SERVER_UNAVAILABLE");
            }

            if (callback != null)
            {
                callback(reply, request);
            }

            // The event is picked by the cmd in the reply, not in the request. A command without a
            // case here raises no event.
            Action<CommandData> handler = GetCommandEvent(reply.GetString("cmd"));
            if (handler != null)
            {
                handler(reply);
            }
        }

        private Action<CommandData> GetCommandEvent(string command)
        {
            switch (command)
            {
                case "PushSubscription": return OnPushSubscription;
                case "SaveExternalInvite": return OnSaveExternalInvite;
                case "SetOnceFacebookId": return OnSetOnceFacebookId;
                case "GetRatingPage": return OnGetRatingPageResponse;
                default: return null;
            }
        }

        public void SendPushSubscription(string token, DeviceType deviceType, List<NotificationType> notificationTypes)
        {
            CommandData data = new CommandData(ServerCommand.PushSubscription);
            data.SetString("token", token);
            data.SetString("deviceType", deviceType.ToString());
            // Enum values are sent as their names. The list is copied into an ArrayList, which
            // CommandData writes as a JSON array.
            data.SetArray("notificationTypes", new ArrayList(notificationTypes.ConvertAll(type => type.ToString())));
            Send(data, null);
        }

        public void SendSetOnceFacebookId(string token)
        {
            CommandData data = new CommandData(ServerCommand.SetOnceFacebookId);
            data.SetString("token", token);
            Send(data, null);
        }

        public void SendCurrentPlayerRatingPageRequest(RatingFilter filter, RatingField field, bool reverse, int page)
        {
            CommandData data = new CommandData(ServerCommand.GetRatingPage);
            data.SetString("filter", filter.ToString());
            data.SetString("field", field.ToString());
            data.SetBool("reverse", reverse);
            data.SetInt("page", page);
            Send(data, null);
        }

        public void SaveExternalInvite(string externalId, AuthType authType)
        {
            CommandData data = new CommandData(ServerCommand.SaveExternalInvite);
            data.SetString("externalId", externalId);
            data.SetString("authType", authType.ToString());
            Send(data, null);
        }

        public void SendConverTritiumToDeuterium(int amount, Action<CommandData, CommandData> callback)
        {
            CommandData data = new CommandData(ServerCommand.ConvertTritiumToDeuterium);
            data.SetInt("amount", amount);
            Send(data, callback);
        }
    }
}
