/*
 * Holds the fixed list of well-known SYS_ attribute names. Each call builds a new list, so a
 * caller may change it without touching later calls.
 */
using System.Collections.Generic;

namespace CatalogLoader
{
    public static class GrabberSettings
    {
        /// <summary>
        /// The SYS_ attribute names the project knows, in the order they are offered to the user.
        /// </summary>
        public static List<string> AdditionalWelknownAttributes()
        {
            // Most SYS_PRODUCT_ names here are keys that Product's properties use.
            // SYS_PRODUCT_IMAGE_FULL is not one of them: SimpleImporter also adds that column's
            // value as an image.
            return new List<string>
            {
                "SYS_PRODUCT_SKU", "SYS_PRODUCT_NAME", "SYS_PRODUCT_PRICE", "SYS_PRODUCT_DESC", "SYS_PRODUCT_DESC_SMALL",
                "SYS_PRODUCT_QUANTITY", "SYS_PRODUCT_MANUFACTURER", "SYS_PRODUCT_IMAGE_FULL", "SYS_PRODUCT_ORIG_URL",
                "SYS_PRODUCT_COLOR", "SYS_PRODUCT_SIZE", "SYS_PRODUCT_WEIGHT", "SYS_PRODUCT_CURRENCY", "SYS_PRODUCT_AVAILABLE",
                "SYS_PRODUCT_TAGS", "SYS_PRODUCT_META_TITLE", "SYS_PRODUCT_META_DESCRIPTION", "SYS_PRODUCT_META_KEYWORDS",
                "SYS_CATALOG_NAME1", "SYS_CATALOG_NAME2", "SYS_CATALOG_NAME3", "SYS_CATALOG_NAME4", "SYS_CATALOG_NAME5", "SYS_CATALOG_NAME6"
            };
        }
    }
}
