/*
 * JSON wrapper for a single category, sent as a one-item list. ParentId is null for a category
 * that has no parent.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace CatalogLoaderWebAPI.JsonAnswerWrappers
{
    public class CategoryGetResult : BaseResult
    {
        public List<CategoryGetResultsItem> Items = new List<CategoryGetResultsItem>();
    }
   
    public class CategoryGetResultsItem
    {
        public string Id = "";
        public string ParentId = "";
        public string Name = "";
    }
}
