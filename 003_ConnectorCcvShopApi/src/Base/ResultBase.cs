/*
 * Base for API result objects, carrying the resource's own href link.
 */
using System;

namespace Connector.CcvShop.Api.Base
{
    public class ResultBase
    {
        public Uri href { get; set; }

    }
    public class ProductToCategories : ResultBase
    {
        /// <summary>
        /// Nullable, unlike the two referenced ids.
        /// </summary>
        public int? id { get; set; }
        public int product_id { get; set; }
        public int category_id { get; set; }
    }
}
