// Stand-in for the IDE host's SDK: the knowledge base, its models and objects, and the object
// types that the packages name (Artech.Architecture.Common.*, Artech.Genexus.Common.*,
// Artech.Udm.Framework).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Artech.Common.Properties;

namespace Artech.Architecture.Common.Objects
{
    public class KnowledgeBase
    {
        public KnowledgeBase(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// A model of the knowledge base: its objects and a store of model properties.
    /// </summary>
    public class KBModel
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public KBModel()
        {
            Objects = new KBModelObjects();
        }

        public KBModelObjects Objects { get; private set; }

        public T GetPropertyValue<T>(string name)
        {
            object value;
            return m_Properties.TryGetValue(name, out value) ? (T)value : default(T);
        }

        /// <summary>
        /// Sets a model property without marking the model as changed by the user.
        /// </summary>
        public void SilentSetPropertyValue(string name, object value)
        {
            m_Properties[name] = value;
        }
    }

    public class KBModelObjects
    {
        private readonly List<KBObject> m_Objects = new List<KBObject>();

        public void Add(KBObject obj)
        {
            m_Objects.Add(obj);
        }

        public IEnumerable<KBObject> GetAll(Guid type)
        {
            return m_Objects.Where(o => o.Type == type).ToList();
        }
    }

    /// <summary>
    /// An object of a model. Its properties are defined by its type's property definition, which
    /// the base fills with the object's own properties before a subclass extends it.
    /// </summary>
    public class KBObject
    {
        private PropertiesDefinition m_Definition;
        private PropertyBag m_Properties;

        public KBObject(KBModel model, Guid type)
        {
            Model = model;
            Type = type;
        }

        public KBModel Model { get; private set; }
        public Guid Type { get; private set; }
        public KBObject Parent { get; set; }

        public string Name
        {
            get { return Properties.GetPropertyValue<string>("Name"); }
            set { Properties.SetPropertyValue("Name", value); }
        }

        public string Description
        {
            get { return Properties.GetPropertyValue<string>("Description"); }
            set { Properties.SetPropertyValue("Description", value); }
        }

        public PropertiesDefinition Definition
        {
            get
            {
                if (m_Definition == null)
                {
                    m_Definition = new PropertiesDefinition(DefinitionsHelper.GetPropertiesDefinitionKey(GetType()));
                    ExtendObjectPropertyDefinition(m_Definition);
                }
                return m_Definition;
            }
        }

        public PropertyBag Properties
        {
            get { return m_Properties ?? (m_Properties = new PropertyBag(this, Definition)); }
        }

        protected virtual void ExtendObjectPropertyDefinition(PropertiesDefinition propDefinition)
        {
            propDefinition.Add(new PropDefinition("Name", typeof(string), "General"));
            propDefinition.Add(new PropDefinition("Description", typeof(string), "General"));
        }
    }
}

namespace Artech.Architecture.Common
{
    [Flags]
    public enum ObjectTypeFlags
    {
        None = 0,
        ShowInNewMenu = 1
    }
}

namespace Artech.Architecture.Common.Descriptors
{
    /// <summary>
    /// Describes an object type that a package adds: its id, name, description and icon resource.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class KBObjectDescriptorAttribute : Attribute
    {
        public KBObjectDescriptorAttribute(string id, string name, string description, string icon)
        {
            Id = new Guid(id);
            Name = name;
            Description = description;
            Icon = icon;
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string Icon { get; private set; }
        public Artech.Architecture.Common.ObjectTypeFlags Flags { get; set; }
    }
}

namespace Artech.Genexus.Common
{
    public enum eDBType
    {
        NUMERIC,
        CHARACTER,
        VARCHAR,
        LONGVARCHAR,
        DATE,
        DATETIME,
        BOOLEAN
    }
}

namespace Artech.Genexus.Common.Objects
{
    using Artech.Architecture.Common.Objects;
    using Artech.Genexus.Common;

    [Guid("66a0895e-a909-40b4-a33c-b3f2b74fdb8c")]
    public class Attribute : KBObject
    {
        public Attribute(KBModel model) : base(model, typeof(Attribute).GUID) { }

        public new eDBType Type { get; set; }
    }

    [Guid("269b8858-d22c-45b2-8ef2-c31ea0d357f6")]
    public class Domain : KBObject
    {
        public Domain(KBModel model) : base(model, typeof(Domain).GUID) { }

        public new eDBType Type { get; set; }
    }

    [Guid("3f02ad0f-7f43-4af6-bc45-76ad7c617328")]
    public class Transaction : KBObject
    {
        public Transaction(KBModel model) : base(model, typeof(Transaction).GUID) { }
    }

    [Guid("2188a9bd-599e-4a0a-a7b7-ce79db6fd84e")]
    public class WebPanel : KBObject
    {
        public WebPanel(KBModel model) : base(model, typeof(WebPanel).GUID) { }
    }

    [Guid("39c8b7d5-2371-43b0-96c5-0bec209896d7")]
    public class Procedure : KBObject
    {
        public Procedure(KBModel model) : base(model, typeof(Procedure).GUID) { }
    }

    [Guid("26311d5d-0422-4d6f-b1a9-1cf044aa4a78")]
    public class DataProvider : KBObject
    {
        public DataProvider(KBModel model) : base(model, typeof(DataProvider).GUID) { }
    }

    [Guid("8efefbd8-0def-45b5-ab33-9c3abed08db1")]
    public class DataSelector : KBObject
    {
        public DataSelector(KBModel model) : base(model, typeof(DataSelector).GUID) { }
    }

    [Guid("dad3e818-0c67-4146-9bff-58c3c2760d7c")]
    public class SDT : KBObject
    {
        public SDT(KBModel model) : base(model, typeof(SDT).GUID) { }
    }
}

namespace Artech.Genexus.Common.Resolvers
{
    using Artech.Architecture.Common.Objects;

    public static class ResolverHelper
    {
        /// <summary>
        /// The object whose property bag this is.
        /// </summary>
        public static KBObject GetObject(IPropertyBag properties)
        {
            return ((PropertyBag)properties).Owner;
        }

        public static KBModel GetModel(IPropertyBag properties)
        {
            return GetObject(properties).Model;
        }
    }
}

namespace Artech.Udm.Framework
{
    /// <summary>
    /// A stored entity; its VersionId changes each time it is stored again.
    /// </summary>
    public class Entity
    {
        public int VersionId { get; protected set; }
    }
}
