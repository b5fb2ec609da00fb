/*
 * Adapts the ILogger interface to Unity's console. UnityLogManager returns a new UnityLogger on
 * every call and ignores the requested type. Each logger level maps to one Debug call and builds
 * its message from the supplied delegate only when it actually logs.
 */
using System;
using Zalderex.GameServices.Logging;
using UnityEngine;

namespace Assets.Scripts.Logging
{
    public class UnityLogManager : ILogManager
    {
        public ILogger GetLogger(Type type)
        {
            return new UnityLogger();
        }
    }
    public class UnityLogger : ILogger
    {
        public void Warning(Func<string> buildMessageHandler)
        {
            UnityEngine.Debug.LogWarning(buildMessageHandler());
        }

        public void Info(Func<string> buildMessageHandler)
        {
            UnityEngine.Debug.Log(buildMessageHandler());
        }

        public void Debug(Func<string> buildMessageHandler)
        {
            // Outside development builds the message is dropped, and the delegate is never
            // invoked.
            if(UnityEngine.Debug.isDebugBuild)
                UnityEngine.Debug.Log(buildMessageHandler());
        }

        public void Error(Func<string> buildMessageHandler)
        {
            UnityEngine.Debug.LogError(buildMessageHandler());
        }

        public void Error(Func<string> buildMessageHandler, Exception exception)
        {
            // The message and the exception become two separate console entries, with the message
            // first.
            UnityEngine.Debug.LogError(buildMessageHandler());
            UnityEngine.Debug.LogException(exception);
        }
    }
}
