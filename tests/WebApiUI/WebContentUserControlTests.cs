/*
 * Drives the WebContentUserControl of the example program's main form against the shared service:
 * choosing the shop database, opening Электроника and Телефоны, and then showing products, product
 * cards and imports. Private fields and handlers are reached by name through WinFormsHelper.
 * Clicks either call a handler directly or send a mouse click at a computed point, each followed
 * by Application.DoEvents. Import clears old shop_*.clp exports from the application data folder,
 * presses the export button, expects exactly one modal window and reads the single new file with
 * ServiceFixture.ReadClp.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CatalogLoader;
using CatalogLoaderCommon;
using CatalogLoaderWebAPIUI;
using Xunit;
using static Tests.WinFormsHelper;

namespace Tests.WebApiUI
{
    [Collection("service")]
    public class WebContentUserControlTests
    {
        private readonly ServiceFixture _service;

        public WebContentUserControlTests(ServiceFixture service)
        {
            _service = service;
        }

        /// <summary>
        /// Opens the example's window, chooses shop and clicks the category Телефоны.
        /// </summary>
        private WebContentUserControl OpenPhones(Form form)
        {
            // Showing the form and pumping events lets the control load its database list before
            // the test reads it.
            form.Show();
            Application.DoEvents();
            var control = (WebContentUserControl)form.Controls[0];
            var databases = Field<ComboBox>(control, "comboBoxDatabases");
            Assert.Contains("shop", databases.Items.Cast<string>());
            databases.SelectedItem = "shop";
            var tree = Field<TreeView>(control, "treeViewCategories");
            Assert.Equal("Электроника", tree.Nodes.Cast<TreeNode>().Single().Text);
            // Subcategories aren't loaded until the top node is clicked.
            Assert.Empty(tree.Nodes[0].Nodes);
            Click(control, tree, tree.Nodes[0]);
            Click(control, tree, tree.Nodes[0].Nodes[0]);
            return control;
        }

        private static void Click(WebContentUserControl control, TreeView tree, TreeNode node)
        {
            tree.SelectedNode = node;
            // Selects the node and then calls the NodeMouseClick handler directly with a single
            // left click on it.
            Call(control, "treeViewCategories_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
            Application.DoEvents();
        }

        [Fact]
        public void ClickingACategoryLoadsItsProducts()
        {
            using (var form = WebContentExample.Program.CreateMainForm(_service.Url))
            {
                var control = OpenPhones(form);
                var grid = Field<DataGridView>(control, "dataGridViewProducts");
                Assert.Equal(new[] { "p1", "p2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[WebContentUserControl.SKU_INDEX].Value));
                // Clicking Телефоны leaves Электроника's two children in place.
                Assert.Equal(2, Field<TreeView>(control, "treeViewCategories").Nodes[0].Nodes.Count);
            }
        }

        [Fact]
        public void ProductCardOpensFromTheButton()
        {
            using (var form = WebContentExample.Program.CreateMainForm(_service.Url))
            {
                var control = OpenPhones(form);
                Field<DataGridView>(control, "dataGridViewProducts").Rows[0].Selected = true;
                // The click opens exactly one product page, and it shows the selected first row.
                var opened = CloseModals(() => Field<ToolStripButton>(control, "toolStripButtonProductPageShow").PerformClick());
                Assert.Equal("Phone One", opened.Cast<ProductPageDlg>().Single().Product.Name);
            }
        }

        [Fact]
        public void ACheckedCategoryImportsAllItsProducts()
        {
            using (var form = WebContentExample.Program.CreateMainForm(_service.Url))
            {
                var control = OpenPhones(form);
                var tree = Field<TreeView>(control, "treeViewCategories");
                var phones = tree.Nodes[0].Nodes[0];
                // A point 8 pixels left of the node's bounds falls on its check box, so this
                // checks the node as a user would.
                MouseClick(tree, phones.Bounds.Left - 8, phones.Bounds.Top + phones.Bounds.Height / 2);
                Assert.True(phones.Checked);
                Assert.Equal(new[] { "p1:Phone One", "p2:Phone Two" }, Import(control));
            }
        }

        [Fact]
        public void ImportAfterSwitchingDatabasesAndBackSucceeds()
        {
            // A second database to switch to.
            DatabaseConverterHelper.ConvertCategory2Clp(ServiceFixture.SampleCatalog(), Path.Combine(_service.DataFolder, "other.clp"), null);
            using (var form = WebContentExample.Program.CreateMainForm(_service.Url))
            {
                var control = OpenPhones(form);
                TickProduct(control, 0);
                var databases = Field<ComboBox>(control, "comboBoxDatabases");
                // Moves focus from the grid to the combo box before the selection is read.
                databases.Focus();
                Assert.Equal(new[] { "p1" }, control.ExportSkuGet());
                databases.SelectedItem = "other";
                databases.SelectedItem = "shop";
                // After switching away and back, the earlier tick is gone and the import writes no
                // products.
                Assert.Empty(Import(control));
            }
        }

        /// <summary>
        /// Clicks the export check box of a product row.
        /// </summary>
        private static void TickProduct(WebContentUserControl control, int row)
        {
            var grid = Field<DataGridView>(control, "dataGridViewProducts");
            // Centre of the export cell in the given row, in grid coordinates.
            var cell = grid.GetCellDisplayRectangle(WebContentUserControl.EXPORT_INDEX, row, false);
            MouseClick(grid, cell.Left + cell.Width / 2, cell.Top + cell.Height / 2);
        }

        [Fact]
        public void ExportColumnSelectsAllAndImportWritesTheSelection()
        {
            using (var form = WebContentExample.Program.CreateMainForm(_service.Url))
            {
                var control = OpenPhones(form);
                // A left click on the export column header (row -1) ticks every product.
                Call(control, "dataGridViewProducts_ColumnHeaderMouseClick", null,
                    new DataGridViewCellMouseEventArgs(WebContentUserControl.EXPORT_INDEX, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                Assert.Equal(new[] { "p1", "p2" }, control.ExportSkuGet());
                Field<ToolStripButton>(control, "toolStripButtonSelectAll").PerformClick();
                // The toolbar Select All button clears those ticks; with none ticked, the import
                // still writes both products.
                Assert.Empty(control.ExportSkuGet());
                Assert.Equal(new[] { "p1:Phone One", "p2:Phone Two" }, Import(control));

                Field<ToolStripMenuItem>(control, "selectAllForExportToolStripMenuItem").PerformClick();
                // The menu item ticks all again and clicking row 1 unticks p2, so only p1 is
                // imported.
                TickProduct(control, 1);
                Assert.Equal(new[] { "p1:Phone One" }, Import(control));
            }
        }

        /// <summary>
        /// Presses Import and reads back the products in the .clp it wrote.
        /// </summary>
        private static string[] Import(WebContentUserControl control)
        {
            // Earlier exports are removed so that exactly one shop_*.clp exists after the click.
            foreach (var old in Directory.GetFiles(UtilSmall.ApplicationDataDirectory, "shop_*.clp"))
            {
                File.Delete(old);
            }
            Assert.Single(CloseModals(() => Field<ToolStripButton>(control, "toolStripButtonExport").PerformClick()));
            var root = ServiceFixture.ReadClp(Directory.GetFiles(UtilSmall.ApplicationDataDirectory, "shop_*.clp").Single());
            return root.GetCategoryList(false).SelectMany(c => c.Products).Select(p => p.ID + ":" + p.Name).ToArray();
        }

        /// <summary>
        /// Mono's WebBrowser drops DocumentText (no engine), so the card's HTML is read from the parts
        /// that ShowProduct puts together.
        /// </summary>
        [Fact]
        public void ShowProductBuildsTheCardHtml()
        {
            // Index 1 of the category list is Телефоны, and its first product is p1, with a price,
            // an attribute and an image.
            var product = ServiceFixture.SampleCatalog().GetCategoryList(false)[1].Products[0];
            var page = new WebContentProductPageUserControl { Product = product };
            page.ShowProduct();
            // The card's HTML is the concatenation of what the three private builders return after
            // ShowProduct.
            string html = (string)Call(page, "GetGeneralDescs", product) + Call(page, "GetDynamicAttributes", product) + Call(page, "GetImages");
            foreach (var part in new[] { "Phone One", "Цена", "100", "Цвет корпуса", "black", "<img src=\"http://img/p1.jpg\">" })
            {
                Assert.Contains(part, html);
            }
        }
    }
}
