/*
 * Holds the writable fields of an attribute combination, without the id, product id and
 * combination list that the result type carries.
 */
namespace Connector.CcvShop.Api.Attributes
{
    public class AttributeCombinationsTemplate
    {
        public string note { get; set; }
        /// <summary>
        /// Nullable, so an unset stock stays distinct from zero.
        /// </summary>
        public int? stock { get; set; }
        public string product_number { get; set; }
        public string ean_number { get; set; }
        public string sku_number { get; set; }
        public int? delivery_time { get; set; }
        public string delivery_time_type { get; set; }
        public string delivery_default_text { get; set; }
        public bool? active { get; set; }
        public double? default_price { get; set; }
    }
}
