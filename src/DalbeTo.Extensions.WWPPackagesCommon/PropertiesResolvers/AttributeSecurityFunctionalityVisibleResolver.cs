/*
 * Decides whether an attribute's edit or show security functionality key property is displayed.
 * The key is shown only when the WorkWithPlus security type is Advanced or GAM, or transaction
 * import is visible, and the matching enabled flag on the object is also true. Any exception
 * during that check hides the property.
 */
using Artech.Common.Properties;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Resolvers;
using DalbeTo.Patterns.WorkWithPlusCoppied;

namespace DalbeTo.Extensions.WWPPackagesCommon.PropertiesResolvers
{
    internal class AttributeSecurityFunctionalityVisibleResolver: IVisibleResolver
    {
        /// <summary>
        /// True selects the edit pair of properties; false selects the show pair.
        /// </summary>
        protected bool IsEdit { get; set; }

        public AttributeSecurityFunctionalityVisibleResolver(bool isEdit)
        {
            IsEdit = isEdit;
        }

        #region IVisibleResolver Members

        /// <summary>
        /// Any exception raised while reading the settings or properties hides the key instead of
        /// propagating.
        /// </summary>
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

        private bool IsVisible2(IPropertyBag properties)
        {
            WorkWithPlusSimpleSettings settings = WorkWithPlusSimpleSettings.Get(ResolverHelper.GetModel(properties));
            if (IsEdit)
            {
                // The literal is the same key as PropertyNames.ATT_SECURITY_EDIT_ENABLED_PROP,
                // which GetDependencies lists. For example, with a security type other than
                // Advanced or GAM, the key stays hidden even with the flag on, unless transaction
                // import is visible.
                return (settings.Security_IsAdvancedOrGAM() || settings.IsTransactionImportVisible()) && properties.GetPropertyValue<bool>("WWPSecEditEnabled");
            }
            else
            {
                return (settings.Security_IsAdvancedOrGAM() || settings.IsTransactionImportVisible()) && properties.GetPropertyValue<bool>(DalbeTo.Extensions.WWPPackagesCommon.ObjectProperties.PropertyNames.ATT_SECURITY_SHOW_ENABLED_PROP);
            }
        }

        /// <summary>
        /// Lists the enabled flag of the chosen pair, which is the property read from the object.
        /// </summary>
        public string[] GetDependencies()
        {
            if (IsEdit)
            {
                return new string[] { DalbeTo.Extensions.WWPPackagesCommon.ObjectProperties.PropertyNames.ATT_SECURITY_EDIT_ENABLED_PROP };
            }
            else
            {
                return new string[] { Extensions.WWPPackagesCommon.ObjectProperties.PropertyNames.ATT_SECURITY_SHOW_ENABLED_PROP };
            }

        }

        #endregion
    }
}
