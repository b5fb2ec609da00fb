namespace Astrolords.Datatypes
{
    /// <summary>
    /// The "cmd" of a request, and of its reply.
    /// </summary>
    public enum ServerCommand
    {
        Login,
        GetStorage,
        GetConfigs,
        PushSubscription,
        SetOnceFacebookId,
        GetRatingPage,
        SaveExternalInvite,
        ConvertTritiumToDeuterium,
        ClaimReward,
        GetLoginMethods,
        SendMailToDevelopers
    }

    public enum DeviceType
    {
        IPHONE,
        ANDROID
    }

    public enum NotificationType
    {
        ALL
    }
}
