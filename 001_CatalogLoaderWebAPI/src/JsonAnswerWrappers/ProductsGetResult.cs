/*
 * JSON wrapper for the products of a category, giving only each product's id and name.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace CatalogLoaderWebAPI.JsonAnswerWrappers
{
    public class ProductsGetResult : BaseResult
    {
        public List<ProductsGetResultsItem> Items = new List<ProductsGetResultsItem>();
    }
    
    public class ProductsGetResultsItem
    {
        public string Id = "";
        public string Name = "";
    }
}
