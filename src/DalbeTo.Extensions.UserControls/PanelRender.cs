/*
 * Renders an HTML preview of a panel control from its properties. The output is an outer div sized
 * by Width and Height, a header with Title when TitleVisible is true, an empty Body div marked
 * containerId="Body", a footer when FooterVisible is true, and a Collapse link when Collapsible is
 * true. Each getter reads the control's property bag on every access, so each Render reflects the
 * current values.
 */
using System;
using Artech.Genexus.Common.Parts.WebForm;
using System.Text;

namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class PanelRender : BaseRender, IDisposable
	{
		public PanelRender(IUserControlInfo controlInfo)
			: base(controlInfo)
		{ }

			
		public string Render()
		{
			StringBuilder builder = new StringBuilder();
			// Width and Height are placed in the inline style as given, so they need to carry
			// their own CSS units.
			builder.AppendFormat(@"<div class=""DalbeTo-Container DalbeTo-Panel"" style=""width:{0}; height:{1}; visibility:visible; position:relative;""", Width, Height);
			builder.AppendLine(">");

            if (TitleVisible)
            {
                builder.AppendLine(@"  <div class=""Header"">");
                builder.AppendLine(@"    <div class=""TL""></div>");
                // Title is read only when the header is shown.
                builder.AppendFormat(@"    <span>{0}</span>", Title);
                builder.AppendLine();
                builder.AppendLine(@"    <div class=""TR""></div>");
                builder.AppendLine(@"  </div>");
            }
            // The Body div is always written and always empty, whatever the other settings are.
            builder.AppendLine(@"  <div class=""Body"" containerId=""Body""></div>");

            if (FooterVisible)
            {
                builder.AppendLine(@"  <div class=""Footer"">");
                builder.AppendLine(@"    <div class=""BL""></div>");
                // The footer shows the fixed text Footer, not a property value.
                builder.AppendLine(@"    <span>Footer</span>");
                builder.AppendLine(@"    <div class=""BR""></div>");
                builder.AppendLine(@"  </div>");
            }

            // The Collapse link has href # and no other behaviour in this markup.
            if(Collapsible)
                builder.AppendLine(@"  <a class=""Collapse"" href=""#"">Collapse</a>");

			builder.AppendLine("</div>");

			return builder.ToString();
		}


		#region private

		private string Title { get { return ControlInfo.Properties.GetPropertyValueString("Title"); } }
		/// <summary>
		/// The toggles are read as bool through GetPropertyValue&lt;bool&gt;, while Title, Width
		/// and Height come back as strings.
		/// </summary>
		private bool TitleVisible { get { return ControlInfo.Properties.GetPropertyValue<bool>("TitleVisible"); } }
		private bool FooterVisible { get { return ControlInfo.Properties.GetPropertyValue<bool>("FooterVisible"); } }
		private bool Closeable { get { return ControlInfo.Properties.GetPropertyValue<bool>("Closeable"); } }
		private bool Collapsible { get { return ControlInfo.Properties.GetPropertyValue<bool>("Collapsible"); } }
		private bool Collapsed { get { return ControlInfo.Properties.GetPropertyValue<bool>("Collapsed"); } }
		private bool Resizable { get { return ControlInfo.Properties.GetPropertyValue<bool>("Resizable"); } }
		private string Width { get { return ControlInfo.Properties.GetPropertyValueString("Width"); } }
		private string Height { get { return ControlInfo.Properties.GetPropertyValueString("Height"); } }
		#endregion
	}
}
