/*
 * Decides whether a property is shown from the boolean SDP_PROP_IS_TEMPLATE value in the property
 * bag. With IsTemplate true, which the parameterless constructor sets, it shows only for
 * templates; with false it shows only for non-templates.
 */
using Artech.Common.Properties;
using System;

namespace DalbeTo.Extensions.WWPPackagesCommon
{
    class IsTemplateResolver : IVisibleResolver
    {
        internal bool IsTemplate { get; set; } = true;

        internal IsTemplateResolver() : this(true)
        {
        }

        internal IsTemplateResolver(bool isTemplate)
        {
            this.IsTemplate = isTemplate;
        }

        public bool IsVisible(IPropertyBag properties)
        {
            bool istemplate = properties.GetPropertyValue<Boolean>(PanelProperties.SDP_PROP_IS_TEMPLATE);
            if (this.IsTemplate)
            {
                return istemplate;
            }
            else
            {
                return !istemplate;
            }
        }
        public string[] GetDependencies()
        {
            // Names the one property that IsVisible reads.
            return new string[] { PanelProperties.SDP_PROP_IS_TEMPLATE };
        }
    }
}
