/*
 * Adds WorkWithPlus properties to attributes, transactions and web panels, and defers every other
 * object type to the wrapped base provider. The constructor computes the three definition keys
 * once, and HasExtendedProperties and GetDefinition compare the requested type against them. Each
 * added property carries resolvers for its visibility, default or apply behaviour. Several of
 * those resolvers read other properties added here, such as WWP_DA_IS_SL and WWP_SEC_LEVEL.
 */
using Artech.Architecture.Common.Packages;
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Packages.Patterns;
using DalbeTo.Extensions.WWPPackagesCommon.ObjectProperties;
using DalbeTo.Extensions.WWPPackagesCommon.PropertiesResolvers;
using System;

namespace DalbeTo.Extensions.WWPPackagesCommon
{
    class WWPPropertiesProvider : IPropertiesProvider
    {
        /// <summary>
        /// This field may be null, and both methods check for that before delegating.
        /// </summary>
        IPropertiesProvider mBaseProvider;
		string mAttPropertiesKey;
		string mTrnPropertiesKey;
		string mWPPropertiesKey;

		public WWPPropertiesProvider(IPropertiesProvider baseProvider)
        {
            this.mBaseProvider = baseProvider;
			this.mAttPropertiesKey = DefinitionsHelper.GetPropertiesDefinitionKey<Artech.Genexus.Common.Objects.Attribute>();
			this.mTrnPropertiesKey = DefinitionsHelper.GetPropertiesDefinitionKey<Artech.Genexus.Common.Objects.Transaction>();
			this.mWPPropertiesKey = DefinitionsHelper.GetPropertiesDefinitionKey<Artech.Genexus.Common.Objects.WebPanel>();
		}

        public bool HasExtendedProperties(string type)
        {
            // True for the three handled types. Otherwise it returns whatever the base provider
            // reports, or false when there is no base provider.
            return (type == this.mAttPropertiesKey || type == this.mTrnPropertiesKey || type == this.mWPPropertiesKey) || (this.mBaseProvider != null && this.mBaseProvider.HasExtendedProperties(type));
        }

        public Artech.Common.Properties.PropertiesDefinition GetDefinition(string objectType)
        {
            // Stays null for any type other than the three handled ones, which sends the call on
            // to the base provider at the end.
            PropertiesDefinition propDefinition = null;

            if (objectType == this.mAttPropertiesKey)
            {
				propDefinition = new Artech.Common.Properties.PropertiesDefinition(this.mAttPropertiesKey);

				#region SEC EDIT/READONLY
				{
					// Each security section adds an enable flag plus a functionality key. Passing
					// true to their resolvers selects the Edit/ReadOnly variant, and passing false
					// selects Show/Hide.
					PropDefinition prop = new PropDefinition(
						"WWPSecEditEnabled",
						typeof(bool),
						"General\\WorkWithPlus\\Security"
					);

					prop.DisplayName = "Enable Edit/ReadOnly Security";
					prop.Resolvers.Add(new AttributeEnableSecurityVisibleResolver());
					prop.Resolvers.Add(new AttributeEnableSecurityDefaultResolver(true));
					prop.Resolvers.Add(new OnlyAttributeApplyResolver());
					propDefinition.Add(prop);

					prop = new PropDefinition(
						"WWPSecEditFunctionalityKey",
						typeof(String),
						"General\\WorkWithPlus\\Security"
					);

					prop.DisplayName = "Edit/ReadOnly Security Functionality Key";
					prop.Resolvers.Add(new AttributeSecurityFunctionalityVisibleResolver(true));
					prop.Resolvers.Add(new AttributeSecurityFuncionalityDefaultResolver(true));
					prop.Resolvers.Add(new OnlyAttributeApplyResolver());
					propDefinition.Add(prop);
				}
				#endregion

				#region SEC SHOW/HIDE
				{
					PropDefinition prop = new PropDefinition(
						"WWPSecShowEnabled",
						typeof(bool),
						"General\\WorkWithPlus\\Security"
					);

					prop.DisplayName = "Enable Show/Hide Security";
					prop.Resolvers.Add(new AttributeEnableSecurityVisibleResolver());
					prop.Resolvers.Add(new AttributeEnableSecurityDefaultResolver(false));
					prop.Resolvers.Add(new OnlyAttributeApplyResolver());
					propDefinition.Add(prop);

					prop = new PropDefinition(
						"WWPSecShowFunctionalityKey",
						typeof(String),
						"General\\WorkWithPlus\\Security"
					);

					prop.DisplayName = "Show/Hide Security Functionality Key";
					prop.Resolvers.Add(new AttributeSecurityFunctionalityVisibleResolver(false));
					prop.Resolvers.Add(new AttributeSecurityFuncionalityDefaultResolver(false));
					prop.Resolvers.Add(new OnlyAttributeApplyResolver());
					propDefinition.Add(prop);
				}
                #endregion

                #region USE DATE PICKER
                {
                    PropDefinition prop = new PropDefinition(
                        "WWP_USE_DATE_PICKER",
                        typeof(bool),
                        "General\\WorkWithPlus"
                    );

                    prop.DisplayName = "Use Date Picker";
                    prop.Resolvers.Add(new AttributeUseDatePickerVisibleResolver());
                    // A fixed default, unlike the security flags, whose defaults are computed by a
                    // resolver.
                    prop.DefaultValue = true;
                    propDefinition.Add(prop);

                    prop = new PropDefinition(
                        "WWP_DATE_DISPLAY_FLAT",
                        typeof(bool),
                        "General\\WorkWithPlus"
                    );

                    prop.DisplayName = "Date Display Flat";
                    prop.Resolvers.Add(new AttributeDateDisplayFlatVisibleResolver());
                    prop.DefaultValue = false;
                    propDefinition.Add(prop);
                }
                #endregion
            }
            else if (objectType == this.mTrnPropertiesKey)
            {
				propDefinition = new Artech.Common.Properties.PropertiesDefinition(this.mTrnPropertiesKey);

				#region IMPORT
				{
					// Unlike the other properties, this one receives its default through the
					// constructor rather than through DefaultValue.
					PropDefinition prop = new PropDefinition(
						"GenerateImportProcessProcedure",
						typeof(bool),
						"General\\WorkWithPlus",
						null,
						false //DEFAULT
					);
					prop.DisplayName = "Generate Import Process Procedure";
					prop.Resolvers.Add(new TransactionImportVisibleResolver());
					propDefinition.Add(prop);
				}
				#endregion

			}

            // This is not an else branch. A transaction passes both checks, so it gets the import
            // property and then these data-access properties in the same definition.
            if (objectType == this.mTrnPropertiesKey || objectType == this.mWPPropertiesKey)
            {
				// The ?? keeps the transaction's definition built above, while a web panel gets a
				// new definition here.
				propDefinition = propDefinition ?? new Artech.Common.Properties.PropertiesDefinition(objectType);

				#region DATA ACCESS SECURITY

				{
					//HIDDEN
					PropDefinition prop = new PropDefinition(
						"WWP_DA_IS_SL",
						typeof(bool),
						"General\\Integrated Security\\WorkWithPlus Service Layer"
					);
					// Its NotVisibleResolver and false default keep WWP_SEC_LEVEL and
					// WWP_SEC_PERMISSION hidden until something sets it true.
					prop.Resolvers.Add(new NotVisibleResolver());
					prop.DefaultValue = false;
					propDefinition.Add(prop);

					//Solo visible si Data Access es True
					prop = new PropDefinition(
						"WWP_SEC_LEVEL",
						typeof(DataImplServiceLayerPermissionValues),
						"General\\Integrated Security\\WorkWithPlus Service Layer"
					);
					prop.DisplayName = "Integrated Security Level (WorkWithPlus)";
					prop.Resolvers.Add(new HasDataImplServiceLayerVisibleResolver());
					propDefinition.Add(prop);

					prop = new PropDefinition(
						"WWP_SEC_PERMISSION",
						typeof(String),
						"General\\Integrated Security\\WorkWithPlus Service Layer"
					);
					prop.DisplayName = "Premission Prefix (WorkWithPlus)";
					// For example, with WWP_DA_IS_SL true and the level at Authorization, this is
					// shown and prefilled with the object's name. With any other level it stays
					// hidden.
					prop.Resolvers.Add(new DataImplServiceLayerPermissionVisibleResolver());
					prop.Resolvers.Add(new DataImplServiceLayerPermissionDefaultValueResolver());
					propDefinition.Add(prop);
				}
				#endregion
			}

			// A definition built here is returned on its own, and the base provider's definition
			// for the same type is not consulted.
			if (propDefinition != null)
			{
				return propDefinition;
			}

			return (this.mBaseProvider != null) ? this.mBaseProvider.GetDefinition(objectType) : null;
        }
    }
}
