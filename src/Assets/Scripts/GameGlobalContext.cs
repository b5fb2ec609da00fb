/*
 * Global context for the game, backed by a simple IoC container.
 */
using Assets.Scripts.Accounts;
using Assets.Scripts.Authentication;

namespace Assets.Scripts
{
    using Aratog.GameServices.Common;
    using Aratog.GameServices.Contextual;

    public sealed class GameGlobalContext : GlobalContextBase
    {
        public GameGlobalContext()
            : base(new SimpleIocContainer())
        {
        }

        /// <summary>
        /// Registers the account and authentication managers under their interfaces, so other code
        /// can resolve them from this context.
        /// </summary>
        protected override void InternalInit()
        {
            this.Set<IAccountManager>(new AccountManager());
            this.Set<IAuthenticationManager>(new AuthenticationManager());
        }

        protected override void InternalUnload()
        {
        }
    }
}
