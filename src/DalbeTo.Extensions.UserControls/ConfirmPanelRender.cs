/*
 * Renders an HTML preview of a confirm panel from the control's Title, ConfirmText, Closeable,
 * Width and Height properties. Each getter reads the property bag on every call, so each Render
 * reflects the current values.
 */
using System;
using Artech.Genexus.Common.Parts.WebForm;
using System.Text;

namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class ConfirmPanelRender : BaseRender, IDisposable
	{
		public ConfirmPanelRender(IUserControlInfo controlInfo)
			: base(controlInfo)
		{ }

		public string Render()
		{
			StringBuilder builder = new StringBuilder();
			// Width and Height go into the inline style as given, so a value such as 100px appears
			// as written.
			builder.AppendFormat(@"<div class=""DalbeTo-Container DalbeTo-Panel"" style=""width:{0}; height:{1}; visibility:visible; position:relative;""", Width, Height);
			builder.AppendLine(">");
			builder.AppendLine();

			builder.AppendLine(@"  <div class=""Header"">");
			builder.AppendLine(@"    <div class=""TL""></div>");
			builder.AppendFormat(@"    <span>{0}</span>", Title);
			builder.AppendLine();
			builder.AppendLine(@"    <div class=""TR""></div>");
			builder.AppendLine(@"  </div>");

			// AppendFormat adds no line break, so the Close link or the closing div follows on the
			// same line as the body.
			builder.AppendFormat(@"  <div class=""Body""><span>{0}</span></div>", ConfirmText);

			// The link has href # and is written only when Closeable is true.
			if (Closeable)
				builder.AppendLine(@"  <a class=""Close"" href=""#"">Close</a>");

			builder.AppendLine("</div>");

			return builder.ToString();
		}


		#region private

		private string Title { get { return ControlInfo.Properties.GetPropertyValueString("Title"); } }
		private string ConfirmText { get { return ControlInfo.Properties.GetPropertyValueString("ConfirmText"); } }
		private bool Closeable { get { return ControlInfo.Properties.GetPropertyValue<bool>("Closeable"); } }
		private string Width { get { return ControlInfo.Properties.GetPropertyValueString("Width"); } }
		private string Height { get { return ControlInfo.Properties.GetPropertyValueString("Height"); } }
		#endregion
	}
}
