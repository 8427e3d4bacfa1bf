using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Injection
{
    /// <summary>
    /// The container: types are mapped to providers; Get resolves a type here or in the parent;
    /// Inject fills the [Inject] fields and properties of an object. A type mapped nowhere
    /// resolves to null.
    /// </summary>
    public class Injector : IInjector
    {
        private readonly Dictionary<Type, IProvider> _providers = new Dictionary<Type, IProvider>();
        private readonly Dictionary<Type, object> _shared = new Dictionary<Type, object>();
        private DescriptionProvider _descriptionProvider;

        public Injector()
        {
        }

        public Injector(IInjector parent)
        {
            Parent = parent;
        }

        public IInjector Parent { get; set; }

        /// <summary>
        /// Shared with the parent, so an attribute mapped in a context also applies to the
        /// injectors built under it.
        /// </summary>
        public DescriptionProvider DescriptionProvider
        {
            get
            {
                if (_descriptionProvider == null)
                    _descriptionProvider = Parent != null ? Parent.DescriptionProvider : new DescriptionProvider();
                return _descriptionProvider;
            }
        }

        public IInjectionMap Map<T>()
        {
            return Map(typeof (T));
        }

        public IInjectionMap Map(Type type)
        {
            return new InjectionMap(this, type);
        }

        public void Unmap<T>()
        {
            Unmap(typeof (T));
        }

        /// <summary>
        /// A provider that is IDisposable is disposed when it is unmapped.
        /// </summary>
        public void Unmap(Type type)
        {
            IProvider provider;
            if (_providers.TryGetValue(type, out provider))
            {
                _providers.Remove(type);
                var disposable = provider as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        public IProvider GetProvider(Type type)
        {
            IProvider provider;
            _providers.TryGetValue(type, out provider);
            return provider;
        }

        internal void SetProvider(Type type, IProvider provider)
        {
            _providers[type] = provider;
        }

        internal object GetShared(Type type)
        {
            object instance;
            _shared.TryGetValue(type, out instance);
            return instance;
        }

        internal void SetShared(Type type, object instance)
        {
            _shared[type] = instance;
        }

        public bool IsMapped(Type type)
        {
            return _providers.ContainsKey(type) || (Parent is Injector && ((Injector) Parent).IsMapped(type));
        }

        public T Get<T>() where T : class
        {
            return Get(typeof (T)) as T;
        }

        public object Get(Type type)
        {
            IProvider provider;
            if (_providers.TryGetValue(type, out provider))
                return provider.Apply(this, type);
            return Parent != null ? Parent.Get(type) : null;
        }

        public void Inject(object target)
        {
            if (target == null)
                return;

            var description = DescriptionProvider.Describe(target.GetType());
            foreach (var field in description.Fields)
            {
                var value = Get(field.FieldType);
                if (value != null)
                    field.SetValue(target, value);
            }
            foreach (var property in description.Properties)
            {
                var value = Get(property.PropertyType);
                if (value != null)
                    property.SetValue(target, value, null);
            }
            foreach (var method in description.Methods)
                method.Invoke(target, null);
        }

        /// <summary>
        /// Builds the type through its [Inject] constructor, else its public constructor with the
        /// most parameters, each parameter resolved from the mappings.
        /// </summary>
        public object Construct(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof (Inject), true))
                              ?? constructors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                              ?? constructors.FirstOrDefault(c => c.GetParameters().Length == 0);
            if (constructor == null)
                throw new InvalidOperationException("No constructor to build " + type);

            var parameters = constructor.GetParameters();
            var arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                arguments[i] = Get(parameters[i].ParameterType);
                if (arguments[i] == null && parameters[i].HasDefaultValue)
                    arguments[i] = parameters[i].DefaultValue;
            }
            return constructor.Invoke(arguments);
        }

        /// <summary>
        /// Builds and injects; created is told the instance before its members are injected, so
        /// two singletons can be injected into each other.
        /// </summary>
        public object Create(Type type, Action<object> created)
        {
            var instance = Construct(type);
            if (created != null)
                created(instance);
            Inject(instance);
            return instance;
        }

        /// <summary>
        /// Disposes the providers that are IDisposable; the mappings stay, so what is disposed
        /// after the injector (a context's links) still resolves.
        /// </summary>
        public void Dispose()
        {
            foreach (var provider in _providers.Values.Distinct().ToArray())
            {
                var disposable = provider as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }
    }
}
