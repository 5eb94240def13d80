/*
 * Holds the user control info that the render classes share, and helpers that write name="value"
 * attributes into a StringBuilder. Dispose only drops the reference, so ControlInfo returns null
 * afterwards.
 */
using System;
using Artech.Genexus.Common.Parts.WebForm;
using System.Text;

namespace DalbeTo.Extensions.UserControls.CustomRenders
{
	public class BaseRender : IDisposable
	{
		private IUserControlInfo _controlInfo = null;
		public BaseRender(IUserControlInfo controlInfo)
		{
			_controlInfo = controlInfo;
		}

		public void Dispose()
		{
			_controlInfo = null;
		}

		protected IUserControlInfo ControlInfo
		{
			get
			{
				return _controlInfo;
			}
		}

		/// <summary>
		/// A null value writes nothing, so a missing property adds no empty attribute.
		/// </summary>
		internal static void AppendProp(StringBuilder builder, string propName, string propValue)
		{
			if (propValue != null)
			{
				builder.AppendFormat(" {0}=\"{1}\"", propName, propValue);
			}
		}
		/// <summary>
		/// A bool writes True or False, and a null nullable bool writes nothing.
		/// </summary>
		internal static void AppendProp(StringBuilder builder, string propName, bool? propValue)
		{
			if (propValue.HasValue)
			{
				builder.AppendFormat(" {0}=\"{1}\"", propName, propValue.Value ? "True" : "False");
			}
		}
	}
}
