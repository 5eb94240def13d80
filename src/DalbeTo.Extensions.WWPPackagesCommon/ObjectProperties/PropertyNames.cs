/*
 * Holds the string keys under which WorkWithPlus properties are read by name, shared by the
 * resolvers, plus an enum of service layer permission levels.
 */
namespace DalbeTo.Extensions.WWPPackagesCommon.ObjectProperties
{
    internal static class PropertyNames
    {
        /// <summary>
        /// Security keys come in edit and show pairs, and the visibility resolver reads the enabled
        /// flag of each pair.
        /// </summary>
        internal const string ATT_SECURITY_EDIT_FUNCTIONALITY_KEY_PROP = "WWPSecEditFunctionalityKey";
        internal const string ATT_SECURITY_EDIT_ENABLED_PROP = "WWPSecEditEnabled";

        internal const string ATT_SECURITY_SHOW_FUNCTIONALITY_KEY_PROP = "WWPSecShowFunctionalityKey";
        internal const string ATT_SECURITY_SHOW_ENABLED_PROP = "WWPSecShowEnabled";

        internal const string DATE_DISPLAY_FLAT = "WWP_DATE_DISPLAY_FLAT";
        internal const string USE_DATE_PICKER = "WWP_USE_DATE_PICKER";
        internal const string GENERATE_IMPORT_PROCESS_PROC = "GenerateImportProcessProcedure";

        internal const string DA_IS_SERVICE_LAYER= "WWP_DA_IS_SL";
        internal const string DA_SERVICE_LAYER_SECURITY_LEVEL = "WWP_SEC_LEVEL";
        internal const string DA_SERVICE_LAYER_SECURITY_PERMISSION = "WWP_SEC_PERMISSION";
        internal const string INTEGRATED_SECURITY_LEVEL= "IntegratedSecurityLevel";
    }

    /// <summary>
    /// Explicit values 0, 1 and 2 fix the numeric form of each level.
    /// </summary>
    public enum DataImplServiceLayerPermissionValues
    {
        None = 0,
        Authentication = 1,
        Authorization = 2
    }
}
