/*
 * Builds the design-time preview of a group-by control as a single image tag. Render and the
 * static GetXHtml both delegate to PrivateRender and differ only in the folder prefix they pass.
 */
namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class DVGroupByRender : BaseRender
	{
		public DVGroupByRender(Artech.Genexus.Common.Parts.WebForm.IUserControlInfo controlInfo)
			: base(controlInfo)
		{
		}
		
		public string Render(string localPath)
		{
			return PrivateRender(localPath);
		}
		
		internal static string GetXHtml()
		{
			// With an empty prefix the src becomes "\DVGroupBy\DVGroupBy.png", a path that begins
			// with a backslash.
			return PrivateRender("");
		}

		internal static string PrivateRender(string localPath)
		{
			return("<img style=\"border-style:none\" alt=\"WorkWithPlus Group By\" src=\"" + localPath + "\\DVGroupBy\\DVGroupBy.png\" />");
		}
	}
}
