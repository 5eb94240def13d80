/*
 * Builds the design-time preview of an image-zoom control as one image tag. Both the instance
 * Render and the static GetXHtml call PrivateRender, passing a caller-supplied or an empty prefix.
 */
namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class DVImageZoomRender : BaseRender
	{
		public DVImageZoomRender(Artech.Genexus.Common.Parts.WebForm.IUserControlInfo controlInfo)
			: base(controlInfo)
		{
		}
		
		public string Render(string localPath)
		{
			return PrivateRender(localPath);
		}
		
		internal static string GetXHtml()
		{
			return PrivateRender("");
		}

		internal static string PrivateRender(string localPath)
		{
			// For example, the prefix "C:\ext" yields src "C:\ext\DVImageZoom\DVImageZoom.png".
			return("<img style=\"border-style:none\" alt=\"DalbeTo Image Zoom\" src=\"" + localPath + "\\DVImageZoom\\DVImageZoom.png\" />");
		}
	}
}
