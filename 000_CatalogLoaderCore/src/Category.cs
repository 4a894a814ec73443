using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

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

        public void ProductsAdd(Product product)
        {
            Products.Add(product);
        }

        /// <summary>
        /// The category at a "->" separated path of names below this one, or null.
        /// </summary>
        public Category FindCategoryByPath(string path)
        {
            Category category = this;
            foreach (var name in path.Split(new[] { "->" }, System.StringSplitOptions.None))
            {
                if (!category.SubCategories.TryGetValue(name, out category))
                {
                    return null;
                }
            }
            return category;
        }

        /// <summary>
        /// Walks a "->" separated path of names below this category, adding the missing ones (without
        /// an ID); returns the last.
        /// </summary>
        public Category CreateSubcategoriesFromString(string path)
        {
            Category category = this;
            foreach (var name in path.Split(new[] { "->" }, System.StringSplitOptions.None))
            {
                Category sub;
                category = category.SubCategories.TryGetValue(name, out sub) ? sub : category.AddCategory(name);
            }
            return category;
        }

        public Category FindCategoryByName(string name)
        {
            return GetCategoryList(false).FirstOrDefault(c => c.Name == name);
        }

        /// <summary>
        /// One more than the largest numeric ID in the tree (1 when there is none).
        /// </summary>
        public long GetUniqCategoryId()
        {
            long id, max = 0;
            foreach (var category in GetCategoryList(true))
            {
                if (long.TryParse(category.ID, out id) && id > max)
                {
                    max = id;
                }
            }
            return max + 1;
        }

        /// <summary>
        /// One line per category below this one: the indent repeated by level, the name, the ID and the
        /// products count.
        /// </summary>
        public string DumpTree(string indent)
        {
            var text = new StringBuilder();
            foreach (var category in GetCategoryList(false))
            {
                text.AppendFormat("{0}{1} [{2}] ({3})", string.Concat(Enumerable.Repeat(indent, category.Level - Level)), category.Name, category.ID, category.Products.Count).AppendLine();
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads a category tree file: one "->" separated path of names a line. The categories get the
        /// IDs 1, 2, ... in the order they first appear.
        /// </summary>
        public static Category LoadAsGrabCatalog(string file, out string info)
        {
            var root = CreateRootCategory();
            int id = 1;
            foreach (var line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
            {
                root.CreateSubcategoriesFromString(line.Trim());
                foreach (var category in root.GetCategoryList(false).Where(c => c.ID == null))
                {
                    category.ID = (id++).ToString();
                }
            }
            info = string.Format("{0} categories read from {1}", id - 1, file);
            return root;
        }
    }
}
