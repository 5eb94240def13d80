/*
 * Keeps a design-time list of tabs as a JSON array string in the control's DesignTimeTabs
 * property, each entry an object whose id looks like DV_Tab1. Every operation parses that property
 * again through GetPanelsArray, and AddPanel, RemovePanel and SelectTab write it back, so the
 * property is the only shared state. HandleClick turns a clicked element id into an add, remove or
 * select and returns the id of the tab to show. GetPanels exposes the ids as an XPath node set.
 */
using System;
using Artech.Genexus.Common.Parts.WebForm;
using System.Xml.XPath;
using System.Xml;
using System.Text;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System.Collections.Generic;

namespace DalbeTo.Extensions.UserControls.CustomRenders.Bootstrap
{
	public class TabsPanel:BaseRender, IDisposable
	{
		public TabsPanel(IUserControlInfo info):base(info)
		{
		}

		/// <summary>
		/// Builds
		/// &lt;Panels&gt;&lt;Panel&gt;&lt;Id&gt;id&lt;/Id&gt;&lt;/Panel&gt;...&lt;/Panels&gt; and
		/// selects the root; any exception during parsing or loading returns null instead.
		/// </summary>
		public XPathNodeIterator GetPanels()
		{
			try
			{
				JsonArray panelsArray = GetPanelsArray();
                
                StringBuilder b = new StringBuilder();
                b.AppendFormat("<Panels>");
                    foreach (JsonObject panel in panelsArray)
                    {
                        b.AppendFormat("<Panel><Id>{0}</Id></Panel>", panel["id"]);
                    }
				b.Append("</Panels>");

				XmlDocument xd = new XmlDocument();
				xd.LoadXml(b.ToString());

				return xd.CreateNavigator().Select("Panels");
			}
			catch (Exception)
			{
				return null;
			}
		}

		private JsonArray GetPanelsArray()
		{
			object designTimeTabs = ControlInfo.Properties.GetPropertyValue("DesignTimeTabs");
			// An empty or missing property falls back to one default tab, DV_Tab1, which is only
			// stored once a later call saves the array.
			if (designTimeTabs != null && !designTimeTabs.Equals(""))
			{
				return (JsonConvert.Import(designTimeTabs as string) as JsonArray);
			}
			else
			{
				JsonArray resultArray = new JsonArray();
				resultArray.Add(new JsonObject(new string[] { "id" }, new object[] { "DV_Tab1" }));
				return resultArray;
			}
		}

		public string HandleClick()
		{
			// The control name is written back only when it contains a dot, with every dot
			// removed.
			string controlName = (string)ControlInfo.Properties.GetPropertyValue("ControlName");
			if (!String.IsNullOrEmpty(controlName) && controlName.Contains(@"."))
			{
				ControlInfo.Properties.SetPropertyValue("ControlName", controlName.Replace(@".", ""));
			}

			string clickedId = ControlInfo.GetClickedElementId();

			if (clickedId != null)
			{

				// A "+" adds a tab and selects it. An id starting with x removes the tab named by
				// the rest (xDV_Tab2 removes DV_Tab2) and falls through. Any other non-empty id is
				// selected directly.
				if (clickedId.Equals("+"))
				{
					return SelectTab(AddPanel());
				}
				else if (clickedId.StartsWith("x"))
				{
					RemovePanel(clickedId.Substring(1));
				}
				else if (!clickedId.Equals(""))
				{
					return SelectTab(clickedId);
				}

				// This is reached after a removal or an empty id and selects the first remaining
				// tab; with no tabs, or a null id, the result is an empty string.
				if (PanelsCount() > 0)
				{
					
					return SelectTab(((JsonObject)(GetPanelsArray()[0]))["id"].ToString());
				}
			}

			return "";
		}

		public int PanelsCount()
		{
			try
			{
				return GetPanelsArray().Count;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		private string AddPanel()
		{
			try
			{
				JsonArray panelsArray = GetPanelsArray();
				int maxId=0;

				foreach (JsonObject panel in panelsArray)
				{
					// Substring(6) skips the six-character DV_Tab prefix, so DV_Tab3 gives 3; with
					// DV_Tab1 and DV_Tab3 the new tab is DV_Tab4. An id not in that form throws,
					// AddPanel returns "", and HandleClick then returns "".
					int currentId = Int32.Parse(panel["id"].ToString().Substring(6));
					if (currentId > maxId)
					{
						maxId = currentId;
					}
				}

				string newId = "DV_Tab" + (maxId + 1).ToString();
				panelsArray.Add(new JsonObject(new string[] { "id" }, new object[] { newId }));
				ControlInfo.Properties.SetPropertyValue("DesignTimeTabs", JsonConvert.ExportToString(panelsArray));

				return newId;
				
			}
			catch (Exception)
			{
				return "";
			}
		}

		private void RemovePanel(string toRemove)
		{
			try
			{
				JsonArray panelsArray = GetPanelsArray();
				if (panelsArray.Count > 0)
				{
					// When no id matches, this new empty object is the one removed, so the array
					// stays the same but is still written back.
					JsonObject item = new JsonObject();
					foreach (JsonObject panel in panelsArray)
					{
						if (toRemove.Equals(panel["id"]))
						{
							item = panel;
							break;
						}
					}
					panelsArray.Remove(item);
					ControlInfo.Properties.SetPropertyValue("DesignTimeTabs", JsonConvert.ExportToString(panelsArray));
				}
			}
			catch (Exception)
			{
			}
		}

		private string SelectTab(string tabId)
		{
			try
			{
				JsonArray panelsArray = GetPanelsArray();
				// Saving the parsed array stores the default DV_Tab1 entry when the property was
				// empty; the id is returned whether or not saving succeeds.
				ControlInfo.Properties.SetPropertyValue("DesignTimeTabs", JsonConvert.ExportToString(panelsArray));
				return tabId;
			}
			catch (Exception)
			{
				return tabId;
			}
		}
	}
}
