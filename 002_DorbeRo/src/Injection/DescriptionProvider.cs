using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Injection
{
    /// <summary>
    /// Describes what the injector fills in a type: the [Inject] fields and properties, and the
    /// methods marked with an attribute mapped by MapAttribute, which run after the injection.
    /// </summary>
    public class DescriptionProvider
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public class Description
        {
            public readonly List<FieldInfo> Fields = new List<FieldInfo>();
            public readonly List<PropertyInfo> Properties = new List<PropertyInfo>();
            public readonly List<MethodInfo> Methods = new List<MethodInfo>();
        }

        private readonly List<Type> _attributes = new List<Type>();
        private readonly Dictionary<Type, Description> _descriptions = new Dictionary<Type, Description>();

        public void MapAttribute<T>() where T : Attribute
        {
            if (!_attributes.Contains(typeof (T)))
            {
                _attributes.Add(typeof (T));
                _descriptions.Clear();
            }
        }

        public Description Describe(Type type)
        {
            Description description;
            if (_descriptions.TryGetValue(type, out description))
                return description;

            description = new Description();
            // Each level of the hierarchy is read on its own, so private members of base classes
            // are found too.
            for (var t = type; t != null && t != typeof (object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Flags))
                    if (field.IsDefined(typeof (Inject), true))
                        description.Fields.Add(field);
                foreach (var property in t.GetProperties(Flags))
                    if (property.CanWrite && property.IsDefined(typeof (Inject), true))
                        description.Properties.Add(property);
                foreach (var method in t.GetMethods(Flags))
                    if (method.GetParameters().Length == 0 && _attributes.Any(a => method.IsDefined(a, true)))
                        description.Methods.Add(method);
            }
            _descriptions.Add(type, description);
            return description;
        }
    }
}
