// Stand-in for the IDE host's SDK (Artech.Common.*): user settings, the startup folder, localized
// attributes, the command table and the selection. The host is not rebuilt; only what the
// packages and the host example call is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace Artech.Common.Helpers
{
    /// <summary>
    /// The user settings store: a string per group and key, kept for the running host.
    /// </summary>
    public static class ConfigurationHelper
    {
        private static readonly Dictionary<string, string> s_Settings = new Dictionary<string, string>();

        public static bool TryGetUserSetting(string group, string key, out string value)
        {
            lock (s_Settings)
            {
                return s_Settings.TryGetValue(group + "\\" + key, out value);
            }
        }

        public static void SetUserSetting(string group, string key, string value)
        {
            lock (s_Settings)
            {
                s_Settings[group + "\\" + key] = value;
            }
        }
    }
}

namespace Artech.Common.Helpers.IO
{
    public static class PathHelper
    {
        /// <summary>
        /// The folder of the running program.
        /// </summary>
        public static string StartupPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}

namespace Artech.Common.Localization
{
    /// <summary>
    /// Reads a string through the ResourceManager of a strongly typed resource class.
    /// </summary>
    internal static class ResourceText
    {
        internal static string Get(Type resourceType, string name)
        {
            PropertyInfo manager = resourceType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return ((ResourceManager)manager.GetValue(null, null)).GetString(name);
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly Type m_ResourceType;
        private readonly string m_Name;

        public LocalizedDisplayNameAttribute(Type resourceType, string name)
        {
            m_ResourceType = resourceType;
            m_Name = name;
        }

        public override string DisplayName
        {
            get { return ResourceText.Get(m_ResourceType, m_Name); }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly Type m_ResourceType;
        private readonly string m_Name;

        public LocalizedDescriptionAttribute(Type resourceType, string name)
        {
            m_ResourceType = resourceType;
            m_Name = name;
        }

        public override string Description
        {
            get { return ResourceText.Get(m_ResourceType, m_Name); }
        }
    }
}

namespace Artech.Common.Framework.Commands
{
    /// <summary>
    /// Identifies a command by its package and name.
    /// </summary>
    public class CommandKey
    {
        public CommandKey(Guid package, string name)
        {
            Package = package;
            Name = name;
        }

        public Guid Package { get; private set; }
        public string Name { get; private set; }

        public override bool Equals(object obj)
        {
            CommandKey other = obj as CommandKey;
            return other != null && other.Package == Package && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Package.GetHashCode() ^ Name.GetHashCode();
        }
    }

    public class CommandData
    {
        public CommandData(object context)
        {
            Context = context;
        }

        public object Context { get; private set; }
    }

    public enum CommandState
    {
        Enabled,
        DisabledAndHidden
    }

    public class CommandStatus
    {
        public CommandState State { get; set; }
    }

    public delegate bool ExecHandler(CommandData data);
    public delegate bool QueryHandler(CommandData data, ref CommandStatus status);

    /// <summary>
    /// What a package registers to answer the host's commands; false means the key is not its own.
    /// </summary>
    public interface ICommandTarget
    {
        bool Exec(CommandKey key, CommandData data);
        bool QueryState(CommandKey key, CommandData data, ref CommandStatus status);
    }

    /// <summary>
    /// A command target that keeps a table of keys, handlers and status queries.
    /// </summary>
    public class CommandDelegator : ICommandTarget
    {
        private readonly Dictionary<CommandKey, ExecHandler> m_Handlers = new Dictionary<CommandKey, ExecHandler>();
        private readonly Dictionary<CommandKey, QueryHandler> m_Queries = new Dictionary<CommandKey, QueryHandler>();

        public void AddCommand(CommandKey key, ExecHandler exec)
        {
            AddCommand(key, exec, null);
        }

        public void AddCommand(CommandKey key, ExecHandler exec, QueryHandler query)
        {
            m_Handlers[key] = exec;
            m_Queries[key] = query;
        }

        public bool Exec(CommandKey key, CommandData data)
        {
            ExecHandler exec;
            return m_Handlers.TryGetValue(key, out exec) && exec(data);
        }

        /// <summary>
        /// A command registered without a query is always enabled.
        /// </summary>
        public bool QueryState(CommandKey key, CommandData data, ref CommandStatus status)
        {
            if (!m_Handlers.ContainsKey(key))
            {
                return false;
            }
            QueryHandler query = m_Queries[key];
            status.State = CommandState.Enabled;
            return query == null || query(data, ref status);
        }
    }
}

namespace Artech.Common.Framework.Selection
{
    public interface ISelectionContainer
    {
        IEnumerable SelectedObjects { get; }
    }
}

namespace Artech.Common.Framework.Selection
{
    /// <summary>
    /// The host's selection: the objects selected in a view.
    /// </summary>
    public class SelectionContainer : ISelectionContainer
    {
        public SelectionContainer(params object[] selectedObjects)
        {
            SelectedObjects = selectedObjects;
        }

        public IEnumerable SelectedObjects { get; private set; }
    }
}
