using System.Collections.Generic;
using Astrolords.Datatypes;
using UnityEngine;
using AstroLords;
using AstroLords.Player;
using Assets.Scripts.AstroLords.Net;

public class TapJoyController : MonoBehaviour
{
    public string AppId;
    public string SecretKey;

    /// <summary>
    /// Static so connection is requested once per process, even if a new controller replaces the
    /// old one.
    /// </summary>
    private static bool _isInitialized = false;

    public  static TapJoyController Instance { get; private set; }
	
    #region Unity

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
            Instance = null;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Init();
    }
    
    public bool isTapJoyActive;
    int prevDeuteriumAmount;
    /// <summary>
    /// Handlers are attached only while enabled; OnDisable removes the same set to avoid duplicate
    /// calls.
    /// </summary>
    private void OnEnable()
    {
        // Listen for all the TJ events that we'll be using
        TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
        TapjoyPlugin.viewOpened += HandleViewOpened;
        TapjoyPlugin.viewClosed += HandleViewClosed;
        TapjoyPlugin.showOffersFailed += HandleShowOffersFailed;
    }
    private void OnDisable()
    {
        // Remove event handlers
        TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
        TapjoyPlugin.viewOpened -= HandleViewOpened;
        TapjoyPlugin.viewClosed -= HandleViewClosed;
        TapjoyPlugin.showOffersFailed -= HandleShowOffersFailed;
    }

    #endregion

    #region TapJoy

    void Init()
    {
        if (_isInitialized)
        {
            return;
        }
        CallTapJoyInit();
        _isInitialized = true;
    }

    /// <summary>
    /// Connection is requested only on Android and iPhone; other platforms stay unconnected.
    /// </summary>
    private void CallTapJoyInit()
    {
        TapjoyPlugin.EnableLogging(true);

        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log(AppId);
            TapjoyPlugin.RequestTapjoyConnect(AppId, SecretKey);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Dictionary<string, string> flags = new Dictionary<string, string>();
            flags.Add("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
            TapjoyPlugin.RequestTapjoyConnect(AppId, SecretKey, flags);
        }
    }


    public void HandleTapjoyConnectSuccess()
    {
        // Get any information required, set flags, etc.
        Debug.Log("C#: HandleTapjoyConnectSuccess");
    }

    public void HandleTapjoyConnectFailed()
    {
        // Handle the connect failure: maybe disable tapjoy related features
        PopUpController.Instance.showAlertWithMessageKey("TAPJOY_FAILED");
        Debug.Log("C#: HandleTapjoyConnectFailed");
    }

    public void HandleShowOffersFailed()
    {
        // Handle the content failure error here.
        PopUpController.Instance.showAlertWithMessageKey("TAPJOY_FAILED");
        Debug.Log("C#: HandleShowOffersFailed");
    }

    /// <summary>
    /// The deuterium count is stored when the wall opens so the gain can be computed after it
    /// closes.
    /// </summary>
    public void HandleViewOpened(TapjoyViewType viewType)
    {
        // Handle the view opening here.
        Debug.Log("C#: HandleViewOpened of view type " + viewType);

        prevDeuteriumAmount = PlayerModel.CurrPlayer.EntitiesCount(EntityType.Deuterium);
        Debug.Log("prevDeuteriumAmount = " + prevDeuteriumAmount);

        isTapJoyActive = true;
    }

    public void HandleViewClosed(TapjoyViewType viewType)
    {
        // Handle the view closing here, 
        // as well as anything that you would like to do after the view closes like awarding the user for an offer.
        Debug.Log("C#: HandleViewClosed of view type " + viewType);

        // Only the offer wall waits for the next base load to read the updated balance. The
        // handler is added once however often the wall closes, and removes itself, so only that
        // load reports.
        if (viewType == TapjoyViewType.OfferWall)
        {
            Assets.Scripts.Base.Logic.BaseModel.OnLoadBases -= OnLoadBases;
            Assets.Scripts.Base.Logic.BaseModel.OnLoadBases += OnLoadBases;
        }
        isTapJoyActive = false;
    }
    
    void OnLoadBases()
    {
        Assets.Scripts.Base.Logic.BaseModel.OnLoadBases -= OnLoadBases;
        var currDeuteriumAmount = PlayerModel.CurrPlayer.EntitiesCount(EntityType.Deuterium);
        // Example: 150 before and 230 after gives 80; zero or a loss shows nothing.
        var gainedDeuteriumAmount = currDeuteriumAmount - prevDeuteriumAmount;
        Debug.Log("TapJoyController::OnLoadBases - " + prevDeuteriumAmount + " -> " + currDeuteriumAmount);
        
        if (gainedDeuteriumAmount > 0)
        {
            // The alert waits until the player is logged in again.
            GameController.ExecuteAfterConditionSatisfied(() => Assets.Scripts.Base.Logic.BaseModel.LoggedIn, () =>
            {
                PopUpController.Instance.showAlertWithMessageKey(AstroLordsLocalization.getValue("IAP_SUCCESS_3") + " " + gainedDeuteriumAmount + " " + AstroLordsLocalization.getValue("IAP_SUCCESS_4"));
            });
        }
    }

    public void ShowOffers()
    {
        // A missing player or a name outside 3 to 12 characters is reported; a bad name still
        // gets the offer wall, a missing player does not.
        if (PlayerModel.CurrPlayer == null ||
             PlayerModel.CurrPlayer.Name.Length < 3 ||
             PlayerModel.CurrPlayer.Name.Length > 12)
        {
            var name = string.Empty;
            if (PlayerModel.CurrPlayer == null)
                name = "null"; 
            else
                name = PlayerModel.CurrPlayer.Name;
            ProblemLoggerController.SendToDevelopers("tapjoy problem", "tapjoy problem bad name   " + name, null); 
            if (PlayerModel.CurrPlayer == null)
                return;
        }
 
        // The player name is used as the offer wall user identifier.
        TapjoyPlugin.SetUserID(PlayerModel.CurrPlayer.Name);
        TapjoyPlugin.ShowOffers();
        
    }

    #endregion
}
