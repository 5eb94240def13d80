// Stand-in for the IDE host's SDK: the package base classes and the UI services that packages
// register with (Artech.Architecture.*.Packages, Artech.Architecture.UI.Framework.*).
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Common.Framework.Commands;
using Artech.Common.Properties;

namespace Artech.Architecture.Common.Services
{
    /// <summary>
    /// The host's services, handed to a package when it is initialized.
    /// </summary>
    public interface IGxServiceProvider
    {
    }
}

namespace Artech.Architecture.Common.Packages
{
    public interface IPropertiesProvider
    {
        bool HasExtendedProperties(string type);
        PropertiesDefinition GetDefinition(string objectType);
    }

    /// <summary>
    /// A package that the host loads: a name, the object types it adds, and the properties it
    /// defines.
    /// </summary>
    public abstract class AbstractPackage
    {
        private readonly List<Type> m_ObjectTypes = new List<Type>();

        public abstract string Name { get; }

        public virtual void Initialize(Artech.Architecture.Common.Services.IGxServiceProvider services)
        {
        }

        /// <summary>
        /// The object types that the package registered, for the host to create.
        /// </summary>
        public IList<Type> ObjectTypes
        {
            get { return m_ObjectTypes; }
        }

        protected void AddObjectType<T>() where T : KBObject
        {
            m_ObjectTypes.Add(typeof(T));
        }

        /// <summary>
        /// The base provider defines the properties of the package's own object types.
        /// </summary>
        public virtual IPropertiesProvider GetPropertiesProvider()
        {
            return new ObjectTypesPropertiesProvider(m_ObjectTypes);
        }

        private class ObjectTypesPropertiesProvider : IPropertiesProvider
        {
            private readonly IList<Type> m_Types;

            internal ObjectTypesPropertiesProvider(IList<Type> types)
            {
                m_Types = types;
            }

            public bool HasExtendedProperties(string type)
            {
                return GetDefinition(type) != null;
            }

            public PropertiesDefinition GetDefinition(string objectType)
            {
                Type type = m_Types.FirstOrDefault(t => DefinitionsHelper.GetPropertiesDefinitionKey(t) == objectType);
                return type == null ? null : ((KBObject)Activator.CreateInstance(type, new object[] { null })).Definition;
            }
        }
    }
}

namespace Artech.Architecture.BL.Framework.Packages
{
    public interface IGxPackageBL
    {
    }
}

namespace Artech.Architecture.UI.Framework.Packages
{
    /// <summary>
    /// A package with user interface: it adds command targets that answer the host's commands.
    /// </summary>
    public abstract class AbstractPackageUI : AbstractPackage
    {
        private readonly List<ICommandTarget> m_CommandTargets = new List<ICommandTarget>();

        public IList<ICommandTarget> CommandTargets
        {
            get { return m_CommandTargets; }
        }

        protected void AddCommandTarget(ICommandTarget target)
        {
            m_CommandTargets.Add(target);
        }
    }
}

namespace Artech.Architecture.UI.Framework.Helper
{
    using Artech.Architecture.UI.Framework.Packages;

    /// <summary>
    /// How the host runs a menu command: it asks the package's command targets in turn.
    /// </summary>
    public static class CommandHelper
    {
        /// <summary>
        /// The command's status, or null when no target of the package knows the key.
        /// </summary>
        public static CommandStatus QueryState(AbstractPackageUI package, CommandKey key, object context)
        {
            CommandStatus status = new CommandStatus();
            return package.CommandTargets.Any(t => t.QueryState(key, new CommandData(context), ref status)) ? status : null;
        }

        public static bool Exec(AbstractPackageUI package, CommandKey key, object context)
        {
            return package.CommandTargets.Any(t => t.Exec(key, new CommandData(context)));
        }
    }
}

namespace Artech.Architecture.UI.Framework.Services
{
    public class ConfigurationCategory
    {
        public ConfigurationCategory(string key, string name, object configuration)
        {
            Key = key;
            Name = name;
            Configuration = configuration;
        }

        public string Key { get; private set; }
        public string Name { get; private set; }
        public object Configuration { get; private set; }
    }

    /// <summary>
    /// The Tools > Options dialog: one page per category key.
    /// </summary>
    public class ToolsOptionsService
    {
        private readonly Dictionary<string, ConfigurationCategory> m_Categories = new Dictionary<string, ConfigurationCategory>();

        public void RegisterCategory(ConfigurationCategory category)
        {
            m_Categories[category.Key] = category;
        }

        public IEnumerable<ConfigurationCategory> Categories
        {
            get { return m_Categories.Values; }
        }
    }

    /// <summary>
    /// The knowledge base and model that the host has open, if any.
    /// </summary>
    public class KBService
    {
        public KnowledgeBase CurrentKB { get; set; }
        public KBModel CurrentModel { get; set; }
    }

    public static class UIServices
    {
        private static readonly ToolsOptionsService s_ToolsOptions = new ToolsOptionsService();
        private static readonly KBService s_KB = new KBService();

        public static ToolsOptionsService ToolsOptions
        {
            get { return s_ToolsOptions; }
        }

        public static KBService KB
        {
            get { return s_KB; }
        }
    }
}
