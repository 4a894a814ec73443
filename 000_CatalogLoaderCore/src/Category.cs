using System.Collections.Generic;

namespace CatalogLoaderCommon
{
    /// <summary>
    /// A catalog category: subcategories keyed by name, its own products, attributes.
    /// </summary>
    public class Category : AttributableItem
    {
        public const string CATEGORY_PRODUCTS_COUNT = "CATEGORY_PRODUCTS_COUNT";

        public string ID { get; set; }
        public string Name { get; set; }
        public Category Parent { get; private set; }
        public int Level { get; set; }
        public bool IsDownloadable { get; set; } = true;
        public Dictionary<string, Category> SubCategories { get; } = new Dictionary<string, Category>();
        public List<Product> Products { get; } = new List<Product>();

        public static Category CreateRootCategory()
        {
            return new Category { ID = "root", Name = "root", Level = 0 };
        }

        public Category AddCategory(string name)
        {
            return AddCategory(new Category { Name = name });
        }

        public Category AddCategory(string name, string id)
        {
            return AddCategory(new Category { Name = name, ID = id });
        }

        public Category AddCategory(Category category)
        {
            category.Parent = this;
            category.Level = Level + 1;
            SubCategories[category.Name] = category;
            return category;
        }

        /// <summary>
        /// This category (when includeSelf) and every category below it, parents before children.
        /// </summary>
        public List<Category> GetCategoryList(bool includeSelf)
        {
            var result = new List<Category>();
            if (includeSelf)
            {
                result.Add(this);
            }
            foreach (var sub in SubCategories.Values)
            {
                result.AddRange(sub.GetCategoryList(true));
            }
            return result;
        }

        /// <summary>
        /// Names from the top category down to this one, joined by "->"; the root has no name in it.
        /// </summary>
        public string GetFullName()
        {
            if (Parent == null)
            {
                return "";
            }
            string parentName = Parent.GetFullName();
            return parentName.Length > 0 ? parentName + "->" + Name : Name;
        }

        public int ProductsCountGet()
        {
            int count;
            int.TryParse(GetAttributeValue(CATEGORY_PRODUCTS_COUNT), out count);
            return count;
        }

        public void ProductsCountSet(string count)
        {
            SetAttributeValue(CATEGORY_PRODUCTS_COUNT, count);
        }
    }
}
