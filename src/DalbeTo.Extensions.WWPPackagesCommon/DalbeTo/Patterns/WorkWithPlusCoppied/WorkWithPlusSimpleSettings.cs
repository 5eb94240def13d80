/*
 * Builds a flat, cached snapshot of a knowledge base model's WorkWithPlus pattern settings. It
 * holds the template client value and the security type, plus the default attribute security flags
 * and functionality keys when that type is Advanced or GAM. Get loads the current pattern settings
 * and reuses the snapshot stored on the model while its VersionId matches the settings' version;
 * otherwise it builds a new one through the constructor and stores it back. The constructor must
 * read the security type before calling Security_IsAdvancedOrGAM, because every later read depends
 * on it. The resolvers call Get on each evaluation, and this cache spares them from rereading the
 * pattern tree each time.
 */
using System;
using Artech.Architecture.Common.Objects;
using Artech.Packages.Patterns.Objects;
using Artech.Packages.Patterns;
using Artech.Common.Properties;
using Artech.Udm.Framework;
using DalbeTo.Extensions.WWPPackagesCommon.ObjectProperties;

namespace DalbeTo.Patterns.WorkWithPlusCoppied
{

    public class WorkWithPlusSimpleSettings
    {
        /// <summary>
        /// Key of the model property that keeps the cached snapshot between calls to Get.
        /// </summary>
        private const string k_ModelProperty = "WorkWithPlusCommon:Settings";

        private string m_Template_Client = null;

        private string m_Security_Type = null;
        private bool m_Security_GetAdvancedSecurity_DefaultAttsEnableEditReadOnlySecurity;
        private bool m_Security_GetAdvancedSecurity_DefaultAttsEnableShowHideSecurity;
        private string m_Security_GetAdvancedSecurity_DefaultAttsEditReadOnlySecurityFunctionalityKey;
        private string m_Security_GetAdvancedSecurity_DefaultAttsShowHideSecurityFunctionalityKey;
        

        /// <summary>
        /// Identifies the pattern definition whose settings are read; Get hands it to the pattern
        /// engine as a Guid.
        /// </summary>
        internal const string WORKWITHPLUS_PATTERN_GUID="07135890-56fc-489b-b408-063722fa9f7d";


        /// <summary>
        /// Rebuilds only when no snapshot is stored or when its VersionId differs from the version
        /// of the current pattern settings. For example, a stored 3 against a current 4 gives a
        /// fresh snapshot stamped 4.
        /// </summary>
        public static WorkWithPlusSimpleSettings Get(Artech.Architecture.Common.Objects.KBModel model)
        {

            // Get latest settings
            PatternSettings settings = PatternSettings.Get(model,
                                                            Artech.Packages.Patterns.PatternEngine.GetPatternDefinition(new Guid(WORKWITHPLUS_PATTERN_GUID)));

            // Get settings from ModelProperty
            WorkWithPlusSimpleSettings wwpSimpleSettings = model.GetPropertyValue<WorkWithPlusSimpleSettings>(k_ModelProperty);

            // If there is no settigs for model or version is different
            if (wwpSimpleSettings == null
                || wwpSimpleSettings.VersionId != ((Entity)settings).VersionId
                )
            {
                wwpSimpleSettings = new WorkWithPlusSimpleSettings(settings);
                // Stamps the new snapshot so the next call can compare versions. Without this,
                // VersionId would stay 0, and settings with any nonzero version would be rebuilt
                // on every call.
                wwpSimpleSettings.VersionId = ((Entity)settings).VersionId;

                // Stores the snapshot on the model so that later calls with an unchanged version
                // return it directly.
                model.SilentSetPropertyValue(k_ModelProperty, wwpSimpleSettings);
            }

            return wwpSimpleSettings;
        }



        /// <summary>
        /// Reads from the root element of the settings. The Template and Security children must
        /// exist, because their attributes are read without a null check.
        /// </summary>
        public WorkWithPlusSimpleSettings(PatternSettings settings)
        {
            PatternInstanceElement rootElement = settings.PatternPart.RootElement;

            m_Template_Client = rootElement.SelectSingleElement("Template").Attributes.GetPropertyValue<string>("Client");

            PatternInstanceElement security = rootElement.SelectSingleElement("Security");
            m_Security_Type = security.Attributes.GetPropertyValue<string>("Type");

            // Relies on m_Security_Type having been read just above. For any type other than
            // Advanced or GAM, the four defaults are set to false and null.
            if (Security_IsAdvancedOrGAM())
            {
                // Picks the SecurityAdvanced or SecurityGAM child by type and throws if that child
                // is missing, so the whole build fails with it.
                PatternInstanceElement securityAdvanced = Security_GetAdvancedSecurity(security);

                m_Security_GetAdvancedSecurity_DefaultAttsEnableEditReadOnlySecurity = securityAdvanced.Attributes.GetPropertyValue<bool>("DefaultAttsEnableEditReadOnlySecurity");
                m_Security_GetAdvancedSecurity_DefaultAttsEditReadOnlySecurityFunctionalityKey = securityAdvanced.Attributes.GetPropertyValue<string>("DefaultAttsEditReadOnlySecurityFunctionalityKey");

                m_Security_GetAdvancedSecurity_DefaultAttsEnableShowHideSecurity = securityAdvanced.Attributes.GetPropertyValue<bool>("DefaultAttsEnableShowHideSecurity");
                m_Security_GetAdvancedSecurity_DefaultAttsShowHideSecurityFunctionalityKey = securityAdvanced.Attributes.GetPropertyValue<string>("DefaultAttsShowHideSecurityFunctionalityKey");
            }
            else
            {
                m_Security_GetAdvancedSecurity_DefaultAttsEnableEditReadOnlySecurity = false;
                m_Security_GetAdvancedSecurity_DefaultAttsEditReadOnlySecurityFunctionalityKey = null;

                m_Security_GetAdvancedSecurity_DefaultAttsEnableShowHideSecurity = false;
                m_Security_GetAdvancedSecurity_DefaultAttsShowHideSecurityFunctionalityKey = null;
            }
            
        }

            /// <summary>
            /// Delegates to IsPrisavik, the only condition that makes transaction import visible.
            /// </summary>
            public bool IsTransactionImportVisible()
        {
                return IsPrisavik();
            }

            /// <summary>
            /// Exact, case-sensitive comparison of the Template Client value.
            /// </summary>
            internal bool IsPrisavik()
        {
            return m_Template_Client == "PRISAVIK";
        }

        internal bool Security_IsAdvancedOrGAM()
        {
            return Security_IsTypeAdvanced() || Security_IsTypeGAM();
        }

        /// <summary>
        /// Returns the child element that matches the security type. It throws when that child is
        /// absent, or when the type is neither Advanced nor GAM, so callers check
        /// Security_IsAdvancedOrGAM first, as the constructor does.
        /// </summary>
        public PatternInstanceElement Security_GetAdvancedSecurity(PatternInstanceElement secElement)
        {
            if (Security_IsTypeAdvanced())
            {
                PatternInstanceElement securityAdvanced = secElement.SelectSingleElement("SecurityAdvanced");

                if (securityAdvanced == null)
                {
                    throw new Exception("Type is Advanced but SecurityAdvanced is null");
                }

                return securityAdvanced;
            }
            else if (Security_IsTypeGAM())
            {
                PatternInstanceElement securityGAM = secElement.SelectSingleElement("SecurityGAM");

                if (securityGAM == null)
                {
                    throw new Exception("Type is GAM but SecurityGAM is null");
                }

                return securityGAM;
            }
            else
            {
                throw new Exception("Advanced Security not available");
            }
        }


        /// <summary>
        /// The four getters below return values fixed at construction; they are false or null
        /// unless the security type was Advanced or GAM.
        /// </summary>
        internal bool Security_GetAdvancedSecurity_DefaultAttsEnableEditReadOnlySecurity()
        {
            return m_Security_GetAdvancedSecurity_DefaultAttsEnableEditReadOnlySecurity;
        }

        internal bool Security_GetAdvancedSecurity_DefaultAttsEnableShowHideSecurity()
        {
            return m_Security_GetAdvancedSecurity_DefaultAttsEnableShowHideSecurity;
        }

        internal string Security_GetAdvancedSecurity_DefaultAttsEditReadOnlySecurityFunctionalityKey()
        {
            return m_Security_GetAdvancedSecurity_DefaultAttsEditReadOnlySecurityFunctionalityKey;
        }

        internal string Security_GetAdvancedSecurity_DefaultAttsShowHideSecurityFunctionalityKey()
        {
            return m_Security_GetAdvancedSecurity_DefaultAttsShowHideSecurityFunctionalityKey;
        }

        /// <summary>
        /// Exact string comparisons, so a null or differently cased type matches neither Advanced
        /// nor GAM.
        /// </summary>
        public bool Security_IsTypeAdvanced()
        {
            return (m_Security_Type == "Advanced");
        }

        public bool Security_IsTypeGAM()
        {
            return (m_Security_Type == "GAM");
        }

        #region Properties

        int m_VersionId = 0;

        /// <summary>
        /// Version of the settings the snapshot was built from. Only Get assigns it, and a new
        /// instance starts at 0.
        /// </summary>
        internal int VersionId
        {
            get { return m_VersionId; }
            private set { m_VersionId = value; }
        }

        #endregion

    }
}
