using System.Collections.Generic;

namespace CatalogLoaderCommon
{
    /// <summary>
    /// Named string attributes. An unset attribute reads as the given default ("" when none is given).
    /// </summary>
    public class AttributableItem
    {
        public Dictionary<string, string> Attributes = new Dictionary<string, string>();

        public string GetAttributeValue(string name)
        {
            return GetAttributeValue(name, "");
        }

        public string GetAttributeValue(string name, string defaultValue)
        {
            string value;
            return Attributes.TryGetValue(name, out value) && value != null ? value : defaultValue;
        }

        public void SetAttributeValue(string name, string value)
        {
            Attributes[name] = value;
        }
    }
}
