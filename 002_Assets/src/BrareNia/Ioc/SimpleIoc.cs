using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Assets.BrareNia.Ioc
{
    /// <summary>
    /// The game's service container: one instance a registration, made on first request, its constructor's parameters
    /// taken from the container.
    /// </summary>
    public class SimpleIoc
    {
        private static SimpleIoc _default;
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public static SimpleIoc Default
        {
            get { return _default ?? (_default = new SimpleIoc()); }
        }

        public void Register<T>() where T : class
        {
            Register<T, T>();
        }

        public void Register<TInterface, TClass>() where TClass : class, TInterface
        {
            Add(typeof(TInterface), () => Create(typeof(TClass)));
        }

        public void Register<T>(Func<T> factory) where T : class
        {
            Add(typeof(T), () => factory());
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        public object GetInstance(Type type)
        {
            object instance;
            if (_instances.TryGetValue(type, out instance))
            {
                return instance;
            }
            Func<object> factory;
            if (!_factories.TryGetValue(type, out factory))
            {
                throw new InvalidOperationException("Type not registered: " + type.FullName);
            }
            instance = factory();
            _instances[type] = instance;
            return instance;
        }

        private void Add(Type type, Func<object> factory)
        {
            _factories[type] = factory;
            _instances.Remove(type);
        }

        private object Create(Type type)
        {
            var constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public)
                .OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => GetInstance(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }
}
