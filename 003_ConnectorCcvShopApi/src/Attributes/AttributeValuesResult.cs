using System;
using Connector.CcvShop.Api.Base;

namespace Connector.CcvShop.Api.Attributes
{
    /// <summary>
    /// One attribute value as the API returns it. Example: a product priced 20.00 with a
    /// default_price of 2.50 gives a visitor total of 22.50, before any language price.
    /// </summary>
    public class AttributeValuesResult : ResultBase
    {
        public int id { get; set; }

        //Attribute value name. This is what the default product or attribute will be named, 
        //   unless a specific product set a language value
        public string name { get; set; }

        //Standard price addition for this attribute. This is NOT the total price. 
        // This price will be added to the default 
        // price of the product and language price of the product and will 
        // result in the total price of the product for a website visitor
        public double? default_price { get; set; }

        //Attribute id reference of the attribute this value is within
        public int attribute_id { get; set; }
    }
    /// <summary>
    /// Body for value Post and Patch. It has no attribute_id because Post takes the parent
    /// attribute from the URL.
    /// </summary>
    public class AttributeValuesTemplate : ResultBase
    {
        //Optional. Attribute value name. This is what the default 
        // product or attribute will be named, unless a specific 
        // product set a language value
        public string name { get; set; }

        //Optional. Standard price addition for this attribute. 
        // This is NOT the total price. This price will be added 
        // to the default price of the product and language price 
        // of the product and will result in the total price of 
        // the product for a website visitor
        public double? default_price { get; set; }
    }
    public class MultipleAttributeValuesResult : MultipleResultBase<AttributeValuesResult> { }

}
