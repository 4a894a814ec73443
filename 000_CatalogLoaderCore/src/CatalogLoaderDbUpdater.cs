using System;
using CatalogLoaderCommon;

namespace CatalogLoader
{
    /// <summary>
    /// Where the updater writes to: for a .clp catalog, HttpTunnelLink is its file.
    /// </summary>
    public class WebShopAccessSettings
    {
        public string HttpTunnelLink { get; set; }
    }

    /// <summary>
    /// Categories and products read from a catalog database.
    /// </summary>
    public class CategoryProviderInDb
    {
        public EmbProviderSql Provider { get; set; }
    }

    /// <summary>
    /// Brings the target catalog up to the categories and products of CategoryProvider's: categories are
    /// matched by full name and added when missing, products by ID within them, replaced or added.
    /// What only the target has stays.
    /// </summary>
    public class CatalogLoaderDbUpdater : Runnable
    {
        public WebShopAccessSettings m_webShopAccess;
        public CategoryProviderInDb CategoryProvider;
        private EmbProviderSql _target;

        public void Init()
        {
            string error;
            _target = ProjectHelper.CreateNewEmbProviderSql();
            _target.ClpFile = m_webShopAccess.HttpTunnelLink;
            if (!_target.Init(out error))
            {
                throw new Exception(error);
            }
        }

        public override void MainProcess(object[] parameters, out object result)
        {
            base.MainProcess(parameters, out result);
            string error;
            Category newRoot, targetRoot;
            if (!CategoryProvider.Provider.GetRootCategory(true, out newRoot, out error) || !_target.GetRootCategory(true, out targetRoot, out error))
            {
                throw new Exception(error);
            }
            _target.Terminate(out error);
            int categoriesAdded = 0, productsAdded = 0, productsUpdated = 0;
            foreach (var category in newRoot.GetCategoryList(false))
            {
                var target = targetRoot.FindCategoryByPath(category.GetFullName());
                if (target == null)
                {
                    target = targetRoot.CreateSubcategoriesFromString(category.GetFullName());
                    target.ID = targetRoot.GetUniqCategoryId().ToString();
                    categoriesAdded++;
                }
                foreach (var product in category.Products)
                {
                    int index = target.Products.FindIndex(p => p.ID == product.ID);
                    if (index >= 0)
                    {
                        target.Products[index] = product;
                        productsUpdated++;
                    }
                    else
                    {
                        target.Products.Add(product);
                        productsAdded++;
                    }
                }
            }
            DatabaseConverterHelper.ConvertCategory2Clp(targetRoot, m_webShopAccess.HttpTunnelLink, m_ti);
            m_ti.AddLogInfo(string.Format("Updated: {0} categories added, {1} products added, {2} products updated", categoriesAdded, productsAdded, productsUpdated));
        }
    }
}
