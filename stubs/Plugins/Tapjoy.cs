// Stands in for the Tapjoy ad service plugin: connects at once and shows an empty offer wall.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TapjoyViewType
{
    OfferWall,
}

public static class TapjoyPlugin
{
    public static event Action connectCallSucceeded;
    public static event Action connectCallFailed;
    public static event Action<TapjoyViewType> viewOpened;
    public static event Action<TapjoyViewType> viewClosed;
    public static event Action showOffersFailed;

    private static bool logging;
    private static bool connected;
    private static string userId;

    public static void EnableLogging(bool enable)
    {
        logging = enable;
    }

    public static void RequestTapjoyConnect(string appId, string secretKey)
    {
        RequestTapjoyConnect(appId, secretKey, null);
    }

    public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, string> flags)
    {
        // This never fails or contacts Tapjoy: the key and flags are ignored, and
        // connectCallFailed is never raised.
        connected = true;
        Log("Tapjoy connected: " + appId);
        if (connectCallSucceeded != null)
        {
            connectCallSucceeded();
        }
    }

    public static void SetUserID(string id)
    {
        userId = id;
    }

    // Before a connect it fails; after it the offer wall opens and closes.
    public static void ShowOffers()
    {
        if (!connected)
        {
            Log("Tapjoy offers failed: not connected");
            if (showOffersFailed != null)
            {
                showOffersFailed();
            }
            return;
        }
        Log("Tapjoy offer wall shown to " + userId);
        if (viewOpened != null)
        {
            viewOpened(TapjoyViewType.OfferWall);
        }
        if (viewClosed != null)
        {
            viewClosed(TapjoyViewType.OfferWall);
        }
    }

    private static void Log(string message)
    {
        if (logging)
        {
            Debug.Log(message);
        }
    }
}
