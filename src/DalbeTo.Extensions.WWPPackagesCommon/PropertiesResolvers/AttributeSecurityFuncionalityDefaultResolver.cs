/*
 * Supplies the default functionality key for an attribute's edit or show security property. The
 * key pattern comes from the cached WorkWithPlus settings, or is a fixed pattern when transaction
 * import is visible. The <ATT_NAME> and <ATT_DESCRIPTION> placeholders in it are filled from the
 * attribute's Name and Description.
 */
using System;
using Artech.Common.Properties;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Resolvers;
using DalbeTo.Patterns.WorkWithPlusCoppied;

namespace DalbeTo.Extensions.WWPPackagesCommon.PropertiesResolvers
{
    public class AttributeSecurityFuncionalityDefaultResolver : IDefaultResolver
    {
        /// <summary>
        /// True selects the edit key pattern; false selects the show key pattern.
        /// </summary>
        protected bool IsEdit { get; set; }

        public AttributeSecurityFuncionalityDefaultResolver(bool isEdit)
        {
            IsEdit = isEdit;
        }


        #region IDefaultResolver Members

        public bool GetDefaultValue(IPropertyBag properties, out object value)
		{
            WorkWithPlusSimpleSettings settings = WorkWithPlusSimpleSettings.Get(ResolverHelper.GetModel(properties));
            if (IsEdit)
            {
                // Spaces in the Description become underscores before substitution. For Name
                // CustomerId and Description "Customer Id", the pattern
                // "<ATT_NAME>_Edit_Attribute" gives "CustomerId_Edit_Attribute", and a pattern
                // "Key_<ATT_DESCRIPTION>" would give "Key_Customer_Id".
                value = (settings.IsTransactionImportVisible() ? "<ATT_NAME>_Edit_Attribute" : settings.Security_GetAdvancedSecurity_DefaultAttsEditReadOnlySecurityFunctionalityKey())
                    .Replace("<ATT_NAME>", properties.GetPropertyValue<string>("Name"))
                    .Replace("<ATT_DESCRIPTION>", properties.GetPropertyValue<string>("Description").Replace(" ", "_"));
            }
            else
            {
                value = (settings.IsTransactionImportVisible() ? "<ATT_NAME>_Attribute" : settings.Security_GetAdvancedSecurity_DefaultAttsShowHideSecurityFunctionalityKey())
                    .Replace("<ATT_NAME>", properties.GetPropertyValue<string>("Name"))
                    .Replace("<ATT_DESCRIPTION>", properties.GetPropertyValue<string>("Description").Replace(" ", "_"));
            }
            // Always reports that a default was produced.
            return true;
		}

        /// <summary>
        /// Names the two properties the default is built from.
        /// </summary>
        public string[] GetDependencies()
		{
			return new string[] { "Name", "Description" };
		}

		#endregion

	}
}
