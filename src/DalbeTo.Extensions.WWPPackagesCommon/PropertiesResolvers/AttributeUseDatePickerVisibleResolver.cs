/*
 * Controls when the date display properties appear. The base resolver shows a property only for an
 * attribute or domain whose type is DATE or DATETIME. The derived resolver adds the condition that
 * the date picker property is true, reusing the base type test through the static IsVisible2. Both
 * wrap their checks so that any exception hides the property.
 */
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Resolvers;
using System;


namespace DalbeTo.Extensions.WWPPackagesCommon.PropertiesResolvers
{
    internal class AttributeUseDatePickerVisibleResolver : IVisibleResolver
    {
        #region IVisibleResolver Members

        public virtual bool IsVisible(IPropertyBag properties)
        {
            try
            {
                return AttributeUseDatePickerVisibleResolver.IsVisible2(properties);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Any other object kind, including a null object, leaves type null, so the result is
        /// false. For example, a domain of type DATETIME gives true, and an attribute of any other
        /// type gives false.
        /// </summary>
        internal static bool IsVisible2(IPropertyBag properties)
        {
            KBObject kbObject = ResolverHelper.GetObject(properties);
            eDBType? type = null;
            if (kbObject is Artech.Genexus.Common.Objects.Attribute)
            {
                type = ((Artech.Genexus.Common.Objects.Attribute)kbObject).Type;
            }
            else if (kbObject is Artech.Genexus.Common.Objects.Domain)
            {
                type = ((Artech.Genexus.Common.Objects.Domain)kbObject).Type;
            }

            return type.HasValue && (type.Value == eDBType.DATE || type.Value == eDBType.DATETIME);


        }

        public virtual string[] GetDependencies()
		{
            return null;
        }

		#endregion

	}

    /// <summary>
    /// Inherits the type test and overrides both members, so its visibility also depends on the
    /// date picker flag.
    /// </summary>
    internal class AttributeDateDisplayFlatVisibleResolver : AttributeUseDatePickerVisibleResolver
    {
        /// <summary>
        /// Names the date picker property, which IsVisible3 reads.
        /// </summary>
        public override string[] GetDependencies()
        {
            return new string[] { ObjectProperties.PropertyNames.USE_DATE_PICKER };
        }

        public override bool IsVisible(Artech.Common.Properties.IPropertyBag properties)
        {
            try
            {
                return AttributeDateDisplayFlatVisibleResolver.IsVisible3(properties);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Both conditions must hold: a date or datetime type, and the date picker property set to
        /// true.
        /// </summary>
        private static bool IsVisible3(Artech.Common.Properties.IPropertyBag properties)
        {
            return AttributeUseDatePickerVisibleResolver.IsVisible2(properties)
                    && properties.GetPropertyValue<bool>(ObjectProperties.PropertyNames.USE_DATE_PICKER);

        }

    }
}
