/*
 * Declares the HTTP contract the host exposes. The catalog queries are GET operations with JSON
 * responses, each taking clientId and clientKey plus the ids that select a database, category or
 * product. Each returns a wrapper derived from BaseResult, so failures arrive as HasError and
 * ErrorMessage in the body. Three operations bind query-string values through explicit
 * UriTemplates and return a raw stream or plain text.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;

using CatalogLoaderWebAPI.JsonAnswerWrappers;


namespace CatalogLoaderWebAPI
{
    [ServiceContract]
    public interface IService
    {

        [OperationContract,
        WebInvoke(
        Method = "GET",
        BodyStyle = WebMessageBodyStyle.WrappedRequest,
        RequestFormat = WebMessageFormat.Json,
        ResponseFormat = WebMessageFormat.Json          
        )]

        PriceGetResult PriceGet(string clientId, string clientKey, string databaseId, string categoryId, string productId);

        /// <summary>
        /// Database ids returned here are the .clp file names that the other operations take as
        /// databaseId.
        /// </summary>
        [OperationContract,
       WebInvoke(
       Method = "GET",
       BodyStyle = WebMessageBodyStyle.WrappedRequest,
       RequestFormat = WebMessageFormat.Json,
       ResponseFormat = WebMessageFormat.Json
       )]

        DatabasesGetResult DatabasesGet(string clientId, string clientKey);
        /// <summary>
        /// Lists the direct children of categoryId; an empty categoryId means the root.
        /// </summary>
        [OperationContract,
        WebInvoke(
        Method = "GET",
        BodyStyle = WebMessageBodyStyle.WrappedRequest,
        RequestFormat = WebMessageFormat.Json,
        ResponseFormat = WebMessageFormat.Json
        )]
        CategoriesGetResult CategoriesGet(string clientId, string clientKey, string databaseId, string categoryId);

        /// <summary>
        /// Returns the category itself as a one-item list.
        /// </summary>
        [OperationContract,
       WebInvoke(
       Method = "GET",
       BodyStyle = WebMessageBodyStyle.WrappedRequest,
       RequestFormat = WebMessageFormat.Json,
       ResponseFormat = WebMessageFormat.Json
       )]
        CategoryGetResult CategoryGet(string clientId, string clientKey, string databaseId, string categoryId);

        /// <summary>
        /// The count may come from a value stored on the category rather than a fresh query.
        /// </summary>
        [OperationContract,
      WebInvoke(
      Method = "GET",
      BodyStyle = WebMessageBodyStyle.WrappedRequest,
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json
      )]
        CategoryProductsCountGetResult CategoryProductsCountGet(string clientId, string clientKey, string databaseId, string categoryId);

        [OperationContract,
      WebInvoke(
      Method = "GET",
      BodyStyle = WebMessageBodyStyle.WrappedRequest,
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json
      )]
        ProductsGetResult ProductsGet(string clientId, string clientKey, string databaseId, string categoryId, string pageNumber);

        /// <summary>
        /// accessType travels as a plain int. Service maps it to AccessType and falls back to Free
        /// for values the enum does not define.
        /// </summary>
        [OperationContract,
        WebInvoke(
        Method = "GET",
        BodyStyle = WebMessageBodyStyle.WrappedRequest,
        RequestFormat = WebMessageFormat.Json,
        ResponseFormat = WebMessageFormat.Json
        )]
        ProductGetResult ProductGet(string clientId, string clientKey, string databaseId, string categoryId, string productId, int accessType);

        /// <summary>
        /// Names in braces bind query-string values to the parameters of the same name. The result
        /// is the JPEG file's bytes, or null when no stored image matches.
        /// </summary>
        [OperationContract,
        WebGet(UriTemplate = "ProductImageGet?databaseId={databaseId}&categoryId={categoryId}&productId={productId}&imageIndex={imageIndex}")]
        Stream ProductImageGet(string databaseId, string categoryId, string productId, string imageIndex);

        //do not delete
        [OperationContract, WebGet(UriTemplate = "Test")]
        string Test();

        //do not delete
        [OperationContract, WebGet(UriTemplate = "FileRequest?file={file}&extension={extension}")]
        Stream FileRequest(string file, string extension);
    }
}
