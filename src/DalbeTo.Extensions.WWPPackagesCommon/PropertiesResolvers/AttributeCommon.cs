/*
 * Supplies resolvers that property definitions attach to decide visibility, defaults and read-only
 * state. The service-layer pair reads WWP_DA_IS_SL and WWP_SEC_LEVEL from the IPropertyBag it is
 * handed. The attribute-security pair reads model-wide WorkWithPlusSimpleSettings obtained through
 * ResolverHelper.GetModel. GetDependencies names the bag properties a resolver reads, returns an
 * empty array when it reads none, and returns null for the settings-based resolvers.
 */
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Resolvers;
using DalbeTo.Extensions.WWPPackagesCommon.ObjectProperties;
using DalbeTo.Patterns.WorkWithPlusCoppied;
using System;

namespace DalbeTo.Extensions.WWPPackagesCommon.PropertiesResolvers
{
	/// <summary>
	/// Shows a property only while the boolean WWP_DA_IS_SL is true. Its members are virtual so
	/// that the permission resolver below can narrow the rule.
	/// </summary>
	internal class HasDataImplServiceLayerVisibleResolver : IVisibleResolver
	{
		#region Constructor
		public HasDataImplServiceLayerVisibleResolver()
		{
		}
		#endregion

		#region IVisibleResolver Members

		public virtual bool IsVisible(IPropertyBag properties)
		{
			return properties.GetPropertyValue<Boolean>("WWP_DA_IS_SL");
		}

		public virtual string[] GetDependencies()
		{
			return new[] { "WWP_DA_IS_SL" };
		}


		#endregion
	}

	internal class DataImplServiceLayerPermissionVisibleResolver : HasDataImplServiceLayerVisibleResolver
	{
		#region Constructor
		public DataImplServiceLayerPermissionVisibleResolver()
		{
		}
		#endregion

		#region IVisibleResolver Members

		/// <summary>
		/// Both conditions are required: WWP_DA_IS_SL must be true and WWP_SEC_LEVEL must equal
		/// Authorization. When the first is false, the level is never read.
		/// </summary>
		public override bool IsVisible(IPropertyBag properties)
		{
			if (base.IsVisible(properties))
				return properties.GetPropertyValue<DataImplServiceLayerPermissionValues>("WWP_SEC_LEVEL") == DataImplServiceLayerPermissionValues.Authorization;
			return false;
		}

		public override string[] GetDependencies()
		{
			// Lists both inputs, because the override reads one more property than the base does.
			return new string[] { "WWP_DA_IS_SL", "WWP_SEC_LEVEL" };
		}
		#endregion
	}

	internal class DataImplServiceLayerPermissionDefaultValueResolver : IDefaultResolver
	{
		#region IDefaultResolver Members

		public bool GetDefaultValue(IPropertyBag properties, out object value)
		{
			// Defaults the value to the name of the object that owns the property bag. Returning
			// true reports that a default was supplied.
			value = ResolverHelper.GetObject(properties).Name;
			return true;
		}

		public string[] GetDependencies()
		{
			return new[] { "name" };
		}

		#endregion
	}

	internal class ReadOnlyResolver : IReadOnlyResolver
    {
        #region IReadOnlyResolver Members
        public ReadOnlyResolver()
        {
        }

        public bool IsReadOnly(Artech.Common.Properties.IPropertyBag properties)
        {
            return true;
        }

        public string[] GetDependencies()
        {
            return new string[] { };
        }
        #endregion
    }

    internal class NotVisibleResolver : IVisibleResolver
    {
        #region IVisibleResolver Members
        public NotVisibleResolver()
        {
        }

        public bool IsVisible(Artech.Common.Properties.IPropertyBag properties)
        {
            return false;
        }

        public string[] GetDependencies()
        {
            return new string[] { };
        }
        #endregion
    }

    internal class AttributeEnableSecurityVisibleResolver : IVisibleResolver
    {
        #region IVisibleResolver Members
        public AttributeEnableSecurityVisibleResolver()
        {
        }

        /// <summary>
        /// Any exception thrown while reading the model settings is swallowed and treated as
        /// hidden, so a failure never escapes the visibility check.
        /// </summary>
        public bool IsVisible(Artech.Common.Properties.IPropertyBag properties)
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

        private static bool IsVisible2(Artech.Common.Properties.IPropertyBag properties)
        {
            WorkWithPlusSimpleSettings settings = WorkWithPlusSimpleSettings.Get(ResolverHelper.GetModel(properties));

            return settings.Security_IsAdvancedOrGAM() || settings.IsTransactionImportVisible();
        }

        public string[] GetDependencies()
        {
            return null;
        }
        #endregion
    }

    public class AttributeEnableSecurityDefaultResolver : IDefaultResolver
    {
        #region Properties
        protected bool IsEdit
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public AttributeEnableSecurityDefaultResolver(bool isEdit)
        {
            this.IsEdit = isEdit;
        }
        #endregion

        #region IDefaultResolver Members

        public bool GetDefaultValue(IPropertyBag properties, out object value)
        {
            WorkWithPlusSimpleSettings settings = WorkWithPlusSimpleSettings.Get(ResolverHelper.GetModel(properties));

            // IsEdit picks the flag that decides the default: Edit/ReadOnly when true, Show/Hide
            // when false. The value is true only if transaction import is not visible, security is
            // advanced or GAM, and that flag is set. For example, with import visible the value is
            // false whatever the flags are.
            if (this.IsEdit)
            {
                value = !settings.IsTransactionImportVisible() && settings.Security_IsAdvancedOrGAM() && settings.Security_GetAdvancedSecurity_DefaultAttsEnableEditReadOnlySecurity();
            }
            else
            {
                value = !settings.IsTransactionImportVisible() && settings.Security_IsAdvancedOrGAM() && settings.Security_GetAdvancedSecurity_DefaultAttsEnableShowHideSecurity();
            }

            return true;
        }

        public string[] GetDependencies()
        {
            return null;
        }
        #endregion

    }


}
