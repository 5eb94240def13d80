/*
 * Defines a knowledge base object type for WorkWithPlus web templates, offered in the new-object
 * menu. The constructor registers each instance under the type id taken from the class's Guid
 * attribute. ExtendObjectPropertyDefinition adds the template's own properties after the base
 * ones: Name becomes read-only, category and category order stay visible, and the type, XML, main
 * template, instance type and preview image properties are hidden with NotVisibleResolver.
 */
using System;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Descriptors;
using Artech.Common.Properties;
using DalbeTo.Extensions.WWPPackagesCommon.PropertiesResolvers;
using System.Runtime.InteropServices;


namespace DalbeTo.Extensions.WWPPackagesCommon.Model
{
	[Guid("083F1B21-5715-45E1-8A8D-CEADEF141E02")]
	[KBObjectDescriptor("C151A630-B7C2-40D8-B782-C18905726C34", "WorkWithPlus for Web Template", "WorkWithPlusTemplate",
		"DalbeTo.Extensions.WWPPackagesCommon.Resources.CommonResources, WWPTemplateIco", Flags = Artech.Architecture.Common.ObjectTypeFlags.ShowInNewMenu)]
	public class WWPTemplate : KBObject
	{
		private const string PREFS_GENERAL = "";
		private const string PROP_NAME_MAIN = "WWPTemplate_MainTemplate";
		private const string PROP_NAME_TYPE = "WWPTemplate_Type";
		private const string PROP_NAME_XML = "WWPTemplate_TemplateXml";
		private const string PROP_NAME_CATEGORY = "WWPTemplate_Category";
		private const string PROP_NAME_CATEGORY_ORDER = "WWPTemplate_CategoryOrder";
		private const string PROP_NAME_PREVIEW_IMAGE = "WWPTemplate_PreviewImage";
		private const string PROP_NAME_INSTANCE_TYPE = "WWPTemplate_InstanceType";
		

		/// <summary>
		/// typeof(WWPTemplate).GUID returns the value of the Guid attribute above, so changing that
		/// attribute changes the type id passed to the base object.
		/// </summary>
		public WWPTemplate(KBModel model)
			: base(model, typeof(WWPTemplate).GUID)
		{
		}
		#region Define properties

		protected override void ExtendObjectPropertyDefinition(PropertiesDefinition propDefinition)
		{
			// The base definitions must be added first, because the loop below looks for the Name
			// property among them.
			base.ExtendObjectPropertyDefinition(propDefinition);

            // Each property named Name gets a ReadOnlyResolver, so the template's name cannot be
            // edited through that property.
            foreach (PropDefinition property in propDefinition)
            {
                // Makes the Name property fixed 
                if (property.Name == "Name")
                {
                    property.Resolvers.Add(new ReadOnlyResolver());
                }
            }

            PropDefinition prop;

            // Category and its integer order get no visibility resolver, so they remain shown.
            prop = new PropDefinition(PROP_NAME_CATEGORY, typeof(string), PREFS_GENERAL, "", "Template Category", "");
            propDefinition.Add(prop);

            prop = new PropDefinition(PROP_NAME_CATEGORY_ORDER, typeof(int), PREFS_GENERAL, "", "Template Category Order", "");
            propDefinition.Add(prop);

            // This and the next four properties each carry a NotVisibleResolver, which keeps them
            // out of the user's view while they remain defined on the object.
            prop = new PropDefinition(PROP_NAME_TYPE, typeof(string), PREFS_GENERAL, "", "Template Type", "");
            prop.Resolvers.Add(new NotVisibleResolver());
            propDefinition.Add(prop);

            prop = new PropDefinition(PROP_NAME_XML, typeof(string), PREFS_GENERAL, "", "Template Xml", "");
            prop.Resolvers.Add(new NotVisibleResolver());
            propDefinition.Add(prop);

            prop = new PropDefinition(PROP_NAME_MAIN, typeof(string), PREFS_GENERAL, "", "Main Template", "");
            prop.Resolvers.Add(new NotVisibleResolver());
            propDefinition.Add(prop);

            prop = new PropDefinition(PROP_NAME_INSTANCE_TYPE, typeof(string), PREFS_GENERAL, "", "Instance Type", "");
            prop.Resolvers.Add(new NotVisibleResolver());
            propDefinition.Add(prop);

            prop = new PropDefinition(PROP_NAME_PREVIEW_IMAGE, typeof(string), PREFS_GENERAL, "", "Preview Image", "");
            prop.Resolvers.Add(new NotVisibleResolver());
            propDefinition.Add(prop);
		}

		#endregion
	}
}
