/*
 * Holds string constants that serve as property names under the SDP_PROP_GROUP category, as keys
 * in the DalbeTo_SDP settings group and as a preferences group name.
 */
namespace DalbeTo.Extensions.WWPPackagesCommon
{
    public class PanelProperties
    {
        public const string SDP_PROP_GROUP = "General\\SDPlus";
        /// <summary>
        /// This constant is internal, unlike its neighbours, so only code in this assembly can use
        /// this property name.
        /// </summary>
        internal const string SDP_PROP_SELECTED_TEMPLATE = "SDPlus_SelectedTemplate";
        public const string SDP_PROP_IS_TEMPLATE = "SDPlus_IsTemplate";
        public const string SDP_PROP_TEMPLATE_THEME = "SDPlus_TemplateTheme";
        public const string SDP_PROP_TEMPLATE_PREVIEW = "SDPlus_TemplateImage";
        public const string SDP_PROP_TEMPLATE_CATEGORY = "SDPlus_TemplateCategory";

        public const string SETTINGS_GROUP = "DalbeTo_SDP";
        public const string SETTINGS_EnablePanelTemplate = "PanelTemplate_Enabled";
        public const string SETTINGS_Size_H_Sufix = "_Size.H";
        public const string SETTINGS_Size_W_Sufix = "_Size.W";

        public const string PREFS_GENERAL = "General";
    }
}
