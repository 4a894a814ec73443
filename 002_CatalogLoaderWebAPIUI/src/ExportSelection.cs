using System.Collections.Generic;
using CatalogLoaderCommon;

namespace CatalogLoaderWebAPIUI
{
    /// <summary>
    /// The categories checked for export in one database, each with the ids of its ticked products
    /// (none ticked: the whole category).
    /// </summary>
    public class ExportSelection
    {
        public Dictionary<string, List<string>> CategoryId2Products { get; } = new Dictionary<string, List<string>>();
    }

    /// <summary>
    /// The products dragged out of the grid, with their category.
    /// </summary>
    public class ExportSelectedProducts
    {
        public List<string> Ids;
        public Category WebApiCategory;
    }
}
