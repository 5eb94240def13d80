// The host's part, in short: what the IDE does with the packages 001 to 003 (the host itself is
// not rebuilt; its SDK is the stand-in in stubs/Artech).
using System;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.UI.Framework.Helper;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Framework.Commands;
using Artech.Common.Framework.Selection;
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts.WebForm;
using Artech.Packages.Patterns;
using Artech.Packages.Patterns.Objects;
using DalbeTo.Extensions.UserControls.CustomRenders;
using DalbeTo.Extensions.UserControls.CustomRenders.Bootstrap;
using DalbeTo.Extensions.WWPPackagesCommon.UCResolvers;
using UIPackage = DalbeTo.Extensions.WWPPackages.WWPPackage;
using CommandKeys = DalbeTo.Extensions.WWPPackages.CommandKeys;
using BLPackage = DalbeTo.Extensions.WWPPackagesCommon.WWPPackage;

namespace HostExample
{
    /// <summary>
    /// Drives the packages the way the host would: it builds a small model, initializes the UI and
    /// BL packages, runs commands, and prints what properties, resolvers and renders produce.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The same Guid is used for the pattern instance added to the model and for the pattern
        /// definition looked up when the settings are saved, so both refer to one pattern.
        /// </summary>
        static readonly Guid WorkWithPlusId = new Guid("07135890-56fc-489b-b408-063722fa9f7d");

        static void Main()
        {
            Console.WriteLine("== 001 UI package ==");
            KBModel model = new KBModel();
            // Customer gets a pattern instance and Home gets none; SaveAs is queried below with a
            // selection of each.
            Transaction customer = new Transaction(model) { Name = "Customer", Description = "Customer" };
            WebPanel home = new WebPanel(model) { Name = "Home", Description = "Home page" };
            model.Objects.Add(customer);
            model.Objects.Add(home);
            model.Objects.Add(new PatternInstance(model, WorkWithPlusId, customer));
            // UIServices is static, so the KB and model set here are what any code reads as
            // current for the rest of the run.
            UIServices.KB.CurrentKB = new KnowledgeBase("Sample");
            UIServices.KB.CurrentModel = model;

            UIPackage ui = new UIPackage();
            // Initialize gets null for the service provider.
            ui.Initialize(null);
            // Categories are kept in a dictionary by key, so a key registered twice is listed
            // once, with the last configuration registered.
            foreach (ConfigurationCategory category in UIServices.ToolsOptions.Categories)
            {
                Console.WriteLine("Options category {0} \"{1}\": {2}", category.Key, category.Name, category.Configuration.GetType().Name);
            }
            // Run prints the state of each command and executes only those that report Enabled; a
            // key the package does not handle prints as not registered.
            Run(ui, CommandKeys.CmdWWPImportTheme, null);
            Run(ui, CommandKeys.CmdWWPAbout, null);
            Run(ui, CommandKeys.CmdWWPThemeUpdateV14, null);
            Run(ui, CommandKeys.CmdWWPMigrateFromWorkWithFull, null);
            Run(ui, CommandKeys.CmdWWPSaveAs, new SelectionContainer(customer));
            // OpenInstance gets the object itself as context, while SaveAs gets a
            // SelectionContainer.
            Run(ui, CommandKeys.CmdWWPOpenInstance, customer);
            Run(ui, CommandKeys.CmdWWPSaveAs, new SelectionContainer(home));
            Run(ui, CommandKeys.CmdWWPLicenceInfo, null);

            Console.WriteLine();
            Console.WriteLine("== 002 BL package ==");
            // The settings are saved before the BL package is initialized. Inside the XML, &lt; is
            // the escaped <, so the two keys read <ATT_NAME>_Edit and <ATT_DESCRIPTION>_Show.
            PatternSettings.Save(model, PatternEngine.GetPatternDefinition(WorkWithPlusId),
                "<Settings><Template Client=\"WEB\" /><Security Type=\"Advanced\"><SecurityAdvanced DefaultAttsEnableEditReadOnlySecurity=\"True\"" +
                " DefaultAttsEditReadOnlySecurityFunctionalityKey=\"&lt;ATT_NAME>_Edit\" DefaultAttsEnableShowHideSecurity=\"False\"" +
                " DefaultAttsShowHideSecurityFunctionalityKey=\"&lt;ATT_DESCRIPTION>_Show\" /></Security></Settings>");
            BLPackage bl = new BLPackage();
            bl.Initialize(null);
            IPropertiesProvider provider = bl.GetPropertiesProvider();
            // Single throws unless the package registered exactly one object type; the instance is
            // built through a constructor that takes the model.
            KBObject template = (KBObject)Activator.CreateInstance(bl.ObjectTypes.Single(), model);
            template.Name = "MainTemplate";
            Print(template);
            // Extend returns the object it was given, so Print can take the call directly.
            Print(Extend(provider, new Artech.Genexus.Common.Objects.Attribute(model) { Name = "InvoiceDate", Description = "Invoice Date", Type = eDBType.DATE }));
            Print(Extend(provider, customer));
            // Customer is printed again after these two values are set, so the output can be
            // compared with its first listing.
            customer.Properties.SetPropertyValue("WWP_DA_IS_SL", true);
            customer.Properties.SetPropertyValue("WWP_SEC_LEVEL", DalbeTo.Extensions.WWPPackagesCommon.ObjectProperties.DataImplServiceLayerPermissionValues.Authorization);
            Print(customer);
            Print(Extend(provider, home));

            PropertyBag bar = new PropertyBag();
            bar.SetPropertyValue("RowsPerPageSelector", true);
            PropertyBag progress = new PropertyBag();
            progress.SetPropertyValue("Type", "Circle");
            progress.SetPropertyValue("CircleCaptionType", "CaptionAndSubtitle");
            PropertyBag dropDown = new PropertyBag();
            dropDown.SetPropertyValue("DropDownOptionsType", "GridColumnsSelector");
            // Each bag sets only the property that picks a mode; the resolvers then decide, name
            // by name, whether a property is shown in that mode.
            Visible(new DVPaginationBarResolvers(), bar, "RowsPerPageOptions", "RowsPerPageCaption");
            Visible(new DVProgressIndicatorResolvers(), progress, "BarWidth", "CircleWidth", "Subtitle", "RawHTML");
            Visible(new DropDownOptionsResolvers(), dropDown, "ColumnsSelectorValues", "IncludeFilter", "SortASC");

            Console.WriteLine();
            Console.WriteLine("== 003 renders ==");
            // The same panel info feeds both PanelRender and GridEmpowererRender.
            UserControlInfo panel = Control("Title", "Orders", "TitleVisible", true, "FooterVisible", false, "Collapsible", true, "Width", "300px", "Height", "200px");
            Console.Write(new PanelRender(panel).Render());
            Console.Write(new ConfirmPanelRender(Control("Title", "Delete", "ConfirmText", "Delete the order?", "Closeable", true, "Width", "250px", "Height", "100px")).Render());
            Console.WriteLine();
            // Unlike the other renders, this Render takes a folder path.
            Console.WriteLine(new GridEmpowererRender(panel).Render(@"C:\UserControls"));
            UserControlInfo tabs = Control("ControlName", "Tabs.Main");
            TabsPanel tabsPanel = new TabsPanel(tabs);
            // The same info and TabsPanel are kept for all three clicks, so property values left
            // in tabs by one click are still there for the next.
            foreach (string click in new[] { "+", "DV_Tab1", "xDV_Tab1" })
            {
                tabs.ClickedElementId = click;
                string selected = tabsPanel.HandleClick();
                // Single throws unless GetPanels yields exactly one navigator. Newlines and pairs
                // of spaces are removed so the XML fits on one line.
                Console.WriteLine("Click \"{0}\": selected {1}; panels {2}; DesignTimeTabs {3}", click, selected,
                    tabsPanel.GetPanels().Cast<System.Xml.XPath.XPathNavigator>().Single().OuterXml.Replace(Environment.NewLine, "").Replace("  ", ""),
                    tabs.Properties.GetPropertyValue("DesignTimeTabs"));
            }
        }

        /// <summary>
        /// CommandHelper.QueryState returns null when no command target of the package accepts the
        /// key; that case prints as not registered. Exec runs only when the state is Enabled, so a
        /// disabled or hidden command is never executed.
        /// </summary>
        static void Run(UIPackage package, CommandKey key, object context)
        {
            CommandStatus status = CommandHelper.QueryState(package, key, context);
            Console.WriteLine("{0}: {1}", key.Name, status == null ? "not registered" : status.State.ToString());
            if (status != null && status.State == CommandState.Enabled)
            {
                CommandHelper.Exec(package, key, context);
            }
        }

        /// <summary>
        /// The definition is looked up by the key for the static type T, not the runtime type, and
        /// is appended to the object's definitions.
        /// </summary>
        static T Extend<T>(IPropertiesProvider provider, T obj) where T : KBObject
        {
            obj.Properties.Definitions.Add(provider.GetDefinition(DefinitionsHelper.GetPropertiesDefinitionKey<T>()));
            return obj;
        }

        /// <summary>
        /// Flattens every definition attached to the object and lists only the properties its bag
        /// reports as visible. Values come as strings, and read-only ones are marked.
        /// </summary>
        static void Print(KBObject obj)
        {
            Console.WriteLine("{0} {1}:", obj.GetType().Name, obj.Name);
            foreach (PropDefinition prop in obj.Properties.Definitions.SelectMany(d => d).Where(p => obj.Properties.IsVisible(p.Name)))
            {
                Console.WriteLine("  {0} = {1}{2}", prop.DisplayName, obj.Properties.GetPropertyValueString(prop.Name), obj.Properties.IsReadOnly(prop.Name) ? " (read-only)" : "");
            }
        }

        /// <summary>
        /// Gets one visible resolver per name from the factory and evaluates it against the given
        /// bag; the result is printed on a single line per factory.
        /// </summary>
        static void Visible(IResolverFactory factory, PropertyBag properties, params string[] names)
        {
            Console.WriteLine("{0}: {1}", factory.GetType().Name, string.Join(", ", names.Select(n => n + (factory.GetVisibleResolver(n).IsVisible(properties) ? " shown" : " hidden"))));
        }

        /// <summary>
        /// Reads arguments as name, value pairs. For ("Title", "Orders", "Width", "300px"), i takes
        /// 0 and 2, setting Title and Width. An odd count makes namesAndValues[i + 1] run past the
        /// array and throw. A name that is not a string fails the cast.
        /// </summary>
        static UserControlInfo Control(params object[] namesAndValues)
        {
            UserControlInfo info = new UserControlInfo();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                info.Properties.SetPropertyValue((string)namesAndValues[i], namesAndValues[i + 1]);
            }
            return info;
        }
    }
}
