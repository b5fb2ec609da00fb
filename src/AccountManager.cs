namespace Assets.Scripts.Accounts
{
    /// <summary>
    /// Registered in the global context; it holds nothing yet.
    /// </summary>
    public interface IAccountManager
    {
    }

    public class AccountManager : IAccountManager
    {
    }
}
