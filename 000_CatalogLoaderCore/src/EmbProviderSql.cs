/*
 * Reads and writes .clp catalogs. EmbProviderSql opens an existing file with Init, builds the
 * category tree from the categories table and fills in products from the products table.
 * DatabaseConverterHelper writes a tree back into a newly created file with the same schema. One
 * SqliteConnection field holds the open file, so Init must succeed before any read, and Terminate
 * closes it. The read methods report failure as false plus a message rather than throwing. A
 * written tree reads back with the same shape, because categories right below the root are stored
 * with parent "root", which is the root's ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CatalogLoaderCommon;
using Mono.Data.Sqlite;
using Newtonsoft.Json;

namespace CatalogLoader
{
    /// <summary>
    /// The only choice there is; CreateNewEmbProviderSql does not read the value it is given.
    /// </summary>
    public enum SQLTypes
    {
        SQLite
    }

    /// <summary>
    /// Reads a .clp catalog: one SQLite database with the tables categories (id, parent, name,
    /// attributes) and products (id, category, attributes, images, dynamic); the last columns hold JSON.
    /// </summary>
    public class EmbProviderSql
    {
        /// <summary>
        /// Both statements run as one command when ConvertCategory2Clp creates a file, so the
        /// reader and the writer share these column orders.
        /// </summary>
        public const string Schema =
            "CREATE TABLE categories (id TEXT, parent TEXT, name TEXT, attributes TEXT);" +
            "CREATE TABLE products (id TEXT, category TEXT, attributes TEXT, images TEXT, dynamic TEXT);";

        public string ClpFile { get; set; }

        private SqliteConnection _connection;

        /// <summary>
        /// Fails without opening anything when the file is missing. SQLite would otherwise create
        /// an empty file for the path, which has no tables to read.
        /// </summary>
        public bool Init(out string error)
        {
            error = "";
            try
            {
                if (!File.Exists(ClpFile))
                {
                    error = string.Format("Database file '{0}' does not exist", ClpFile);
                    return false;
                }
                _connection = new SqliteConnection("Data Source=" + ClpFile);
                _connection.Open();
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Sets the field to null after disposing it, so a second call does nothing and still
        /// returns true.
        /// </summary>
        public bool Terminate(out string error)
        {
            error = "";
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
            return true;
        }

        /// <summary>
        /// Always starts from a new root. The rows become categories in two passes: the first reads
        /// them all, and the second attaches each category to its parent. Because of this, a child
        /// row may come before its parent's row.
        /// </summary>
        public bool GetRootCategory(bool loadProducts, out Category root, out string error)
        {
            root = Category.CreateRootCategory();
            error = "";
            try
            {
                // The map holds the root under "root", so rows whose parent is "root" land
                // directly below it.
                var id2Category = new Dictionary<string, Category> { { root.ID, root } };
                var parentIds = new List<KeyValuePair<Category, string>>();
                using (var command = new SqliteCommand("SELECT id, parent, name, attributes FROM categories ORDER BY rowid", _connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var category = new Category { ID = reader.GetString(0), Name = reader.GetString(2) };
                        category.Attributes = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.GetString(3));
                        id2Category[category.ID] = category;
                        parentIds.Add(new KeyValuePair<Category, string>(category, reader.GetString(1)));
                    }
                }
                foreach (var categoryParent in parentIds)
                {
                    Category parent;
                    // A parent ID that no row has (for example "" or a deleted ID) puts the
                    // category under the root instead of dropping it.
                    if (!id2Category.TryGetValue(categoryParent.Value, out parent))
                    {
                        parent = root;
                    }
                    // SubCategories is keyed by name, so a later sibling with the same name
                    // replaces the earlier one in its parent.
                    parent.AddCategory(categoryParent.Key);
                }
                if (loadProducts)
                {
                    // Includes the root itself, so products stored with category "root" (as
                    // ConvertCategory2Clp writes the root's own products) come back to it.
                    foreach (var category in root.GetCategoryList(true))
                    {
                        if (!CategoryLoadProducts(category, out error))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Counts rows in the database, not the category's loaded Products; the category needs only
        /// its ID.
        /// </summary>
        public bool ProductsCount(Category category, out int count, out string error)
        {
            count = 0;
            error = "";
            try
            {
                using (var command = new SqliteCommand("SELECT COUNT(*) FROM products WHERE category = @category", _connection))
                {
                    command.Parameters.AddWithValue("@category", category.ID);
                    count = Convert.ToInt32(command.ExecuteScalar());
                }
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }

        public bool CategoryLoadProducts(Category category, out string error)
        {
            error = "";
            try
            {
                // Appends to what the category already holds, so calling this twice lists each
                // product twice.
                category.Products.AddRange(ProductsRead("category", category.ID));
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }

        public bool ProductLoad(string id, out Product product, out string error)
        {
            product = null;
            error = "";
            try
            {
                var products = ProductsRead("id", id);
                if (products.Count == 0)
                {
                    error = string.Format("Product '{0}' not found", id);
                    return false;
                }
                // When several rows share the ID, the one inserted first wins, because of the
                // rowid order.
                product = products[0];
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }

        /// <summary>
        /// The column name goes into the SQL text while the value is bound as a parameter. The
        /// shown callers pass "category" or "id".
        /// </summary>
        private List<Product> ProductsRead(string column, string value)
        {
            var products = new List<Product>();
            // Ordering by rowid gives the products in the order they were inserted, which is the
            // order of the category's list when it was saved.
            using (var command = new SqliteCommand("SELECT id, attributes, images, dynamic FROM products WHERE " + column + " = @value ORDER BY rowid", _connection))
            {
                command.Parameters.AddWithValue("@value", value);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        products.Add(new Product
                        {
                            ID = reader.GetString(0),
                            Attributes = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.GetString(1)),
                            Images = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.GetString(2)),
                            DynamicAttributes = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.GetString(3))
                        });
                    }
                }
            }
            return products;
        }
    }

    public static class ProjectHelper
    {
        /// <summary>
        /// Gives a fresh provider with no file set; a caller sets ClpFile and then calls Init.
        /// </summary>
        public static EmbProviderSql CreateNewEmbProviderSql(SQLTypes type = SQLTypes.SQLite)
        {
            return new EmbProviderSql();
        }
    }

    public static class DatabaseConverterHelper
    {
        /// <summary>
        /// Writes the tree below root (its categories and the products of root and of each of them)
        /// into a new .clp file, replacing one that is there.
        /// </summary>
        public static void ConvertCategory2Clp(Category root, string clpFile, TaskInfo ti)
        {
            if (File.Exists(clpFile))
            {
                File.Delete(clpFile);
            }
            SqliteConnection.CreateFile(clpFile);
            using (var connection = new SqliteConnection("Data Source=" + clpFile))
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    // Every statement runs in one transaction, committed only after the last
                    // product. An exception before Commit leaves none of this call's rows in the
                    // file.
                    new SqliteCommand(EmbProviderSql.Schema, connection, transaction).ExecuteNonQuery();
                    foreach (var category in root.GetCategoryList(true))
                    {
                        // The root has no row of its own; only its products are written, under the
                        // category value "root".
                        if (category != root)
                        {
                            var command = new SqliteCommand("INSERT INTO categories VALUES (@id, @parent, @name, @attributes)", connection, transaction);
                            command.Parameters.AddWithValue("@id", category.ID);
                            // Parent is set for every category below the root by AddCategory, so
                            // it is not null here.
                            command.Parameters.AddWithValue("@parent", category.Parent.ID);
                            command.Parameters.AddWithValue("@name", category.Name);
                            command.Parameters.AddWithValue("@attributes", JsonConvert.SerializeObject(category.Attributes));
                            command.ExecuteNonQuery();
                        }
                        foreach (var product in category.Products)
                        {
                            var command = new SqliteCommand("INSERT INTO products VALUES (@id, @category, @attributes, @images, @dynamic)", connection, transaction);
                            // A product without an ID is stored under its SKU attribute, which
                            // reads as "" when unset.
                            command.Parameters.AddWithValue("@id", product.ID ?? product.Art);
                            command.Parameters.AddWithValue("@category", category.ID);
                            command.Parameters.AddWithValue("@attributes", JsonConvert.SerializeObject(product.Attributes));
                            command.Parameters.AddWithValue("@images", JsonConvert.SerializeObject(product.Images));
                            command.Parameters.AddWithValue("@dynamic", JsonConvert.SerializeObject(product.DynamicAttributes));
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
            // Logging is optional; callers without a task log pass null.
            if (ti != null)
            {
                ti.AddLogInfo(string.Format("Catalog saved: {0}", clpFile));
            }
        }
    }
}
