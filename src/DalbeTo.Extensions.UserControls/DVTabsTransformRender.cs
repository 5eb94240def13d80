/*
 * Builds the design-time preview of a tabs-transform control as one image tag. Render passes the
 * caller's folder prefix to PrivateRender, while GetXHtml passes an empty prefix.
 */
namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class DVTabsTransformRender : BaseRender
	{
		public DVTabsTransformRender(Artech.Genexus.Common.Parts.WebForm.IUserControlInfo controlInfo)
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
			// The prefix is joined with backslashes, so "C:\ext" becomes
			// "C:\ext\DVTabsTransform\DVTabsTransform.png".
			return("<img style=\"border-style:none\" alt=\"DVTabsTransform\" src=\"" + localPath + "\\DVTabsTransform\\DVTabsTransform.png\" />");
		}
	}
}
