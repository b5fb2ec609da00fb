/*
 * Registers devices for push notifications with the game server and logs what comes back. The
 * controller keeps one instance across scenes, and a newer copy destroys the older one's game
 * object. While enabled it logs the server's push-subscription answers; a registration token is
 * sent to the server subscribed to all notification types. The Android and iOS components are
 * empty.
 */
using Astrolords.Datatypes;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.AstroLords.Net;
using Assets.Scripts.AstroLords.Config;
using AstroLords.Player;

public class PushNotificationsAndroid:MonoBehaviour
{
}

public class PushNotificationsController : MonoBehaviour
{
    public  static PushNotificationsController Instance { get; private set; }
    
    #region Unity

    private void Awake() {
        if(Instance != null) {
            // The older instance's game object goes, not this one, so the latest copy becomes
            // Instance.
            Destroy(Instance.gameObject);
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {

    }

    #endregion
    
    private void OnEnable()
    {
        NetworkCommandsProcessor.Instance.OnPushSubscription += OnPushSubscription;
    }

    private void OnDisable()
    {
        NetworkCommandsProcessor.Instance.OnPushSubscription -= OnPushSubscription;
    }

    public void OnLoginComplete()
    {
        Debug.Log("ON LOGIN COMPLETE !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ");
    }
    
    private void OnPushSubscription(CommandData data)
    {
        Debug.Log("OnPushSubscription " + data);
    }


    #region iOS

    private void onRegisteredForPushNotifications(string token)
    {
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!OnRemoteRegistrationSucceeded: " + token);
        // Every platform other than the iPhone player is reported as Android.
        NetworkCommandsProcessor.Instance.SendPushSubscription(token, 
                                                               Application.platform == RuntimePlatform.IPhonePlayer ? DeviceType.IPHONE : DeviceType.ANDROID,
                                                               new List<NotificationType>() { NotificationType.ALL });
    }

    private void onFailedToRegisteredForPushNotifications(string error)
    {
        Debug.Log(error);
    }

    private void onPushNotificationsReceived(string payload)
    {
        Debug.Log(payload);
    }
    #endregion
}

public class PushNotificationsIOS : MonoBehaviour
{
}
