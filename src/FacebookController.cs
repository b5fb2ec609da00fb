/*
 * Connects the game to the Facebook SDK and the game server through one instance that survives
 * scene loads. Start initializes the SDK, which then records an app activation; logins go through
 * the SDK and report their outcome to callers and to static events. When the login service
 * finishes, the player's overall rating is fetched from the server and posted to Facebook as a
 * score, and friends are loaded by chaining two Graph requests whose data arrays are merged into
 * FacebookModel. Two login checks coexist: LoggedIn means the game session used Facebook auth,
 * FB.IsLoggedIn means the SDK holds a session. Server answers arrive through
 * NetworkCommandsProcessor events hooked only while the component is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using LitJson;
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.AstroLords.Net;
using UnityEngine;
using AstroLords.Player;
using AstroLords.Services;
using AstroLords.Domain;
using AstroLords.Profile;

public class FacebookController : MonoBehaviour
{
    private const bool EnabledOnPlatform = true;
    
    /// <summary>
    /// Set only by the SDK init callback; while true, CallFBInit skips a second FB.Init.
    /// </summary>
    private bool _isInit;
    /// <summary>
    /// Callback of the GetFriends request in flight, invoked once and cleared by
    /// GetInviteableFriendsCallback; a second GetFriends before the first answer replaces it.
    /// </summary>
    private Action<bool> _onGetFriends;

    /// <summary>
    /// Sent as the fields parameter with both friend requests: name, a 120 by 120 picture, the
    /// installed flag and the score.
    /// </summary>
    private Dictionary<string, string> parametersDictionary = new Dictionary<string, string> {
        {"fields","name, picture.height(120).width(120), installed, score"}
    };

    #region Events
    
    public static event Action<string> LoginSuccessfulEvent;
    public static event Action LoginCancelledEvent;
    
    #endregion

    /// <summary>
    /// True only when the game login was made with Facebook auth, whatever the SDK session state;
    /// most methods here quit or report false when it is false.
    /// </summary>
    private bool LoggedIn { get { return AppGlobalVariables.authType == AuthType.FACEBOOK; } }


    #region Unity
    
    /// <summary>
    /// The first instance claims Instance and survives scene loads; any later copy is destroyed at
    /// once and returns before touching Instance.
    /// </summary>
    private void Awake() {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(gameObject);
    }
    
    private void Start()
    {
        // IsInit stays false until the SDK calls OnInitComplete.
        CallFBInit();
    }

    #endregion
    
    #region Callbacks

    /// <summary>
    /// Needs NetworkCommandsProcessor.Instance to exist when enabled; OnDisable removes the same
    /// six handlers, so a disabled controller hears no server answers and no login completion.
    /// </summary>
    private void OnEnable()
    {
        NetworkCommandsProcessor.Instance.OnSaveExternalInvite += OnSaveExternalInvite;
        NetworkCommandsProcessor.Instance.OnActivateExternalInviteAward += OnActivateExternalInviteAward;
        NetworkCommandsProcessor.Instance.OnSetOnceFacebookId += OnSetOnceFacebookId;
        NetworkCommandsProcessor.Instance.OnResetExternalIdLink += OnResetExternalIdLink;
        NetworkCommandsProcessor.Instance.OnGetRatingPageResponse += OnRatingReceived;
        LoginService.OnLoginComplete += OnLoginComplete;
    }

    private void OnDisable()
    {
        NetworkCommandsProcessor.Instance.OnSaveExternalInvite -= OnSaveExternalInvite;
        NetworkCommandsProcessor.Instance.OnActivateExternalInviteAward -= OnActivateExternalInviteAward;
        NetworkCommandsProcessor.Instance.OnSetOnceFacebookId -= OnSetOnceFacebookId;
        NetworkCommandsProcessor.Instance.OnResetExternalIdLink -= OnResetExternalIdLink;
        NetworkCommandsProcessor.Instance.OnGetRatingPageResponse -= OnRatingReceived;
        LoginService.OnLoginComplete -= OnLoginComplete;
    }
    
    #endregion
    
    #region Common
    
    public static FacebookController Instance { get; private set; }
    public bool IsInit { get {return _isInit;} }
    
    
    
    private void CallFBInit()
    {
        if (_isInit == false) {
            FB.Init(OnInitComplete, OnHideUnity);
        } 
    }
    
    /// <summary>
    /// Marks the SDK ready before recording the app activation, so IsInit is already true when
    /// ActivateApp runs.
    /// </summary>
    private void OnInitComplete()
   	{
        _isInit = true;
    
        CallFBPublishInstall();
    }
    
    /// <summary>
    /// Passed to FB.Init as the hide-Unity callback; it only logs whether the game is shown.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }
   	
   	#endregion
   	
   	#region Login / Logout
   	
   	private void CallFBLogin(Action<bool> onResponse)
    {
        Debug.Log("CallFBLogin");
        
        // Asks for the friend-list and publish permissions; the result goes to LoginCallback
        // together with the caller's callback.
        FB.Login("user_friends,publish_actions", (result) => LoginCallback(result, onResponse));
    }
    
    /// <summary>
    /// Error text gives false with no event; no SDK session after the dialog counts as a cancel,
    /// fires LoginCancelledEvent and gives false; otherwise LoginSuccessfulEvent gets the access
    /// token and the result is true. The caller hears the result after the event.
    /// </summary>
    private void LoginCallback(FBResult result, Action<bool> onResponse)
    {
        bool response = false;
        
        if(result.Error != null) {
            Debug.LogError("Error Response:\n" + result.Error);
        }
        else if(!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled by Player");
            if(LoginCancelledEvent != null)
                LoginCancelledEvent();
        }
        else
        {
            Debug.Log("FBLoginSuccessful");
            response = true;
            
            if(LoginSuccessfulEvent != null)
                LoginSuccessfulEvent(FB.AccessToken);
        }
        
        if (onResponse != null)
        {
            onResponse(response);
        }
    }

    private void CallFBLogout()
    {
        FB.Logout();
    }

    /// <summary>
    /// Server answers to the token sent after login are only logged.
    /// </summary>
    private void OnSetOnceFacebookId(CommandData data)
    {
        Debug.Log("OnSetOnceFacebookId: " + data);
    }

    /// <summary>
    /// Runs when LoginService reports completion, and acts only with an SDK session. PostRating and
    /// GetFriends both stop at once unless the game login used Facebook auth. With a current
    /// player, the access token is also sent to the server and the rating request is made a second
    /// time.
    /// </summary>
    public void OnLoginComplete()
    {
        if (FB.IsLoggedIn)
        {
            PostRating();
            GetFriends(null);
            if(PlayerModel.CurrPlayer != null)
            {
                NetworkCommandsProcessor.Instance.SendSetOnceFacebookId(FB.AccessToken);
                PostRating();
            }

        }
    }

    /// <summary>
    /// Requests the current player's overall rating row from the server; the answer comes back
    /// through OnRatingReceived, hooked in OnEnable.
    /// </summary>
    public void PostRating()
    {
        if (!LoggedIn) return;
        
        Debug.Log("FacebookController.PostRating called");

        NetworkCommandsProcessor.Instance.SendCurrentPlayerRatingPageRequest(RatingFilter.ME, RatingField.OVERALL, false, 1);
    }

    private void OnRatingReceived(CommandData data)
    {
        if (!LoggedIn) return;
        
        Debug.Log("FacebookController.OnRatingReceived called, " + data.ToJson());

        // A failed answer or an empty row list stops here, so nothing is posted.
        if (!data.GetBool("success"))
        {
            return;
        }

        ArrayList arr = data.GetArray("ratingRows");

        if (arr.Count == 0)
        {
            return;
        }

        CommandData playerRating = arr[0] as CommandData;
        float rating = playerRating.GetFloat("overall");
        // The overall value is truncated, not rounded: 1234.9 is posted as 1234.
        int intValue = (int)rating;

        CallFBPostScore(intValue);
    }

    private void CallFBPostScore(int score)
    {
        if (!LoggedIn) return;

        Debug.Log("posting fb score " + score);
        Dictionary<string, string> scoreDict = new Dictionary<string, string>() {
            {"score", score.ToString()}
        };
 
        // Posts the score to the Graph me/scores endpoint as a string; the callback only logs the
        // outcome.
        FB.API("me/scores", HttpMethod.POST, PostScoreCallback, scoreDict);
    }

    private void PostScoreCallback(FBResult result)
    {
        if (!LoggedIn) return;
        
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.LogError("Post Score Error: " + result.Error);
        }
        else if (result.Text != null)
        {
            Debug.Log("Post Score Callback: " + result.Text);
        }
    }

    private void CallFBPublishInstall()
    {
        // Records an app activation with the SDK after init completes.
        FB.ActivateApp();
    }
    
    private void PublishComplete(FBResult result)
    {
        Debug.Log("publish response: " + result.Text);
    }

    #endregion

    #region ServerConntroller
    
    /// <summary>
    /// The callback gets true only for an SDK login that ends with a session; see LoginCallback.
    /// </summary>
    public void Login(Action<bool> onResponse)
    {
        Debug.Log("Facebook login.");
        
        CallFBLogin(onResponse);
    }
    
    public void Logout(bool unbind)
    {
        // Ends only the SDK session; the game auth type, and so LoggedIn, are left unchanged.
        CallFBLogout();
    }
    
    private void OnResetExternalIdLink(CommandData data)
    {
        Debug.Log("OnResetExternalIdLink: " + data);
    }
    
    #endregion
    
    #region Feed Dialog
    
    /// <summary>
    /// Without a Facebook game session this fails at once. Without an SDK session it logs in, then
    /// retries; a failed or cancelled login fails.
    /// </summary>
    public void GetFriends(Action<bool> onResponse)
    {
        if (!LoggedIn)
        {
            if (onResponse != null)
            {
                onResponse(false);
            }
            return;
        }
        
        Debug.Log("FBGetFriends");
        
        // A successful login leaves FB.IsLoggedIn true, so the retry passes this check and the
        // recursion stops after one level.
        if (!FB.IsLoggedIn) {
            Login(success => {
                if (success)
                {
                    GetFriends(onResponse);
                }
                else if (onResponse != null)
                {
                    onResponse(false);
                }
            });
            return;
        }
        
        // The popup shown here is hidden by the first callback, shown again for the second request
        // and hidden by that request's callback.
        WaitingTimerPopup.Show();
        // Stored because the Graph callback below does not carry it.
        _onGetFriends = onResponse;
        // First of two requests: invitable friends, up to 5000, with the shared fields parameter.
        FB.API("me/invitable_friends?limit=5000", HttpMethod.GET, GetInviteableFriendsCallback, parametersDictionary);
    }
    
    private void GetInviteableFriendsCallback(FBResult result)
    {
        // Hidden before any branch so that every return path clears it.
        WaitingTimerPopup.Hide();

        if (!LoggedIn)
        {
            if (_onGetFriends != null)
            {
                _onGetFriends(false);
            }
            _onGetFriends = null;
            return;
        }
        
        // Success means empty error text. The caller is told at the end of this method, before the
        // second request answers, so the merged list can reach FacebookModel after the callback
        // has run.
        bool response = string.IsNullOrEmpty(result.Error);
        if (!response)
        {
            Debug.LogError("FB Friends Error: " + result.Error);
        }
        else if(result.Text != null)
        { 
            Debug.Log("Facebook inviteable friends: " + result.Text);

            WaitingTimerPopup.Show();

            // Copied into the closure so the second callback can merge both lists.
            string inviteableFriendsJSON = result.Text;
            FB.API("me/friends?limit=5000", HttpMethod.GET, (friendsResult) => GetAppUserFriendsCallback(inviteableFriendsJSON, friendsResult), parametersDictionary);

            // The model first gets the invitable list alone; if the second request fails it keeps
            // only that list.
            FacebookModel.Instance.InitWithJson(result.Text);
        }

        if (_onGetFriends != null)
        {
            _onGetFriends(response);
        }
        _onGetFriends = null;
    }

    /// <summary>
    /// Appends every entry of the app-user friends data array to the invitable data array and
    /// reloads the model with the result. Example: 3 invitable entries and 2 friends give a data
    /// array of 5, invitable first. An error or null text leaves the model as the first callback
    /// set it.
    /// </summary>
    private void GetAppUserFriendsCallback(string inviteableFriendsText, FBResult result)
    {
        WaitingTimerPopup.Hide();

        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.LogError("FB Friends Error: " + result.Error);
        }
        else if (result.Text != null)
        {
            Debug.Log("Facebook app-user friends: " + result.Text);

            JsonData friendsJson = JsonMapper.ToObject(inviteableFriendsText);
            JsonData friendsArray = friendsJson["data"];
            JsonData mainJson = JsonMapper.ToObject(result.Text);
            JsonData dataArray = mainJson["data"];
            for (int i = 0; i < dataArray.Count; ++i)
            {
                JsonData item = dataArray[i];
                friendsArray.Add(item);
            }

            FacebookModel.Instance.InitWithJson(friendsJson.ToJson());
        }
    }
    
    /// <summary>
    /// friendId may hold several ids separated by commas; each becomes a recipient of the request
    /// dialog, whose title and message come from localization keys.
    /// </summary>
    public void InviteFriend(string friendId, Action<bool> onResponse)
    {
        if (!LoggedIn)
        {
            if (onResponse != null)
            {
                onResponse(false);
            }
            return;
        }
        
        string friendTitle = AstroLordsLocalization.getValue("FB_INVITE_TITLE");
        string inviteMessage = AstroLordsLocalization.getValue("FB_REQUEST_MESSAGE");
    
        FB.AppRequest(
            inviteMessage, friendId.Split(new char[] { ',' }), null,
            null, 50, string.Empty, friendTitle,
            (result) => InviteFriendCallback(result, onResponse)
        );
    }
    
    private void InviteFriendCallback(FBResult result, Action<bool> onResponse)
    {
        if (!LoggedIn)
        {
            if (onResponse != null)
            {
                onResponse(false);
            }
            return;
        }
        
        if(result.Error != null) {
            Debug.LogError("Error Response:\n" + result.Error);
        }
        else if(result.Text != null) {
            Debug.Log("InviteFriend callback: " + result.Text);

            JsonData jsonData = JsonMapper.ToObject(result.Text);
            System.Collections.IDictionary dictionary = jsonData as System.Collections.IDictionary;
            if (dictionary == null)
            {
                return;
            }

            // Only the first id under the to key is reported to the server as an external invite,
            // however many recipients were chosen.
            if (dictionary.Contains("to"))
            {
                JsonData to = jsonData["to"];
                string receiverUserId = (string)to[0];
                NetworkCommandsProcessor.Instance.SaveExternalInvite(receiverUserId, AuthType.FACEBOOK);
            }
        }

        // Reports true whenever the response carried no error text, whether or not an invite was
        // saved.
        if (onResponse != null)
        {
            onResponse(string.IsNullOrEmpty(result.Error));
        }
    }

    /// <summary>
    /// These two server answers are only logged.
    /// </summary>
    private void OnSaveExternalInvite(CommandData data)
    {
        Debug.Log("OnSaveExternalInvite: " + data);
    }
    
    private void OnActivateExternalInviteAward(CommandData data)
    {
        Debug.Log("OnActivateExternalInviteAward: " + data);
    }
    
    #endregion
}
