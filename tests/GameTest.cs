/*
 * Base for every engine test. The constructor points persistent data at a new temp folder, clears
 * the platform and data-file settings, resets the engine host and the game's singletons and static
 * events, and routes Console output into a buffer that Output reads. Dispose restores the console,
 * stops any server and deletes the folder. Helpers build components with serialized fields set,
 * run frames, start the in-process game server, and reach private members by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.Base.Logic;
using AstroLords.Player;
using AstroLords.Services;
using GameServerStub;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine, a fresh data folder and the game's statics cleared, with
/// the console captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Dir;
    private readonly StringWriter _log = new StringWriter();
    /// <summary>
    /// Saved at construction so that Dispose can put the real console back.
    /// </summary>
    private readonly TextWriter _console = Console.Out;
    protected GameServer Server;

    protected GameTest()
    {
        Dir = Directory.CreateTempSubdirectory("game-test").FullName;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Dir);
        // Settings a previous test left behind are cleared, so each test starts on defaults such
        // as no platform.
        foreach (string setting in new[] { "UNITY_PLATFORM", "UNITY_OPERATING_SYSTEM", "UNITY_RESOURCES_PATH", "FB_GRAPH_FILE", "STEAM_FRIENDS_FILE", "IDC_ACCOUNTS_FILE" })
        {
            Environment.SetEnvironmentVariable(setting, null);
        }
        EngineHost.Reset();
        // Setting _instance to null makes each singleton be created afresh on its next use.
        foreach (Type type in new[] { typeof(FacebookModel), typeof(AstroLords.Quests.QuestsModel), typeof(AstroLords.Quests.QuestsController), typeof(AstroLords.Configs.ConfigController), typeof(IAPModel), typeof(IAPController) })
        {
            SetStatic(type, "_instance", null);
        }
        SetStatic(typeof(LoginService), "OnLoginComplete", null);
        SetStatic(typeof(BaseModel), "OnLoadBases", null);
        PlayerModel.CurrPlayer = null;
        BaseModel.LoggedIn = false;
        AppGlobalVariables.authType = AuthType.IDC;
        AppGlobalVariables.UseDLC = false;
        // Capture starts last, so Output holds only what the test and the engine write afterwards.
        Console.SetOut(_log);
    }

    public virtual void Dispose()
    {
        // The console is restored first, so it is back even if Stop or Delete then throws.
        Console.SetOut(_console);
        if (Server != null)
        {
            Server.Stop();
        }
        Directory.Delete(Dir, true);
    }

    protected string Output
    {
        get { return _log.ToString(); }
    }

    /// <summary>
    /// The server stand-in in-process, on its default data with the addresses pointed at it.
    /// </summary>
    protected string StartServer()
    {
        // Server.Url exists only after Start, so the data file is written after starting. It is
        // the bundled default data with its fixed local address replaced by the server's. The path
        // is returned so tests can edit the data.
        string data = Path.Combine(Dir, "server-data.json");
        Server = new GameServer(data);
        Server.Start(0);
        File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server-data.json")).Replace("http://127.0.0.1:8085/", Server.Url));
        AppGlobalVariables.ServerUrl = Server.Url;
        return data;
    }

    protected static void Frames(int count = 1, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame(deltaTime);
        }
    }

    /// <summary>
    /// A new object with the component, its serialized fields set as the inspector would before it wakes.
    /// </summary>
    protected static T Add<T>(params object[] fields) where T : Component
    {
        // The object starts inactive so that Awake and OnEnable run only after the fields are set.
        // Fields come as name, value pairs; an odd count throws IndexOutOfRangeException at the
        // missing value.
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(component, (string)fields[i], fields[i + 1]);
        }
        go.SetActive(true);
        return component;
    }

    protected static FieldInfo Field(Type type, string name)
    {
        // Walks up the base types, because reflection on a derived type does not return a base
        // class's private fields.
        for (; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(name);
    }

    protected static void Set(object target, string name, object value)
    {
        Field(target.GetType(), name).SetValue(target, value);
    }

    protected static object Get(object target, string name)
    {
        return Field(target.GetType(), name).GetValue(target);
    }

    protected static void SetStatic(Type type, string name, object value)
    {
        Field(type, name).SetValue(null, value);
    }

    protected static object Call(object target, string name, params object[] args)
    {
        // A Type target means a static method on that type. Otherwise the method is looked up on
        // the object's class or one of its bases.
        Type type = target as Type ?? target.GetType();
        for (; type != null; type = type.BaseType)
        {
            // DeclaredOnly limits each lookup to that level's own methods while the loop walks up.
            // An overloaded name makes GetMethod throw AmbiguousMatchException.
            MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (method != null)
            {
                return method.Invoke(target is Type ? null : target, args);
            }
        }
        throw new MissingMethodException(name);
    }
}
