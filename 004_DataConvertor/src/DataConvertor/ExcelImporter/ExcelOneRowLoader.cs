/*
 * Turns one CSV record into a list of categories and/or a product. Analyse clears the previous
 * results and applies each AttributeConfigs rule to ActiveRow and Columns to fill an attribute
 * bag. It then reads SYS_CATALOG_NAME1 to SYS_CATALOG_NAME6 as categories whose Level equals the
 * suffix, and treats a non-empty SYS_PRODUCT_NAME as a product. ActiveRow and Columns must be set
 * before Analyse is called; IsCategory and IsProduct are read afterwards.
 */
using System.Collections.Generic;

using CatalogLoaderCommon;
using CatalogLoader;


namespace DataConvertor.ExcelImporter
{
    public class ExcelOneRowLoader : Runnable
    {
        public ExcellRow ActiveRow = null;
        public List<ExcelExtractionEntityConfig> AttributeConfigs = new List<ExcelExtractionEntityConfig>();

        public Product Product = null;
        public List<Category> Categories = new List<Category>();
        public bool IsProduct
        {
            get { return Product != null; }
        }
        public bool IsCategory
        {
            get { return Categories.Count > 0; }
        }

        private AttributableItem _attributableItem = new AttributableItem();

        public void Analyse()
        {
            Categories = new List<Category>();
            Product = null;
            AttributesLoad();
            AnalyseCategory();
            AnalyseProduct();
        }

        private void AttributesLoad()
        {
            // A fresh bag for each row keeps attributes from the previous record from leaking into
            // this one.
            _attributableItem = new AttributableItem();
            foreach (var config in AttributeConfigs)
            {
                string value;
                ExcelCellTemplateEntry template = ExcelCellTemplateEntry.CreateFromString(config.Rule);
                // An attribute is set only when the template matches and the cell text is
                // non-empty.
                if (ActiveRow.Check(template, Columns, out value))
                {
                    _attributableItem.SetAttributeValue(config.AttributeName, value);
                }
            }
        }
        public List<string> Columns = new List<string>();

        private void AnalyseProduct()
        {
            var name = _attributableItem.GetAttributeValue("SYS_PRODUCT_NAME", "");
            // Without a product name, Product stays null, so IsProduct is false.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            Product = new Product();
            Product.Init(_attributableItem);
        }

        private void AnalyseCategory()
        {
            // Gaps are skipped. For example, names in SYS_CATALOG_NAME1 and SYS_CATALOG_NAME3 give
            // two categories, at levels 1 and 3.
            for (int i = 1; i <= 6; i++)
            {
                var name = _attributableItem.GetAttributeValue("SYS_CATALOG_NAME" + i.ToString(), "");
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                var category = new Category();
                category.Name = name;
                category.Level = i;
                Categories.Add(category);
            }
        }
    }
}
