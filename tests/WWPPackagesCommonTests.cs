/*
 * Checks the properties that the WWP package adds to host objects and the visible resolvers of its
 * user-control property factories. The package's properties provider gives a definition for each
 * object-type key, and Extend adds it to an object's bag as the host would. Values and visibility
 * then come from PropertyBag, which asks the definition's default, visible and apply resolvers.
 * The pattern settings saved in the test's model under one fixed pattern id decide which security
 * and import properties show and what their defaults are. Each save stores a newer version, so a
 * later save replaces what the resolvers read. The factory tests use bare bags and call a
 * factory's visible resolver directly.
 */
using System;
using System.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Patterns;
using DalbeTo.Extensions.WWPPackagesCommon;
using DalbeTo.Extensions.WWPPackagesCommon.Model;
using DalbeTo.Extensions.WWPPackagesCommon.ObjectProperties;
using DalbeTo.Extensions.WWPPackagesCommon.UCResolvers;
using Xunit;

namespace DalbeTo.Tests
{
    public class WWPPackagesCommonTests
    {
        /// <summary>
        /// xUnit creates a new instance of this class for each test. Each test therefore gets its
        /// own model, and settings saved in one test never reach another.
        /// </summary>
        private readonly KBModel m_Model = new KBModel();
        private readonly IPropertiesProvider m_Provider;

        public WWPPackagesCommonTests()
        {
            WWPPackage package = new WWPPackage();
            package.Initialize(null);
            m_Provider = package.GetPropertiesProvider();
        }

        private void StoreSettings(string client, string security)
        {
            // GetPatternDefinition returns one definition per id, so every save here lands under
            // the same store key. Save parses the XML, so the client and security arguments must
            // keep it well formed. For example, StoreSettings("WEB", "<Security Type=\"None\" />")
            // stores <Settings><Template Client="WEB" /><Security Type="None" /></Settings>.
            PatternSettings.Save(m_Model, PatternEngine.GetPatternDefinition(new Guid("07135890-56fc-489b-b408-063722fa9f7d")),
                "<Settings><Template Client=\"" + client + "\" />" + security + "</Settings>");
        }

        private void StoreAdvancedSettings(string client, string element)
        {
            // "SecurityGAM" gives Security Type GAM; any other element name gives Advanced. The
            // key patterns are escaped with &lt;. With the attribute from NewAttribute, the edit
            // pattern is expected to yield CustomerName_Customer_Name_Edit: the name, then the
            // description with its space turned into an underscore, then the suffix.
            StoreSettings(client, "<Security Type=\"" + (element == "SecurityGAM" ? "GAM" : "Advanced") + "\"><" + element +
                " DefaultAttsEnableEditReadOnlySecurity=\"True\" DefaultAttsEditReadOnlySecurityFunctionalityKey=\"&lt;ATT_NAME>_&lt;ATT_DESCRIPTION>_Edit\"" +
                " DefaultAttsEnableShowHideSecurity=\"False\" DefaultAttsShowHideSecurityFunctionalityKey=\"&lt;ATT_DESCRIPTION>_Show\" /></Security>");
        }

        /// <summary>
        /// What the host does to show an object's properties: it adds the definition that the
        /// package's provider gives for the object's type.
        /// </summary>
        private T Extend<T>(T obj) where T : KBObject
        {
            string key = DefinitionsHelper.GetPropertiesDefinitionKey<T>();
            // Asserting HasExtendedProperties first makes the test fail here, rather than with a
            // null definition, for a type the provider does not extend.
            Assert.True(m_Provider.HasExtendedProperties(key));
            obj.Properties.Definitions.Add(m_Provider.GetDefinition(key));
            return obj;
        }

        private Artech.Genexus.Common.Objects.Attribute NewAttribute(eDBType type)
        {
            // A fixed name and a description containing a space let the tests predict the
            // functionality keys built from them.
            return Extend(new Artech.Genexus.Common.Objects.Attribute(m_Model) { Name = "CustomerName", Description = "Customer Name", Type = type });
        }

        [Fact]
        public void Template_IsRegisteredWithReadOnlyNameAndTwoVisibleProperties()
        {
            WWPPackage package = new WWPPackage();
            package.Initialize(null);
            // The package registers exactly one object type, and it must be creatable from a model
            // alone.
            Type type = Assert.Single(package.ObjectTypes);
            KBObject template = (KBObject)Activator.CreateInstance(type, m_Model);
            Assert.IsType<WWPTemplate>(template);

            // The template's Name is read-only while its category stays editable. Only four of its
            // nine properties pass every visible and apply resolver; they are listed by display
            // name in definition order.
            Assert.True(template.Properties.IsReadOnly("Name"));
            Assert.False(template.Properties.IsReadOnly("WWPTemplate_Category"));
            string[] visible = template.Definition.Where(p => template.Properties.IsVisible(p.Name)).Select(p => p.DisplayName).ToArray();
            Assert.Equal(new[] { "Name", "Description", "Template Category", "Template Category Order" }, visible);
            Assert.Equal(9, template.Definition.Count);
        }

        [Fact]
        public void AttributeSecurity_FollowsAdvancedAndGAMSettings()
        {
            // With Advanced security on a WEB client, the attribute defaults come from the
            // SecurityAdvanced element: edit enabled is true and show enabled is false. The show
            // key stays hidden until a value set on the bag turns it on, since a set value takes
            // precedence over the default resolver.
            StoreAdvancedSettings("WEB", "SecurityAdvanced");
            var attribute = NewAttribute(eDBType.CHARACTER);
            PropertyBag properties = attribute.Properties;

            Assert.True(properties.IsVisible("WWPSecEditEnabled"));
            Assert.True(properties.GetPropertyValue<bool>("WWPSecEditEnabled"));
            Assert.True(properties.IsVisible("WWPSecEditFunctionalityKey"));
            Assert.Equal("CustomerName_Customer_Name_Edit", properties.GetPropertyValue<string>("WWPSecEditFunctionalityKey"));
            Assert.False(properties.GetPropertyValue<bool>("WWPSecShowEnabled"));
            Assert.False(properties.IsVisible("WWPSecShowFunctionalityKey"));
            properties.SetPropertyValue("WWPSecShowEnabled", true);
            Assert.True(properties.IsVisible("WWPSecShowFunctionalityKey"));
            // The show key follows the <ATT_DESCRIPTION>_Show pattern, giving Customer_Name_Show.
            Assert.Equal("Customer_Name_Show", properties.GetPropertyValue<string>("WWPSecShowFunctionalityKey"));

            // The same attribute defaults are read from a SecurityGAM element when the security
            // type is GAM.
            StoreAdvancedSettings("WEB", "SecurityGAM");
            Assert.True(NewAttribute(eDBType.CHARACTER).Properties.IsVisible("WWPSecEditFunctionalityKey"));

            // A domain carrying the attribute's definition still hides the security switch, so
            // those properties apply to attributes only.
            Domain domain = new Domain(m_Model) { Name = "Name", Description = "Name", Type = eDBType.CHARACTER };
            domain.Properties.Definitions.Add(m_Provider.GetDefinition(DefinitionsHelper.GetPropertiesDefinitionKey<Artech.Genexus.Common.Objects.Attribute>()));
            Assert.False(domain.Properties.IsVisible("WWPSecEditEnabled"));
        }

        [Fact]
        public void AttributeSecurity_FollowsNewSettingsForPrisavikOtherTypesAndAMissingElement()
        {
            // Under the PRISAVIK client with security None, the edit switch shows but defaults to
            // false. Once it is on, the keys take a fixed form built from the attribute name
            // alone: CustomerName_Edit_Attribute and CustomerName_Attribute.
            StoreSettings("PRISAVIK", "<Security Type=\"None\" />");
            PropertyBag properties = NewAttribute(eDBType.CHARACTER).Properties;
            Assert.True(properties.IsVisible("WWPSecEditEnabled"));
            Assert.False(properties.GetPropertyValue<bool>("WWPSecEditEnabled"));
            properties.SetPropertyValue("WWPSecEditEnabled", true);
            Assert.Equal("CustomerName_Edit_Attribute", properties.GetPropertyValue<string>("WWPSecEditFunctionalityKey"));
            Assert.Equal("CustomerName_Attribute", properties.GetPropertyValue<string>("WWPSecShowFunctionalityKey"));

            // The same bag changes visibility after each new save, so its resolvers read the
            // latest stored settings on every query. WEB with None hides the switch and the key.
            StoreSettings("WEB", "<Security Type=\"None\" />");
            Assert.False(properties.IsVisible("WWPSecEditEnabled"));
            Assert.False(properties.IsVisible("WWPSecEditFunctionalityKey"));

            // Advanced security without a SecurityAdvanced element hides even the show switch.
            StoreSettings("WEB", "<Security Type=\"Advanced\" />");
            Assert.False(properties.IsVisible("WWPSecShowEnabled"));
        }

        [Fact]
        public void DatePicker_OnlyForDateTypesAndFlatOnlyWhileItIsOn()
        {
            // On a DATE attribute, the date picker shows and defaults to on. The flat display
            // option shows only while the picker is on.
            PropertyBag date = NewAttribute(eDBType.DATE).Properties;
            Assert.True(date.IsVisible("WWP_USE_DATE_PICKER"));
            Assert.True(date.GetPropertyValue<bool>("WWP_USE_DATE_PICKER"));
            Assert.True(date.IsVisible("WWP_DATE_DISPLAY_FLAT"));
            date.SetPropertyValue("WWP_USE_DATE_PICKER", false);
            Assert.False(date.IsVisible("WWP_DATE_DISPLAY_FLAT"));

            // The date picker is hidden on numeric attributes. A domain whose type is DATETIME is
            // still offered the flat display option.
            Assert.False(NewAttribute(eDBType.NUMERIC).Properties.IsVisible("WWP_USE_DATE_PICKER"));
            Domain domain = new Domain(m_Model) { Type = eDBType.DATETIME };
            domain.Properties.Definitions.Add(m_Provider.GetDefinition(DefinitionsHelper.GetPropertiesDefinitionKey<Artech.Genexus.Common.Objects.Attribute>()));
            Assert.True(domain.Properties.IsVisible("WWP_DATE_DISPLAY_FLAT"));
        }

        [Fact]
        public void TransactionsAndWebPanels_GetImportAndDataAccessProperties()
        {
            // On a transaction under the PRISAVIK client, the import-procedure switch shows and
            // defaults to off; under a WEB client it is hidden. The data-access switch is hidden
            // here, but setting it to true still shows the security level. The permission shows
            // only at the Authorization level, and it defaults to the transaction's name.
            StoreSettings("PRISAVIK", "<Security Type=\"None\" />");
            PropertyBag trn = Extend(new Transaction(m_Model) { Name = "Invoice" }).Properties;
            Assert.True(trn.IsVisible("GenerateImportProcessProcedure"));
            Assert.False(trn.GetPropertyValue<bool>("GenerateImportProcessProcedure"));
            Assert.False(trn.IsVisible("WWP_DA_IS_SL"));
            Assert.False(trn.IsVisible("WWP_SEC_LEVEL"));
            trn.SetPropertyValue("WWP_DA_IS_SL", true);
            Assert.True(trn.IsVisible("WWP_SEC_LEVEL"));
            Assert.False(trn.IsVisible("WWP_SEC_PERMISSION"));
            trn.SetPropertyValue("WWP_SEC_LEVEL", DataImplServiceLayerPermissionValues.Authorization);
            Assert.True(trn.IsVisible("WWP_SEC_PERMISSION"));
            Assert.Equal("Invoice", trn.GetPropertyValue<string>("WWP_SEC_PERMISSION"));
            StoreSettings("WEB", "<Security Type=\"None\" />");
            Assert.False(trn.IsVisible("GenerateImportProcessProcedure"));

            string webPanelKey = DefinitionsHelper.GetPropertiesDefinitionKey<WebPanel>();
            PropertiesDefinition webPanel = m_Provider.GetDefinition(webPanelKey);
            Assert.Equal(webPanelKey, webPanel.Key);
            // The web panel definition carries its own key and exactly the three data-access
            // properties, in this order.
            Assert.Equal(new[] { "WWP_DA_IS_SL", "WWP_SEC_LEVEL", "WWP_SEC_PERMISSION" }, webPanel.Select(p => p.Name));

            // Procedures get no extension: HasExtendedProperties is false and GetDefinition
            // returns null.
            Assert.False(m_Provider.HasExtendedProperties(DefinitionsHelper.GetPropertiesDefinitionKey<Procedure>()));
            Assert.Null(m_Provider.GetDefinition(DefinitionsHelper.GetPropertiesDefinitionKey<Procedure>()));
            Assert.Contains(m_Provider.GetDefinition(DefinitionsHelper.GetPropertiesDefinitionKey<WWPTemplate>()), p => p.Name == "WWPTemplate_Category");
        }

        /// <summary>
        /// A factory that has no visible resolver for a property returns null, which counts as
        /// visible here. PropertyBag.IsVisible reaches the same answer, since All over no resolvers
        /// is true.
        /// </summary>
        private static bool Visible(IResolverFactory factory, string propName, PropertyBag properties)
        {
            IVisibleResolver resolver = factory.GetVisibleResolver(propName);
            return resolver == null || resolver.IsVisible(properties);
        }

        [Fact]
        public void PaginationBarAndProgressIndicator_ShowOptionsByTheirSwitches()
        {
            PropertyBag bar = new PropertyBag();
            DVPaginationBarResolvers pagination = new DVPaginationBarResolvers();
            // With RowsPerPageSelector unset, the rows-per-page options stay hidden.
            // GetDependencies names the properties whose change makes the host evaluate a resolver
            // again, and "Class" has no resolver at all.
            Assert.False(Visible(pagination, "RowsPerPageOptions", bar));
            bar.SetPropertyValue("RowsPerPageSelector", true);
            Assert.True(Visible(pagination, "RowsPerPageCaption", bar));
            Assert.Equal(new[] { "RowsPerPageSelector" }, pagination.GetVisibleResolver("RowsPerPageSelectedValue").GetDependencies());
            Assert.Null(pagination.GetVisibleResolver("Class"));

            DVProgressIndicatorResolvers progress = new DVProgressIndicatorResolvers();
            PropertyBag indicator = new PropertyBag();
            // Type picks between the bar and circle options. For circles, CircleCaptionType then
            // picks among Caption, RawHTML and Subtitle, which is why Caption depends on both
            // properties.
            indicator.SetPropertyValue("Type", "Bar");
            Assert.True(Visible(progress, "BarWidth", indicator));
            Assert.False(Visible(progress, "CircleWidth", indicator));
            Assert.True(Visible(progress, "Caption", indicator));
            Assert.False(Visible(progress, "Subtitle", indicator));
            indicator.SetPropertyValue("Type", "Circle");
            indicator.SetPropertyValue("CircleCaptionType", "RawHTML");
            Assert.True(Visible(progress, "CircleCaptionType", indicator));
            Assert.False(Visible(progress, "Caption", indicator));
            Assert.True(Visible(progress, "RawHTML", indicator));
            indicator.SetPropertyValue("CircleCaptionType", "CaptionAndSubtitle");
            Assert.True(Visible(progress, "Subtitle", indicator));
            Assert.Equal(new[] { "Type", "CircleCaptionType" }, progress.GetVisibleResolver("Caption").GetDependencies());
        }

        [Fact]
        public void DropDownOptions_ShowOptionsByType()
        {
            DropDownOptionsResolvers factory = new DropDownOptionsResolvers();
            PropertyBag options = new PropertyBag();
            // FixedFilters is set to an empty string rather than left null. With GridTitleSettings
            // and a DynamicAutomatic data list, the procedure and no-results options show, while
            // the update threshold, empty item and sort options stay hidden. CleanFilter follows
            // IncludeDataList.
            options.SetPropertyValue("DropDownOptionsType", "GridTitleSettings");
            options.SetPropertyValue("IncludeDataList", true);
            options.SetPropertyValue("DataListType", "DynamicAutomatic");
            options.SetPropertyValue("FixedFilters", "");
            Assert.True(Visible(factory, "DataListProc", options));
            Assert.True(Visible(factory, "NoResultsFound", options));
            Assert.False(Visible(factory, "DataListUpdateMinimumCharacters", options));
            Assert.False(Visible(factory, "EmptyItem", options));
            Assert.False(Visible(factory, "SortASC", options));
            Assert.True(Visible(factory, "CleanFilter", options));
            options.SetPropertyValue("IncludeDataList", false);
            Assert.False(Visible(factory, "CleanFilter", options));
            // The range end depends on the type and on both filter switches.
            Assert.Equal(new[] { "DropDownOptionsType", "IncludeFilter", "FilterIsRange" }, factory.GetVisibleResolver("RangeFilterTo").GetDependencies());

            // A columns selector shows its values option but no filter options.
            options.SetPropertyValue("DropDownOptionsType", "GridColumnsSelector");
            Assert.True(Visible(factory, "ColumnsSelectorValues", options));
            Assert.False(Visible(factory, "IncludeFilter", options));

            // For an extended suggest with a Dynamic data list and a procedure, the loading and
            // parameter-prefix options show. The select-all text appears only once multiple
            // selection is allowed.
            options.SetPropertyValue("DropDownOptionsType", "ExtendedSuggest");
            options.SetPropertyValue("DataListType", "Dynamic");
            options.SetPropertyValue("DataListProc", "GetCustomers");
            Assert.True(Visible(factory, "LoadingData", options));
            Assert.True(Visible(factory, "DataListProcParametersPrefix", options));
            Assert.False(Visible(factory, "SelectAllText", options));
            options.SetPropertyValue("AllowMultipleSelection", true);
            Assert.True(Visible(factory, "SelectAllText", options));
            Assert.False(Visible(factory, "SortDSC", options));

            // A type the factory does not list hides the title-settings icons, and Caption has no
            // visible resolver in this factory.
            options.SetPropertyValue("DropDownOptionsType", "Other");
            Assert.False(Visible(factory, "DropDownOptionsTitleSettingsIcons", options));
            Assert.Null(factory.GetVisibleResolver("Caption"));
        }
    }
}
