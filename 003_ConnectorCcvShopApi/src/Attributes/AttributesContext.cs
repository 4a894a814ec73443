/*
 * Three context classes wrap the shop's REST endpoints for attributes, attribute values and
 * attribute combinations. Each method builds an ExecuteParams from the connection and lan and sets
 * a resource path. For writes it also sets Data from Compare.GetChanges on the given template. It
 * then hands the parameters to the inherited Get, GetAll, Patch or Post of ContextBase. Reads
 * return deserialized result types, Patch and the photo post return only a success flag, and Post
 * returns the response converted to a result type.
 */
using System.Threading.Tasks;
using Connector.CcvShop.Api.Base;
using Connector.CcvShop.Api.Execute;
using Connector.CcvShop.Core;
using Connector.CcvShop.Interface;

namespace Connector.CcvShop.Api.Attributes
{
    /// <summary>
    /// Attributes are addressed at the top level, so listing or creating them needs no parent id.
    /// </summary>
    public class AttributesContext : ContextBase
    {
        /// <summary>
        /// Returns a single attribute with given id
        /// </summary>
        public async Task<AttributesResult> GetById(IConnectionCcvShop connection, int id, string lan = null)
        {
            // The id goes straight into the path; for example, id 12 gives
            // /api/rest/v1/attributes/12.
            var p = new ExecuteParams(connection, lan)
            {
	            Uri = string.Format("/api/rest/v1/attributes/{0}", id)
            };
	        return await base.Get<AttributesResult>(p);
        }

        /// <summary>
        /// Returns the attributes of a website
        /// </summary>
        public async Task<MultipleAttributesResult> Get(IConnectionCcvShop connection = null, string lan = null)
        {
	        // Get returns a single MultipleAttributesResult page, while GetAll below returns a
	        // list of such page objects built from the same path.
	        string uri = "/api/rest/v1/attributes/";
            var p = new ExecuteParams(connection, lan);
            p.SetUri(uri);
            return await base.Get<MultipleAttributesResult>(p);
        }

        /// <summary>
        /// Returns all attributes of a website
        /// </summary>
        public async Task<System.Collections.Generic.List<MultipleAttributesResult>> GetAll(IConnectionCcvShop connection = null, string lan = null)
        {
	        // Same path as Get; the inherited GetAll returns a list of page results instead of one
	        // page.
	        var uri = "/api/rest/v1/attributes/";
	        var p = new ExecuteParams(connection, lan);
            p.SetUri(uri);
            return await base.GetAll<MultipleAttributesResult>(p);
        }

        /// <summary>
        /// Patches an attribute with given data
        /// </summary>
        public async Task<bool> Patch(IConnectionCcvShop connection, int id, AttributesTemplate original, string lan = null)
        {
            // Data holds what Compare.GetChanges produces from the template, not the template
            // itself, and it is sent to the attribute's own path.
            var p = new ExecuteParams(connection, lan)
            {
                Uri = string.Format("/api/rest/v1/attributes/{0}", id)
                , Data = Compare.GetChanges(original)
            };
            // Only Success is passed back; any response body from the patch is dropped.
            var result = await Patch(p);
            return result.Success;
        }

        /// <summary>
        /// Posts an attribute with given data
        /// </summary>
        public async Task<AttributesResult> Post(IConnectionCcvShop connection, AttributesTemplate original, string lan = null)
        {
            // Creation posts to the collection path, which carries no id.
            var p = new ExecuteParams(connection, lan)
            {
                Uri = "/api/rest/v1/attributes/"
                , Data = Compare.GetChanges(original)
            };
            var result = await Post(p);
            // The response body is deserialized into an AttributesResult; ConvertToData gives null
            // when the post did not succeed, so callers must check for null.
            return result.ConvertToData<AttributesResult>();
        }
    }

    /// <summary>
    /// The meaning of id differs by method: GetById and Patch take an attribute value id, while
    /// Get, GetAll and Post take the id of the parent attribute.
    /// </summary>
    public class AttributeValuesContext : ContextBase
    {
        /// <summary>
        /// Returns a single AttributeValue with given id
        /// </summary>
        public async Task<AttributeValuesResult> GetById(IConnectionCcvShop connection, int id, string lan = null)
        {
            var p = new ExecuteParams(connection, lan)
            {
                Uri = string.Format("/api/rest/v1/attributevalues/{0}", id)
            };
            return await Get<AttributeValuesResult>(p);
        }

        /// <summary>
        /// Returns the AttributeValues of a single attribute with given id
        /// </summary>
        public async Task<MultipleAttributeValuesResult> Get(IConnectionCcvShop connection, int id, string lan = null)
        {
            // Values are listed under their attribute; for example, attribute 3 gives
            // /api/rest/v1/attributes/3/attributevalues.
            string uri = string.Format("/api/rest/v1/attributes/{0}/attributevalues", id);
            var p = new ExecuteParams(connection, lan);
            p.SetUri(uri);
            return await Get<MultipleAttributeValuesResult>(p);
        }

        /// <summary>
        /// Returns all AttributeValues of a single attribute of a website
        /// </summary>
        public async Task<System.Collections.Generic.List<MultipleAttributeValuesResult>> GetAll(IConnectionCcvShop connection, int id, string lan = null)
        {
            // Same path as Get, but the result is a list of page objects rather than one page.
            var uri = string.Format("/api/rest/v1/attributes/{0}/attributevalues", id);
            var p = new ExecuteParams(connection, lan);
            p.SetUri(uri);
            return await GetAll<MultipleAttributeValuesResult>(p);
        }

        /// <summary>
        /// Patches an AttributeValues with given data
        /// </summary>
        public async Task<bool> Patch(IConnectionCcvShop connection, int id, AttributeValuesTemplate original, string lan = null)
        {
            // Here id is the value's own id, so the patch goes to
            // /api/rest/v1/attributevalues/{id} and not under the attribute.
            var p = new ExecuteParams(connection, lan)
            {
                Uri = string.Format("/api/rest/v1/attributevalues/{0}", id)
                , Data = Compare.GetChanges(original)
            };
            var result = await Patch(p);
            return result.Success;
        }

        /// <summary>
        /// Posts an AttributeValue with given data
        /// </summary>
        public async Task<AttributeValuesResult> Post(IConnectionCcvShop connection, int id, AttributeValuesTemplate original, string lan = null)
        {
            // A new value is posted into the parent attribute's collection, so id is the attribute
            // id, not a value id.
            var p = new ExecuteParams(connection, lan)
            {
                Uri = string.Format("/api/rest/v1/attributes/{0}/attributevalues", id)
                , Data = Compare.GetChanges(original)
            };
            var result = await Post(p);
            return result.ConvertToData<AttributeValuesResult>();
        }
    }

    /// <summary>
    /// GetById, Patch and the photo post take an attribute combination id, while Get and GetAll
    /// take a product id.
    /// </summary>
    public class AttributeCombinationsContext : ContextBase
    {
        /// <summary>
        /// Returns a single attribute combination with given id
        /// </summary>
        public async Task<AttributeCombinationsResult> GetById(IConnectionCcvShop connection, int id, string lan = null)
        {
            var p = new ExecuteParams(connection, lan)
            {
                Uri = string.Format("/api/rest/v1/attributecombinations/{0}", id)
            };
            return await Get<AttributeCombinationsResult>(p);
        }

        /// <summary>
        /// Returns the attribute combinations of a product with given id
        /// </summary>
        public async Task<MultipleAttributeCombinationsResult> Get(IConnectionCcvShop connection, int id, string lan = null)
        {
            // Combinations are listed per product; for example, product 7 gives
            // /api/rest/v1/products/7/attributecombinations.
            string uri = string.Format("/api/rest/v1/products/{0}/attributecombinations", id);
            var p = new ExecuteParams(connection, lan);
            p.SetUri(uri);
            return await Get<MultipleAttributeCombinationsResult>(p);
        }

        /// <summary>
        /// Returns all attribute combinations of a product with given id
        /// </summary>
        public async Task<System.Collections.Generic.List<MultipleAttributeCombinationsResult>> GetAll(IConnectionCcvShop connection, int id, string lan = null)
        {
            var uri = string.Format("/api/rest/v1/products/{0}/attributecombinations", id);
            var p = new ExecuteParams(connection, lan);
            p.SetUri(uri);
            return await GetAll<MultipleAttributeCombinationsResult>(p);
        }

        /// <summary>
        /// Patches an attribute combination with given data
        /// </summary>
        public async Task<bool> Patch(IConnectionCcvShop connection, int id, AttributeCombinationsTemplate original, string lan = null)
        {
            var p = new ExecuteParams(connection, lan)
            {
                Uri = string.Format("/api/rest/v1/attributecombinations/{0}/", id)
                , Data = Compare.GetChanges(original)
            };
            var result = await Patch(p);
            return result.Success;
        }

        /// <summary>
        /// Posts the changes from an AttributeCombinationPhotos object to the combination's photo
        /// collection and reports only whether the post succeeded, without reading anything back.
        /// </summary>
        public async Task<bool> AttributeCombinationPhotosPost(IConnectionCcvShop connection, int id, AttributeCombinationPhotos original, string lan = null)
        {
            var p = new ExecuteParams(connection, lan)
            {
                Uri = string.Format("/api/rest/v1/attributecombinations/{0}/attributecombinationphotos", id)
                , Data = Compare.GetChanges(original)
            };
            var result = await Post(p);
            return result.Success;
        }

    }
}
