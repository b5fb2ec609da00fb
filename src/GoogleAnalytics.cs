/*
 * Persistent singleton that reports analytics through GoogleUniversalAnalytics and sends
 * registration requests to the game's profile endpoints. Start runs InitGoogleAnalytics, which
 * chooses the tracking settings, makes or reuses a stored client ID, initialises the shared static
 * gua, and sends a screen view plus a one-time batch of hardware events. The public Send methods
 * post game events through gua, and some also forward to SteamController. The two registration
 * flows use WWW coroutines, each with its own retry counter. gua must be initialised before any
 * Send method runs, because those methods call it without a null check.
 */
using UnityEngine;
using System.Collections;

public class GoogleAnalytics : MonoBehaviour
{
    public bool useHTTPS = false;

    // Your Application name, app id, and Application version
    private string trackingID = "UA-XXXXXXX-Y"; 
    private string appName = "AstrolordsGame";
    private string appVersion = "0.0.1";

    /// <summary>
    /// When false, offlineCacheFilePath stays empty in InitGoogleAnalytics, so gua is given no
    /// offline queue file.
    /// </summary>
    public bool useOfflineCache = true;
    private string offlineCacheFileName = "GUA-offline-queue.dat";
    /// <summary>
    /// Static and shared by every instance; it is taken from GoogleUniversalAnalytics.Instance once
    /// and reused on later InitGoogleAnalytics calls.
    /// </summary>
    static public GoogleUniversalAnalytics gua = null;
    static private GoogleAnalytics instance;
    /// <summary>
    /// Counts failed active-registration requests over the lifetime of this instance; nothing
    /// resets it.
    /// </summary>
    private int count;
    /// <summary>
    /// Plays the same role as count, but for the effective-registration request handled in
    /// SendRegistrationToGA.
    /// </summary>
    private int refCount;
    // Get the singleton instance.
    public static GoogleAnalytics Instance { get { return instance; } }
    /// <summary>
    /// Whole seconds since the Unix epoch in UTC, truncated to int. It is used as the client ID
    /// prefix and as the stored marker for the system-info batch.
    /// </summary>
    private int getPOSIXTime()
    {
        return (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }
    /// <summary>
    /// Must run before gua.initialize, because the tracking ID and app name it picks are passed
    /// there. A flag in AppGlobalVariables chooses between two config sets.
    /// </summary>
    private void SetAppInfo()
    {
        if (!Assets.Scripts.AstroLords.Config.AppGlobalVariables.ForEvvitra)
        {
            trackingID = Assets.Scripts.AstroLords.Config.AppGlobalVariables.ZalderexGoogleAnalyticsId;
            appName = Assets.Scripts.AstroLords.Config.AppGlobalVariables.ZalderexGoogleAnalyticsAppName;
        }
        else
        {
            trackingID = Assets.Scripts.AstroLords.Config.AppGlobalVariables.EvvitraGoogleAnalyticsId;
            appName = Assets.Scripts.AstroLords.Config.AppGlobalVariables.EvvitraGoogleAnalyticsAppName;
        }
    }
    void Awake()
    {
        // A later copy destroys its whole GameObject at once and returns, so the first instance
        // stays the only one. DontDestroyOnLoad keeps that instance across scene loads.
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void InitGoogleAnalytics()
    {
        SetAppInfo();

        // validate and/or generate the Client Id
        string clientID = string.Empty;
        if (PlayerPrefs.HasKey("GoogleUniversalAnalytics_AstrolordsClientID")) clientID = PlayerPrefs.GetString("GoogleUniversalAnalytics_AstrolordsClientID");
        // A new ID is made when the key is missing or the stored ID is shorter than 8 characters;
        // otherwise the same ID is reused on every launch.
        if (clientID.Length < 8 || !PlayerPrefs.HasKey("GoogleUniversalAnalytics_AstrolordsClientID"))
        {
            // Not all platforms unique identifer support 36pt UUIDs - generate the client ID yourself
            unchecked
            {
                // XOR of four device string hashes, giving a value that depends on the graphics
                // device, OS and CPU names.
                int platformdependnum =  SystemInfo.graphicsDeviceName.GetHashCode() ^ 
                                         SystemInfo.graphicsDeviceVersion.GetHashCode() ^ 
                                         SystemInfo.operatingSystem.GetHashCode() ^ 
                                         SystemInfo.processorType.GetHashCode(); 
                // Produces 24 hex characters: 8 from the current POSIX time, 8 from a random
                // non-negative int and 8 from the device hash. For example, a time of 255 gives
                // the prefix 000000FF. The random part is lowercase and the other two are
                // uppercase.
                clientID = getPOSIXTime().ToString("X8")    //get 8-symbols field (unix time of first request
                           + Random.Range(0, System.Int32.MaxValue).ToString("x8") //random 8-symbols field
                           + platformdependnum.ToString("X8"); //final 8-symbols is a hash of main device parameters
            }

            PlayerPrefs.SetString("GoogleUniversalAnalytics_AstrolordsClientID", clientID);
            // Save writes the new ID to disk now instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }

        // build the file path where the offline queue will be saved to
        string offlineCacheFilePath = string.Empty;
        // An empty path means no offline queue; when set, the file lives under persistentDataPath.
        if (useOfflineCache && offlineCacheFileName != null && offlineCacheFileName.Length > 0)
            offlineCacheFilePath = (Application.persistentDataPath + '/') + offlineCacheFileName;

        // cleate GUA instance if neeeded
        if (gua == null)
        {
            gua = GoogleUniversalAnalytics.Instance;
        }
        // initialize the GUA script
        // Constructor(GUA Class, Monobehaviour, propertyID, clientID, shouldUseHTTPS)
        // clientID should be a unique. http://www.ietf.org/rfc/rfc4122.txt
        // if you have a user managemnet system and have userIDs, don't use this in combination with gua.userID
        // https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters#uid
        gua.initialize(this, trackingID, clientID, appName, appVersion, useHTTPS, offlineCacheFilePath);

        // GUA might be disabled via initialization
        if (!gua.analyticsDisabled)
        {
            // The screen view is built in three steps: beginHit opens the hit, the add calls
            // attach resolution and language, and sendHit sends it.
            gua.beginHit(GoogleUniversalAnalytics.HitType.Screenview);

            gua.addScreenResolution(Screen.currentResolution.width, Screen.currentResolution.height);
            gua.addUserLanguage(Application.systemLanguage.ToString());

            // Bare minimum to log a hit
            gua.sendHit();

            string constInfoCategory = "SystemInfo_since version: 1.0.1 ";
            // The record name includes the category text, so changing that text makes every device
            // send the batch again under a new PlayerPrefs key.
            string constInfoRecordName = "AstroLordsGoogleUniversalAnalytics_" + constInfoCategory;
            // The batch is sent only if hits can be queued offline or the network is reachable,
            // and only while the key is absent. After all events are sent, the key is written with
            // the POSIX time of sending.
            if(useOfflineCache || gua.internetReachable)
            if (!PlayerPrefs.HasKey(constInfoRecordName))
            {
                // Text-only facts pass -1 as the event value, while numeric and yes/no facts pass
                // the number or 1/0.
                gua.sendEventHit(constInfoCategory, "ScreenResolution",string.Empty + (Screen.currentResolution.width) + "x" + Screen.currentResolution.height,-1);
                gua.sendEventHit(constInfoCategory, "ViewportSize",string.Empty + (Screen.width) + "x" + Screen.height,-1);
                gua.sendEventHit(constInfoCategory, "operatingSystem",SystemInfo.operatingSystem,-1);
                gua.sendEventHit(constInfoCategory, "processorType",SystemInfo.processorType,-1);
                gua.sendEventHit(constInfoCategory, "processorCount",SystemInfo.processorCount.ToString(),SystemInfo.processorCount);
                // Memory and texture labels are rounded down to buckets while the exact figure
                // goes as the value. For example, 3000 MB becomes 2944, graphics memory of 1000
                // becomes 992, and a max texture size of 1000 becomes 512.
                gua.sendEventHit(constInfoCategory, "systemMemorySize",(128*(SystemInfo.systemMemorySize/128)).ToString(),SystemInfo.systemMemorySize);
                gua.sendEventHit(constInfoCategory, "graphicsMemorySize",(16 * (SystemInfo.graphicsMemorySize / 16)).ToString(),SystemInfo.graphicsMemorySize);
                gua.sendEventHit(constInfoCategory, "graphicsDeviceName",SystemInfo.graphicsDeviceName,-1);
                gua.sendEventHit(constInfoCategory, "graphicsDeviceVendor",SystemInfo.graphicsDeviceVendor,-1);
                gua.sendEventHit(constInfoCategory, "graphicsDeviceID",SystemInfo.graphicsDeviceID.ToString(),SystemInfo.graphicsDeviceID);
                gua.sendEventHit(constInfoCategory, "graphicsDeviceVendorID",SystemInfo.graphicsDeviceVendorID.ToString(),SystemInfo.graphicsDeviceVendorID);
                gua.sendEventHit(constInfoCategory, "graphicsDeviceVersion",SystemInfo.graphicsDeviceVersion,-1);
                gua.sendEventHit(constInfoCategory, "graphicsShaderLevel",SystemInfo.graphicsShaderLevel.ToString(),SystemInfo.graphicsShaderLevel);
                gua.sendEventHit(constInfoCategory, "deviceType",SystemInfo.deviceType.ToString(),-1);
                gua.sendEventHit(constInfoCategory, "maxTextureSize",(512*(SystemInfo.maxTextureSize/512)).ToString(),SystemInfo.maxTextureSize);
                gua.sendEventHit(constInfoCategory, "supports3DTextures",(SystemInfo.supports3DTextures?"yes":"no"),(SystemInfo.supports3DTextures?1:0));
                gua.sendEventHit(constInfoCategory, "supportsComputeShaders",(SystemInfo.supportsComputeShaders?"yes":"no"),(SystemInfo.supportsComputeShaders?1:0));
                gua.sendEventHit(constInfoCategory, "supportsInstancing",(SystemInfo.supportsInstancing?"yes":"no"),(SystemInfo.supportsInstancing?1:0));
                gua.sendEventHit(constInfoCategory, "npotSupport",SystemInfo.npotSupport.ToString(),-1);
                gua.sendEventHit(constInfoCategory, "supportsShadows",(SystemInfo.supportsShadows?"yes":"no"),(SystemInfo.supportsShadows?1:0));
                gua.sendEventHit(constInfoCategory, "supportsRenderTextures",(SystemInfo.supportsRenderTextures?"yes":"no"),(SystemInfo.supportsRenderTextures?1:0));
                gua.sendEventHit(constInfoCategory, "supportedRenderTargetCount",SystemInfo.supportedRenderTargetCount.ToString(),SystemInfo.supportedRenderTargetCount);
                gua.sendEventHit(constInfoCategory, "deviceModel",SystemInfo.deviceModel,-1);
                gua.sendEventHit(constInfoCategory, "supportsAccelerometer",(SystemInfo.supportsAccelerometer?"yes":"no"),(SystemInfo.supportsAccelerometer?1:0));
                gua.sendEventHit(constInfoCategory, "supportsGyroscope",(SystemInfo.supportsGyroscope?"yes":"no"),(SystemInfo.supportsGyroscope?1:0));
                gua.sendEventHit(constInfoCategory, "supportsLocationService",(SystemInfo.supportsLocationService?"yes":"no"),(SystemInfo.supportsLocationService?1:0));
                gua.sendEventHit(constInfoCategory, "supportsVibration",(SystemInfo.supportsVibration?"yes":"no"),(SystemInfo.supportsVibration?1:0));
                gua.sendEventHit(constInfoCategory, "supportsImageEffects",(SystemInfo.supportsImageEffects?"yes":"no"),(SystemInfo.supportsImageEffects?1:0));
                // Here the client language itself is the action, and the event has no label.
                gua.sendEventHit(constInfoCategory, Assets.Scripts.AstroLords.Config.AppGlobalVariables.ClientLanguage,null,-1);
                PlayerPrefs.SetInt(constInfoRecordName, getPOSIXTime());
                PlayerPrefs.Save();
            }
        }
    }
    public void SetUserId(int id)
    {
        Debug.Log("set user id");
        // Sends the numeric id as a string; gua must already exist.
        gua.setUserID(id.ToString());
    }
    public void SendStartGameAction()
    {
        Debug.Log("SendStartGameAction");
        gua.sendEventHit(GameCategory, "UserStartGameAtFirst", null, -1);
    }
    public void SendEnterGameAction()
    {
        Debug.Log("SendStartGameAction");
        gua.sendEventHit(GameCategory, "UserEnterGameAtFirst", null, -1);
    }
    public void SendEffectiveRegistration()
    {
        
        Debug.Log("SendEffectiveRegistration");
        
        // Hands off to AccountSettingsController, which is also the path every retry in
        // SendRegistrationToGA takes.
        SendEffectiveRegistrationToGA();

    }
    public void SendActionUserSkipTutorial()
    {
        gua.sendEventHit(GameCategory, "UserSkipTutorial", null, -1);
    }
    private void SendActionUserCompleteTutorial()
    {
        gua.sendEventHit(GameCategory, "UserCompleteTutorial", null, -1);
    }
    private void SendUserReachedMiddleTutorial()
    {
        Debug.Log("SendUserReachedMiddleTutorial");
        gua.sendEventHit(GameCategory, "Middle of tutorial", null, -1);
    }
    
    public void SendGeneralLevelUp(int level)
    {
        
        // Only levels 5 and 10 reach gua, but every level is forwarded to SteamController.
        if (level == 5 || level == 10)
        {
            gua.sendEventHit(GameCategory, "GenerallevelUp", level.ToString(), level);
        }
        SteamController.SendGeneralLevelUp(level);
    }
    
    public void SendUpgradeMainBuidingToLevel(int level)
    {
        // The reverse of SendGeneralLevelUp: every main-building level goes to gua, and only level
        // 10 goes to SteamController.
        gua.sendEventHit(GameCategory, "MainBuildingLevelUp", level.ToString(), level);
        if (level == 10)
        {
            SteamController.SendUpgradeMainBuidingToLevel(level);
        }
    }
    public void SendActiveRegistration()
    {
        var data = new Astrolords.Datatypes.CommandData();
        data.SetString("username",AstroLords.Player.PlayerModel.CurrPlayer.Name.ToUpper());
        data.SetString("id", SystemInfo.deviceUniqueIdentifier);
        data.SetString("platform", Application.platform.ToString());
        data.SetString("key", Md5Sum(AstroLords.Player.PlayerModel.CurrPlayer.Name.ToUpper() + "YOUR_REGISTRATION_SALT"));
        // The query carries the lowercased name, the device identifier, the platform, and a key
        // equal to the hex MD5 of the lowercased name followed by the salt text. SendRegistration
        // handles the reply and may call this method again to retry.
        string url = AstroLords.Configs.ConfigController.Instance.getConfig<ProfileConfig>().ActiveRegistrationUrl+"?u=" + AstroLords.Player.PlayerModel.CurrPlayer.Name.ToLower() + "&id=" + SystemInfo.deviceUniqueIdentifier+ "&platform=" + Application.platform.ToString()+ "&key=" + Md5Sum(AstroLords.Player.PlayerModel.CurrPlayer.Name.ToLower() + "YOUR_REGISTRATION_SALT");
        Debug.Log(url);
        WWW www =  new WWW(url);
        StartCoroutine(SendRegistration(www));
    }
    private void SendEffectiveRegistrationToGA()
    {
        AstroLords.AccountSettings.AccountSettingsController.SendGetLoginRequestForAnalytics();
    }
    public void SetAuthMethods(System.Collections.Generic.Dictionary<Assets.Scripts.AstroLords.Config.AuthType, string> presentAuthMethods)
    {

        // Looks up the login for the current AppGlobalVariables.authType. The dictionary indexer
        // throws KeyNotFoundException if presentAuthMethods lacks that type.
        string login = presentAuthMethods[Assets.Scripts.AstroLords.Config.AppGlobalVariables.authType];
        // The query carries the lowercased login, the auth type name, the lowercased player name
        // and the platform.
        string url = AstroLords.Configs.ConfigController.Instance.getConfig<ProfileConfig>().RefUrl+"?login=" + login.ToLower() + "&type=" + Assets.Scripts.AstroLords.Config.AppGlobalVariables.authType.ToString() +"&name="+AstroLords.Player.PlayerModel.CurrPlayer.Name.ToLower()+"&platform="+Application.platform.ToString();
        Debug.Log("send to google analytics "+url);
        WWW www = new WWW(url);
        StartCoroutine(SendRegistrationToGA(www));
    }
    /// <summary>
    /// Waits for the ref request. On error it retries through SendEffectiveRegistrationToGA while
    /// refCount stays below 10. On success it sends one registration event whose action names the
    /// desktop platform.
    /// </summary>
    private IEnumerator SendRegistrationToGA(WWW www)
    {
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            refCount++;
            Debug.Log("Error in active registration " + www.error);
            if (refCount < 10)
            {
                SendEffectiveRegistrationToGA();
            }
        }
        else
        {
            Debug.Log("receive ref code"+www.text);
            var commandData = Assets.Scripts.Utilities.CommandDataConverter.FromJsonStringToCommandData(www.text, "parsing token");
            var refCode = commandData.GetString("ref");
            // An empty ref code sends nothing. Only the Linux, Windows and macOS standalone
            // players report, so the editor and other platforms send no event.
            if (refCode != string.Empty)
            {
                if (Application.platform == RuntimePlatform.LinuxPlayer )
                {
                    gua.sendEventHit("registration", "effective_register_linux", refCode, -1);
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    gua.sendEventHit("registration", "effective_register_pc", refCode, -1);
                }
                else if (Application.platform == RuntimePlatform.OSXPlayer)
                {
                    gua.sendEventHit("registration", "effective_register_mac", refCode, -1);
                }
            }
        }
    }
    IEnumerator SendRegistration(WWW www)
    {
        yield return www;

        // Each failure raises count. Failures 1 to 9 rebuild and resend the request, and the 10th
        // sends a mail command to the server instead, so no more than ten requests fail.
        if (!string.IsNullOrEmpty(www.error))
        {
            count++;
            Debug.Log("Error in active registration " + www.error);
            if (count < 10)
            {
                SendActiveRegistration();
            }
            else
            {
                var data = new Astrolords.Datatypes.CommandData(Astrolords.Datatypes.ServerCommand.SendMailToDevelopers);

                data.SetString("theme", "Problem with active registration");
                data.SetString("body", "Failed to send 10 active registrations. USER: " + AstroLords.Player.PlayerModel.CurrPlayer.Name + " ERROR: " + www.error);

                Assets.Scripts.AstroLords.Net.NetworkCommandsProcessor.SendToServer(data);
            }
        }
        else
        {
            Debug.Log("Active registration is sent");
        }
    }

    /// <summary>
    /// Hex MD5 of the UTF-8 bytes. Each byte becomes two lowercase hex digits through ToString(b,
    /// 16), padded with a leading zero (0x0A gives 0a), for 32 characters in total.
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
	// Use this for initialization
	void Start () {
		InitGoogleAnalytics();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Fires only on consecutive step transitions: 1 to 2 marks entering the game, 16 to 17 the
    /// middle of the tutorial, and 22 to 23 its completion. The last two also go to
    /// SteamController. Repeating or skipping a step triggers nothing, and previousStep is always
    /// updated.
    /// </summary>
    public void SendStepTutorial(int step)
    {
        if (previousStep == 1 && step == 2)
        {
            SendEnterGameAction();
        }
        else
        {
            if (previousStep == 16 && step == 17)
            {
                SendUserReachedMiddleTutorial();
                SteamController.SendUserReachedMiddleTutorial();
            }
            else
            {
                if (previousStep == 22 && step == 23)
                {
                    SendActionUserCompleteTutorial();
                    SteamController.SendActionUserCompleteTutorial();
                }
            }
        }
        previousStep = step;
    }
    /// <summary>
    /// Category shared by all game-progress events sent from this class.
    /// </summary>
    private string GameCategory = "AstroLordsGameEvent";
    /// <summary>
    /// Starts at -2, so the first call can never match a tracked transition.
    /// </summary>
    private int previousStep = -2;
}
