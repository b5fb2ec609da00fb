// Stands in for the Flurry analytics plugin: sessions and events are printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAgent
{
    public static void StartSession(string apiKey)
    {
        Debug.Log("Flurry session started: " + apiKey);
    }

    // Printed as "Flurry event: NAME {k=v, ...}".
    public static void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        IEnumerable<string> pairs = (parameters ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value);
        Debug.Log("Flurry event: " + eventName + " {" + string.Join(", ", pairs) + "}");
    }
}
