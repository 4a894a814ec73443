/*
 * Data shapes for attributes: AttributesResult is what the API returns, and AttributesTemplate is
 * the payload used when patching or posting.
 */
using Connector.CcvShop.Api.Base;

namespace Connector.CcvShop.Api.Attributes
{
    public class AttributesResult : ResultBase
    {
        public int id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// Has no id or href, since the id travels in the request path.
    /// </summary>
    public class AttributesTemplate
    {
        public string name { get; set; }
        public string type { get; set; }
    }

    public class MultipleAttributesResult : MultipleResultBase<AttributesResult> { }

}
