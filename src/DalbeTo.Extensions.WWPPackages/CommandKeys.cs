/*
 * Defines the command keys that CommandManager binds to handlers, each built from WWPPackage.guid
 * and a distinct command name string. Every key is held in a private static field that is
 * initialized when the class is first used. A read-only static property hands out that same
 * instance, so the key registered in CommandManager's constructor is the object exposed here.
 * Adding a command takes a key here plus an AddCommand call that pairs it with an Exec handler
 * and, optionally, a query delegate.
 */
using Artech.Common.Framework.Commands;
using Artech.Common.Properties;

namespace DalbeTo.Extensions.WWPPackages
{
    /// <summary>
    /// All members are static; the class carries no instance state.
    /// </summary>
    public class CommandKeys
    {
        /// <summary>
        /// Registered in CommandManager with ExecWWPImportTheme and QueryKBOpened, so it is enabled
        /// only while UIServices.KB, its CurrentKB and its CurrentModel are all non-null.
        /// </summary>
        private static CommandKey cmdWWPImportTheme = new CommandKey(WWPPackage.guid, "WWPImportTheme");
        public static CommandKey CmdWWPImportTheme { get { return cmdWWPImportTheme; } }

        /// <summary>
        /// Registered with no query delegate, and its handler starts GxLMgr.exe from the startup
        /// path instead of calling WorkWithPlusWrapper.
        /// </summary>
        private static CommandKey cmdWWPLicenceManager = new CommandKey(WWPPackage.guid, "WWPLicenceManager");
        public static CommandKey CmdWWPLicenceManager { get { return cmdWWPLicenceManager; } }

        /// <summary>
        /// This key and the uninstall and transfer keys below are registered only when
        /// Packages\Patterns\WorkWithPlus\Runtime.config exists under the startup path at the time
        /// CommandManager is constructed.
        /// </summary>
        private static CommandKey cmdWWPLicenceInfo = new CommandKey(WWPPackage.guid, "WWPLicenceInfo");
        public static CommandKey CmdWWPLicenceInfo { get { return cmdWWPLicenceInfo; } }

        private static CommandKey cmdWWPUninstallLicence = new CommandKey(WWPPackage.guid, "WWPUninstallLicence");
        public static CommandKey CmdWWPUninstallLicence { get { return cmdWWPUninstallLicence; } }

        private static CommandKey cmdWWPTransferLicence = new CommandKey(WWPPackage.guid, "WWPTransferLicence");
        public static CommandKey CmdWWPTransferLicence { get { return cmdWWPTransferLicence; } }

        /// <summary>
        /// The instance-wide keys from here through CmdWWPDeleteAttributeFromInstances are all
        /// gated by QueryKBOpened.
        /// </summary>
        private static CommandKey cmdWWPApplyAllInstances = new CommandKey(WWPPackage.guid, "WWPApplyAllInstances");
        public static CommandKey CmdWWPApplyAllInstances { get { return cmdWWPApplyAllInstances; } }

        private static CommandKey cmdWWPUpdateAllInstances = new CommandKey(WWPPackage.guid, "WWPUpdateAllInstances");
        public static CommandKey CmdWWPUpdateAllInstances { get { return cmdWWPUpdateAllInstances; } }

        private static CommandKey cmdWWPMarkAllInstancesAsUpdated = new CommandKey(WWPPackage.guid, "WWPMarkAllInstancesAsUpdated");
        public static CommandKey CmdWWPMarkAllInstancesAsUpdated { get { return cmdWWPMarkAllInstancesAsUpdated; } }

        private static CommandKey cmdWWPDeleteAttributeFromInstances = new CommandKey(WWPPackage.guid, "WWPDeleteAttributeFromInstances");
        public static CommandKey CmdWWPDeleteAttributeFromInstances { get { return cmdWWPDeleteAttributeFromInstances; } }

        /// <summary>
        /// Both migrate keys share QueryShowMigrateWWToWWP, which hides them unless the open model
        /// has an instance of one of the pattern types listed there, or has a cached "true" result.
        /// </summary>
        private static CommandKey cmdWWPMigrateFromWorkWithFull = new CommandKey(WWPPackage.guid, "WWPMigrateFromWorkWithFull");
        public static CommandKey CmdWWPMigrateFromWorkWithFull { get { return cmdWWPMigrateFromWorkWithFull; } }

        private static CommandKey cmdWWPMigrateFromWorkWithPartial = new CommandKey(WWPPackage.guid, "WWPMigrateFromWorkWithPartial");
        public static CommandKey CmdWWPMigrateFromWorkWithPartial { get { return cmdWWPMigrateFromWorkWithPartial; } }

        /// <summary>
        /// The title-filter key and the versioned theme-update keys through V14U1 share
        /// QueryShowThemeUpdateOptions, which adds a check on
        /// UserConfiguration.ShowThemeUpdatesOption to the open-knowledge-base check.
        /// </summary>
        private static CommandKey cmdWWPThemeUpdateTitleFilter = new CommandKey(WWPPackage.guid, "WWPThemeUpdateTitleFilter");
        public static CommandKey CmdWWPThemeUpdateTitleFilter { get { return cmdWWPThemeUpdateTitleFilter; } }

        private static CommandKey cmdWWPThemeUpdateV9_1 = new CommandKey(WWPPackage.guid, "WWPThemeUpdateV9_1");
        public static CommandKey CmdWWPThemeUpdateV9_1 { get { return cmdWWPThemeUpdateV9_1; } }

        private static CommandKey cmdWWPThemeUpdateV10_1 = new CommandKey(WWPPackage.guid, "WWPThemeUpdateV10_1");
        public static CommandKey CmdWWPThemeUpdateV10_1 { get { return cmdWWPThemeUpdateV10_1; } }

        private static CommandKey cmdWWPThemeUpdateV11_1 = new CommandKey(WWPPackage.guid, "WWPThemeUpdateV11_1");
        public static CommandKey CmdWWPThemeUpdateV11_1 { get { return cmdWWPThemeUpdateV11_1; } }

        private static CommandKey cmdWWPThemeUpdateV12_1 = new CommandKey(WWPPackage.guid, "WWPThemeUpdateV12_1");
        public static CommandKey CmdWWPThemeUpdateV12_1 { get { return cmdWWPThemeUpdateV12_1; } }

        private static CommandKey cmdWWPThemeUpdateV13 = new CommandKey(WWPPackage.guid, "WWPThemeUpdateV13");
        public static CommandKey CmdWWPThemeUpdateV13 { get { return cmdWWPThemeUpdateV13; } }

        private static CommandKey cmdWWPThemeUpdateV14 = new CommandKey(WWPPackage.guid, "WWPThemeUpdateV14");
        public static CommandKey CmdWWPThemeUpdateV14 { get { return cmdWWPThemeUpdateV14; } }

        private static CommandKey cmdWWPThemeUpdateV14U1 = new CommandKey(WWPPackage.guid, "WWPThemeUpdateV14U1");
        public static CommandKey CmdWWPThemeUpdateV14U1 { get { return cmdWWPThemeUpdateV14U1; } }

        /// <summary>
        /// Gated by QueryKBOpened like the instance-wide keys.
        /// </summary>
        private static CommandKey cmdWWPImpactMetadata = new CommandKey(WWPPackage.guid, "WWPImpactMetadata");
        public static CommandKey CmdWWPImpactMetadata { get { return cmdWWPImpactMetadata; } }

        /// <summary>
        /// The help, support, web and about keys are registered with no query delegate, and their
        /// handlers do not read the knowledge base or the selection.
        /// </summary>
        private static CommandKey cmdWWPHelpTopics = new CommandKey(WWPPackage.guid, "WWPHelpTopics");
        public static CommandKey CmdWWPHelpTopics { get { return cmdWWPHelpTopics; } }

        private static CommandKey cmdWWPTechnicalSupport = new CommandKey(WWPPackage.guid, "WWPTechnicalSupport");
        public static CommandKey CmdWWPTechnicalSupport { get { return cmdWWPTechnicalSupport; } }

        private static CommandKey cmdWWPWeb = new CommandKey(WWPPackage.guid, "WWPWeb");
        public static CommandKey CmdWWPWeb { get { return cmdWWPWeb; } }

        private static CommandKey cmdWWPAbout = new CommandKey(WWPPackage.guid, "WWPAbout");
        public static CommandKey CmdWWPAbout { get { return cmdWWPAbout; } }

        /// <summary>
        /// Registered with QueryIsKBObjectWithWWPSelected, so it is enabled only when exactly one
        /// supported object is in context and it has a pattern instance for WorkWithPlusWrapper.Id.
        /// </summary>
        private static CommandKey cmdWWPSaveAs = new CommandKey(WWPPackage.guid, "WWPSaveAs");
        public static CommandKey CmdWWPSaveAs { get { return cmdWWPSaveAs; } }

        /// <summary>
        /// Its query accepts the same case as the save-as key and also accepts an object whose
        /// parent's type equals WorkWithPlusWrapper.Id.
        /// </summary>
        private static CommandKey cmdWWPOpenInstance = new CommandKey(WWPPackage.guid, "WWPOpenInstance");
        public static CommandKey CmdWWPOpenInstance { get { return cmdWWPOpenInstance; } }

    }
}
