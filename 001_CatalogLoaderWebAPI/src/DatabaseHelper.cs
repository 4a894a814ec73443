/*
 * Answers the catalog queries behind Service, reading categories from the per-database Cache and
 * products through the cached provider. Every query method follows one pattern: get or load the
 * CacheOne, then build a result wrapper from it. On any exception it passes the exception to
 * AddLogError, evicts that database from the cache and rethrows, so the next request reopens the
 * file. Service turns the rethrown exceptions into error results. Category lookups treat an empty
 * categoryId as "root".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CatalogLoader;
using CatalogLoaderCommon;

using CatalogLoaderWebAPI.JsonAnswerWrappers;
using System.ServiceModel.Web;
using System.Drawing;


namespace CatalogLoaderWebAPI
{
    //выполняет запросы к базе данных используя кэш
    class DatabaseHelper : Runnable
    {
        public override string GetName()
        {
            return "DatabaseHelper";
        }

        /// <summary>
        /// One Cache per helper. Service keeps a single static helper, so every request shares
        /// these open databases.
        /// </summary>
        private readonly Cache _cache = new Cache();

        /// <summary>
        /// Lists the .clp files directly in DataFolder and returns their names without extension,
        /// which are the ids CacheOneGet accepts; for example, shop.clp yields "shop". It does not
        /// touch the cache.
        /// </summary>
        public DatabasesGetResult DatabaseNamesGet(string clientId)
        {
            DatabasesGetResult result = new DatabasesGetResult();
            DirectoryInfo dir = new DirectoryInfo(Properties.Settings.Default.DataFolder);
            try
            {
                var items = dir.
                        GetFiles("*.clp").
                        Select(file => new DatabasesGetResultItem { Name = Path.GetFileNameWithoutExtension(file.FullName) }).
                        ToList();
                result.Items = new List<DatabasesGetResultItem>(items);
            }
            catch (Exception e)
            {
                // No database is involved here, so unlike the other methods there is nothing to
                // evict.
                m_ti.AddLogError(e);
                throw e;
            }
            return result;

        }

        /// <summary>
        /// Returns the direct subcategories of one category, each with its parent's id, read only
        /// from the in-memory tree with no provider query. An unknown id is an error.
        /// </summary>
        public CategoriesGetResult CategoriesGet(string clientId, string databaseId, string categoryId)
        {
            CategoriesGetResult result = new CategoriesGetResult();
            if (string.IsNullOrEmpty(categoryId))
            {
                categoryId = "root";
            }
            try
            {
                CacheOne cacheOne = _cache.CacheOneGet(databaseId);
                if (cacheOne.Id2Category.ContainsKey(categoryId))
                {
                    Category cat = cacheOne.Id2Category[categoryId];
                    foreach (KeyValuePair<string, Category> kvp in cat.SubCategories)
                    {
                        // Only the values of SubCategories are used; each child's Parent is
                        // expected to be the category looked up above.
                        Category subCategory = kvp.Value;
                        result.Items.Add(new CategoriesGetResultsItem
                        {
                            Id = subCategory.ID,
                            Name = subCategory.Name,
                            ParentId = subCategory.Parent.ID
                        });
                    }
                }
                else
                {
                    // A missing id also evicts the database through the catch below, so the tree
                    // is reloaded on the next call.
                    throw new Exception("Did not find category");
                }
            }
            catch (Exception e)
            {
                m_ti.AddLogError(e);
                // Eviction terminates the provider. If CacheOneGet itself threw, there is no entry
                // and CacheRemove does nothing.
                _cache.CacheRemove(databaseId);
                throw e;
            }

            return result;

        }

        /// <summary>
        /// Returns one item describing the category itself rather than its children.
        /// </summary>
        public CategoryGetResult CategoryGet(string clientId, string databaseId, string categoryId)
        {
            CategoryGetResult result = new CategoryGetResult();
            if (string.IsNullOrEmpty(categoryId))
            {
                categoryId = "root";
            }
            try
            {
                CacheOne cacheOne = _cache.CacheOneGet(databaseId);
                if (cacheOne.Id2Category.ContainsKey(categoryId))
                {
                    Category cat = cacheOne.Id2Category[categoryId];
                    // ParentId becomes null for a category without a parent, such as the root.
                    result.Items.Add(
                        new CategoryGetResultsItem
                        {
                            Id = cat.ID,
                            Name = cat.Name,
                            ParentId = cat.Parent != null ? cat.Parent.ID : null
                        });
                }
                else
                {
                    throw new Exception("Did not find category");
                }
            }
            catch (Exception e)
            {
                m_ti.AddLogError(e);
                _cache.CacheRemove(databaseId);
                throw e;
            }

            return result;

        }


        /// <summary>
        /// Returns the product count of a category. It uses a count already stored on the cached
        /// Category when one exists, and otherwise asks the provider.
        /// </summary>
        public CategoryProductsCountGetResult CategoryProductsCountGet(string clientId, string clientKey, string databaseId, string categoryId)
        {
            CategoryProductsCountGetResult result = new CategoryProductsCountGetResult();
            if (string.IsNullOrEmpty(categoryId))
            {
                categoryId = "root";
            }
            try
            {
                CacheOne cacheOne = _cache.CacheOneGet(databaseId);
                if (cacheOne.Id2Category.ContainsKey(categoryId))
                {
                    Category category = cacheOne.Id2Category[categoryId];
                    // A non-empty CATEGORY_PRODUCTS_COUNT attribute selects the stored count, with
                    // no provider call.
                    if (category.GetAttributeValue("CATEGORY_PRODUCTS_COUNT").Length > 0)
                    {
                        result.Count = category.ProductsCountGet();
                    }
                    else
                    {
                        int count = 0;
                        string error_string = "";
                        if (!cacheOne.EmbProv.ProductsCount(category, out count, out error_string))
                        {
                            throw new Exception("CategoryProductsCount " + error_string);
                        }
                        // The fresh count is stored as a string on the Category object held in the
                        // cache, through ProductsCountSet.
                        category.ProductsCountSet(count.ToString());
                        result.Count = count;
                    }
                }
            }
            catch (Exception e)
            {
                m_ti.AddLogError(e);
                _cache.CacheRemove(databaseId);
                throw e;
            }

            return result;

        }

        /// <summary>
        /// Loads the products of categoryId through the provider into a temporary Category that is
        /// not part of the cached tree, and returns each product's id and name.
        /// </summary>
        public ProductsGetResult ProductsGet(string clientId, string databaseId, string categoryId, string pageNumber)
        {
            ProductsGetResult result = new ProductsGetResult();
            try
            {
                CacheOne cacheOne = _cache.CacheOneGet(databaseId);
                // Only ID is set on this object, so the load leaves the cached tree untouched.
                Category category = new Category();
                category.ID = categoryId;
                string error_string = "";
                if (!cacheOne.EmbProv.CategoryLoadProducts(category, out error_string))
                {
                    throw new Exception(error_string);
                }
                foreach (Product product in category.Products)
                {
                    result.Items.Add(
                        new ProductsGetResultsItem
                        {
                            Id = product.ID,
                            Name = product.Name
                        }
                    );
                }
                category.Products.Clear();

            }
            catch (Exception e)
            {
                m_ti.AddLogError(e);
                _cache.CacheRemove(databaseId);
                throw e;
            }
            return result;

        }

        public ProductGetResult ProductGet(string clientId, string databaseId, string categoryId, string productId, AccessType accessType)
        {
            ProductGetResult result = new ProductGetResult();
            try
            {
                CacheOne cacheOne = _cache.CacheOneGet(databaseId);

                Product product;
                string error_string = "";

                // The product is loaded by productId alone. A failed load evicts the database
                // through the catch like every other failure.
                if (!cacheOne.EmbProv.ProductLoad(productId, out product, out error_string))
                {
                    throw new Exception("ProductGet: " + error_string);
                }


                // Flattens the product into a single item. Available is sent as the string "1" or
                // "0".
                ProductGetResultsItem productAnswer = new ProductGetResultsItem
                {
                    Art = product.Art,
                    Available = product.Available ? "1" : "0",
                    Color = product.Color,
                    Currency = product.Currency,
                    FullDescription = product.FullDescription,
                    MNP = product.MNP,
                    Manufacturer = product.Manufacturer,
                    MetaDescription = product.MetaDescription,
                    MetaKeywords = product.MetaKeywords,
                    MetaTitle = product.MetaTitle,
                    Url = product.Url,
                    UrlRewrite = product.UrlRewrite,
                    Price = product.Price,
                    ProductName = product.Name,
                    Size = product.Size,
                    SmallDescription = product.SmallDescription,
                    Tags = product.Tags,
                    Weight = product.Weight,
                    Quantity = product.Quantity
                };

                // ImageNames and ImageUrls are parallel lists: index i in both comes from the same
                // url-to-name pair.
                Dictionary<string, string> url2imageName = product.ImagesGet();
                foreach (KeyValuePair<string, string> kvp in url2imageName)
                {
                    productAnswer.ImageNames.Add(kvp.Value);
                    productAnswer.ImageUrls.Add(kvp.Key);
                }

                //Attribs 
                foreach (KeyValuePair<string, string> kvp in product.GetDynamicAttributes())
                {
                    // Names and values also stay aligned by index. The name is the pair's key, and
                    // the value is read through GetAttributeValue using the pair's value.
                    productAnswer.DynamicAttributesNames.Add(kvp.Key);
                    productAnswer.DynamicAttributesValues.Add(product.GetAttributeValue(kvp.Value));
                }

                if (accessType == AccessType.Free)
                {
                    // Only Free requests get the attributes rendered as a base64 JPEG, using a new
                    // ProductTexts2Image for each call.
                    productAnswer.DynamicAttributesInImage = new ProductTexts2Image().ProductAttributes2ImageString(product);
                }
                result.Items.Add(productAnswer);
            }
            catch (Exception e)
            {
                m_ti.AddLogError(e);
                _cache.CacheRemove(databaseId);
                throw e;
            }
            return result;
        }
    }
}
