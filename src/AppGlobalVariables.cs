using UnityEngine;

namespace Assets.Scripts.AstroLords.Config
{
    public enum AuthType
    {
        IDC,
        STEAM,
        FACEBOOK
    }

    public static class AppGlobalVariables
    {
        /// <summary>
        /// The login type of the current session, set by the login.
        /// </summary>
        public static AuthType authType = AuthType.IDC;

        /// <summary>
        /// The game server; the command-line argument -server URL overrides the default.
        /// </summary>
        public static string ServerUrl = GetServerUrl();

        /// <summary>
        /// Where the DLC bundles lie, ending with '/'.
        /// </summary>
        public static string DlcUrl = "file://" + Application.persistentDataPath + "/DLC/";

        public static bool UseDLC = false;

        public static bool ForEvvitra = false;
        public static string ZalderexGoogleAnalyticsId = "UA-XXXXXXX-Y";
        public static string ZalderexGoogleAnalyticsAppName = "Game";
        public static string EvvitraGoogleAnalyticsId = "UA-XXXXXXX-Z";
        public static string EvvitraGoogleAnalyticsAppName = "Game";

        public static string ClientLanguage = Application.systemLanguage.ToString();

        public static bool IsMobile
        {
            get
            {
                return Application.platform == RuntimePlatform.Android ||
                       Application.platform == RuntimePlatform.IPhonePlayer;
            }
        }

        private static string GetServerUrl()
        {
            string url = idcLoginScript.getParamFromCommandLine("-server");
            return url == string.Empty ? "http://127.0.0.1:8085/" : url;
        }
    }
}
