// Stands in for the game's server: answers the client's JSON commands on 127.0.0.1 from a JSON data
// file that it reads again on every request and writes back when a command changes it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStub;

public class GameServer
{
    private static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    private static readonly JsonSerializerOptions Indented = new JsonSerializerOptions(Plain) { WriteIndented = true };
    private readonly string dataFilePath;
    private HttpListener listener;
    private Thread thread;
    private ManualResetEvent stopping;

    public GameServer(string dataFilePath)
    {
        this.dataFilePath = Path.GetFullPath(dataFilePath);
    }

    public int Port { get; private set; }

    public string Url => "http://127.0.0.1:" + Port + "/";

    // Port 0 takes a free loopback port. Requests are served one by one on a background thread.
    public void Start(int port)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Port = port;
        listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        stopping = new ManualResetEvent(false);
        thread = new Thread(Serve) { IsBackground = true };
        thread.Start();
    }

    public void Stop()
    {
        // The serving thread ends first: closing the listener under a waiting GetContext can hang.
        stopping?.Set();
        thread?.Join();
        listener?.Close();
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            try
            {
                IAsyncResult pending = listener.BeginGetContext(null, null);
                if (WaitHandle.WaitAny(new WaitHandle[] { pending.AsyncWaitHandle, stopping }) == 1)
                {
                    return;
                }
                HttpListenerContext context = listener.EndGetContext(pending);
                JsonObject reply;
                try
                {
                    reply = Handle(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Server error: " + e.Message);
                    context.Response.StatusCode = 500;
                    reply = new JsonObject { ["success"] = false, ["error"] = "SERVER_ERROR" };
                }
                context.Response.ContentType = "application/json";
                context.Response.Close(Encoding.UTF8.GetBytes(reply.ToJsonString(Plain)), true);
            }
            catch (Exception)
            {
                // A dropped connection.
            }
        }
    }

    private JsonObject Handle(HttpListenerRequest request, HttpListenerResponse response)
    {
        JsonObject data = JsonNode.Parse(File.ReadAllText(dataFilePath)).AsObject();
        if (request.HttpMethod == "GET")
        {
            string path = request.Url.AbsolutePath.TrimEnd('/');
            Console.WriteLine("GET " + path);
            if (path != "/registration" && path != "/ref")
            {
                response.StatusCode = 404;
                return new JsonObject { ["success"] = false, ["error"] = "NOT_FOUND" };
            }
            return path == "/ref" ? new JsonObject { ["ref"] = Copy(data["ref"]) } : new JsonObject { ["success"] = true };
        }
        JsonObject body = null;
        try
        {
            body = JsonNode.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()) as JsonObject;
        }
        catch (JsonException)
        {
        }
        string cmd = Text(body?["cmd"]);
        string before = data.ToJsonString();
        JsonObject reply = new JsonObject { ["cmd"] = cmd, ["success"] = true };
        string error;
        try
        {
            error = body == null ? "BAD_REQUEST" : Run(cmd, body, data, reply);
        }
        catch (FormatException)
        {
            error = "BAD_REQUEST";
        }
        if (error != null)
        {
            reply = new JsonObject { ["cmd"] = cmd, ["success"] = false, ["error"] = error };
        }
        else if (data.ToJsonString() != before)
        {
            File.WriteAllText(dataFilePath, data.ToJsonString(Indented));
        }
        Console.WriteLine((cmd ?? "(no command)") + " success=" + (error == null) + (error == null ? "" : " error=" + error));
        return reply;
    }

    // Carries out one command on the data and the reply; gives the error key of a refusal, else null.
    private static string Run(string cmd, JsonObject body, JsonObject data, JsonObject reply)
    {
        JsonObject player = data["player"].AsObject();
        JsonObject entities = player["entities"].AsObject();
        switch (cmd)
        {
            case "Login":
                string login = Text(data["loginMethods"]?[Text(body["authType"])]);
                if (login == null || login != Text(body["login"]) ||
                    !string.Equals(Text(player["password"]), Text(body["password"]), StringComparison.OrdinalIgnoreCase))
                {
                    return "LOGIN_FAILED";
                }
                reply["player"] = new JsonObject { ["id"] = Copy(player["id"]), ["name"] = Copy(player["name"]) };
                reply["quests"] = Copy(data["quests"]);
                break;
            case "GetStorage":
                reply["entities"] = Copy(entities);
                break;
            case "GetConfigs":
                reply["configs"] = Copy(data["configs"]);
                break;
            case "GetLoginMethods":
                reply["loginMethods"] = Copy(data["loginMethods"]);
                break;
            case "GetRatingPage":
                // Filtered to ME, the logged-in player's own row only.
                bool me = Text(body["filter"]) == "ME";
                reply["ratingRows"] = new JsonArray(data["ratingRows"].AsArray().Where(row => !me || Text(row["name"]) == Text(player["name"])).Select(Copy).ToArray());
                break;
            case "PushSubscription":
                Append(data, "pushSubscriptions", body, "token", "deviceType", "notificationTypes");
                break;
            case "SaveExternalInvite":
                Append(data, "invites", body, "externalId", "authType");
                break;
            case "SendMailToDevelopers":
                Console.WriteLine("Mail to developers: " + Text(body["theme"]) + Environment.NewLine + Text(body["body"]));
                Append(data, "mails", body, "theme", "body");
                break;
            case "SetOnceFacebookId":
                player["facebookToken"] = Copy(body["token"]);
                break;
            case "ConvertTritiumToDeuterium":
                long amount = Number(body["amount"]);
                if (amount < 0 || amount > Number(entities["Tritium"]))
                {
                    return "NOT_ENOUGH_TRITIUM";
                }
                JsonNode rate = data["configs"]["ConfigCurrencyExchange"]["rates"].AsArray()
                    .First(r => Text(r["from"]) == "Tritium" && Text(r["to"]) == "Deuterium");
                entities["Tritium"] = Number(entities["Tritium"]) - amount;
                entities["Deuterium"] = Number(entities["Deuterium"]) + amount * Number(rate["toAmount"]) / Number(rate["fromAmount"]);
                reply["entities"] = Copy(entities);
                break;
            case "ClaimReward":
                JsonArray quests = data["quests"].AsArray();
                JsonNode quest = quests.FirstOrDefault(q => Text(q["id"]) == Text(body["questId"]) && Text(q["status"]) == "Completed");
                return quest != null && quests.Remove(quest) ? null : "QUEST_NOT_FOUND";
            default:
                return "UNKNOWN_COMMAND";
        }
        return null;
    }

    private static void Append(JsonObject data, string list, JsonObject body, params string[] fields)
    {
        JsonObject item = new JsonObject();
        foreach (string field in fields)
        {
            item[field] = Copy(body[field]);
        }
        if (!(data[list] is JsonArray array))
        {
            data[list] = array = new JsonArray();
        }
        array.Add(item);
    }

    private static JsonNode Copy(JsonNode node) => node?.DeepClone();

    private static string Text(JsonNode node) => node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString();

    // Numbers may arrive as JSON numbers or as text; a missing one reads as 0.
    private static long Number(JsonNode node)
    {
        string text = Text(node);
        return text == null ? 0 : (long)Math.Floor(double.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
    }
}
