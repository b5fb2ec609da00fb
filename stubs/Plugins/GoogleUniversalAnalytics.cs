// Stands in for the Google Universal Analytics plugin: hits go to its offline cache file, one line each.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GoogleUniversalAnalytics
{
    public enum HitType
    {
        Screenview,
        Event,
    }

    private static GoogleUniversalAnalytics instance;

    public static GoogleUniversalAnalytics Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GoogleUniversalAnalytics();
            }
            return instance;
        }
    }

    // Set when initialized without a tracking id; a disabled tracker sends nothing.
    public bool analyticsDisabled;

    // These machines have no way to the analytics service.
    public bool internetReachable;

    private string trackingID;
    private string clientID;
    private string appName;
    private string appVersion;
    private string offlineCacheFilePath;
    private string userID;
    private List<string> hit;

    public void initialize(MonoBehaviour owner, string trackingID, string clientID, string appName, string appVersion, bool useHTTPS, string offlineCacheFilePath)
    {
        this.trackingID = trackingID;
        this.clientID = clientID;
        this.appName = appName;
        this.appVersion = appVersion;
        this.offlineCacheFilePath = offlineCacheFilePath;
        analyticsDisabled = string.IsNullOrEmpty(trackingID);
    }

    public void setUserID(string id)
    {
        userID = id;
    }

    public void beginHit(HitType type)
    {
        hit = new List<string>();
        Add("v", "1");
        Add("tid", trackingID);
        Add("cid", clientID);
        Add("uid", userID);
        Add("t", type.ToString().ToLowerInvariant());
        Add("an", appName);
        Add("av", appVersion);
    }

    public void addScreenResolution(int width, int height)
    {
        Add("sr", width + "x" + height);
    }

    public void addUserLanguage(string language)
    {
        Add("ul", language);
    }

    // A label null or empty and a value of -1 are left out.
    public void sendEventHit(string category, string action, string label, int value)
    {
        beginHit(HitType.Event);
        Add("ec", category);
        Add("ea", action);
        Add("el", label);
        if (value >= 0)
        {
            Add("ev", value.ToString());
        }
        sendHit();
    }

    // Appends the hit's parameters, joined with '&', as one line of the offline cache file.
    public void sendHit()
    {
        List<string> parameters = hit;
        hit = null;
        if (parameters == null || analyticsDisabled || string.IsNullOrEmpty(offlineCacheFilePath))
        {
            return;
        }
        string folder = Path.GetDirectoryName(offlineCacheFilePath);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        File.AppendAllText(offlineCacheFilePath, string.Join("&", parameters) + "\n");
    }

    private void Add(string key, string value)
    {
        if (hit != null && !string.IsNullOrEmpty(value))
        {
            hit.Add(key + "=" + Uri.EscapeDataString(value));
        }
    }
}
