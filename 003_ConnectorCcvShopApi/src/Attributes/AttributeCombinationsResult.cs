/*
 * Maps one attribute combination as returned: stock, numbering, delivery and price fields, plus
 * the attribute/value pairs forming it.
 */
using System.Collections.Generic;
using Connector.CcvShop.Api.Base;

namespace Connector.CcvShop.Api.Attributes
{
    public class AttributeCombinationsResult : ResultBase
    {
        public int id { get; set; }
        public string note { get; set; }
        public int product_id { get; set; }
        public int stock { get; set; }
        public double netto_extra_price { get; set; }
        public string ordering_without_stock { get; set; }
        public string product_number { get; set; }
        public string ean_number { get; set; }
        public string sku_number { get; set; }
        /// <summary>
        /// Nullable fields stay null when absent, while id, stock and product_id fall back to zero.
        /// </summary>
        public int? delivery_time { get; set; }
        public string delivery_time_type { get; set; }
        public string delivery_default_text { get; set; }
        public bool? active { get; set; }
        public double? default_price { get; set; }
        public List<CcvCombination> combination { get; set; }

        /// <summary>
        /// Typed as ResultBase, so only base members of these linked resources are reachable here.
        /// </summary>
        public ResultBase attributecombinationphotos { get; set; }
        public ResultBase attributes { get; set; }
        public ResultBase attributevalues { get; set; }

        /// <summary>
        /// Pairs one attribute with its selected value and an optional extra price.
        /// </summary>
        public class CcvCombination
        {
            public AttributesResult attribute { get; set; }
            public AttributeValuesResult attribute_value { get; set; }
            public double? extra_price { get; set; }
        }
    }
}
