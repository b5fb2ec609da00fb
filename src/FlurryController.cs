/*
 * Keeps a single analytics object alive across scene loads and starts a Flurry session with the
 * matching key, on iOS or Android only. It wraps three game events, each sent as an event name
 * with one string property.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Singleton that starts the Flurry session on mobile and logs the game's events with their
/// properties.
/// </summary>
public class FlurryController : MonoBehaviour
{
    private const bool IsDebug = false;

    public string IOSApiKey = "YOUR_FLURRY_IOS_API_KEY";
    public string AndroidApiKey = "YOUR_FLURRY_ANDROID_API_KEY";

    public static FlurryController Instance { get; private set; }

    /// <summary>
    /// A newer instance wins: the previous one's game object is destroyed, and this one then
    /// survives scene changes.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            DestroyObject(Instance.gameObject);
            Instance = null;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // Other platforms, the editor included, start no session.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            FlurryAgent.StartSession(IOSApiKey);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            FlurryAgent.StartSession(AndroidApiKey);
        }
    }

    public void LogTutorialCycle(string cycleName)
    {
        Dictionary<string, string> properties = new Dictionary<string, string>();
        properties.Add("cycle", cycleName);
        FlurryAgent.LogEvent("TutorialCycle", properties);

    }

    public void LogGeneralLevelUp(int level)
    {
         
        // The property map is string to string, so numbers are sent as text; level 12 becomes
        // "12".
        Dictionary<string, string> properties = new Dictionary<string, string>();
        properties.Add("level", level.ToString());
        FlurryAgent.LogEvent("GeneralLevelUp", properties);

    }

    public void LogAsteroidCapture(int numOfAsteroids)
    {
          
        Dictionary<string, string> properties = new Dictionary<string, string>();
        properties.Add("num_of_asteroids", numOfAsteroids.ToString());
        FlurryAgent.LogEvent("AsteroidCapture", properties);
    }
}
