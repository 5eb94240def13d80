/*
 * Checks the design-time HTML previews of user controls and the click handling of the tab panel.
 * Each render gets a UserControlInfo whose property bag holds only the values the test sets; the
 * bag has no definitions, so any other property reads as null. Panel previews are checked by
 * substrings of their HTML, and image previews by the image path they produce. TabsPanel is
 * checked by the ids it returns and by the JSON it keeps in DesignTimeTabs. One test reaches a
 * non-public helper by reflection to see its error placeholder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.XPath;
using Artech.Genexus.Common.Parts.WebForm;
using DalbeTo.Extensions.UserControls.CustomRenders;
using DalbeTo.Extensions.UserControls.CustomRenders.Bootstrap;
using Xunit;

namespace DalbeTo.Tests
{
    public class UserControlsTests
    {
        /// <summary>
        /// The arguments alternate name and value; for example, Control("Title", "Orders") sets
        /// Title to "Orders". An odd count fails on the last name when reading namesAndValues[i +
        /// 1], and a name that is not a string fails the cast.
        /// </summary>
        private static UserControlInfo Control(params object[] namesAndValues)
        {
            UserControlInfo info = new UserControlInfo();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                info.Properties.SetPropertyValue((string)namesAndValues[i], namesAndValues[i + 1]);
            }
            return info;
        }

        /// <summary>
        /// The style attribute that the panel and pagination previews are expected to carry for a
        /// Width of 300px and a Height of 200px.
        /// </summary>
        private const string Style = "style=\"width:300px; height:200px; visibility:visible; position:relative;\"";

        [Fact]
        public void PanelPreviews_ShowTheirOptionalPartsAndSize()
        {
            string full = new PanelRender(Control("Title", "Orders", "TitleVisible", true, "FooterVisible", true, "Collapsible", true, "Width", "300px", "Height", "200px")).Render();
            Assert.Contains(Style, full);
            Assert.Contains("<span>Orders</span>", full);
            Assert.Contains("<span>Footer</span>", full);
            Assert.Contains("<a class=\"Collapse\" href=\"#\">Collapse</a>", full);
            Assert.Contains("<div class=\"Body\" containerId=\"Body\"></div>", full);

            // FooterVisible and Collapsible are left unset, so they read as null. With
            // TitleVisible false as well, the preview must have no header, footer or collapse
            // link.
            string bare = new PanelRender(Control("Title", "Orders", "TitleVisible", false, "Width", "300px", "Height", "200px")).Render();
            Assert.DoesNotContain("Header", bare);
            Assert.DoesNotContain("Footer", bare);
            Assert.DoesNotContain("Collapse", bare);

            string confirm = new ConfirmPanelRender(Control("Title", "Delete?", "ConfirmText", "Sure?", "Closeable", true, "Width", "300px", "Height", "200px")).Render();
            Assert.Contains(Style, confirm);
            Assert.Contains("<span>Delete?</span>", confirm);
            Assert.Contains("<div class=\"Body\"><span>Sure?</span></div>  <a class=\"Close\" href=\"#\">Close</a>", confirm);
            Assert.DoesNotContain("Close<", new ConfirmPanelRender(Control("Closeable", false)).Render());

            // The pagination bar preview shows its own name and ignores the Title property.
            string bar = new DVPaginationBarRender(Control("Title", "Hidden", "Width", "300px", "Height", "200px")).Render();
            Assert.Contains(Style, bar);
            Assert.Contains("<span>DVPaginationBar</span>", bar);
            Assert.DoesNotContain("Hidden", bar);
        }

        [Fact]
        public void ImagePreviews_NameTheirImageUnderTheLocalPath()
        {
            UserControlInfo info = Control();
            // Each preview points at ControlName\ControlName.png under the local path it is given.
            // The utilities preview is the exception, pointing at
            // WorkWithPlusUtilities\WWPUtilities.gif.
            Assert.Contains("src=\"C:\\UC\\DVGroupBy\\DVGroupBy.png\"", new DVGroupByRender(info).Render("C:\\UC"));
            Assert.Contains("src=\"C:\\UC\\DVImageZoom\\DVImageZoom.png\"", new DVImageZoomRender(info).Render("C:\\UC"));
            Assert.Contains("src=\"C:\\UC\\DVTabsTransform\\DVTabsTransform.png\"", new DVTabsTransformRender(info).Render("C:\\UC"));
            Assert.Contains("src=\"C:\\UC\\GridEmpowerer\\GridEmpowerer.png\"", new GridEmpowererRender(info).Render("C:\\UC"));
            Assert.Contains("src=\"C:\\UC\\GridTitlesCategories\\GridTitlesCategories.png\"", new GridTitlesCategoriesRender(info).Render("C:\\UC"));
            Assert.Contains("src=\"C:\\UC\\WorkWithPlusUtilities\\WWPUtilities.gif\"", new WorkWithPlusUtilitiesRender(info).Render("C:\\UC"));
        }

        [Fact]
        public void WorkWithPlusRender_ShowsTheErrorPlaceholderWhenTheEventLogCannotBeWritten()
        {
            // Mono keeps its event log in the folder this names; a file in its way makes writing
            // fail, as an unregistered source does without administrator rights.
            string notAFolder = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(notAFolder, "EventLog"));
            try
            {
                MethodInfo render = typeof(TabsPanel).Assembly.GetType("DalbeTo.Extensions.UserControls.ReflectionHelper")
                    .GetMethod("RenderUCFromWorkWithPlus", BindingFlags.NonPublic | BindingFlags.Static);
                // The helper is called with the name "Missing". When it cannot write the event
                // log, the expected result is a placeholder that names the control with a DalbeTo.
                // prefix and says that rendering failed.
                Assert.Equal("<div><span>DalbeTo.Missing - Error when rendering.</span></div>", render.Invoke(null, new object[] { "Missing", Control() }));
            }
            finally
            {
                // Clearing the variable and deleting the temporary file keeps later tests on the
                // default event log.
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
                File.Delete(notAFolder);
            }
        }

        /// <summary>
        /// Takes the first node that GetPanels returns and strips every newline and space, so the
        /// comparison ignores formatting. This also removes spaces inside text, which the tab ids
        /// do not have.
        /// </summary>
        private static string Ids(TabsPanel panel)
        {
            XPathNodeIterator panels = panel.GetPanels();
            panels.MoveNext();
            return panels.Current.OuterXml.Replace("\n", "").Replace(" ", "");
        }

        [Fact]
        public void TabsPanel_AddsSelectsAndRemovesTabs()
        {
            // A click with no clicked element returns "" and rewrites the control name from
            // "Tabs.Main" to "TabsMain", with one panel present.
            UserControlInfo info = Control("ControlName", "Tabs.Main");
            TabsPanel panel = new TabsPanel(info);
            Assert.Equal(1, panel.PanelsCount());
            Assert.Equal("", panel.HandleClick());
            Assert.Equal("TabsMain", info.Properties.GetPropertyValue("ControlName"));

            // A clicked "+" adds a tab and returns its id: DV_Tab2, then DV_Tab3. The full list is
            // kept as JSON in DesignTimeTabs.
            info.ClickedElementId = "+";
            Assert.Equal("DV_Tab2", panel.HandleClick());
            Assert.Equal("DV_Tab3", panel.HandleClick());
            Assert.Equal("[{\"id\":\"DV_Tab1\"},{\"id\":\"DV_Tab2\"},{\"id\":\"DV_Tab3\"}]", info.Properties.GetPropertyValue("DesignTimeTabs"));

            // Clicking an existing tab id selects it and returns it. An x before an id removes
            // that tab: "xDV_Tab1" removes DV_Tab1 and returns the still-selected DV_Tab2.
            info.ClickedElementId = "DV_Tab2";
            Assert.Equal("DV_Tab2", panel.HandleClick());
            info.ClickedElementId = "xDV_Tab1";
            Assert.Equal("DV_Tab2", panel.HandleClick());
            Assert.Equal("<Panels><Panel><Id>DV_Tab2</Id></Panel><Panel><Id>DV_Tab3</Id></Panel></Panels>", Ids(panel));
            // After the removal, DV_Tab2 and DV_Tab3 remain, and the next tab is DV_Tab4 rather
            // than DV_Tab3 again.
            info.ClickedElementId = "+";
            Assert.Equal("DV_Tab4", panel.HandleClick());
            Assert.Equal(3, panel.PanelsCount());

            // DesignTimeTabs holding JSON that cannot be parsed gives null panels and a count of 0
            // instead of an exception.
            info.Properties.SetPropertyValue("DesignTimeTabs", "[{\"id\":");
            Assert.Null(panel.GetPanels());
            Assert.Equal(0, panel.PanelsCount());
        }
    }
}
