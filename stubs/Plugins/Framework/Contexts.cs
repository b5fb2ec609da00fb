// Stands in for the maker's application framework: the container, the global context and its manager.
using System;
using System.Collections.Generic;
using Aratog.GameServices.Common;
using Zalderex.GameServices.Logging;

namespace Aratog.GameServices.Common
{
    public class SimpleIocContainer
    {
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public void Register<T>(T instance)
        {
            instances[typeof(T)] = instance;
        }

        public T Resolve<T>()
        {
            object instance;
            if (!instances.TryGetValue(typeof(T), out instance))
            {
                throw new InvalidOperationException("Nothing registered for " + typeof(T).FullName);
            }
            return (T)instance;
        }
    }
}

namespace Aratog.GameServices.Contextual
{
    public interface IGlobalContext
    {
        void Init();

        void Unload();

        T Get<T>();
    }

    // A context over a container: Init and Unload hand on to the subclass.
    public abstract class GlobalContextBase : IGlobalContext
    {
        private readonly SimpleIocContainer container;

        protected GlobalContextBase(SimpleIocContainer container)
        {
            this.container = container;
        }

        public void Init()
        {
            InternalInit();
        }

        public void Unload()
        {
            InternalUnload();
        }

        public void Set<T>(T instance)
        {
            container.Register(instance);
        }

        public T Get<T>()
        {
            return container.Resolve<T>();
        }

        protected abstract void InternalInit();

        protected abstract void InternalUnload();
    }

    public static class GlobalContextManager
    {
        public static ILogManager LogManager { get; private set; }

        public static IGlobalContext Current { get; internal set; }

        public static void SetLogManager(ILogManager logManager)
        {
            LogManager = logManager;
        }

        // The log manager's logger for the type.
        public static ILogger GetLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }
    }
}
