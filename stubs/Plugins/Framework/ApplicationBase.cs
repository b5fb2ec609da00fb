// Stands in for the maker's application framework: the application's start and stop.
using Aratog.GameServices.Contextual;
using Zalderex.GameServices.Logging;

namespace Aratog.GameServices.Applications
{
    public abstract class ApplicationBase
    {
        private IGlobalContext context;

        // Makes the context current, initializes it, then starts the application.
        public void Start(object[] args)
        {
            context = CreateContext();
            GlobalContextManager.Current = context;
            context.Init();
            InternalStart(args);
            GetLogger().Info(() => "Application started");
        }

        // Stops the application, then unloads its context; nothing happens if it never started.
        public void Stop()
        {
            if (context == null)
            {
                return;
            }
            InternalStop();
            context.Unload();
            if (GlobalContextManager.Current == context)
            {
                GlobalContextManager.Current = null;
            }
            context = null;
            GetLogger().Info(() => "Application stopped");
        }

        protected abstract IGlobalContext CreateContext();

        protected abstract void InternalStart(object[] args);

        protected abstract void InternalStop();

        private ILogger GetLogger()
        {
            return GlobalContextManager.GetLogger(GetType());
        }
    }
}
