/*
 * Defines AccessType; ProductGet renders the attribute image only for Free.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

using CatalogLoader;
using CatalogLoaderCommon;

namespace CatalogLoaderWebAPI
{
    public class Utils
    {
    }

    public enum AccessType
    {
        Free,
        Payed
    }
}
