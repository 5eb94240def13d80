/*
 * Draws the design-time preview of a pagination bar as a sized panel with a fixed header label.
 * Its size comes from the control's own Width and Height properties, read through ControlInfo on
 * every call. Unlike the image-based renders, it takes no folder prefix.
 */
using System;
using System.Text;

namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class DVPaginationBarRender : BaseRender, IDisposable
	{
		public DVPaginationBarRender(Artech.Genexus.Common.Parts.WebForm.IUserControlInfo controlInfo)
			: base(controlInfo)
		{
		}

		public string Render()
		{
			StringBuilder html = new StringBuilder();
			// Width and Height are inserted verbatim into the style, so they must already include
			// their CSS units, such as "100%" or "300px". A null value is formatted as an empty
			// string.
			html.AppendFormat("<div class=\"DalbeTo-Container DalbeTo-Panel\" style=\"width:{0}; height:{1}; visibility:visible; position:relative;\"", Width, Height);
			html.AppendLine(">");
			html.AppendLine();
			html.AppendLine("  <div class=\"Header\">");
			html.AppendLine("    <div class=\"TL\"></div>");
			html.AppendLine("     <span>DVPaginationBar</span>");
			html.AppendLine("    <div class=\"TR\"></div>");
			html.AppendLine("  </div>");
			html.AppendLine("</div>");
			return (html.ToString());
		}

		string Title
		{
			get
			{
				return ControlInfo.Properties.GetPropertyValueString("Title");
			}
		}

		/// <summary>
		/// Each read goes back to the control's property set, so the value is never cached between
		/// renders.
		/// </summary>
		string Width
		{
			get
			{
				return ControlInfo.Properties.GetPropertyValueString("Width");
			}
		}

		string Height
		{
			get
			{
				return ControlInfo.Properties.GetPropertyValueString("Height");
			}
		}
	}
}
