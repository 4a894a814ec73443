using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using CatalogLoaderWebAPI.JsonAnswerWrappers;
using System.IO;

namespace CatalogLoaderWebAPI
{
    [ServiceContract]
    public interface IService
    {
        [OperationContract]
        [WebInvoke(Method = "GET",
           ResponseFormat = WebMessageFormat.Json)]
        DatabasesGetResult DatabasesGet(string clientId, string clientKey);

        [OperationContract]
        [WebInvoke(Method = "GET",
           ResponseFormat = WebMessageFormat.Json)]
        CategoriesGetResult CategoriesGet(string clientId, string clientKey, string databaseId, string categoryId);

        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        CategoryGetResult CategoryGet(string clientId, string clientKey, string databaseId, string categoryId);

        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        CategoryProductsCountGetResult CategoryProductsCountGet(string clientId, string clientKey, string databaseId, string categoryId);

        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        ProductsGetResult ProductsGet(string clientId, string clientKey, string databaseId, string categoryId, string pageNumber);

        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        ProductGetResult ProductGet(string clientId, string clientKey, string databaseId, string categoryId, string productId, int accessType);

        [WebInvoke(Method = "GET", ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        PriceGetResult PriceGet(string clientId, string clientKey, string databaseId, string categoryId, string productId);

        [OperationContract]
        [WebInvoke(UriTemplate = "ProductImageGet?databaseId={databaseId}&categoryId={categoryId}&productId={productId}&imageIndex={imageIndex}", Method = "GET")]
        Stream ProductImageGet(string databaseId, string categoryId, string productId, string imageIndex);

        [OperationContract]
        [WebInvoke( Method = "GET")]
        string Test();

        [OperationContract]
        [WebInvoke(UriTemplate = "FileRequest?file={file}&extension={extension}", Method = "GET")]
        Stream FileRequest(string file, string extension);
    }
}
