/*
 * Implements IResolverFactory by returning null from every method for every property name. Derived
 * factories therefore start from a base that provides no resolver of any kind.
 */
using Artech.Common.Properties;

namespace DalbeTo.Extensions.WWPPackagesCommon.UCResolvers
{
	public class BaseResolverFactory : IResolverFactory
	{
		public IApplyResolver GetApplyResolver(string propName)
		{
			return null;
		}

		public IContextResolver GetContextResolver()
		{
			return null;
		}

		public IApplyResolver GetCustomApplyResolver(string propName)
		{
			return null;
		}

		public IDefaultResolver GetCustomDefaultResolver(string propName)
		{
			return null;
		}

		public IReadOnlyResolver GetCustomReadOnlyResolver(string propName)
		{
			return null;
		}

		public IValidResolver GetCustomValidResolver(string propName)
		{
			return null;
		}

		public IValuesResolver GetCustomValuesResolver(string propName)
		{
			return null;
		}

		public IVisibleResolver GetCustomVisibleResolver(string propName)
		{
			return null;
		}

		public IDefaultResolver GetDefaultResolver(string propName)
		{
			return null;
		}

		public IAfterSetValueHandler GetOnAfterSetValueHandler(string propName)
		{
			return null;
		}

		public IReadOnlyResolver GetReadOnlyResolver(string propName)
		{
			return null;
		}

		public IResourceManagerResolver GetResourceManagerResolver(string propName)
		{
			return null;
		}

		public IValidResolver GetValidResolver(string propName)
		{
			return null;
		}

		public IValuesResolver GetValuesResolver(string propName)
		{
			return null;
		}

		/// <summary>
		/// This is the only virtual member, so derived factories can override visibility but not
		/// the other resolver kinds, which stay null for them.
		/// </summary>
		public virtual IVisibleResolver GetVisibleResolver(string propName)
		{
			return null;
		}
	}
}
