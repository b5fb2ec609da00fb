/*
 * Logs the player in through the native IdcLib library, using a token set in the Inspector or
 * taken from the -idctk command-line flag. DoLogin runs from Start when _loginOnStart is set, or
 * when IDCManager calls it. It passes the game ID and token to getIdcInfo along with preallocated
 * string buffers, then copies the returned user ID, account ID, nick, login and password hash into
 * fields exposed as read-only properties. Failures leave a readable message in LoginError, taken
 * from the GetUserInfoErrorCodes table.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Text;

    /// <summary>
    /// The following interfaces will provide your game's the ability to communicate with the IDC SDK. 
    /// Pay careful attention to the method parameters, some must be allocated first. 
    /// The following interface will provide you the ability to make a couple requests through the IDC API such as the account ID, login, and if provided, the character name.
    /// </summary>
    public class idcLoginScript : MonoBehaviour
    {
        /// <summary>
        /// Sent to the native call as the game identifier on every login.
        /// </summary>
        public const string gameID = "YOUR_IDC_GAME_ID";
        /// <summary>
        /// These fields are filled by doIdcLogin through out parameters and stay null until a login
        /// runs. The one exception is a missing token, which sets _login and _passMD5 to fixed
        /// text.
        /// </summary>
        private string _login;
        private string _passMD5;
        private string _idcUserId;
        private string _accountId;
        private string _nick;
        

        #region Dll Imports
        /// <summary>
        /// getIdcInfo writes its results into the StringBuilder buffers passed to it and returns
        /// its status code in the IntPtr.
        /// </summary>
        [DllImport("IdcLib")]
        private static extern IntPtr getIdcUuid(StringBuilder uuid);
        [DllImport("IdcLib")]
        private static extern IntPtr getIdcInfo(StringBuilder gameid, StringBuilder token, StringBuilder iduserIDC, StringBuilder accountid, StringBuilder nick, StringBuilder login, StringBuilder pass);
        #endregion

        #region Variables
        /// <summary>
        /// log in automatic on game start
        /// </summary>
        [SerializeField]
        private bool _loginOnStart = true;
        const string pluginVersion = "161031";        //this is used only for debugging, this indicates the version of the plugin that you are using.
        public string token = "";                   //this is used for command line start, it supersedes the command line build option
        
        public string Login
        {
            get { return _login;}
        }
        public string PassMD5
        {
            get {return _passMD5; }
        }
        public string IDCUserId
        {
            get {return _idcUserId;}
        }
        public string AccountId
        {
            get {return _accountId;}
        }
        public string Nick
        {
            get {return _nick; }
        }
        
        /// <summary>
        /// Empty after a successful login, otherwise a status description or NO_IDC_TOKEN; it is
        /// reset at the start of each DoLogin.
        /// </summary>
        public string LoginError{get;private set;}
        #endregion Variables
        
        // Use this for initialization
        void Start()
        {
            if(_loginOnStart)
                DoLogin();
        }
        
        // Update is called once per frame
        void Update()
        {
        }
        
        /// <summary>
        /// Start the login process with the Idc Plugin and API.
        /// </summary>
        public void DoLogin()
        {
            //try to get token from command line
            if(token == string.Empty)
            {
                // An empty token is replaced by the value after -idctk. Once found it is kept, so
                // later DoLogin calls reuse it.
                token = getTokenFromCommandLine();
            }
            Debug.Log("start loggin in for IDC");
            
            LoginError = string.Empty;
            // Without a token, no native call is made.
            if (token.Length > 0)
            {
                // The account fields are overwritten even when the native status is not OK,
                // because doIdcLogin copies the buffers on both paths.
                string username = doIdcLogin(gameID, token, out _idcUserId, out _accountId, out _nick, out _login, out _passMD5);

                if ( username != null )
                {
                    // The login was successful, and the accountID was received.
                    Debug.Log("login successfull for IDC, accountid = " + username);
                }
                else
                {
                    // The login was not successful, and LoginError will have information as to what happened.
                    Debug.Log("Error logging in for IDC");
                }

            }
            else
            {
                _login = "No login";
                _passMD5 = "No pass";
                Debug.Log("You must define command line param -idctk");
                LoginError = "NO_IDC_TOKEN";
            }
        }
        
        /// <summary>
        /// Logins the into the IDC API.
        /// </summary>
        /// <returns>The idc login.</returns>
        /// <param name="gameIDParam">Game ID Param.</param>
        /// <param name="tokenParam">Token Param.</param>
        /// <param name="idcUserId">IDC user Identifier.</param>
        /// <param name="accountId">Account Id's.</param>
        /// <param name="nick">Nick.</param>
        /// <param name="login">Login.</param>
        /// <param name="passMD5">Pass MD5.</param>
        public string doIdcLogin(string gameIDParam, string tokenParam, out string idcUserId, out string accountId, out string nick, out string login, out string passMD5)
        {
            // retVal stays null unless the native status is OK, which is how DoLogin tells success
            // from failure.
            string retVal = null;
            Debug.Log("UnityIdcLogin.dll - Plug-in version: " + pluginVersion + " \n");

            // The inputs are wrapped in StringBuilder too, because getIdcInfo declares every
            // parameter that way.
            StringBuilder gameID = new StringBuilder(gameIDParam);
            StringBuilder token = new StringBuilder(tokenParam);

            //This string buffer must be allocated with memory prior to be used. Use the following example below or increase the number of spaces:
            //Supposing your nicknames can not be longher than 100 chars
            StringBuilder iduserIDC = new StringBuilder();
                // The space padding sets the buffer length handed to native code. The MEMORY_ERROR
                // message asks for 256 characters for login and 100 for the rest, matching these
                // sizes.
                iduserIDC.Append(' ', 100); // allocate string buffer for 100 chars

            StringBuilder accountid = new StringBuilder();
                accountid.Append(' ', 100); // allocate string buffer for 100 chars

            StringBuilder nickBuffer = new StringBuilder();
                nickBuffer.Append(' ', 100);   // allocate string buffer for 100 chars

            StringBuilder loginBuffer = new StringBuilder();
                loginBuffer.Append(' ', 256);

            StringBuilder passBuffer = new StringBuilder();
                passBuffer.Append(' ', 100);

            IntPtr returnvalue = getIdcInfo(gameID, token, iduserIDC, accountid, nickBuffer, loginBuffer, passBuffer);

            // The pointer-sized return is read as an int status and compared against
            // GetUserInfoErrorCodes.
            int retVal_int = returnvalue.ToInt32();
            Debug.Log("UnityIdcLogin.dll - status: " + retVal_int + " \n");

            if (retVal_int == GetUserInfoErrorCodes.OK)
            {
                retVal = accountid.ToString();
            }
            else
            {
                // The assignment inside the log call also stores the description in LoginError.
                Debug.Log("UnityIdcLogin.dll - error: " + (LoginError = getUserInfoErrorDescription(retVal_int)) + " \n");
            }

            idcUserId = iduserIDC.ToString();
            accountId = accountid.ToString();
            nick = nickBuffer.ToString();
            login = loginBuffer.ToString();
            passMD5 = passBuffer.ToString();

            return retVal;
        }

        /// <summary>
        /// Return the List of Error Codes
        /// </summary>
        /// <returns>Returns a string with the description of errors</returns>
        /// <param name="errorNumber">The code number to check in the list</param>
        private string getUserInfoErrorDescription(int errorNumber)
        {
            // Unknown codes give Undefined error. OK is mapped too, although doIdcLogin only asks
            // for a description on failure.
            switch (errorNumber)
            {
                case GetUserInfoErrorCodes.OK:
                    return "Login OK";
                case GetUserInfoErrorCodes.NON_REGISTERED:
                    return "User is not registered in this game";
                case GetUserInfoErrorCodes.INVALID:
                    return "Invalid User ID";
                case GetUserInfoErrorCodes.BANNED:
                    return "Banned";
                case GetUserInfoErrorCodes.SESSION_UNAVAILABLE:
                    return "Session not available";
                case GetUserInfoErrorCodes.SESSION_EXPIRED:
                    return "Sesion expired. Please generate a new token";
                case GetUserInfoErrorCodes.TOKEN_UUID_MISMATCH:
                    return "Token a UUID do not match";
                case GetUserInfoErrorCodes.MEMORY_ERROR:
                    return "Memory error. Please reserve enough memory for the reference string variables (256 for login, 100 for the rest). Make sure all the reference variables have memory reserved";
                case GetUserInfoErrorCodes.INVALID_DATA:
                    return "Invalid data received";
                case GetUserInfoErrorCodes.CONNECTION_ERROR:
                    return "Connection problem";
                default:
                return "Undefined error";
            }
        }
        
        public static string getTokenFromCommandLine()
        {
            return getParamFromCommandLine("-idctk");
        }
		
		public static string getGameIDFromCommandLine()
        {
            return getParamFromCommandLine("-idcgameid");
        }
		
        /// <summary>
        /// Returns the argument after the last occurrence of paramName, or empty when the flag is
        /// absent or is the last argument. For example, the arguments game -idctk abc give abc.
        /// Matching is exact and case-sensitive.
        /// </summary>
        public static string getParamFromCommandLine(string paramName)
        {
            string result = string.Empty;
            string[] commandLine = Environment.GetCommandLineArgs();
            int indexOfParam = -1;

            for (int i = 0; i < commandLine.Length; ++i)
            {
                if (commandLine[i].Equals(paramName))
                {
                    indexOfParam = i + 1;
                }
            }

            // indexOfParam is i + 1, so a flag in the final position points past the array and is
            // rejected here.
            if (indexOfParam >= 0 && indexOfParam < commandLine.Length)
            {
                result = commandLine[indexOfParam];
            }
            return result;
        }
    }
    
    /// <summary>
    /// Get user info error codes.
    /// </summary>
    public struct GetUserInfoErrorCodes
    {
        public const int OK = 0;
        public const int NON_REGISTERED = 1;
        public const int INVALID = 3;
        public const int BANNED = 4;
        public const int SESSION_UNAVAILABLE = 7;
        public const int SESSION_EXPIRED = 8;
        public const int TOKEN_UUID_MISMATCH = 9;
        public const int MEMORY_ERROR = 100;
        public const int INVALID_DATA = 400;
        public const int CONNECTION_ERROR = 404;
    }
