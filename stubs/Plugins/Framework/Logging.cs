// Stands in for the maker's application framework: the logging interfaces.
using System;

namespace Zalderex.GameServices.Logging
{
    public interface ILogManager
    {
        ILogger GetLogger(Type type);
    }

    public interface ILogger
    {
        void Warning(Func<string> buildMessageHandler);

        void Info(Func<string> buildMessageHandler);

        void Debug(Func<string> buildMessageHandler);

        void Error(Func<string> buildMessageHandler);

        void Error(Func<string> buildMessageHandler, Exception exception);
    }
}
