/*
 * Builds the design-time preview of a grid-title-categories control as one image tag. Render
 * forwards the caller's folder prefix to PrivateRender, and GetXHtml forwards an empty one.
 */
namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class GridTitlesCategoriesRender : BaseRender
	{
		public GridTitlesCategoriesRender(Artech.Genexus.Common.Parts.WebForm.IUserControlInfo controlInfo)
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
			// The prefix is used as given, with no trimming, so a trailing backslash in localPath
			// produces a doubled separator.
			return("<img style=\"border-style:none\" alt=\"Grid Titles Categories\" src=\"" + localPath + "\\GridTitlesCategories\\GridTitlesCategories.png\" />");
		}
	}
}
