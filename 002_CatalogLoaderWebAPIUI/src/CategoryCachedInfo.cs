using CatalogLoaderCommon;

namespace CatalogLoaderWebAPIUI
{
    /// <summary>
    /// What a category tree node holds: its category and whether its subcategories came from the service.
    /// </summary>
    public class CategoryCachedInfo
    {
        public Category Category;
        public bool SubCategoriesWasLoaded;
    }
}
