/*
 * Wraps a product's attribute dictionary in typed properties. Each property reads and writes one
 * SYS_PRODUCT_ key, so a value set through a property or through SetAttributeValue is the same
 * value. Images and dynamic attributes are kept in separate dictionaries that are serialized on
 * their own when saved.
 */
using System.Collections.Generic;

namespace CatalogLoaderCommon
{
    /// <summary>
    /// A catalog product. Its properties read and write the SYS_PRODUCT_* attributes; images are kept
    /// as url -> name, dynamic attributes as display name -> attribute key.
    /// </summary>
    public class Product : AttributableItem
    {
        /// <summary>
        /// Not an attribute. ConvertCategory2Clp stores the SKU in its place when it is null.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Unset keys read as "", never null, so callers can test Length without a null check.
        /// </summary>
        public string Name { get { return GetAttributeValue("SYS_PRODUCT_NAME"); } set { SetAttributeValue("SYS_PRODUCT_NAME", value); } }
        public string Art { get { return GetAttributeValue("SYS_PRODUCT_SKU"); } set { SetAttributeValue("SYS_PRODUCT_SKU", value); } }
        public string Price { get { return GetAttributeValue("SYS_PRODUCT_PRICE"); } set { SetAttributeValue("SYS_PRODUCT_PRICE", value); } }
        public string SmallDescription { get { return GetAttributeValue("SYS_PRODUCT_DESC_SMALL"); } set { SetAttributeValue("SYS_PRODUCT_DESC_SMALL", value); } }
        public string FullDescription { get { return GetAttributeValue("SYS_PRODUCT_DESC"); } set { SetAttributeValue("SYS_PRODUCT_DESC", value); } }
        public string Color { get { return GetAttributeValue("SYS_PRODUCT_COLOR"); } set { SetAttributeValue("SYS_PRODUCT_COLOR", value); } }
        public string Currency { get { return GetAttributeValue("SYS_PRODUCT_CURRENCY"); } set { SetAttributeValue("SYS_PRODUCT_CURRENCY", value); } }
        public string MNP { get { return GetAttributeValue("SYS_PRODUCT_MNP"); } set { SetAttributeValue("SYS_PRODUCT_MNP", value); } }
        public string Manufacturer { get { return GetAttributeValue("SYS_PRODUCT_MANUFACTURER"); } set { SetAttributeValue("SYS_PRODUCT_MANUFACTURER", value); } }
        public string MetaDescription { get { return GetAttributeValue("SYS_PRODUCT_META_DESCRIPTION"); } set { SetAttributeValue("SYS_PRODUCT_META_DESCRIPTION", value); } }
        public string MetaKeywords { get { return GetAttributeValue("SYS_PRODUCT_META_KEYWORDS"); } set { SetAttributeValue("SYS_PRODUCT_META_KEYWORDS", value); } }
        public string MetaTitle { get { return GetAttributeValue("SYS_PRODUCT_META_TITLE"); } set { SetAttributeValue("SYS_PRODUCT_META_TITLE", value); } }
        public string Quantity { get { return GetAttributeValue("SYS_PRODUCT_QUANTITY"); } set { SetAttributeValue("SYS_PRODUCT_QUANTITY", value); } }
        public string Size { get { return GetAttributeValue("SYS_PRODUCT_SIZE"); } set { SetAttributeValue("SYS_PRODUCT_SIZE", value); } }
        public string Tags { get { return GetAttributeValue("SYS_PRODUCT_TAGS"); } set { SetAttributeValue("SYS_PRODUCT_TAGS", value); } }
        public string Url { get { return GetAttributeValue("SYS_PRODUCT_ORIG_URL"); } set { SetAttributeValue("SYS_PRODUCT_ORIG_URL", value); } }
        public string UrlRewrite { get { return GetAttributeValue("SYS_PRODUCT_URL_REWRITE"); } set { SetAttributeValue("SYS_PRODUCT_URL_REWRITE", value); } }
        public string Weight { get { return GetAttributeValue("SYS_PRODUCT_WEIGHT"); } set { SetAttributeValue("SYS_PRODUCT_WEIGHT", value); } }
        /// <summary>
        /// Only the text "1" reads as true; an unset or any other value reads as false.
        /// </summary>
        public bool Available { get { return GetAttributeValue("SYS_PRODUCT_AVAILABLE") == "1"; } set { SetAttributeValue("SYS_PRODUCT_AVAILABLE", value ? "1" : "0"); } }

        /// <summary>
        /// False when SYS_PRODUCT_EXPORTABLE is "0": the product is not to be exported.
        /// </summary>
        public bool Exportable { get { return GetAttributeValue("SYS_PRODUCT_EXPORTABLE") != "0"; } }

        public Dictionary<string, string> Images = new Dictionary<string, string>();
        public Dictionary<string, string> DynamicAttributes = new Dictionary<string, string>();

        /// <summary>
        /// TrimStart drops the leading space when Art is empty: with Art "" and Name "Lamp" the
        /// result is "'Lamp'".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} '{1}'", Art, Name).TrimStart();
        }

        /// <summary>
        /// Takes the item's attributes.
        /// </summary>
        public void Init(AttributableItem item)
        {
            // Copies over keys that are already present and keeps the others.
            foreach (var attribute in item.Attributes)
            {
                SetAttributeValue(attribute.Key, attribute.Value);
            }
        }

        /// <summary>
        /// Returns the dictionary itself, so changes made through it change the product.
        /// </summary>
        public Dictionary<string, string> ImagesGet()
        {
            return Images;
        }

        public void ImageAdd(string url, string name)
        {
            // Adding the same url again replaces its name, so each url appears only once.
            Images[url] = name;
        }

        public Dictionary<string, string> GetDynamicAttributes()
        {
            return DynamicAttributes;
        }

        /// <summary>
        /// Keeps the value under the attribute key "DYN_" + name.
        /// </summary>
        public void AddDynamicAttribute(string name, string value)
        {
            // Example: AddDynamicAttribute("Material", "wood") maps "Material" to "DYN_Material"
            // and sets the attribute DYN_Material to "wood".
            DynamicAttributes[name] = "DYN_" + name;
            SetAttributeValue("DYN_" + name, value);
        }
    }
}
