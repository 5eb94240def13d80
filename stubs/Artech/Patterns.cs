// Stand-in for the IDE host's SDK (Artech.Packages.Patterns): pattern definitions, the pattern
// settings that the host stores for a model, and pattern instances.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Packages.Patterns.Objects;

namespace Artech.Packages.Patterns
{
    public class PatternDefinition
    {
        internal PatternDefinition(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; private set; }
    }

    public static class PatternEngine
    {
        private static readonly Dictionary<Guid, PatternDefinition> s_Definitions = new Dictionary<Guid, PatternDefinition>();

        public static PatternDefinition GetPatternDefinition(Guid id)
        {
            lock (s_Definitions)
            {
                PatternDefinition definition;
                if (!s_Definitions.TryGetValue(id, out definition))
                {
                    s_Definitions[id] = definition = new PatternDefinition(id);
                }
                return definition;
            }
        }
    }

    public class PatternPart
    {
        internal PatternPart(PatternInstanceElement rootElement)
        {
            RootElement = rootElement;
        }

        public PatternInstanceElement RootElement { get; private set; }
    }

    /// <summary>
    /// A model's settings for one pattern, as the host stored them (XML, the root element being
    /// the settings themselves).
    /// </summary>
    public class PatternSettings : Artech.Udm.Framework.Entity
    {
        public PatternPart PatternPart { get; private set; }

        /// <summary>
        /// The settings last stored for the model, or null when none were.
        /// </summary>
        public static PatternSettings Get(KBModel model, PatternDefinition definition)
        {
            return model.GetPropertyValue<PatternSettings>(StoreKey(definition));
        }

        /// <summary>
        /// Stores new settings for the model under a new version.
        /// </summary>
        public static void Save(KBModel model, PatternDefinition definition, string settingsXml)
        {
            PatternSettings previous = Get(model, definition);
            PatternSettings settings = new PatternSettings();
            settings.PatternPart = new PatternPart(new PatternInstanceElement(XElement.Parse(settingsXml)));
            settings.VersionId = (previous == null ? 0 : previous.VersionId) + 1;
            model.SilentSetPropertyValue(StoreKey(definition), settings);
        }

        private static string StoreKey(PatternDefinition definition)
        {
            return "PatternSettings:" + definition.Id;
        }
    }
}

namespace Artech.Packages.Patterns.Objects
{
    /// <summary>
    /// A pattern applied to an object: its Type is the pattern's id, its Parent the object.
    /// </summary>
    public class PatternInstance : KBObject
    {
        public PatternInstance(KBModel model, Guid patternId, KBObject appliedTo)
            : base(model, patternId)
        {
            Parent = appliedTo;
        }

        /// <summary>
        /// The instance of the pattern applied to the object, or null.
        /// </summary>
        public static PatternInstance Get(KBObject obj, Guid patternId)
        {
            return obj.Model.Objects.GetAll(patternId).OfType<PatternInstance>().FirstOrDefault(i => i.Parent == obj);
        }
    }

    /// <summary>
    /// An element of pattern settings or of an instance: its attributes and child elements.
    /// </summary>
    public class PatternInstanceElement
    {
        private readonly List<PatternInstanceElement> m_Children;

        internal PatternInstanceElement(XElement element)
        {
            Name = element.Name.LocalName;
            Attributes = new PropertyBag();
            foreach (XAttribute attribute in element.Attributes())
            {
                Attributes.SetPropertyValue(attribute.Name.LocalName, attribute.Value);
            }
            m_Children = element.Elements().Select(e => new PatternInstanceElement(e)).ToList();
        }

        public string Name { get; private set; }
        public PropertyBag Attributes { get; private set; }

        public PatternInstanceElement SelectSingleElement(string name)
        {
            return m_Children.FirstOrDefault(e => e.Name == name);
        }
    }
}
