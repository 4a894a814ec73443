/*
 * Runs the Excel importer with three rules: bold cells in column 1 give category names, and
 * columns 2 and 3 give product name and price. It then finds the written .clp path in the
 * importer's log, opens it through an embedded provider, and prints every category with its
 * products.
 */
using System;
using System.IO;
using System.Linq;
using CatalogLoader;
using CatalogLoaderCommon;
using DataConvertor.ExcelImporter;
using NPOI.XSSF.UserModel;

namespace ExcelImporterExample
{
    /// <summary>
    /// ExcelImporterExample.exe [file.xlsx]: imports the price list (bold category names in column 1,
    /// product names in column 2, prices in column 3; a small sample when no file is given) and prints
    /// the .clp it wrote.
    /// </summary>
    public static class Program
    {
        static void Main(string[] args)
        {
            var importer = new ExcelImporter();
            // SampleWrite runs only when no file argument is given.
            importer.TemplateSettings.ExcelFile = args.Length > 0 ? args[0] : SampleWrite();
            importer.TemplateSettings.Rules.Add(new ExcelExtractionEntityConfig { AttributeName = "SYS_CATALOG_NAME1", Rule = "Column=1;Bold=True" });
            importer.TemplateSettings.Rules.Add(new ExcelExtractionEntityConfig { AttributeName = "SYS_PRODUCT_NAME", Rule = "Column=2" });
            importer.TemplateSettings.Rules.Add(new ExcelExtractionEntityConfig { AttributeName = "SYS_PRODUCT_PRICE", Rule = "Column=3" });
            // The out result is unused; the .clp path is recovered from the log below.
            importer.MainProcess(null, out object result);

            // Log lines look like "12:00:01 INFO: out.clp". The time's colons have no space after
            // them, so cutting after the first ": " leaves the text. Last takes the latest entry
            // ending in ".clp" and throws if there is none.
            string clp = importer.m_ti.Log.Select(l => l.Substring(l.IndexOf(": ") + 2)).Last(l => l.EndsWith(".clp"));
            var provider = ProjectHelper.CreateNewEmbProviderSql();
            provider.ClpFile = clp;
            // The root is fetched only if Init succeeds. Either failure prints the error and
            // returns without Terminate.
            if (!provider.Init(out string error) || !provider.GetRootCategory(true, out Category root, out error))
            {
                Console.WriteLine(error);
                return;
            }
            Console.WriteLine(clp);
            foreach (var category in root.GetCategoryList(false))
            {
                Console.WriteLine("{0} [{1}]", category.GetFullName(), category.ID);
                foreach (var product in category.Products)
                {
                    Console.WriteLine("    {0} {1} {2}", product.Art, product.Name, product.Price);
                }
            }
            // The error from Terminate is ignored.
            provider.Terminate(out error);
        }

        private static string SampleWrite()
        {
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet("Прайс");
            var bold = workbook.CreateCellStyle();
            var font = workbook.CreateFont();
            font.IsBold = true;
            bold.SetFont(font);
            // A one-element row is a category. Product rows start with "", which is skipped below,
            // so their first cell does not exist at all.
            var rows = new[] { new[] { "Чайники" }, new[] { "", "Чайник 1 л", "990" }, new[] { "", "Чайник 2 л", "1490" }, new[] { "Утюги" }, new[] { "", "Утюг", "2100" } };
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    if (rows[r][c].Length == 0) continue;
                    var cell = row.CreateCell(c);
                    cell.SetCellValue(rows[r][c]);
                    // Only the first column is bold. Its index 0 is Column=1 in the 1-based rule
                    // text, which is what the category rule matches.
                    if (c == 0) cell.CellStyle = bold;
                }
            }
            // The file has a fixed name in the temp folder and is overwritten on every run.
            string file = Path.Combine(Path.GetTempPath(), "sample-price.xlsx");
            using (var stream = File.Create(file))
            {
                workbook.Write(stream);
            }
            return file;
        }
    }
}
