using Astrolords.Datatypes;

/// <summary>
/// The analytics addresses for the active and the effective registration.
/// </summary>
public class ProfileConfig
{
    public ProfileConfig(CommandData data)
    {
        ActiveRegistrationUrl = data.GetString("activeRegistrationUrl");
        RefUrl = data.GetString("refUrl");
    }

    public string ActiveRegistrationUrl { get; private set; }

    public string RefUrl { get; private set; }
}
