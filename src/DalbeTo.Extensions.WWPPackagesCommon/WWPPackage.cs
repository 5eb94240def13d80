/*
 * On Initialize, the package runs the base initialization first and then registers the WWPTemplate
 * object type. It wraps the base properties provider in a WWPPropertiesProvider, so that this
 * provider's definitions are consulted before the inherited ones.
 */
using Artech.Architecture.Common.Packages;
using Artech.Architecture.Common.Services;
using Artech.Architecture.BL.Framework.Packages;
using DalbeTo.Extensions.WWPPackagesCommon.Model;
using Artech.Common.Properties;
using System;

namespace DalbeTo.Extensions.WWPPackagesCommon
{
    [System.Runtime.InteropServices.Guid("DE788499-2866-44b4-82B7-BDD30DCCC0E2")]
    public class WWPPackage : AbstractPackage, IGxPackageBL
    {
        /// <summary>
        /// Reads the GUID that the Guid attribute assigns to the class.
        /// </summary>
        public static System.Guid guid = typeof(WWPPackage).GUID;

        public override string Name
        {
            get
            {
                return "WorkWithPlus for Web Common Package";
            }
        }

        public override void Initialize(IGxServiceProvider services)
        {
            base.Initialize(services);

            this.LoadObjectTypes();
        }
        public override IPropertiesProvider GetPropertiesProvider()
        {
            return new WWPPropertiesProvider(base.GetPropertiesProvider());
        }

        private void LoadObjectTypes()
        {
            base.AddObjectType<WWPTemplate>();
        }
    }
}
