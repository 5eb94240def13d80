/*
 * Builds the design-time preview of a utilities control as one image tag. Both Render and the
 * static GetXHtml delegate to PrivateRender with a supplied or an empty prefix.
 */
namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class WorkWithPlusUtilitiesRender : BaseRender
	{
		public WorkWithPlusUtilitiesRender(Artech.Genexus.Common.Parts.WebForm.IUserControlInfo controlInfo)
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
			// Unlike the other image-based renders, this one points to a .gif file named
			// WWPUtilities rather than a .png named after its folder.
			return("<img style=\"border-style:none\" alt=\"WorkWithPlus Utilities\" src=\"" + localPath + "\\WorkWithPlusUtilities\\WWPUtilities.gif\" />");
		}
	}
}
