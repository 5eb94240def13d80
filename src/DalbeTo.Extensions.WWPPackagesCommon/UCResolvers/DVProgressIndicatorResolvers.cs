/*
 * Shows the width, caption and subtitle settings of a progress indicator according to its Type and
 * CircleCaptionType values. The factory creates one resolver per listed property name, and the
 * resolver switches on that name.
 */
using Artech.Common.Properties;
using System;

namespace DalbeTo.Extensions.WWPPackagesCommon.UCResolvers
{
	public class DVProgressIndicatorResolvers : BaseResolverFactory
	{
		public override IVisibleResolver GetVisibleResolver(string propName)
		{
			switch (propName)
			{
				case "BarWidth":
				case "CircleWidth":
				case "CircleProgressWidth":
				case "CircleCaptionType":
				case "Caption":
				case "Subtitle":
				case "RawHTML":
					return new DVProgressIndicatorResolver(propName);
				default:
					return null;
			}
		}
	}

	class DVProgressIndicatorResolver : IVisibleResolver
	{
		private string m_propName;

		internal DVProgressIndicatorResolver(string propName)
		{
			m_propName = propName;
		}

		public string[] GetDependencies()
		{
			return new[]{"Type", "CircleCaptionType"};
		}

		public bool IsVisible(IPropertyBag properties)
		{
			string type = properties.GetPropertyValue<String>("Type");
			switch (m_propName)
			{
				case "BarWidth":
				case "CircleWidth":
				case "CircleProgressWidth":
				case "CircleCaptionType":
					// Matches by name prefix. With Type "Circle", CircleWidth and
					// CircleCaptionType are shown and BarWidth is hidden.
					return m_propName.StartsWith(type);
				case "Caption":
					// Caption stays visible for bars, and for other types unless the circle
					// caption is RawHTML.
					return
						type == "Bar" ||
						properties.GetPropertyValue<String>("CircleCaptionType") != "RawHTML";
				case "Subtitle":
					return
						type == "Circle" &&
						properties.GetPropertyValue<String>("CircleCaptionType") == "CaptionAndSubtitle";
				case "RawHTML":
					return
						type == "Circle" &&
						properties.GetPropertyValue<String>("CircleCaptionType") == "RawHTML";
				default:
					return true;
			}
		}
	}
}
