/*
 * Makes a property applicable only when the resolved object is an Attribute; any other object kind
 * is excluded.
 */
using Artech.Common.Properties;
using Artech.Genexus.Common.Resolvers;
using Artech.Genexus.Common.Objects;

namespace DalbeTo.Extensions.WWPPackagesCommon.PropertiesResolvers
{
    internal class OnlyAttributeApplyResolver : IApplyResolver
    {
        #region IApplyResolver Members

        public bool IsApplicable(IPropertyBag properties)
        {
            return ( ResolverHelper.GetObject(properties) is Artech.Genexus.Common.Objects.Attribute);
        }

        public string[] GetDependencies()
        {
            return null;
        }

        #endregion
    }
}
