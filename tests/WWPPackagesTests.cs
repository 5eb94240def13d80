/*
 * Exercises WWPPackage through the command framework. Each test builds a package, sets the
 * knowledge base and model held in UIServices.KB, then queries command states and runs commands.
 * It checks each result against the line the command wrote to the console. Output goes to a
 * per-test StringWriter that is swapped in by the constructor and swapped back by Dispose. The
 * tests share global state (UIServices.KB, user settings and files under PathHelper.StartupPath),
 * so parallel runs are disabled for the assembly, and tests that create or move files undo that in
 * finally blocks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Helper;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Framework.Commands;
using Artech.Common.Framework.Selection;
using Artech.Common.Helpers;
using Artech.Common.Helpers.IO;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Patterns.Objects;
using DalbeTo.Extensions.WWPPackages;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalbeTo.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each Fact, so the constructor and Dispose bracket every
    /// single test.
    /// </summary>
    public class WWPPackagesTests : IDisposable
    {
        /// <summary>
        /// The pattern id given to the instance in SaveAsAndOpenInstance, so that its transaction
        /// and generated procedure count as belonging to it.
        /// </summary>
        private static readonly Guid WorkWithPlusId = new Guid("07135890-56fc-489b-b408-063722fa9f7d");
        /// <summary>
        /// Collects console output while a test runs; Exec clears it before each command so only
        /// that command's output is read.
        /// </summary>
        private readonly StringWriter m_Console = new StringWriter();
        /// <summary>
        /// Captured at construction so Dispose can restore the console that was active before the
        /// test.
        /// </summary>
        private readonly TextWriter m_Out = Console.Out;

        public WWPPackagesTests()
        {
            Console.SetOut(m_Console);
            // Clears any KB and model left by an earlier test, so each test starts with nothing
            // open and model-dependent commands hidden.
            UIServices.KB.CurrentKB = null;
            UIServices.KB.CurrentModel = null;
        }

        public void Dispose()
        {
            // Restores the original console writer, so output from later tests is no longer
            // collected here.
            Console.SetOut(m_Out);
        }

        private static WWPPackage NewPackage()
        {
            // Initialize registers the commands and the options category. The licence commands are
            // registered only if Runtime.config exists at that moment, so LicenceCommands builds
            // one package before creating that file and one after.
            WWPPackage package = new WWPPackage();
            package.Initialize(null);
            return package;
        }

        private static KBModel OpenKB()
        {
            // Model-dependent commands need both a KB and a model; PatternTools shows that a KB
            // alone leaves them hidden.
            UIServices.KB.CurrentKB = new KnowledgeBase("Test");
            return UIServices.KB.CurrentModel = new KBModel();
        }

        private static CommandState? State(WWPPackage package, CommandKey key, object context = null)
        {
            // A null status means the command was never registered with the package, which
            // LicenceCommands relies on; otherwise the command's state is returned.
            CommandStatus status = CommandHelper.QueryState(package, key, context);
            return status == null ? (CommandState?)null : status.State;
        }

        /// <summary>
        /// Executes the command and answers what the pattern stand-in reported.
        /// </summary>
        private string Exec(WWPPackage package, CommandKey key, object context = null)
        {
            // Clearing first keeps earlier output out of the result, and Trim removes the line
            // ending, so a command that prints nothing yields "".
            m_Console.GetStringBuilder().Clear();
            // The command must report itself handled even when it does nothing, as the
            // unsupported-selection cases below expect.
            Assert.True(CommandHelper.Exec(package, key, context));
            return m_Console.ToString().Trim();
        }

        private static string Action(int action, string on = null)
        {
            // Builds the expected line: Action(11, "Customer") ends in "action 11 on Customer",
            // and with no target the " on ..." part is left off.
            return "WorkWithPlus pattern stand-in: action " + action + (on == null ? "" : " on " + on);
        }

        [Fact]
        public void Initialize_RegistersTheOptionsCategoryWithoutTheReadOnlyLicence()
        {
            // Confirms that gxlmgr_wwp.ini is absent, so the assertions below describe the package
            // without that file.
            Assert.False(File.Exists(Path.Combine(PathHelper.StartupPath, "gxlmgr_wwp.ini")));
            NewPackage();

            // Single fails if the category was registered zero times or more than once.
            ConfigurationCategory category = UIServices.ToolsOptions.Categories.Single(c => c.Key == "DalbeTo_WWP");
            Assert.Equal("WorkWithPlus for Web", category.Name);
            Assert.IsType<UserConfiguration>(category.Configuration);
            // The display name and description come from the property's component-model
            // attributes, read through TypeDescriptor.
            PropertyDescriptor editor = TypeDescriptor.GetProperties(category.Configuration)["InstanceEditor"];
            Assert.Equal("Instance Editor", editor.DisplayName);
            Assert.Equal("Indicates the Visual Editor used for editing a WorkWithPlus instance", editor.Description);
        }

        [Fact]
        public void UserConfiguration_ReadsStoredValuesAndWritesDefaultsBackForBadOnes()
        {
            UserConfiguration configuration = new UserConfiguration();
            string stored;

            // Setting the enum stores its integer value as text, here "2" for Both.
            configuration.InstanceEditor = UserConfiguration.InstanceEditorMode.Both;
            Assert.True(ConfigurationHelper.TryGetUserSetting("DalbeTo_WWP", "InstanceEditor", out stored));
            Assert.Equal("2", stored);
            Assert.Equal(UserConfiguration.InstanceEditorMode.Both, configuration.InstanceEditor);
            // An integer outside the named values comes back as a cast value with no fallback.
            ConfigurationHelper.SetUserSetting("DalbeTo_WWP", "InstanceEditor", "7");
            Assert.Equal((UserConfiguration.InstanceEditorMode)7, configuration.InstanceEditor);
            // Text that is not a number falls back to SmartView, and that default, "1", is written
            // back to the store.
            ConfigurationHelper.SetUserSetting("DalbeTo_WWP", "InstanceEditor", "tree");
            Assert.Equal(UserConfiguration.InstanceEditorMode.SmartView, configuration.InstanceEditor);
            ConfigurationHelper.TryGetUserSetting("DalbeTo_WWP", "InstanceEditor", out stored);
            Assert.Equal("1", stored);

            configuration.ShowCustomProperties = true;
            configuration.ShowThemeUpdatesOption = true;
            Assert.True(configuration.ShowCustomProperties);
            Assert.True(configuration.ShowThemeUpdatesOption);
            // Neither "yes" nor an empty string parses as a bool, so both read back as false and
            // the store is rewritten with "False".
            ConfigurationHelper.SetUserSetting("DalbeTo_WWP", "ShowCustomProperties", "yes");
            ConfigurationHelper.SetUserSetting("DalbeTo_WWP", "ShowThemeUpdatesOption", "");
            Assert.False(configuration.ShowCustomProperties);
            Assert.False(configuration.ShowThemeUpdatesOption);
            ConfigurationHelper.TryGetUserSetting("DalbeTo_WWP", "ShowThemeUpdatesOption", out stored);
            Assert.Equal("False", stored);
        }

        [Fact]
        public void PatternTools_ShowOnlyWithAnOpenModelAndSendTheirActions()
        {
            WWPPackage package = NewPackage();
            // Each pair is a command key and the action number that command should print when run.
            var tools = new[]
            {
                Tuple.Create(CommandKeys.CmdWWPImportTheme, 12), Tuple.Create(CommandKeys.CmdWWPApplyAllInstances, 4),
                Tuple.Create(CommandKeys.CmdWWPUpdateAllInstances, 21), Tuple.Create(CommandKeys.CmdWWPMarkAllInstancesAsUpdated, 22),
                Tuple.Create(CommandKeys.CmdWWPDeleteAttributeFromInstances, 3), Tuple.Create(CommandKeys.CmdWWPImpactMetadata, 23),
            };
            foreach (var tool in tools)
            {
                Assert.Equal(CommandState.DisabledAndHidden, State(package, tool.Item1));
            }
            // A KB without a model still hides the model tools, while About is already enabled.
            UIServices.KB.CurrentKB = new KnowledgeBase("Test");
            Assert.Equal(CommandState.DisabledAndHidden, State(package, CommandKeys.CmdWWPImportTheme));
            Assert.Equal(CommandState.Enabled, State(package, CommandKeys.CmdWWPAbout));

            OpenKB();
            // About joins the loop here so that its action is checked with the others once a model
            // is open.
            foreach (var tool in tools.Concat(new[] { Tuple.Create(CommandKeys.CmdWWPAbout, 10) }))
            {
                Assert.Equal(CommandState.Enabled, State(package, tool.Item1));
                Assert.Equal(Action(tool.Item2), Exec(package, tool.Item1));
            }
        }

        [Fact]
        public void ThemeUpdates_ShowOnlyWhileTheSettingIsOn()
        {
            WWPPackage package = NewPackage();
            OpenKB();
            // The theme update commands, each with the action number it should print.
            var updates = new[]
            {
                Tuple.Create(CommandKeys.CmdWWPThemeUpdateTitleFilter, 15), Tuple.Create(CommandKeys.CmdWWPThemeUpdateV9_1, 16),
                Tuple.Create(CommandKeys.CmdWWPThemeUpdateV10_1, 17), Tuple.Create(CommandKeys.CmdWWPThemeUpdateV11_1, 18),
                Tuple.Create(CommandKeys.CmdWWPThemeUpdateV12_1, 19), Tuple.Create(CommandKeys.CmdWWPThemeUpdateV13, 20),
                Tuple.Create(CommandKeys.CmdWWPThemeUpdateV14, 24), Tuple.Create(CommandKeys.CmdWWPThemeUpdateV14U1, 25),
            };
            // A fresh UserConfiguration writes the shared user setting, and the package picks it
            // up when the state is queried, so no reference to the package's own configuration is
            // needed.
            new UserConfiguration().ShowThemeUpdatesOption = false;
            Assert.All(updates, u => Assert.Equal(CommandState.DisabledAndHidden, State(package, u.Item1)));

            new UserConfiguration().ShowThemeUpdatesOption = true;
            foreach (var update in updates)
            {
                Assert.Equal(CommandState.Enabled, State(package, update.Item1));
                Assert.Equal(Action(update.Item2), Exec(package, update.Item1));
            }
        }

        [Fact]
        public void Migrate_ShowsOnlyWithAnOlderPatternInstanceAndCachesTheAnswer()
        {
            WWPPackage package = NewPackage();
            KBModel model = OpenKB();
            // With no matching pattern instance in the model, the query stores "false" under
            // WWP_WWInstancedInKB.
            Assert.Equal(CommandState.DisabledAndHidden, State(package, CommandKeys.CmdWWPMigrateFromWorkWithFull));
            Assert.Equal("false", model.GetPropertyValue<string>("WWP_WWInstancedInKB"));
            // Adding an instance with a different pattern id leaves the commands hidden, because
            // the cached "false" is read instead of the model being searched again.
            model.Objects.Add(new PatternInstance(model, new Guid("bcc946b1-3fe3-4980-8948-42574dc14209"), new Transaction(model)));
            Assert.Equal(CommandState.DisabledAndHidden, State(package, CommandKeys.CmdWWPMigrateFromWorkWithPartial));

            // Clearing the cached property forces a new search, which finds the instance and
            // stores "true"; both migrate commands then follow that answer.
            model.SilentSetPropertyValue("WWP_WWInstancedInKB", null);
            Assert.Equal(CommandState.Enabled, State(package, CommandKeys.CmdWWPMigrateFromWorkWithFull));
            Assert.Equal("true", model.GetPropertyValue<string>("WWP_WWInstancedInKB"));
            Assert.Equal(CommandState.Enabled, State(package, CommandKeys.CmdWWPMigrateFromWorkWithPartial));
            Assert.Equal(Action(5), Exec(package, CommandKeys.CmdWWPMigrateFromWorkWithFull));
            Assert.Equal(Action(13), Exec(package, CommandKeys.CmdWWPMigrateFromWorkWithPartial));
        }

        [Fact]
        public void SaveAsAndOpenInstance_FollowTheSelection()
        {
            WWPPackage package = NewPackage();
            KBModel model = OpenKB();
            // Builds a transaction with a WorkWithPlus instance, a procedure whose Parent is that
            // instance, and a web panel with neither; only the transaction and the instance are
            // added to the model.
            Transaction trn = new Transaction(model) { Name = "Customer" };
            PatternInstance instance = new PatternInstance(model, WorkWithPlusId, trn);
            Procedure generated = new Procedure(model) { Name = "WWCustomerExport", Parent = instance };
            WebPanel plain = new WebPanel(model) { Name = "Home" };
            model.Objects.Add(trn);
            model.Objects.Add(instance);

            // SaveAs is queried with a SelectionContainer, while OpenInstance also accepts a bare
            // object; either way, the executed action names the selected object.
            Assert.Equal(CommandState.Enabled, State(package, CommandKeys.CmdWWPSaveAs, new SelectionContainer(trn)));
            Assert.Equal(CommandState.Enabled, State(package, CommandKeys.CmdWWPOpenInstance, trn));
            Assert.Equal(Action(11, "Customer"), Exec(package, CommandKeys.CmdWWPSaveAs, new SelectionContainer(trn)));
            Assert.Equal(Action(14, "Customer"), Exec(package, CommandKeys.CmdWWPOpenInstance, trn));

            // The generated procedure is not offered SaveAs, but it does open its parent instance,
            // and the action is reported under the procedure's own name.
            Assert.Equal(CommandState.DisabledAndHidden, State(package, CommandKeys.CmdWWPSaveAs, generated));
            Assert.Equal(CommandState.Enabled, State(package, CommandKeys.CmdWWPOpenInstance, generated));
            Assert.Equal(Action(14, "WWCustomerExport"), Exec(package, CommandKeys.CmdWWPOpenInstance, generated));

            Assert.Equal(CommandState.DisabledAndHidden, State(package, CommandKeys.CmdWWPOpenInstance, plain));
            // Adding the web panel to the selection hides SaveAs, but null entries around the
            // transaction do not.
            Assert.Equal(CommandState.DisabledAndHidden, State(package, CommandKeys.CmdWWPSaveAs, new SelectionContainer(trn, plain)));
            Assert.Equal(CommandState.Enabled, State(package, CommandKeys.CmdWWPSaveAs, new SelectionContainer(null, trn, null)));
            // With an attribute selected first, both commands are hidden, and running them anyway
            // prints nothing.
            SelectionContainer unsupportedFirst = new SelectionContainer(new Artech.Genexus.Common.Objects.Attribute(model) { Name = "OrderDate" }, trn);
            Assert.Equal(CommandState.DisabledAndHidden, State(package, CommandKeys.CmdWWPSaveAs, unsupportedFirst));
            Assert.Equal(CommandState.DisabledAndHidden, State(package, CommandKeys.CmdWWPOpenInstance, unsupportedFirst));
            Assert.Equal("", Exec(package, CommandKeys.CmdWWPSaveAs, unsupportedFirst));
            Assert.Equal("", Exec(package, CommandKeys.CmdWWPOpenInstance, unsupportedFirst));
            // An attribute is not accepted even when its Parent is a WorkWithPlus instance.
            Assert.Equal(CommandState.DisabledAndHidden, State(package, CommandKeys.CmdWWPOpenInstance, new SelectionContainer(new Artech.Genexus.Common.Objects.Attribute(model) { Parent = instance })));
            // An empty selection and a null context both run without output.
            Assert.Equal("", Exec(package, CommandKeys.CmdWWPSaveAs, new SelectionContainer()));
            Assert.Equal("", Exec(package, CommandKeys.CmdWWPOpenInstance, null));
        }

        [Fact]
        public void LicenceCommands_AreRegisteredOnlyWithTheRuntimeConfig()
        {
            OpenKB();
            // The presence of Runtime.config in this folder below the startup path decides whether
            // the licence commands are registered.
            string folder = Path.Combine(PathHelper.StartupPath, "Packages", "Patterns", "WorkWithPlus");
            var licence = new[]
            {
                Tuple.Create(CommandKeys.CmdWWPLicenceInfo, 6), Tuple.Create(CommandKeys.CmdWWPTransferLicence, 2),
                Tuple.Create(CommandKeys.CmdWWPUninstallLicence, 1),
            };
            WWPPackage without = NewPackage();
            // A null state means the command was never registered, not merely hidden.
            Assert.All(licence, l => Assert.Null(State(without, l.Item1)));

            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Runtime.config"), "<configuration />");
            try
            {
                WWPPackage with = NewPackage();
                foreach (var command in licence)
                {
                    Assert.Equal(CommandState.Enabled, State(with, command.Item1));
                    Assert.Equal(Action(command.Item2), Exec(with, command.Item1));
                }
            }
            finally
            {
                // Removes the whole Packages tree, so packages built by later tests do not see the
                // file.
                Directory.Delete(Path.Combine(PathHelper.StartupPath, "Packages"), true);
            }
        }

        [Fact]
        public void HelpCommands_SendTheirActionsAndTheLicenceManagerNeedsGxLMgr()
        {
            WWPPackage package = NewPackage();
            Assert.Equal(Action(7), Exec(package, CommandKeys.CmdWWPHelpTopics));
            Assert.Equal(Action(8), Exec(package, CommandKeys.CmdWWPTechnicalSupport));
            Assert.Equal(Action(9), Exec(package, CommandKeys.CmdWWPWeb));

            string manager = Path.Combine(PathHelper.StartupPath, "GxLMgr.exe");
            // The command succeeds while GxLMgr.exe exists next to the executable.
            Assert.True(CommandHelper.Exec(package, CommandKeys.CmdWWPLicenceManager, null));
            // Moving the file away makes the command throw a plain Exception that names the
            // missing path; finally moves the file back so later tests still find it.
            File.Move(manager, manager + ".away");
            try
            {
                Exception error = Assert.Throws<Exception>(() => CommandHelper.Exec(package, CommandKeys.CmdWWPLicenceManager, null));
                Assert.Equal("File not found: " + manager, error.Message);
            }
            finally
            {
                File.Move(manager + ".away", manager);
            }
        }
    }
}
