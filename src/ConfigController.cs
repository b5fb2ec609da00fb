/*
 * Keeps one instance that asks the server for all configs the first time Instance is read. The
 * reply is parsed into one object per config type and stored by type, and then the flag is set and
 * the event raised. Config classes read theirs through getConfig, so code that runs before the
 * reply should wait on the flag or the event.
 */
using System;
using System.Collections.Generic;
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Net;

namespace AstroLords.Configs
{
    /// <summary>
    /// Downloads all configs from the server when first used.
    /// </summary>
    public class ConfigController
    {
        private static ConfigController _instance;

        private readonly Dictionary<Type, object> _configs = new Dictionary<Type, object>();

        public event Action OnDownloadConfigCompleteEvent;

        public static ConfigController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConfigController();
                    // The request is sent only here, so it happens once per instance. The reply
                    // arrives in a later frame.
                    _instance.DownloadConfigs();
                }
                return _instance;
            }
        }

        public bool IsDownloadedAllConfigs { get; private set; }

        /// <summary>
        /// Null until the configs are downloaded.
        /// </summary>
        public T getConfig<T>() where T : class
        {
            object config;
            _configs.TryGetValue(typeof(T), out config);
            return config as T;
        }

        private void DownloadConfigs()
        {
            NetworkCommandsProcessor.Instance.Send(new CommandData(ServerCommand.GetConfigs), (response, request) =>
            {
                // An error reply leaves the store empty, the flag false and the event unraised.
                if (NetworkCommandsProcessor.ShowErrorIfExists(response))
                {
                    return;
                }

                CommandData configs = response.GetData("configs");
                _configs[typeof(ConfigMobileInApp)] = new ConfigMobileInApp(configs.GetData("ConfigMobileInApp"));
                _configs[typeof(ConfigCurrencyExchange)] = new ConfigCurrencyExchange(configs.GetData("ConfigCurrencyExchange"));
                _configs[typeof(ProfileConfig)] = new ProfileConfig(configs.GetData("ProfileConfig"));
                IsDownloadedAllConfigs = true;

                if (OnDownloadConfigCompleteEvent != null)
                {
                    OnDownloadConfigCompleteEvent();
                }
            });
        }
    }
}
