using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Assets.Scripts.AstroLords.Config;
using AstroLords.Services;
using UnityEngine;

// A test with the server stand-in, the logged-in player, popups and prefabs at hand.
public abstract class PlayerTest : GameTest
{
    protected string Data;

    protected void LogIn(AuthType type, string login)
    {
        Data = StartServer();
        LoginService.Login(type, login, "5ebe2294ecd0e0f08eab7690d2a6ee69", null);
        Frames(2);
    }

    protected void Edit(string from, string to)
    {
        File.WriteAllText(Data, File.ReadAllText(Data).Replace(from, to));
    }

    protected JsonNode Saved(string key)
    {
        return JsonNode.Parse(File.ReadAllText(Data))[key];
    }

    protected void Setting(string name, string json)
    {
        string file = Path.Combine(Dir, name + ".json");
        File.WriteAllText(file, json.Replace('\'', '"'));
        Environment.SetEnvironmentVariable(name, file);
    }

    // The scene's popup controller with these popups; gives its alert label.
    protected static UILabel Popups(params GameObject[] popups)
    {
        UILabel alert = Add<UILabel>();
        Add<PopUpController>("_popups", new List<GameObject>(popups), "_alertPopup", alert.gameObject, "_alertLabel", alert);
        return alert;
    }

    // A template whose serialized parts are its children, so that each copy gets its own.
    protected static T Prefab<T>(params object[] fields) where T : Component
    {
        T prefab = Add<T>(fields);
        for (int i = 1; i < fields.Length; i += 2)
        {
            GameObject part = fields[i] as GameObject ?? ((Component)fields[i]).gameObject;
            part.transform.parent = prefab.transform;
        }
        return prefab;
    }
}
