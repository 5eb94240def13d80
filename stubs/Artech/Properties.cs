// Stand-in for the IDE host's SDK (Artech.Common.Properties): property definitions, their
// resolvers and the property bag that answers values through them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Artech.Architecture.Common.Objects;

namespace Artech.Common.Properties
{
    public interface IResolver
    {
        /// <summary>
        /// The properties whose change makes the host evaluate the resolver again.
        /// </summary>
        string[] GetDependencies();
    }

    public interface IVisibleResolver : IResolver
    {
        bool IsVisible(IPropertyBag properties);
    }

    public interface IDefaultResolver : IResolver
    {
        bool GetDefaultValue(IPropertyBag properties, out object value);
    }

    public interface IApplyResolver : IResolver
    {
        bool IsApplicable(IPropertyBag properties);
    }

    public interface IReadOnlyResolver : IResolver
    {
        bool IsReadOnly(IPropertyBag properties);
    }

    public interface IValidResolver : IResolver { }
    public interface IValuesResolver : IResolver { }
    public interface IContextResolver : IResolver { }
    public interface IAfterSetValueHandler { }
    public interface IResourceManagerResolver { }

    /// <summary>
    /// What a user control definition names to give its properties resolvers; null means none.
    /// </summary>
    public interface IResolverFactory
    {
        IApplyResolver GetApplyResolver(string propName);
        IContextResolver GetContextResolver();
        IApplyResolver GetCustomApplyResolver(string propName);
        IDefaultResolver GetCustomDefaultResolver(string propName);
        IReadOnlyResolver GetCustomReadOnlyResolver(string propName);
        IValidResolver GetCustomValidResolver(string propName);
        IValuesResolver GetCustomValuesResolver(string propName);
        IVisibleResolver GetCustomVisibleResolver(string propName);
        IDefaultResolver GetDefaultResolver(string propName);
        IAfterSetValueHandler GetOnAfterSetValueHandler(string propName);
        IReadOnlyResolver GetReadOnlyResolver(string propName);
        IResourceManagerResolver GetResourceManagerResolver(string propName);
        IValidResolver GetValidResolver(string propName);
        IValuesResolver GetValuesResolver(string propName);
        IVisibleResolver GetVisibleResolver(string propName);
    }

    public interface IPropertyBag
    {
        T GetPropertyValue<T>(string name);
    }

    public class PropDefinition
    {
        public PropDefinition(string name, Type type, string category)
            : this(name, type, category, null, null, null)
        {
        }

        public PropDefinition(string name, Type type, string category, string description, object defaultValue)
            : this(name, type, category, description, name, defaultValue)
        {
        }

        public PropDefinition(string name, Type type, string category, string description, string displayName, object defaultValue)
        {
            Name = name;
            Type = type;
            Category = category;
            Description = description;
            DisplayName = displayName ?? name;
            DefaultValue = defaultValue;
            Resolvers = new List<IResolver>();
        }

        public string Name { get; private set; }
        public Type Type { get; private set; }
        public string Category { get; private set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public object DefaultValue { get; set; }
        public List<IResolver> Resolvers { get; private set; }
    }

    public class PropertiesDefinition : List<PropDefinition>
    {
        public PropertiesDefinition(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }

    public static class DefinitionsHelper
    {
        /// <summary>
        /// The key under which the host asks for the property definition of an object type.
        /// </summary>
        public static string GetPropertiesDefinitionKey<T>()
        {
            return GetPropertiesDefinitionKey(typeof(T));
        }

        internal static string GetPropertiesDefinitionKey(Type type)
        {
            return type.FullName;
        }
    }

    /// <summary>
    /// Property values by name (case-insensitive). A property that was not set answers its
    /// definition's default resolver, else its DefaultValue.
    /// </summary>
    public class PropertyBag : IPropertyBag
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public PropertyBag()
        {
            Definitions = new List<PropertiesDefinition>();
        }

        public PropertyBag(KBObject owner, PropertiesDefinition definition)
            : this()
        {
            Owner = owner;
            Definitions.Add(definition);
        }

        /// <summary>
        /// The object whose properties these are, if any.
        /// </summary>
        public KBObject Owner { get; private set; }

        /// <summary>
        /// The object's own definition, and those that the host adds from the packages' providers.
        /// </summary>
        public List<PropertiesDefinition> Definitions { get; private set; }

        public PropDefinition GetPropertyDefinition(string name)
        {
            return Definitions.SelectMany(d => d).FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public object GetPropertyValue(string name)
        {
            object value;
            if (m_Values.TryGetValue(name, out value))
            {
                return value;
            }
            PropDefinition prop = GetPropertyDefinition(name);
            if (prop == null)
            {
                return null;
            }
            foreach (IDefaultResolver resolver in prop.Resolvers.OfType<IDefaultResolver>())
            {
                if (resolver.GetDefaultValue(this, out value))
                {
                    return value;
                }
            }
            return prop.DefaultValue;
        }

        public T GetPropertyValue<T>(string name)
        {
            object value = GetPropertyValue(name);
            if (value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            if (typeof(T).IsEnum)
            {
                return (T)Enum.Parse(typeof(T), value.ToString());
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public string GetPropertyValueString(string name)
        {
            object value = GetPropertyValue(name);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public void SetPropertyValue(string name, object value)
        {
            m_Values[name] = value;
        }

        /// <summary>
        /// How the host's property grid decides to list a property: every visible and apply
        /// resolver of its definition must agree.
        /// </summary>
        public bool IsVisible(string name)
        {
            PropDefinition prop = GetPropertyDefinition(name);
            return prop.Resolvers.OfType<IVisibleResolver>().All(r => r.IsVisible(this))
                && prop.Resolvers.OfType<IApplyResolver>().All(r => r.IsApplicable(this));
        }

        public bool IsReadOnly(string name)
        {
            return GetPropertyDefinition(name).Resolvers.OfType<IReadOnlyResolver>().Any(r => r.IsReadOnly(this));
        }
    }
}
