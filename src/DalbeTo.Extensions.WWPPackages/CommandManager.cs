/*
 * Binds each key from CommandKeys to an Exec handler and, for most keys, to a query delegate that
 * decides whether the command is enabled or hidden; all of this happens in the constructor. Every
 * handler except ExecWWPLicenceManager forwards a fixed integer code to
 * WorkWithPlusWrapper.ExecuteAction, and two of them also pass the single KBObject that
 * GetKBObject picks from the command context. The query delegates build on QueryKBOpened: each one
 * calls it first and inspects the model or the selection only after it has set the state to
 * Enabled. The only state kept between calls lives in the model property WWP_WWInstancedInKB,
 * which caches the migrate check.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.Common.Objects;
using Artech.Common.Framework.Commands;
using Artech.Common.Helpers.IO;

using System.Diagnostics;
using Artech.Common.Framework.Selection;
using Artech.Architecture.UI.Framework.Helper;
using Artech.Packages.Patterns.Objects;
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;

namespace DalbeTo.Extensions.WWPPackages
{
    /// <summary>
    /// Handlers return true after they act, and query delegates also always return true; a query
    /// reports its answer only through status.State.
    /// </summary>
    class CommandManager : CommandDelegator
    {

        /// <summary>
        /// Every command is registered here. The third argument, when present, is the query
        /// delegate that is consulted for the command's status.
        /// </summary>
        public CommandManager()
        {

            // The file check runs once per instance, so the licence commands are registered only
            // if Runtime.config existed when this instance was built. Adding the file later does
            // not register them on an existing instance.
            if (File.Exists(Path.Combine(PathHelper.StartupPath, @"Packages\Patterns\WorkWithPlus\Runtime.config")))
            {
                AddCommand(CommandKeys.CmdWWPLicenceInfo, ExecWWPLicenceInfo, QueryKBOpened);
                AddCommand(CommandKeys.CmdWWPTransferLicence, ExecWWPTransferLicence, QueryKBOpened);
                AddCommand(CommandKeys.CmdWWPUninstallLicence, ExecWWPUninstallLicence, QueryKBOpened);

            }

            AddCommand(CommandKeys.CmdWWPImportTheme, ExecWWPImportTheme, QueryKBOpened);
            AddCommand(CommandKeys.CmdWWPMigrateFromWorkWithFull, ExecWWPMigrateFromWorkWith, QueryShowMigrateWWToWWP);
            AddCommand(CommandKeys.CmdWWPMigrateFromWorkWithPartial, ExecWWPMigrateFromWorkWithPartial, QueryShowMigrateWWToWWP);
            AddCommand(CommandKeys.CmdWWPThemeUpdateTitleFilter, ExecWWPThemeUpdateTitleFilter, QueryShowThemeUpdateOptions);
            AddCommand(CommandKeys.CmdWWPThemeUpdateV9_1, ExecWWPThemeUpdateV9_1, QueryShowThemeUpdateOptions);
            AddCommand(CommandKeys.CmdWWPThemeUpdateV10_1, ExecWWPThemeUpdateV10_1, QueryShowThemeUpdateOptions);
            AddCommand(CommandKeys.CmdWWPThemeUpdateV11_1, ExecWWPThemeUpdateV11_1, QueryShowThemeUpdateOptions);
            AddCommand(CommandKeys.CmdWWPThemeUpdateV12_1, ExecWWPThemeUpdateV12_1, QueryShowThemeUpdateOptions);
            AddCommand(CommandKeys.CmdWWPThemeUpdateV13, ExecWWPThemeUpdateV13, QueryShowThemeUpdateOptions);
            AddCommand(CommandKeys.CmdWWPThemeUpdateV14, ExecWWPThemeUpdateV14, QueryShowThemeUpdateOptions);
            AddCommand(CommandKeys.CmdWWPThemeUpdateV14U1, ExecWWPThemeUpdateV14U1, QueryShowThemeUpdateOptions);
            AddCommand(CommandKeys.CmdWWPImpactMetadata, ExecWWPImpactMetadata, QueryKBOpened);
            // These five commands are registered without a query delegate.
            AddCommand(CommandKeys.CmdWWPAbout, ExecWWPAbout);
            AddCommand(CommandKeys.CmdWWPHelpTopics, ExecWWPHelpTopics);
            AddCommand(CommandKeys.CmdWWPTechnicalSupport, ExecWWPTechnicalSupport);
            AddCommand(CommandKeys.CmdWWPWeb, ExecWWPWeb);
            AddCommand(CommandKeys.CmdWWPLicenceManager, ExecWWPLicenceManager);
            AddCommand(CommandKeys.CmdWWPApplyAllInstances, ExecWWPApplyAllInstances, QueryKBOpened);
            AddCommand(CommandKeys.CmdWWPUpdateAllInstances, ExecWWPUpdateAllInstances, QueryKBOpened);
            AddCommand(CommandKeys.CmdWWPMarkAllInstancesAsUpdated, ExecWWPMarkAllInstancesAsUpdated, QueryKBOpened);
            AddCommand(CommandKeys.CmdWWPDeleteAttributeFromInstances, ExecWWPDeleteAttributeFromInstances, QueryKBOpened);
            // SaveAs and OpenInstance use queries that apply the same GetKBObject rule as their
            // handlers, so the same test decides both the command's status and the object it acts
            // on.
            AddCommand(CommandKeys.CmdWWPSaveAs, ExecWWPSaveAs, QueryIsKBObjectWithWWPSelected);
            AddCommand(CommandKeys.CmdWWPOpenInstance, ExecWWPOpenInstance, QueryIsKBObjectGeneratedByWWPOrHasWWP);
        }

        /// <summary>
        /// The integer passed to ExecuteAction selects the wrapper action. Every handler here uses
        /// a distinct code, so reusing a code would make two commands run the same action.
        /// </summary>
        public bool ExecWWPImportTheme(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(12);
            return true;
        }

        public bool ExecWWPLicenceManager(CommandData commandData)
        {
            // Looks for GxLMgr.exe directly in the startup directory, not under the Packages
            // folder.
            string filePath = Path.Combine(PathHelper.StartupPath, "GxLMgr.exe");

            if (File.Exists(filePath))
            {
                Process.Start(filePath);
            }
            else
            {
                // A missing executable reaches the caller as an exception, not as a false result.
                throw new Exception("File not found: " + filePath);
            }
            return true;
        }

        public bool ExecWWPSaveAs(CommandData commandData)
        {
            // GetKBObject returns null unless exactly one non-null object of a supported type is
            // in context. In that case the command does nothing and still reports success.
            KBObject kbObject = GetKBObject(commandData);

            if (kbObject != null)
            {
                WorkWithPlusWrapper.ExecuteAction(11, kbObject);
            }

            return true;
        }
        public bool ExecWWPOpenInstance(CommandData commandData)
        {
            // Follows the same single-object rule as ExecWWPSaveAs; only the action code differs.
            KBObject kbObject = GetKBObject(commandData);

            if (kbObject != null)
            {
                WorkWithPlusWrapper.ExecuteAction(14, kbObject);
            }

            return true;
        }

        public bool ExecWWPUninstallLicence(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(1);
            return true;
        }
        public bool ExecWWPTransferLicence(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(2);
            return true;
        }
        public bool ExecWWPDeleteAttributeFromInstances(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(3);
            return true;
        }
        public bool ExecWWPApplyAllInstances(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(4);
            return true;
        }

        public bool ExecWWPMigrateFromWorkWith(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(5);
            return true;
        }

        public bool ExecWWPMigrateFromWorkWithPartial(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(13);
            return true;
        }
        public bool ExecWWPThemeUpdateTitleFilter(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(15);
            return true;
        }
        public bool ExecWWPThemeUpdateV9_1(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(16);
            return true;
        }
        public bool ExecWWPThemeUpdateV10_1(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(17);
            return true;
        }
        public bool ExecWWPThemeUpdateV11_1(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(18);
            return true;
        }
        public bool ExecWWPThemeUpdateV12_1(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(19);
            return true;
        }
        public bool ExecWWPThemeUpdateV13(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(20);
            return true;
        }
        public bool ExecWWPThemeUpdateV14(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(24);
            return true;
        }
        public bool ExecWWPThemeUpdateV14U1(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(25);
            return true;
        }

        public bool ExecWWPImpactMetadata(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(23);
            return true;
        }

        public bool ExecWWPLicenceInfo(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(6);

            return true;
        }

        public bool ExecWWPHelpTopics(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(7);
            return true;
        }

        public bool ExecWWPTechnicalSupport(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(8);
            return true;
        }
        public bool ExecWWPWeb(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(9);
            return true;
        }

        public bool ExecWWPAbout(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(10);
            return true;
        }

        public bool ExecWWPUpdateAllInstances(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(21);
            return true;
        }
        public bool ExecWWPMarkAllInstancesAsUpdated(CommandData commandData)
        {
            WorkWithPlusWrapper.ExecuteAction(22);
            return true;
        }

        /// <summary>
        /// Enables the command only when UIServices.KB, its CurrentKB and its CurrentModel are all
        /// non-null. The other queries call this first and depend on this check before they
        /// dereference CurrentModel.
        /// </summary>
        private bool QueryKBOpened(CommandData commandData, ref CommandStatus status)
        {
            // Resetting the state first means that a status left Enabled by an earlier step is
            // hidden whenever no knowledge base is open.
            status.State = CommandState.DisabledAndHidden;

            if (UIServices.KB != null && UIServices.KB.CurrentKB != null && UIServices.KB.CurrentModel != null)
                status.State = CommandState.Enabled;

            return true;
        }
        private bool QueryShowThemeUpdateOptions(CommandData data, ref CommandStatus status)
        {
            // The user configuration is consulted only when a knowledge base is open; otherwise
            // the hidden state set by QueryKBOpened stands.
            QueryKBOpened(data, ref status);

            if (status.State == CommandState.Enabled)
            {
                // A new UserConfiguration is created on each status query, and none is kept on
                // this class.
                UserConfiguration userConfiguration = new UserConfiguration();
                if (!userConfiguration.ShowThemeUpdatesOption)
                {
                    status.State = CommandState.DisabledAndHidden;
                }
            }

            return true;
        }

        private bool QueryShowMigrateWWToWWP(CommandData data, ref CommandStatus status)
        {
            QueryKBOpened(data, ref status);

            if (status.State == CommandState.Enabled)
            {
                KBModel model = UIServices.KB.CurrentModel;
                //Validate if the WorkWith is in the KB;
                string wwInstancedInKB = model.GetPropertyValue<string>("WWP_WWInstancedInKB");
                if (wwInstancedInKB == null)
                {
                    // These are the pattern type GUIDs to check for existing instances. One
                    // instance of any of these types is enough to show the commands.
                    Guid[] workWithIds = new Guid[]{
                        new Guid("78CECEFE-BE7D-4980-86CE-8D6E91FBA04B"),
                        new Guid("18ce9f20-e87b-11df-9492-0800200c9a66"),
                        new Guid("589d4b49-e3f9-4d49-aaf4-fad023028eb1"),
                        new Guid("bcc946b1-3fe3-4980-8948-42574dc14209"),
                        new Guid("589d4b49-e3f9-4d49-aaf4-fad023028eb6")
                    };
                    foreach (Guid workWithId in workWithIds)
                    {
                        // A failure while listing one type is swallowed, and the loop moves on to
                        // the next GUID.
                        try
                        {
                            foreach (PatternInstance instance in UIServices.KB.CurrentModel.Objects.GetAll(workWithId))
                            {
                                // The first instance found caches "true" and returns with the
                                // status still Enabled, so the remaining types are not scanned.
                                model.SilentSetPropertyValue("WWP_WWInstancedInKB", "true");
                                return true;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    
                    // Reached only when no type yields an instance. Caching "false" lets later
                    // queries hide the commands without scanning again, because this method does
                    // not rewrite a non-null value.
                    status.State = CommandState.DisabledAndHidden;
                    model.SilentSetPropertyValue("WWP_WWInstancedInKB", "false");
                }
                else if (wwInstancedInKB != "true")
                {
                    status.State = CommandState.DisabledAndHidden;
                }                
            }
            return true;
        }

        /// <summary>
        /// Resets the state to hidden before the selection checks, so any failing step leaves the
        /// command hidden. It is enabled only when GetKBObject returns an object and
        /// PatternInstance.Get finds an instance for WorkWithPlusWrapper.Id on it.
        /// </summary>
        private bool QueryIsKBObjectWithWWPSelected(CommandData data, ref CommandStatus status)
        {
            QueryKBOpened(data, ref status);

            if (status.State == CommandState.Enabled)
            {
                status.State = CommandState.DisabledAndHidden;
                KBObject kbObject = GetKBObject(data);
                if (kbObject != null)
                {
                    PatternInstance pattInstance = PatternInstance.Get(kbObject, WorkWithPlusWrapper.Id);
                    if (pattInstance != null)
                    {
                        status.State = CommandState.Enabled;
                    }
                }
            }
            return true;

        }

        private bool QueryIsKBObjectGeneratedByWWPOrHasWWP(CommandData data, ref CommandStatus status)
        {
            // Any exception during these checks hides the command instead of propagating out of
            // the status query.
            try
            {
                QueryKBOpened(data, ref status);
                if (status.State == CommandState.Enabled)
                {
                    status.State = CommandState.DisabledAndHidden;
                    KBObject kbObject = GetKBObject(data);
                    if (kbObject != null)
                    {
                        // Either test is enough. Because || short-circuits, the pattern-instance
                        // lookup runs only when the parent test fails.
                        if ((kbObject.Parent != null && kbObject.Parent.Type == WorkWithPlusWrapper.Id) || PatternInstance.Get(kbObject, WorkWithPlusWrapper.Id) != null)
                        {
                            status.State = CommandState.Enabled;
                        }
                    }
                }
            }
            catch (Exception)
            {
                status.State = CommandState.DisabledAndHidden;
            }
            return true;          

        }
        /// <summary>
        /// Returns the single object in context when it is a WebPanel, Transaction, Procedure,
        /// DataProvider, DataSelector or SDT, and returns null otherwise, including for an empty
        /// list.
        /// </summary>
        private static KBObject GetKBObject(CommandData data)
        {
            KBObject kbObject = null;
            bool found = false;

            List<KBObject> objects = GetObjects(data);
            if (objects.Count > 0)
            {
                foreach (KBObject obj in objects)
                {
                    if (obj != null)
                    {
                        // The found flag is set before the type test, so an unsupported first
                        // object still counts toward the one-object limit. For example, with a
                        // selection of an SDT followed by a Transaction, the second pass sees
                        // found already true and returns null.
                        if (found)
                        {
                            return null;
                        }
                        found = true;
                        if (obj.Type == typeof(WebPanel).GUID || obj.Type == typeof(Transaction).GUID || obj.Type == typeof(Procedure).GUID ||
                            obj.Type == typeof(DataProvider).GUID || obj.Type == typeof(DataSelector).GUID || obj.Type == typeof(SDT).GUID)
                        {
                            kbObject = obj;
                        }
                    }
                }
            }
            return kbObject;
        }

        /// <summary>
        /// A selection container contributes each of its selected items; any other context
        /// contributes one entry, which is null when the context is not a KBObject. A container
        /// whose SelectedObjects is null yields an empty list.
        /// </summary>
        private static List<KBObject> GetObjects(CommandData data)
        {
            List<KBObject> objects = new List<KBObject>();
            ISelectionContainer container = data.Context as ISelectionContainer;
            if (container != null)
            {

                if (container.SelectedObjects != null)
                {
                    foreach (object obj in container.SelectedObjects)
                    {
                        // The as cast turns items that are not KBObjects into null entries, and
                        // GetKBObject skips those entries.
                        objects.Add(obj as KBObject);
                    }
                }
            }
            else
            {
                objects.Add(data.Context as KBObject);
            }
            return objects;
        }

    }

}
