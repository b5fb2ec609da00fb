// Stands in for the Facebook SDK (a sign-in service): answers from a Graph data file (FB_GRAPH_FILE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
    }

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isGameShown);

    public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }
}

public static class FB
{
    public static bool IsLoggedIn { get; private set; }

    public static string AccessToken { get; private set; }

    private static readonly Queue<Action> answers = new Queue<Action>();
    private static bool answering;

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    // Logs in with a new token, unless the Graph data file says "cancelLogin": true.
    public static void Login(string scope, FacebookDelegate callback)
    {
        JsonElement cancel;
        JsonElement? graph = ReadGraph();
        bool cancelled = graph.HasValue && graph.Value.TryGetProperty("cancelLogin", out cancel) && cancel.ValueKind == JsonValueKind.True;
        if (!cancelled)
        {
            IsLoggedIn = true;
            // The token is a random GUID made here, whereas the real SDK shows a login dialog and
            // receives its token from Facebook.
            AccessToken = Guid.NewGuid().ToString("N");
        }
        Answer(callback, cancelled ? "{\"cancelled\":true}" : JsonSerializer.Serialize(new Dictionary<string, object> { { "access_token", AccessToken } }));
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        AccessToken = null;
    }

    // GET answers the file's entry for the query's path; POST me/scores posts the score.
    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
    {
        string path = query.Split('?')[0].Trim('/');
        // Any POST is answered "true" at once and nothing is sent, unlike the real SDK, which
        // calls the Graph API; only a me/scores score is logged.
        if (method != HttpMethod.GET)
        {
            string score;
            if (path == "me/scores" && formData != null && formData.TryGetValue("score", out score))
            {
                Debug.Log("Facebook score posted: " + score);
            }
            Answer(callback, "true");
            return;
        }
        JsonElement entry;
        JsonElement? graph = ReadGraph();
        Answer(callback, graph.HasValue && graph.Value.TryGetProperty(path, out entry) ? entry.GetRawText() : "{\"data\":[]}");
    }

    public static void ActivateApp()
    {
        Debug.Log("Facebook app activated");
    }

    // Answers {"request": id, "to": [the ids it was given]}.
    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        Dictionary<string, object> reply = new Dictionary<string, object>
        {
            { "request", Guid.NewGuid().ToString("N") },
            { "to", to ?? new string[0] },
        };
        Answer(callback, JsonSerializer.Serialize(reply));
    }

    // As over the network, a request made inside a callback is answered after that callback returns.
    private static void Answer(FacebookDelegate callback, string text)
    {
        if (callback == null)
        {
            return;
        }
        // Error is always null, so no call here ever reports a failure, as real network calls to
        // Facebook can.
        answers.Enqueue(() => callback(new FBResult(text, null)));
        if (answering)
        {
            return;
        }
        answering = true;
        try
        {
            while (answers.Count > 0)
            {
                answers.Dequeue()();
            }
        }
        finally
        {
            answering = false;
            answers.Clear();
        }
    }

    private static JsonElement? ReadGraph()
    {
        string file = Environment.GetEnvironmentVariable("FB_GRAPH_FILE");
        if (string.IsNullOrEmpty(file) || !File.Exists(file))
        {
            return null;
        }
        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
        {
            return document.RootElement.ValueKind == JsonValueKind.Object ? document.RootElement.Clone() : (JsonElement?)null;
        }
    }
}
