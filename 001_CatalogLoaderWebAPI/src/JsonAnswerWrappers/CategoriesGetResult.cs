/*
 * JSON wrapper for a list of child categories. Each item carries its own id, its parent's id and
 * its name, all defaulting to empty strings.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace CatalogLoaderWebAPI.JsonAnswerWrappers
{
    public class CategoriesGetResult : BaseResult
    {
        public List<CategoriesGetResultsItem> Items = new List<CategoriesGetResultsItem>();
    }
   
    public class CategoriesGetResultsItem
    {
        public string Id = "";
        public string ParentId = "";
        public string Name = "";
    }
    
}
