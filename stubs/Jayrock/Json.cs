// Replacement for the Jayrock.Json library, which no registry here serves: just the JSON array,
// object and conversion calls that the renders make. Parsing and writing are Newtonsoft.Json's.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Jayrock.Json
{
    public class JsonArray : List<object>
    {
    }

    /// <summary>
    /// Members by name, in order; a missing name reads as null.
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
        public JsonObject()
        {
        }

        public JsonObject(string[] names, object[] values)
        {
            for (int i = 0; i < names.Length; i++)
            {
                Add(names[i], values[i]);
            }
        }

        public new object this[string name]
        {
            get
            {
                object value;
                return TryGetValue(name, out value) ? value : null;
            }
            set { base[name] = value; }
        }
    }
}

namespace Jayrock.Json.Conversion
{
    public static class JsonConvert
    {
        /// <summary>
        /// Reads JSON text: arrays become JsonArray, objects JsonObject, the rest plain values.
        /// </summary>
        public static object Import(string text)
        {
            return FromToken(JToken.Parse(text));
        }

        public static string ExportToString(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }

        private static object FromToken(JToken token)
        {
            JArray array = token as JArray;
            if (array != null)
            {
                JsonArray result = new JsonArray();
                result.AddRange(array.Select(FromToken));
                return result;
            }
            JObject obj = token as JObject;
            if (obj != null)
            {
                JsonObject result = new JsonObject();
                foreach (JProperty property in obj.Properties())
                {
                    result[property.Name] = FromToken(property.Value);
                }
                return result;
            }
            return ((JValue)token).Value;
        }
    }
}
