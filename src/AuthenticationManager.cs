namespace Assets.Scripts.Authentication
{
    /// <summary>
    /// Registered in the global context; it holds nothing yet.
    /// </summary>
    public interface IAuthenticationManager
    {
    }

    public class AuthenticationManager : IAuthenticationManager
    {
    }
}
