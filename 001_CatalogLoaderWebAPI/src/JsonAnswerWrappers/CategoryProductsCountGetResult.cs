/*
 * JSON wrapper carrying a category's product count, zero by default.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace CatalogLoaderWebAPI.JsonAnswerWrappers
{
    public class CategoryProductsCountGetResult: BaseResult
    {
        public int Count = 0;
    }
}
