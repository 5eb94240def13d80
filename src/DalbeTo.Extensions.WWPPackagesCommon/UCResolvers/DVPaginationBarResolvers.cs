/*
 * Ties the visibility of the three rows-per-page settings to the boolean RowsPerPageSelector. The
 * factory hands out a resolver only for those names and returns null for others. The resolver
 * shows them whenever the selector is true.
 */
using Artech.Common.Properties;
using System;

namespace DalbeTo.Extensions.WWPPackagesCommon.UCResolvers
{
    public class DVPaginationBarResolvers : BaseResolverFactory
    {
		public override IVisibleResolver GetVisibleResolver(string propName)
		{
			switch (propName)
			{
				case "RowsPerPageSelectedValue":
				case "RowsPerPageOptions":
				case "RowsPerPageCaption":
					return new DVPaginationBarVisibleResolver(propName);
				default:
					return null;
			}
		}
	}

    class DVPaginationBarVisibleResolver : IVisibleResolver
    {
        private string m_propName;

        internal DVPaginationBarVisibleResolver(string propName)
        {
            m_propName = propName;
        }

		/// <summary>
		/// Returns the selector name for each name the factory creates a resolver for, matching the
		/// one property that IsVisible reads.
		/// </summary>
		public string[] GetDependencies()
		{
			switch (m_propName)
			{
				case "RowsPerPageSelectedValue":
				case "RowsPerPageOptions":
				case "RowsPerPageCaption":
					return new[] { "RowsPerPageSelector" };
				default:
					return null;
			}
		}

		public bool IsVisible(IPropertyBag properties)
		{
			return properties.GetPropertyValue<Boolean>("RowsPerPageSelector");
		}
	}
}
