/*
 * Registers a tool package that adds a command target and a user options category, and supplies
 * the settings objects and a reflection bridge for running actions. Initialize picks one of two
 * settings classes based on an ini file in the startup directory. Both classes read and write
 * per-user values under the same group through ConfigurationHelper. WorkWithPlusWrapper loads
 * another assembly by name at call time and invokes its actions by reflection, without referencing
 * its types directly.
 */
using Artech.Architecture.Common.Services;
using Artech.Packages.Patterns;
using System;

namespace DalbeTo.Extensions.WWPPackages
{
    [System.Runtime.InteropServices.Guid("CB4A0E65-1D75-4046-91B6-47FC846BEF88")]
    public class WWPPackage : Artech.Architecture.UI.Framework.Packages.AbstractPackageUI
    {
        /// <summary>
        /// Hides the base class's guid with the value read from this class's Guid attribute, so
        /// both identify the package the same way.
        /// </summary>
        public new static Guid guid = typeof(WWPPackage).GUID;

        public override string Name { get { return "WorkWithPlus for Web Package"; } }

        public override void Initialize(IGxServiceProvider services)
        {
            base.Initialize(services);

            // Runs after base.Initialize has received the service provider, so the command target
            // is added to an already initialized package.
            AddCommandTarget(new CommandManager());

            // The ini file is looked up in the startup directory. Contains is an exact,
            // case-sensitive match, so a line written as "Product88=16" without spaces fails the
            // check and selects the plain UserConfiguration.
            string gxlmFile = System.IO.Path.Combine(Artech.Common.Helpers.IO.PathHelper.StartupPath, "gxlmgr_wwp.ini");
            if (System.IO.File.Exists(gxlmFile) && System.IO.File.ReadAllText(gxlmFile).Contains("Product88 = 16"))
            {
                // Both branches register the same category key, so exactly one options page exists
                // for "DalbeTo_WWP"; only the configuration object behind it differs.
                Artech.Architecture.UI.Framework.Services.UIServices.ToolsOptions.RegisterCategory(new Artech.Architecture.UI.Framework.Services.ConfigurationCategory("DalbeTo_WWP", Messages.SETT_WWPCategory, new UserConfigurationWithReadOnly()));
            }
            else
            {
                Artech.Architecture.UI.Framework.Services.UIServices.ToolsOptions.RegisterCategory(new Artech.Architecture.UI.Framework.Services.ConfigurationCategory("DalbeTo_WWP", Messages.SETT_WWPCategory, new UserConfiguration()));
            }
        }
    }

    /// <summary>
    /// Per-user settings shown as properties, with display names and descriptions taken from
    /// Messages resource keys. Each getter reads its stored string; when it is missing or
    /// unparsable, the getter stores a default and returns it, so reading can also write.
    /// </summary>
    public class UserConfiguration
    {
        /// <summary>
        /// Shared with the subclass, which stores its setting in the same group.
        /// </summary>
        public const string SETTINGS_GROUP = "DalbeTo_WWP";
        private const string SETTINGS_INSTANCE_EDITOR = "InstanceEditor";
        [Artech.Common.Localization.LocalizedDisplayNameAttribute(typeof(Messages), "SETT_InstanceEditor_Name")]
        [Artech.Common.Localization.LocalizedDescriptionAttribute(typeof(Messages), "SETT_InstanceEditor_Description")]
        public InstanceEditorMode InstanceEditor
        {
            get
            {
                int result;
                string editor = null;
                // The value is stored as the enum's integer text. For example, "2" parses to 2 and
                // casts to Both, while a missing value or text such as "abc" takes the else
                // branch.
                if (Artech.Common.Helpers.ConfigurationHelper.TryGetUserSetting(SETTINGS_GROUP, SETTINGS_INSTANCE_EDITOR, out editor) && int.TryParse(editor, out result))
                {
                    return (InstanceEditorMode)result;
                }
                else
                {
                    // Writes "1", which matches SmartView = 1, so later reads find a stored value
                    // and skip this branch.
                    Artech.Common.Helpers.ConfigurationHelper.SetUserSetting(SETTINGS_GROUP, SETTINGS_INSTANCE_EDITOR, "1");
                    return InstanceEditorMode.SmartView;
                }
            }
            set
            {
                // Persists the integer, not the name; for example, TreeView is stored as "0".
                Artech.Common.Helpers.ConfigurationHelper.SetUserSetting(SETTINGS_GROUP, SETTINGS_INSTANCE_EDITOR, ((int)value).ToString());
            }
        }

        /// <summary>
        /// The numbers are what gets stored, so renumbering these members changes how existing
        /// saved settings are read.
        /// </summary>
        public enum InstanceEditorMode
        {
            TreeView = 0,
            SmartView = 1,
            Both = 2
        }

        private const string SETTINGS_SHOW_CUSTOM_PROPS = "ShowCustomProperties";
        [Artech.Common.Localization.LocalizedDisplayNameAttribute(typeof(Messages), "SETT_ShowCustomProperties_Name")]
        [Artech.Common.Localization.LocalizedDescriptionAttribute(typeof(Messages), "SETT_ShowCustomProperties_Description")]
        public bool ShowCustomProperties
        {
            get
            {
                bool result;
                string setting = null;
                // bool.TryParse ignores case, so the "True"/"False" text written by bool.ToString
                // reads back correctly.
                if (Artech.Common.Helpers.ConfigurationHelper.TryGetUserSetting(SETTINGS_GROUP, SETTINGS_SHOW_CUSTOM_PROPS, out setting) && bool.TryParse(setting, out result))
                {
                    return result;
                }
                else
                {
                    // false.ToString() stores "False", which the parse above accepts on the next
                    // read.
                    Artech.Common.Helpers.ConfigurationHelper.SetUserSetting(SETTINGS_GROUP, SETTINGS_SHOW_CUSTOM_PROPS, false.ToString());
                    return false;
                }
            }
            set
            {
                Artech.Common.Helpers.ConfigurationHelper.SetUserSetting(SETTINGS_GROUP, SETTINGS_SHOW_CUSTOM_PROPS, value.ToString());
            }
        }


        private const string SETTINGS_SHOW_THEME_UPDATES_OPTIONS = "ShowThemeUpdatesOption";
        [Artech.Common.Localization.LocalizedDisplayNameAttribute(typeof(Messages), "SETT_ShowThemeUpdatesOption_Name")]
        [Artech.Common.Localization.LocalizedDescriptionAttribute(typeof(Messages), "SETT_ShowThemeUpdatesOption_Description")]
        public bool ShowThemeUpdatesOption
        {
            get
            {
                bool result;
                string setting = null;
                // Same read-or-default pattern as ShowCustomProperties, with false as the default.
                if (Artech.Common.Helpers.ConfigurationHelper.TryGetUserSetting(SETTINGS_GROUP, SETTINGS_SHOW_THEME_UPDATES_OPTIONS, out setting) && bool.TryParse(setting, out result))
                {
                    return result;
                }
                else
                {
                    Artech.Common.Helpers.ConfigurationHelper.SetUserSetting(SETTINGS_GROUP, SETTINGS_SHOW_THEME_UPDATES_OPTIONS, false.ToString());
                    return false;
                }
            }
            set
            {
                Artech.Common.Helpers.ConfigurationHelper.SetUserSetting(SETTINGS_GROUP, SETTINGS_SHOW_THEME_UPDATES_OPTIONS, value.ToString());
            }
        }
    }

    /// <summary>
    /// Used only when the ini check in Initialize passes; it adds one bool setting to the three it
    /// inherits.
    /// </summary>
    public class UserConfigurationWithReadOnly : UserConfiguration
    {
        /// <summary>
        /// This key text is the stored setting name, so changing its spelling would make existing
        /// stored values unreachable.
        /// </summary>
        private const string SETTINGS_USE_READ_ONLY = "UseReadOnlyLincense";
        [Artech.Common.Localization.LocalizedDisplayNameAttribute(typeof(Messages), "SETT_UseReadOnlyLicense_Name")]
        [Artech.Common.Localization.LocalizedDescriptionAttribute(typeof(Messages), "SETT_UseReadOnlyLicense_Description")]
        public bool UseReadOnlyLicense
        {
            get
            {
                bool result;
                string useReadOnly = null;
                if (Artech.Common.Helpers.ConfigurationHelper.TryGetUserSetting(SETTINGS_GROUP, SETTINGS_USE_READ_ONLY, out useReadOnly) && bool.TryParse(useReadOnly, out result))
                {
                    return result;
                }
                else
                {
                    Artech.Common.Helpers.ConfigurationHelper.SetUserSetting(SETTINGS_GROUP, SETTINGS_USE_READ_ONLY, false.ToString());
                    return false;
                }
            }
            set
            {
                Artech.Common.Helpers.ConfigurationHelper.SetUserSetting(SETTINGS_GROUP, SETTINGS_USE_READ_ONLY, value.ToString());
            }
        }
    }

    internal static class WorkWithPlusWrapper
    {
        internal static Guid Id = new Guid("07135890-56fc-489b-b408-063722fa9f7d");

        /// <summary>
        /// Convenience overload that passes no parameter object.
        /// </summary>
        internal static void ExecuteAction(int action)
        {
            ExecuteAction(action, null);
        }

        /// <summary>
        /// Each step of the reflection chain is checked, and a missing piece throws a message
        /// naming it: assembly, pattern instance, GetPackagesActions, its result, then
        /// ExecuteAction.
        /// </summary>
        internal static void ExecuteAction(int action, object parameterObj)
        {
            try
            {
                // The assembly is loaded by its full display name on every call.
                var assembly = System.Reflection.Assembly.Load("DalbeTo.Patterns.WorkWithPlus, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null");
                if (assembly == null)
                    throw new Exception("ass DalbeTo.Patterns.WorkWithPlus is null");

                object pattern = assembly.CreateInstance("DalbeTo.Patterns.WorkWithPlus.WorkWithPattern");
                if (pattern == null)
                    throw new Exception("obj DalbeTo.Patterns.WorkWithPlus.WorkWithPattern is null");

                var methodGetPackageActionsInfo = pattern.GetType().GetMethod("GetPackagesActions", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                if (methodGetPackageActionsInfo == null)
                    throw new Exception("method GetPackagesActions is null");

                // GetPackagesActions is invoked with no arguments. The ExecuteAction found on its
                // result then receives the action number and the parameter object, in that order.
                var packageActions = methodGetPackageActionsInfo.Invoke(pattern, null);
                if (packageActions == null)
                    throw new Exception("packagesActions is null");

                var methodExecute = packageActions.GetType().GetMethod("ExecuteAction", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                if (methodExecute == null)
                    throw new Exception("method ExecuteAction is null");

                methodExecute.Invoke(packageActions, new object[] { action, parameterObj });
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a plain Exception whose message embeds the caught
                // exception's full text. This includes an exception thrown inside the invoked
                // action, which arrives wrapped by reflection. The caught exception is not
                // attached as InnerException.
                throw new Exception("An error ocurred while executing WorkWithPlus Tools action (" + ex.ToString() + ")");
            }
        }
    }
}
