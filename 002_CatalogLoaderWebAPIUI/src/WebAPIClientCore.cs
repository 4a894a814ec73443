/*
 * Acts as a synchronous client for an HTTP JSON service. Each request method builds a GET URL from
 * ServiceUrl, a method name and URL-encoded query parameters, then downloads the response with a
 * fresh UTF-8 WebClient. Json.NET deserializes the response into the matching result type, and the
 * method throws if that result reports an error. ClientId goes with every call except
 * DataBasesGet, which sends no parameters. WebApiProduct2Product converts a product item from a
 * response into the shared Product model.
 */
namespace CatalogLoaderWebAPIUI
{
    using CatalogLoaderCommon;
    using CatalogLoaderWebAPI.JsonAnswerWrappers;
    using Newtonsoft.Json;
    using System.Web;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Text;

    public class WebAPIClientCore
    {
        /// <summary>
        /// Sent as the clientId query parameter on every call built through UriParametersGet.
        /// </summary>
        public string ClientId = "";
        public string ServiceUrl = "http://localhost:8000/";

        /// <summary>
        /// Replaced by Init at the start of each call, so no WebClient state carries over between
        /// requests.
        /// </summary>
        private WebClient _wc = null;

        public void Init()
        {
            _wc = new WebClient();
            _wc.Encoding = Encoding.UTF8;
        }

        /// <summary>
        /// A base without a trailing slash gets one, so base X plus "CategoriesGet?" yields X +
        /// "/CategoriesGet?". A base already ending in a slash is used as is.
        /// </summary>
        private string UrlCompose(string baseUrl, string path)
        {
            if (!baseUrl.EndsWith("/")) baseUrl += "/";
            return baseUrl + path;
        }

        private string ServiceMethodUrl(string method)
        {
            return UrlCompose(ServiceUrl, method);
        }

        public DatabasesGetResult DataBasesGet()
        {
            DatabasesGetResult objResult;
            Init();
            // Transport and JSON failures surface as WebClient or Json.NET exceptions. Errors the
            // server reports become an Exception through ServerResultProcess.
            string jsonResult = _wc.DownloadString(ServiceMethodUrl("DatabasesGet?"));
            objResult = JsonConvert.DeserializeObject<DatabasesGetResult>(jsonResult);
            ServerResultProcess(objResult);
            return objResult;
        }

        public CategoriesGetResult CategoriesGet(string dbId, string catId)
        {
            Init();
            CategoriesGetResult objResult;
            Dictionary<string, string> n2v = new Dictionary<string, string>();
            n2v["clientId"] = ClientId;
            n2v["databaseId"] = dbId;
            n2v["categoryId"] = catId;
            // Example: ClientId "c1", dbId "main" and catId "a b" give ServiceUrl +
            // "CategoriesGet?clientId=c1&databaseId=main&categoryId=a+b&". The trailing & comes
            // from UriParametersGet.
            string url = ServiceMethodUrl("CategoriesGet?") + UriParametersGet(n2v);
            string jsonResult = _wc.DownloadString(url);
            objResult = JsonConvert.DeserializeObject<CategoriesGetResult>(jsonResult);
            ServerResultProcess(objResult);
            return objResult;
        }

        public CategoryGetResult CategoryGet(string dbId, string catId)
        {
            Init();
            CategoryGetResult objResult;
            Dictionary<string, string> n2v = new Dictionary<string, string>();
            n2v["clientId"] = ClientId;
            n2v["databaseId"] = dbId;
            n2v["categoryId"] = catId;
            string url = ServiceMethodUrl("CategoryGet?") + UriParametersGet(n2v);
            string jsonResult = _wc.DownloadString(url);
            objResult = JsonConvert.DeserializeObject<CategoryGetResult>(jsonResult);
            ServerResultProcess(objResult);
            return objResult;
        }

        /// <summary>
        /// Writes name=value&amp; for each pair in the dictionary's enumeration order. Only values
        /// are encoded, with HttpUtility.UrlEncode turning spaces into +. Keys go out as is, and a
        /// non-empty result ends with &amp;.
        /// </summary>
        private string UriParametersGet(Dictionary<string,string> n2v)
        {
            string r = "";
            foreach (var item in n2v)
            {
                r += string.Format("{0}={1}&", item.Key, HttpUtility.UrlEncode(item.Value));
            }
            return r;
        }

        public CategoryProductsCountGetResult CategoryProductsCountGet(string dbId, string catId)
        {
            Init();
            CategoryProductsCountGetResult objResult;
            Dictionary<string, string> n2v = new Dictionary<string, string>();
            n2v["clientId"] = ClientId;
            n2v["databaseId"] = dbId;
            n2v["categoryId"] = catId;
            string url = ServiceMethodUrl("CategoryProductsCountGet?") + UriParametersGet(n2v);
            string jsonResult = _wc.DownloadString(url);
            objResult = JsonConvert.DeserializeObject<CategoryProductsCountGetResult>(jsonResult);
            ServerResultProcess(objResult);
            return objResult;
        }

        /// <summary>
        /// Turns a server-reported failure into a plain Exception carrying ErrorMessage, so callers
        /// only ever get results without HasError set.
        /// </summary>
        private void ServerResultProcess(BaseResult result)
        {
            if (result.HasError)
            {
                throw new Exception(result.ErrorMessage);
            }
        }

        public ProductsGetResult ProductsGet(string dbId, string catId, string pageNum)
        {
            Init();
            ProductsGetResult objResult;
            var n2v = new Dictionary<string, string>();
            n2v["clientId"] = ClientId;
            n2v["databaseId"] = dbId;
            n2v["categoryId"] = catId;
            // pageNum is sent unchanged as the pageNumber parameter.
            n2v["pageNumber"] = pageNum;
            string url = ServiceMethodUrl("ProductsGet?") + UriParametersGet(n2v);
            string jsonResult = _wc.DownloadString(url);
            objResult = JsonConvert.DeserializeObject<ProductsGetResult>(jsonResult);
            ServerResultProcess(objResult);
            return objResult;
        }

        public PriceGetResult PriceGet(string dbId, string catId, string prodId)
        {
            Init();
            PriceGetResult objResult;
            var n2v = new Dictionary<string, string>();
            n2v["clientId"] = ClientId;
            n2v["databaseId"] = dbId;
            n2v["categoryId"] = catId;
            n2v["productId"] = prodId;
            string url = ServiceMethodUrl("PriceGet?") + UriParametersGet(n2v);
            string jsonResult = _wc.DownloadString(url);
            objResult = JsonConvert.DeserializeObject<PriceGetResult>(jsonResult);
            ServerResultProcess(objResult);
            return objResult;
        }

        public ProductGetResult ProductGet(string dbId, string catId, string prodId)
        {
            Init();
            ProductGetResult objResult;
            Dictionary<string, string> n2v = new Dictionary<string, string>();
            n2v["clientId"] = ClientId;
            n2v["databaseId"] = dbId;
            n2v["categoryId"] = catId;
            n2v["productId"] = prodId;
            string url = ServiceMethodUrl("ProductGet?") + UriParametersGet(n2v);
            string jsonResult = _wc.DownloadString(url);
            objResult = JsonConvert.DeserializeObject<ProductGetResult>(jsonResult);
            ServerResultProcess(objResult);
            return objResult;
        }

        /// <summary>
        /// Copies fields one to one, with two derived values. ID comes from Art, the same value as
        /// product.Art. Available is true only for the exact string "1": "1" gives true, while
        /// "true" or "0" give false.
        /// </summary>
        public static Product WebApiProduct2Product(ProductGetResultsItem item)
        {
            Product product = new Product();
            product.ID = item.Art;
            product.Name = item.ProductName;
            product.Color = item.Color;
            product.Art = item.Art;
            product.Available = item.Available == "1";
            product.Currency = item.Currency;
            product.FullDescription = item.FullDescription;
            product.MNP = item.MNP;
            product.Manufacturer = item.Manufacturer;
            product.MetaDescription = item.MetaDescription;
            product.MetaKeywords = item.MetaKeywords;
            product.MetaTitle = item.MetaTitle;
            product.Price = item.Price;
            product.Quantity = item.Quantity;
            product.Size = item.Size;
            product.SmallDescription = item.SmallDescription;
            product.Tags = item.Tags;
            product.Url = item.Url;
            product.UrlRewrite = item.UrlRewrite;
            product.Weight = item.Weight;

            // Names and values are parallel lists paired by index. When their lengths differ, the
            // extra entries of the longer list are dropped: 3 names and 2 values give 2
            // attributes.
            int n = Math.Min(item.DynamicAttributesNames.Count, item.DynamicAttributesValues.Count);
            for (int i = 0; i < n; i++)
            {
                product.AddDynamicAttribute(item.DynamicAttributesNames[i], item.DynamicAttributesValues[i]);
            }
            // Images use the same pairing, and ImageAdd receives the URL first and the name
            // second.
            int n2 = Math.Min(item.ImageNames.Count, item.ImageUrls.Count);
            for (int i = 0; i < n2; i++)
            {
                product.ImageAdd(item.ImageUrls[i], item.ImageNames[i]);
            }
            return product;
        }
    }
}
