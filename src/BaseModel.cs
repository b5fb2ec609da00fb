using System;

namespace Assets.Scripts.Base.Logic
{
    public static class BaseModel
    {
        public static bool LoggedIn;

        public static event Action OnLoadBases;

        /// <summary>
        /// Fetches the player's storage, then tells the listeners.
        /// </summary>
        public static void LoadBases()
        {
            SyncCommand.SendUpdateUserStorage(() =>
            {
                if (OnLoadBases != null)
                {
                    OnLoadBases();
                }
            });
        }
    }
}
