/*
 * Fills a Category subtree from the web API with one CategoriesGet request per category. It adds
 * the returned children, logs each full name, then recurses depth-first into every subcategory.
 */
namespace CatalogLoaderWebAPIUI
{
    using CatalogLoaderCommon;

    public class WebAPIClientCategoryBuilder : Runnable
    {
        public WebAPIClientCore ApiClient;

        public void BuildCats(Category category, string databaseId)
        {
            m_ti.AddLogInfo(category.GetFullName());
            var catsRes = ApiClient.CategoriesGet(databaseId, category.ID);
            foreach (var it in catsRes.Items)
            {
                // Once CanContinue on m_ti returns false, each level stops adding and descending,
                // and the partial tree stays as built.
                if (!m_ti.CanContinue())
                {
                    break;
                }
                category.AddCategory(it.Name, it.Id);
            }
            foreach (var ct in category.SubCategories.Values)
            {
                if (!m_ti.CanContinue())
                {
                    break;
                }
                BuildCats(ct, databaseId);
            }
        }
    }
}
