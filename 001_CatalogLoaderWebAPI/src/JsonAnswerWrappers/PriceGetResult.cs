/*
 * JSON wrapper for a product price, held as a double.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace CatalogLoaderWebAPI.JsonAnswerWrappers
{
    public class PriceGetResult: BaseResult
    {
        public double Price = 0.0;
    }
}
