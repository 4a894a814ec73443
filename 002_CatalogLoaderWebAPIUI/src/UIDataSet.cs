/*
 * Builds a data set with one table named ProductsDataTable holding four text columns, and a helper
 * that appends a row in column order.
 */
using System.Data;

namespace CatalogLoaderWebAPIUI
{
    /// <summary>
    /// The product grid's data: one table, ProductsDataTable, with the columns the grid binds.
    /// </summary>
    public class UIDataSet : DataSet
    {
        public UIDataSet()
        {
            ProductsDataTable = new ProductsDataTableDataTable();
            // Adding the table to Tables ties it to this set, so a grid bound through the set can
            // reach it.
            Tables.Add(ProductsDataTable);
        }

        public ProductsDataTableDataTable ProductsDataTable { get; }

        public class ProductsDataTableDataTable : DataTable
        {
            public ProductsDataTableDataTable() : base("ProductsDataTable")
            {
                Columns.Add("SKU");
                Columns.Add("Name");
                Columns.Add("Manufacturer");
                Columns.Add("ImagesCount");
            }

            public DataRow AddProductsDataTableRow(string sku, string name, string manufacturer, string imagesCount)
            {
                // Rows.Add fills the columns by position, so the argument order must match the
                // order in the constructor. ImagesCount is stored as text.
                return Rows.Add(sku, name, manufacturer, imagesCount);
            }
        }
    }
}
