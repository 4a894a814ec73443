/*
 * Drives ExcelImporter end to end on small workbooks built with NPOI and checks the category tree
 * of the .clp file it writes. Workbook turns string rows into an .xlsx in the temp folder.
 * Importer points a fresh importer's template at that file and a rule list. Run starts MainProcess
 * and reads back the .clp whose path the task log names last. The cases cover bold-level rows,
 * grouped (outline) rows, a tree file, a custom script, the cell-description dump that rules match
 * against, merging one .clp into another, and the attribute list of the rule editor control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AnyStoreManager;
using CatalogLoader;
using CatalogLoaderCommon;
using DataConvertor.ExcelImporter;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;
using static Tests.WinFormsHelper;

namespace Tests.ImportToCLP
{
    public class ExcelImporterTests
    {
        /// <summary>
        /// Bold category names in columns 1 and 2 (levels 1 and 2), products below them.
        /// </summary>
        private static readonly string[][] LevelSheet =
        {
            new[] { "*Электроника" },
            new[] { "", "*Телефоны" },
            new[] { "", "Phone One", "100" },
            new[] { "", "Phone Two", "0" },
            new[] { "" },
            new[] { "*Бытовая техника" },
            new[] { "", "*Пылесосы" },
            new[] { "", "Vacuum", "50" },
        };

        /// <summary>
        /// Column numbers are 1-based, so Column=1 is a row's first cell. Column 2 is read twice: a
        /// bold cell there is a level-2 category and a plain one a product name, so Bold alone
        /// tells them apart. Column 3 gives the product row's price.
        /// </summary>
        private static readonly ExcelExtractionEntityConfig[] LevelRules =
        {
            new ExcelExtractionEntityConfig { AttributeName = "SYS_CATALOG_NAME1", Rule = "Column=1;Bold=True" },
            new ExcelExtractionEntityConfig { AttributeName = "SYS_CATALOG_NAME2", Rule = "Column=2;Bold=True" },
            new ExcelExtractionEntityConfig { AttributeName = "SYS_PRODUCT_NAME", Rule = "Column=2;Bold=False" },
            new ExcelExtractionEntityConfig { AttributeName = "SYS_PRODUCT_PRICE", Rule = "Column=3" },
        };

        /// <summary>
        /// Writes an .xlsx; a cell text starting with '*' is bold, and the rows from..to are grouped.
        /// </summary>
        private static string Workbook(string[][] rows, int groupFrom = -1, int groupTo = -1)
        {
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet("Прайс");
            var bold = workbook.CreateCellStyle();
            var font = workbook.CreateFont();
            font.IsBold = true;
            bold.SetFont(font);
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    // An empty string creates no cell at all, so a row like { "" } exists in the
                    // sheet but holds no cells.
                    if (rows[r][c].Length == 0) continue;
                    var cell = row.CreateCell(c);
                    // The '*' marker is stripped before writing, so only the style, not the text,
                    // carries the boldness.
                    cell.SetCellValue(rows[r][c].TrimStart('*'));
                    if (rows[r][c].StartsWith("*")) cell.CellStyle = bold;
                }
            }
            // GroupRow raises rows groupFrom..groupTo (0-based, both ends included) to outline
            // level 1; the default -1 leaves the sheet ungrouped.
            if (groupFrom >= 0) sheet.GroupRow(groupFrom, groupTo);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (var stream = File.Create(file))
            {
                workbook.Write(stream);
            }
            return file;
        }

        private static ExcelImporter Importer(string file, IEnumerable<ExcelExtractionEntityConfig> rules)
        {
            var importer = new ExcelImporter();
            importer.TemplateSettings.ExcelFile = file;
            // ToList evaluates the rules once here, so a lazy Select passed in, as the outline
            // case does, is not re-run later.
            importer.TemplateSettings.Rules = rules.ToList();
            return importer;
        }

        /// <summary>
        /// Runs the import; returns "full name: product names" of each category in the .clp it wrote.
        /// </summary>
        private static string[] Run(ExcelImporter importer)
        {
            // The out result is not used; the outcome is read from the log and from the written
            // file instead.
            importer.MainProcess(null, out object result);
            // Each log line is cut after its first ': ', and the last remainder ending in .clp is
            // taken as the written file's path; Last throws if there is no such line, which fails
            // the case.
            string clp = importer.m_ti.Log.Select(l => l.Substring(l.IndexOf(": ") + 2)).Last(l => l.EndsWith(".clp"));
            // Each category becomes its full path joined by '->' plus its product names joined by
            // commas, e.g. 'Электроника->Телефоны: Phone One,Phone Two', in the order
            // GetCategoryList(false) gives.
            return ServiceFixture.ReadClp(clp).GetCategoryList(false).Select(c => c.GetFullName() + ": " + string.Join(",", c.Products.Select(p => p.Name))).ToArray();
        }

        [Fact]
        public void LevelModeBuildsTheTreeFromCategoryRows()
        {
            var importer = Importer(Workbook(LevelSheet), LevelRules);
            // 'Unknown: ' is a category without products that comes ahead of the sheet's
            // categories; Phone Two, with price 0, is still imported in this mode.
            Assert.Equal(new[] { "Unknown: ", "Электроника: ", "Электроника->Телефоны: Phone One,Phone Two", "Бытовая техника: ", "Бытовая техника->Пылесосы: Vacuum" }, Run(importer));
            // Index 4 is the blank row between the two groups: it has no cells and matches no
            // rule. It is logged, and the import still finishes.
            Assert.Contains(importer.m_ti.Log, l => l.Contains("Unknown row. Row: 4"));
        }

        [Fact]
        public void LevelModeRefusesACategoryBelowAMissingLevel()
        {
            // Without the first row the sheet starts with the level-2 '*Телефоны', which has no
            // level-1 category above it.
            var importer = Importer(Workbook(LevelSheet.Skip(1).ToArray()), LevelRules);
            // Throws<Exception> requires exactly System.Exception, not a subclass.
            var e = Assert.Throws<Exception>(() => importer.MainProcess(null, out object result));
            Assert.StartsWith("Invalid sequence in categories . Level 2.", e.Message);
        }

        [Fact]
        public void OutlineModeTakesCategoryPathsFromGroupedRows()
        {
            var rows = new[]
            {
                new[] { "Категория", "Подкатегория", "Товар", "Цена" },
                new[] { "Электроника", "Телефоны", "Phone One", "100" },
                new[] { "Электроника", "Телефоны", "Phone Two", "200" },
                new[] { "Электроника", "Аксессуары", "Case", "5" },
            };
            // Every rule also requires Outline=1. Only rows 1..3 are grouped, so header row 0
            // stays at level 0, matches no rule, and yields neither a category nor a product.
            var importer = Importer(Workbook(rows, 1, 3), new[] { "SYS_CATALOG_NAME1", "SYS_CATALOG_NAME2", "SYS_PRODUCT_NAME", "SYS_PRODUCT_PRICE" }
                .Select((a, i) => new ExcelExtractionEntityConfig { AttributeName = a, Rule = string.Format("Column={0};Outline=1", i + 1) }));
            importer.TemplateSettings.OutlineUse = true;
            // Each grouped row carries its own category path in columns 1 and 2, and rows with the
            // same path end up in one category (Phone One and Phone Two under Телефоны).
            Assert.Equal(new[] { "Unknown: ", "Электроника: ", "Электроника->Телефоны: Phone One,Phone Two", "Электроника->Аксессуары: Case" }, Run(importer));
        }

        [Fact]
        public void TreeFileGivesTheCategoriesAndUnknownOnesAreLogged()
        {
            string tree = Path.GetTempFileName();
            // The tree file holds one '->' path per line; Пылесосы is not listed.
            File.WriteAllLines(tree, new[] { "Электроника->Телефоны", "Бытовая техника" });
            var importer = Importer(Workbook(LevelSheet), LevelRules);
            importer.TemplateSettings.TreeUse = true;
            importer.TemplateSettings.TreeFile = tree;
            // The categories come from the file in its order and Unknown follows them. The sheet
            // category missing from the file becomes a top-level category of its own (Пылесосы,
            // not under Бытовая техника).
            Assert.Equal(new[] { "Электроника: ", "Электроника->Телефоны: Phone One,Phone Two", "Бытовая техника: ", "Unknown: ", "Пылесосы: Vacuum" }, Run(importer));
            Assert.Contains(importer.m_ti.Log, l => l.EndsWith("Did not find Category 'Пылесосы' in TreeFile."));
        }

        [Fact]
        public void CustomScriptChangesProductsAndNotExportableOnesAreSkipped()
        {
            var importer = Importer(Workbook(LevelSheet), LevelRules);
            // The script is C# source that the importer compiles. RunProduct is called for each
            // product together with its category; here it prefixes the name with the category name
            // and marks products priced "0" as not exportable.
            importer.TemplateSettings.Script = @"using CatalogLoader;
public class CustomScript : CustomScriptBase
{
    public override void RunProduct(RunProductScriptParameters p)
    {
        p.Product.Name = p.Category.Name + "" "" + p.Product.Name;
        p.Product.SetAttributeValue(""SYS_PRODUCT_EXPORTABLE"", p.Product.Price == ""0"" ? ""0"" : ""1"");
    }
}";
            // Phone Two has price 0, so it is marked not exportable and only the renamed Phone One
            // stays in Телефоны. The skip is logged under the renamed name.
            Assert.Contains("Электроника->Телефоны: Телефоны Phone One", Run(importer));
            Assert.Contains(importer.m_ti.Log, l => l.EndsWith("Product is not available. 'Телефоны Phone Two'"));

            var broken = Importer(Workbook(LevelSheet), LevelRules);
            // Nothing is no known type, so the script fails to load. The import still runs without
            // it, leaves the names unchanged and logs the error.
            broken.TemplateSettings.Script = "public class CustomScript : Nothing { }";
            Assert.Contains("Электроника->Телефоны: Phone One,Phone Two", Run(broken));
            Assert.Contains(broken.m_ti.Log, l => l.Contains("ERROR: LoadCustomScript."));
        }

        [Fact]
        public void RulesMatchTheCellDescriptionsOfTheDump()
        {
            // A single grouped row (0..0) with one bold cell and one cell containing '~' shows
            // both the outline level and the escaping in the dump.
            string file = Workbook(new[] { new[] { "*Электроника", "Phone~1" } }, 0, 0);
            string dump = Path.GetTempFileName();
            Importer(file, LevelRules).CsvExport(dump);
            // The dump wraps each cell in '~', doubles any '~' inside the text and joins cells
            // with '^'. After each cell's text comes its description in [[[ ]]]: column number,
            // bold, italic and outline level.
            Assert.Equal("~Электроника[[[Column=1;Bold=True;Italic=False;Outline=1]]]~^~Phone~~1[[[Column=2;Bold=False;Italic=False;Outline=1]]]~",
                File.ReadAllLines(dump)[0]);

            // These are the strings Check reads: the cell text followed by its [[[description]]],
            // without the dump's '~' quoting.
            var columns = new List<string> { "Электроника[[[Column=1;Bold=True;Italic=False;Outline=1]]]", "Phone[[[Column=2;Bold=False;Italic=False;Outline=1]]]" };
            var row = new ExcellRow();
            // Rule keys and values match regardless of case, and a space after ';' is accepted;
            // the value returned is the text before the description.
            Assert.True(row.Check(ExcelCellTemplateEntry.CreateFromString("column=1; bold=true"), columns, out string value));
            Assert.Equal("Электроника", value);
            // After the match the row reports outline level 1, taken from the cell description.
            Assert.Equal(1, row.OutlineLevel);
            // Bold=True fails against the plain Phone cell, and Column=3 fails because the row has
            // only two cells.
            Assert.False(row.Check(ExcelCellTemplateEntry.CreateFromString("Column=2;Bold=True"), columns, out value));
            Assert.False(row.Check(ExcelCellTemplateEntry.CreateFromString("Column=3"), columns, out value));
            // A rule that leaves Bold out matches either style.
            Assert.True(row.Check(ExcelCellTemplateEntry.CreateFromString("Column=2;Outline=1"), columns, out value));
        }

        [Fact]
        public void ClpFileUpdateBringsTheTargetUpToTheNewCatalog()
        {
            string target = Path.GetTempFileName(), newClp = Path.GetTempFileName();
            // The target starts as the fixture's sample catalog; the new catalog built below only
            // partly overlaps it.
            DatabaseConverterHelper.ConvertCategory2Clp(ServiceFixture.SampleCatalog(), target, null);
            var newRoot = Category.CreateRootCategory();
            var phones = newRoot.AddCategory("Электроника", "1").AddCategory("Телефоны", "2");
            // p1 comes back with price 90 and p3 is new; p4 goes into a new top-level category,
            // Аксессуары.
            phones.Products.Add(new Product { ID = "p1", Name = "Phone One", Price = "90" });
            phones.Products.Add(new Product { ID = "p3", Name = "Phone Three" });
            newRoot.AddCategory("Аксессуары", "3").Products.Add(new Product { ID = "p4", Name = "Case" });
            DatabaseConverterHelper.ConvertCategory2Clp(newRoot, newClp, null);

            var ti = new TaskInfo();
            // The target file is rewritten with the new catalog merged in, and then read back from
            // the same path.
            ExcelImporter.ClpFileUpdate(ti, target, newClp);
            var updated = ServiceFixture.ReadClp(target);
            // Nothing is removed: Пустая and p2, both absent from the new catalog, stay.
            // Аксессуары is appended after the existing categories.
            Assert.Equal(new[] { "Электроника", "Электроника->Телефоны", "Электроника->Пустая", "Аксессуары" }, updated.GetCategoryList(false).Select(c => c.GetFullName()));
            Assert.Equal(new[] { "p1:90", "p2:", "p3:" }, updated.FindCategoryByPath("Электроника->Телефоны").Products.Select(p => p.ID + ":" + p.Price));
            Assert.Empty(updated.FindCategoryByPath("Электроника->Пустая").Products);
            Assert.Equal("p4", updated.FindCategoryByPath("Аксессуары").Products.Single().ID);
            // The counts follow from the data: Аксессуары is the one new category, p3 and p4 are
            // the two new products, and p1 is the one changed product.
            Assert.Contains(ti.Log, l => l.EndsWith("1 categories added, 2 products added, 1 products updated"));
        }

        [Fact]
        public void ExcelRuleUserControlOffersTheKnownAttributes()
        {
            var control = new ExcelRuleUserControl();
            control.Init();
            // Field reads the control's comboBoxAttribute member by name.
            var items = Field<ComboBox>(control, "comboBoxAttribute").Items.Cast<string>();
            // Init fills the combo with an empty first entry, then every attribute from
            // AdditionalWelknownAttributes, in that order.
            Assert.Equal(new[] { "" }.Concat(GrabberSettings.AdditionalWelknownAttributes()), items);
            Assert.Contains("SYS_PRODUCT_NAME", items);
            Assert.Contains("SYS_CATALOG_NAME1", items);
        }
    }
}
