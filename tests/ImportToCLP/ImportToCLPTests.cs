/*
 * Exercises the ImportToCLP main window the way a user does. Each case shows MainForm, opens an
 * Excel or CSV file through its file dialog, picks attributes in the mapping row of the grid and
 * presses Import. The helpers drive the SimpleWrapper control inside the form. Import gathers the
 * texts of the modal messages and reads back the products of the one import_*.clp in the
 * application data folder. The cases cover start-up, grid filling, skipped first lines, the
 * columns each mode requires, templates, the demo limit and opening the results folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CatalogLoader;
using CatalogLoaderCommon;
using DataConvertor;
using ImportToCLP;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;
using static Tests.WinFormsHelper;

namespace Tests.ImportToCLP
{
    public class ImportToCLPTests
    {
        /// <summary>
        /// Four sheet rows: a header, a full product, a product without Url and Image, and A3 with
        /// an empty name, which the name check and the price updater mode are tried against.
        /// </summary>
        private static readonly string[][] PriceList =
        {
            new[] { "SKU", "Name", "Price", "Url", "Image" },
            new[] { "A1", "Чайник", "100", "http://shop/a1", "http://img/a1.jpg" },
            new[] { "A2", "Утюг", "200" },
            new[] { "A3", "", "300" },
        };

        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        private static string Workbook(string extension, string[][] rows)
        {
            // The extension picks the format: HSSF writes the binary .xls and XSSF the .xlsx.
            IWorkbook workbook = extension == ".xls" ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            var sheet = workbook.CreateSheet("Прайс");
            for (int r = 0; r < rows.Length; r++)
            {
                // A null entry creates no row, leaving a gap in the sheet.
                if (rows[r] == null) continue;
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    row.CreateCell(c).SetCellValue(rows[r][c]);
                }
            }
            string file = TempFile(extension);
            using (var stream = File.Create(file))
            {
                workbook.Write(stream);
            }
            return file;
        }

        /// <summary>
        /// The importer as the main window holds it, once shown.
        /// </summary>
        private static SimpleWrapper Open(MainForm form)
        {
            form.Show();
            Application.DoEvents();
            // DoEvents lets the shown form finish loading before the cast takes its first control
            // as the wrapper.
            return (SimpleWrapper)form.Controls[0];
        }

        /// <summary>
        /// Opens the file through the window's file dialog.
        /// </summary>
        private static void Load(SimpleWrapper wrapper, string file)
        {
            // AnswerFileDialog fills the dialog that the click opens with this path.
            AnswerFileDialog(() => wrapper.btnOpenFileDlg.PerformClick(), file);
        }

        /// <summary>
        /// Chooses each column's attribute in the combo of the mapping row, as a user does.
        /// </summary>
        private static void Map(SimpleWrapper wrapper, params string[] attributes)
        {
            for (int c = 0; c < attributes.Length; c++)
            {
                // Grid row 0 is the mapping row. The click lands 5 pixels inside the left edge of
                // column c's cell, and BeginEdit then opens its combo.
                var cell = wrapper.dgvMain.GetCellDisplayRectangle(c, 0, false);
                MouseClick(wrapper.dgvMain, cell.Left + 5, cell.Top + cell.Height / 2);
                wrapper.dgvMain.BeginEdit(true);
                var combo = (ComboBox)wrapper.dgvMain.EditingControl;
                // The combo items are DataRowViews, and the one whose Value column equals the
                // attribute is selected; if none matches, FindIndex gives -1, which leaves the
                // combo without a selection.
                combo.SelectedIndex = combo.Items.Cast<System.Data.DataRowView>().ToList().FindIndex(item => (string)item["Value"] == attributes[c]);
                // EndEdit commits the chosen value to the cell.
                wrapper.dgvMain.EndEdit();
            }
        }

        /// <summary>
        /// Presses Import; returns the texts of the messages it shows and the products of the .clp it wrote.
        /// </summary>
        private static List<Product> Import(SimpleWrapper wrapper, out List<string> messages)
        {
            // Earlier outputs are deleted first, so the one import_*.clp found afterwards belongs
            // to this click; null then means the import wrote nothing.
            foreach (var old in Directory.GetFiles(UtilSmall.ApplicationDataDirectory, "import_*.clp"))
            {
                File.Delete(old);
            }
            // CloseModals performs the click and returns the modal forms it closed; each one's
            // msgbox_text field is its message text.
            messages = CloseModals(() => wrapper.buttonRunConvertion.PerformClick()).Select(f => Field<string>(f, "msgbox_text")).ToList();
            // SingleOrDefault throws, failing the case, if one click wrote more than one file.
            var file = Directory.GetFiles(UtilSmall.ApplicationDataDirectory, "import_*.clp").SingleOrDefault();
            if (file == null)
            {
                return null;
            }
            return ServiceFixture.ReadClp(file).GetCategoryList(false).SelectMany(c => c.Products).ToList();
        }

        [Fact]
        public void StartChecksRegistryAndShowsTheMainWindow()
        {
            // The registry check is expected to report no Office keys to change.
            Assert.False(new CheckReg().RequireChangeOfficeKeys());
            Form shown = null;
            // A WinForms timer ticks on the UI thread inside the message loop that the entry point
            // runs. It can therefore find the shown window and close it, which lets the entry
            // point return.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                shown = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Controls.OfType<SimpleWrapper>().Any());
                shown?.Close();
            };
            timer.Start();
            // The entry point takes no arguments and blocks until the window closes.
            typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
            timer.Stop();
            Assert.NotNull(shown);
        }

        [Fact]
        public void ExcelAndCsvFilesOpenIntoTheGridUnderTheMappingRow()
        {
            string csv = TempFile(".csv");
            // The file is encoded in windows-1251, so Чайник appears in the grid only if it is
            // decoded with that code page.
            File.WriteAllText(csv, "SKU;Name;Price\n\"A;1\";Чайник;100\n# comment\nA2;Утюг\n", Encoding.GetEncoding("windows-1251"));
            using (var form = new MainForm())
            {
                var wrapper = Open(form);
                foreach (var file in new[] { Workbook(".xlsx", PriceList), Workbook(".xls", PriceList) })
                {
                    Load(wrapper, file);
                    // Five grid rows: the mapping row on top plus the four sheet rows. The mapping
                    // row holds combo cells, and sheet row 1 shows at grid row 2.
                    Assert.Equal(5, wrapper.dgvMain.RowCount);
                    Assert.IsType<DataGridViewComboBoxCell>(wrapper.dgvMain[2, 0]);
                    Assert.Equal("Чайник", wrapper.dgvMain[1, 2].Value);
                }
                // Sheet rows 1 and 2 do not exist, yet A1 shows at grid row 2, right after SKU:
                // missing sheet rows leave no blank grid rows.
                Load(wrapper, Workbook(".xlsx", new[] { new[] { "SKU" }, null, null, new[] { "A1", "Чайник" } }));
                Assert.Equal(new object[] { "A1", "Чайник" }, new[] { 0, 1 }.Select(c => wrapper.dgvMain[c, 2].Value));
            }
            using (var form = new MainForm())
            {
                var wrapper = Open(form);
                wrapper.cbHasHeader.Checked = true;
                wrapper.rbSemicolon.Checked = true;
                Load(wrapper, csv);
                // With a header, the column names come from the first line and grid row 1 is the
                // first data line.
                Assert.Equal(new[] { "SKU", "Name", "Price" }, wrapper.dgvMain.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                // The quoted "A;1" keeps its semicolon, the '# comment' line gives no row, and
                // A2's missing Price shows as an empty string.
                Assert.Equal(new object[] { "A;1", "Чайник", "100", "A2", "Утюг", "" },
                    new[] { 1, 2 }.SelectMany(r => Enumerable.Range(0, 3).Select(c => wrapper.dgvMain[c, r].Value)));
            }
        }

        [Fact]
        public void ImportSkipsTheFirstLinesAndWritesTheMappedProducts()
        {
            using (var form = new MainForm())
            {
                var wrapper = Open(form);
                Load(wrapper, Workbook(".xlsx", PriceList));
                Map(wrapper, "SYS_PRODUCT_SKU", "SYS_PRODUCT_NAME", "SYS_PRODUCT_PRICE", "SYS_PRODUCT_ORIG_URL", "SYS_PRODUCT_IMAGE_FULL");
                // udFirst is the number of sheet lines skipped; 1 drops the header.
                wrapper.udFirst.Value = 1;
                // Skipped lines are shown in yellow: grid row 1 (the header) is yellow, while
                // mapping row 0 and the first product row 2 stay white.
                Assert.Equal(new[] { Color.White, Color.Yellow, Color.White }, new[] { 0, 1, 2 }.Select(r => wrapper.dgvMain.Rows[r].DefaultCellStyle.BackColor));
                var products = Import(wrapper, out var messages);
                // A3 has an empty name and is left out, so 2 products are imported.
                Assert.Equal(new[] { "A1:Чайник:100", "A2:Утюг:200" }, products.Select(p => p.ID + ":" + p.Name + ":" + p.Price));
                Assert.Equal("http://shop/a1", products[0].Url);
                // ImagesGet maps each image URL to a file name, here the URL's last segment.
                Assert.Equal("a1.jpg", products[0].ImagesGet()["http://img/a1.jpg"]);
                Assert.Contains("2 products imported", messages.Single());
                // Two clicks turn the header checkbox on and back off. The second import must
                // still give A1 and A2, with a message that contains 'products imported' exactly
                // once.
                MouseClick(wrapper.cbHasHeader, 5, 5);
                MouseClick(wrapper.cbHasHeader, 5, 5);
                Assert.Equal(new[] { "A1", "A2" }, Import(wrapper, out messages).Select(p => p.Art));
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(messages.Single(), "products imported"));
            }
        }

        [Fact]
        public void ImportNeedsTheModesColumns()
        {
            using (var form = new MainForm())
            {
                var wrapper = Open(form);
                Load(wrapper, Workbook(".xlsx", PriceList));
                Map(wrapper, "SYS_PRODUCT_SKU", "", "SYS_PRODUCT_PRICE");
                // Without a name column no .clp is written, and the only message is the
                // ProductNameIsEmpty resource text.
                Assert.Null(Import(wrapper, out var messages));
                Assert.Equal(new[] { CatalogLoaderCommon.ResourcesCulture.SimpleWrapperResources.SimpleWrapperResource.ProductNameIsEmpty }, messages);

                // In price updater mode the same file is reloaded through its path in tbFileName.
                wrapper.PriceUpdaterIsRun = true;
                Load(wrapper, wrapper.tbFileName.Text);
                Map(wrapper, "SYS_PRODUCT_SKU", "", "");
                // SKU alone is still too little and writes no file.
                Assert.Null(Import(wrapper, out messages));
                Map(wrapper, "SYS_PRODUCT_SKU", "", "SYS_PRODUCT_PRICE");
                wrapper.udFirst.Value = 1;
                // With a price column all three rows are imported, including A3 with its empty
                // name, so this mode needs no name column.
                Assert.Equal(new[] { "A1:100", "A2:200", "A3:300" }, Import(wrapper, out messages).Select(p => p.Art + ":" + p.Price));
            }
        }

        [Fact]
        public void TemplateReopensWithItsFileSettingsAndMapping()
        {
            string csv = TempFile(".csv");
            // The file is tab-separated with no header line, and no delimiter is chosen before it
            // is loaded.
            File.WriteAllText(csv, "A1\tЧайник\t100\nA2\tУтюг\t200\n", Encoding.GetEncoding("windows-1251"));
            string template = TempFile(".stpl");
            using (var form = new MainForm())
            {
                var wrapper = Open(form);
                Load(wrapper, csv);
                Map(wrapper, "SYS_PRODUCT_SKU", "SYS_PRODUCT_NAME", "");
                wrapper.udFirst.Value = 1;
                AnswerFileDialog(() => wrapper.toolStripTemplateSave.PerformClick(), template);
                // The saved template is a text file with a line Attribute=SYS_PRODUCT_NAME for the
                // mapped name column.
                Assert.Contains("Attribute=SYS_PRODUCT_NAME", File.ReadAllLines(template));

                // The window is then changed in each respect the template restores: comma
                // delimiter, another file, another mapping.
                wrapper.rbComma.PerformClick();
                Load(wrapper, Workbook(".xlsx", PriceList));
                Map(wrapper, "", "", "SYS_PRODUCT_PRICE");
                AnswerFileDialog(() => wrapper.toolStripTemplateOpen.PerformClick(), template);
                // Opening the template brings back the file path, the tab delimiter with its radio
                // button, the skip count and the mapping. It also reloads the csv, so grid row 2
                // is the file's second line.
                Assert.Equal(csv, wrapper.tbFileName.Text);
                Assert.Equal('\t', wrapper.Delimiter);
                Assert.True(wrapper.rbTab.Checked);
                Assert.Equal(1, wrapper.udFirst.Value);
                Assert.Equal(new object[] { "SYS_PRODUCT_SKU", "SYS_PRODUCT_NAME", "" }, Enumerable.Range(0, 3).Select(c => wrapper.dgvMain[c, 0].Value));
                Assert.Equal("Утюг", wrapper.dgvMain[1, 2].Value);
                // With one line skipped, only A2 is imported.
                Assert.Equal(new[] { "A2:Утюг" }, Import(wrapper, out var messages).Select(p => p.Art + ":" + p.Name));
            }
            using (var form = new MainForm())
            {
                var wrapper = Open(form);
                // A fresh window opened from the template alone gives the same import, so no
                // earlier state of the window is needed.
                AnswerFileDialog(() => wrapper.toolStripTemplateOpen.PerformClick(), template);
                Assert.Equal(new[] { "A2:Утюг" }, Import(wrapper, out var messages).Select(p => p.Art + ":" + p.Name));
            }
        }

        [Fact]
        public void TheProgramImportsOnlyTheFirstRowsInDemoMode()
        {
            // Fifteen rows, S1..S15, with no header.
            var rows = Enumerable.Range(1, 15).Select(i => new[] { "S" + i, "Товар " + i }).ToArray();
            using (var form = new MainForm())
            {
                var wrapper = Open(form);
                Load(wrapper, Workbook(".xlsx", rows));
                Map(wrapper, "SYS_PRODUCT_SKU", "SYS_PRODUCT_NAME");
                wrapper.udFirst.Value = 2;
                // Skipping 2 lines leaves S3..S15. Demo mode imports only the first 10 of them,
                // S3..S12, and says so in its message.
                Assert.Equal(Enumerable.Range(3, 10).Select(i => "S" + i), Import(wrapper, out var messages).Select(p => p.ID));
                Assert.Contains("Demo mode", messages.Single());
            }
        }

        [Fact]
        public void ResultsFolderOpensInTheFileBrowser()
        {
            string bin = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            // The fake xdg-open writes its first argument to xdg-open.out beside itself ($0.out).
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > \"$0.out\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // With its folder first on PATH (':'-separated, as on Unix), the launch finds this
            // script before any other xdg-open.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (var form = new MainForm())
                {
                    Open(form).buttonOpenFolderResults.PerformClick();
                }
                // The launched process runs apart from the click, so the check polls for its
                // output up to 50 times 100 ms, about 5 seconds.
                for (int i = 0; i < 50 && !File.Exists(Path.Combine(bin, "xdg-open.out")); i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                // The folder passed on must be the application data directory, the same one Import
                // reads the .clp files from.
                Assert.Equal(UtilSmall.ApplicationDataDirectory, File.ReadAllText(Path.Combine(bin, "xdg-open.out")).Trim());
            }
            finally
            {
                // PATH is restored even on failure because the variable belongs to the whole test
                // process.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
