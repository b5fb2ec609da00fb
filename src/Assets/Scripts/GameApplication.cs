/*
 * Unity component that drives the game's application lifetime. The static constructor installs a
 * Unity-backed log manager before any instance exists, Awake starts the inner application with no
 * arguments, and quitting stops it.
 */
using Aratog.GameServices.Applications;

namespace Assets.Scripts
{
    using UnityEngine;
    using Aratog.GameServices.Contextual;

    public sealed class GameApplication : MonoBehaviour
    {
        private readonly GameApplicationInternal _gameApplication = new GameApplicationInternal();

        static GameApplication()
        {
            GlobalContextManager.SetLogManager(new Logging.UnityLogManager());
        }

        public void Awake()
        {
            _gameApplication.Start(new object[0]);
        }

        public void OnApplicationQuit()
        {
            _gameApplication.Stop();
        }

        /// <summary>
        /// Supplies GameGlobalContext as the application's global context; its start and stop hooks
        /// add nothing of their own.
        /// </summary>
        private sealed class GameApplicationInternal : ApplicationBase
        {
            protected override IGlobalContext CreateContext()
            {
                return new GameGlobalContext();
            }

            protected override void InternalStart(object[] args)
            {
            }

            protected override void InternalStop()
            {
            }
        }
    }
}
