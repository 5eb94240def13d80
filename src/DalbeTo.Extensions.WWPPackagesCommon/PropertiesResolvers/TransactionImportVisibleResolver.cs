/*
 * Shows a property only when the cached WorkWithPlus settings of the object's model report
 * transaction import as visible, which depends on the template client value. Any exception while
 * resolving the model or the settings hides the property instead.
 */
using Artech.Common.Properties;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Resolvers;
using DalbeTo.Patterns.WorkWithPlusCoppied;

namespace DalbeTo.Extensions.WWPPackagesCommon.PropertiesResolvers
{
    internal class TransactionImportVisibleResolver: IVisibleResolver
    {
        #region IVisibleResolver Members

        public bool IsVisible(IPropertyBag properties)
        {
            try
            {
                return IsVisible2(properties);
            }
            catch
            {
                return false;
            }
        }

        private static bool IsVisible2(IPropertyBag properties)
        {
            // Get may rebuild and store the settings snapshot first if the pattern settings
            // version has changed.
            return WorkWithPlusSimpleSettings.Get(ResolverHelper.GetModel(properties)).IsTransactionImportVisible();
        }

        public string[] GetDependencies()
		{
			return null;
		}

		#endregion
	}
}
