/*
 * Sends a subject and body to the server's developer mail command. The callback gets the reply and
 * the request.
 */
using System;
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Net;

public static class ProblemLoggerController
{
    /// <summary>
    /// Mails the developers through the server.
    /// </summary>
    public static void SendToDevelopers(string theme, string body, Action<CommandData, CommandData> callback)
    {
        CommandData data = new CommandData(ServerCommand.SendMailToDevelopers);
        data.SetString("theme", theme);
        data.SetString("body", body);
        NetworkCommandsProcessor.Instance.Send(data, callback);
    }
}
