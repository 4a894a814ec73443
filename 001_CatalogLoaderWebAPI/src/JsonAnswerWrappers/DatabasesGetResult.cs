/*
 * Defines BaseResult, the error flag and message every JSON wrapper inherits. Also defines the
 * database list, whose names are .clp file names without extension.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace CatalogLoaderWebAPI.JsonAnswerWrappers
{
    public class BaseResult
    {
        public bool HasError = false;
        public string ErrorMessage = "";
    }
   
    public class DatabasesGetResult: BaseResult
    {
        public List<DatabasesGetResultItem> Items = new List<DatabasesGetResultItem>();
    }
   
    public class DatabasesGetResultItem
    {
        public string Name = "";
    }
}
