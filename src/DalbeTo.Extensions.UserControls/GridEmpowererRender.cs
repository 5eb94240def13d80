/*
 * Builds the design-time preview of a grid-extending control as a single image tag. Render and the
 * static GetXHtml both delegate to PrivateRender and differ only in the folder prefix.
 */
namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class GridEmpowererRender : BaseRender
	{
		public GridEmpowererRender(Artech.Genexus.Common.Parts.WebForm.IUserControlInfo controlInfo)
			: base(controlInfo)
		{
		}
		
		public string Render(string localPath)
		{
			return PrivateRender(localPath);
		}
		
		internal static string GetXHtml()
		{
			// An empty prefix leaves src as "\GridEmpowerer\GridEmpowerer.png".
			return PrivateRender("");
		}

		internal static string PrivateRender(string localPath)
		{
			return("<img style=\"border-style:none\" alt=\"Grid Empowerer\" src=\"" + localPath + "\\GridEmpowerer\\GridEmpowerer.png\" />");
		}
	}
}
