/*
 * A Windows Forms control that browses a remote catalog web API and builds a local catalog file
 * from what the user picks. Database names fill the combo box on load. Picking one loads its root
 * categories into the tree. Clicking a node loads that node's subcategories once and refills the
 * product grid. Checked tree nodes and ticked grid rows are recorded per database in an
 * ExportSelection, which ImportData turns into a fresh category tree written as a .clp file. The
 * tree and the grid can also start copy drags carrying a category or the ticked SKUs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CatalogLoaderCommon;
using CatalogLoaderWebAPI.JsonAnswerWrappers;

namespace CatalogLoaderWebAPIUI
{
    public partial class WebContentUserControl : UserControl
    {
        /// <summary>
        /// These indexes follow the column order set in the designer, with the unbound export
        /// checkbox at 0 and the SKU column at 1, so reordering the columns there requires changing
        /// them here.
        /// </summary>
        public const int SKU_INDEX =  1;
        public const int EXPORT_INDEX = 0;
        private readonly WebAPIClientCore _core = new WebAPIClientCore();

        public WebAPIClientCore ApiClient { get { return _core; } }

        private Category _rootCategory;
        /// <summary>
        /// Keyed by the combo box text and filled on demand by ActiveExportSelection;
        /// CategoriesRootLoadForDatabase removes a database's entry, so reselecting a database
        /// discards its selection.
        /// </summary>
        private Dictionary<string, ExportSelection> Db2ExportSelection = new Dictionary<string, ExportSelection>();
        /// <summary>
        /// Set by MouseDown around the press point and read by MouseMove to decide when a drag
        /// starts; Rectangle.Empty means the press was not on a row.
        /// </summary>
        private Rectangle dragBoxFromMouseDown;
        private int rowIndexFromMouseDown;
        private int rowIndexOfItemUnderMouseToDrop;

        private readonly UITreeBuilder _uiTreeBuilder = new UITreeBuilder();

        /// <summary>
        /// Init runs before ClientId and ServiceUrl are assigned; handing the tree view to the
        /// builder lets BuidTreeView and BuildSubCategory draw into it.
        /// </summary>
        public WebContentUserControl()
        {
            InitializeComponent();
            _core.Init();
            _core.ClientId = "Test";
            _core.ServiceUrl = "http://203.0.113.10:8000/";
            _uiTreeBuilder.TreeViewCatalog = treeViewCategories;
            
        }

        private void WebContentUserControl_Load(object sender, EventArgs e)
        {
            DatabasesNamesLoad();
            comboBoxDatabases.Text = "Выберите базу";
        }

        #region Loadings

        /// <summary>
        /// On failure the error is shown and the combo box stays empty, so no database can be
        /// chosen until the control is loaded again.
        /// </summary>
        private void DatabasesNamesLoad()
        {
            try
            {
                var items = _core.DataBasesGet();
                foreach (var item in items.Items)
                    comboBoxDatabases.Items.Add(item.Name);
            }
            catch (Exception e)
            {
                LogView.MsgBoxStop(e.Message);
            }
        }

        private void comboBoxDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            CategoriesRootLoadForDatabase(ActiveDbId);
        }

        /// <summary>
        /// The displayed database name serves as the API database id, the Db2ExportSelection key
        /// and the prefix of the exported file name.
        /// </summary>
        public string ActiveDbId
        {
            get { return comboBoxDatabases.Text; }
        }

        private ExportSelection ActiveExportSelection
        {
            get 
            {
                if (!Db2ExportSelection.ContainsKey(ActiveDbId))
                {
                    Db2ExportSelection[ActiveDbId] = new ExportSelection();
                }
                return Db2ExportSelection[ActiveDbId];
            }
        }


        /// <summary>
        /// Returns an empty string when no node is selected; a selected node whose Tag is not a
        /// CategoryCachedInfo makes this throw, because NodeInfoGet then returns null.
        /// </summary>
        private string ActiveCategoryId
        {
            get
            {
                if (treeViewCategories.SelectedNode != null)
                {
                    var nodeInfo = NodeInfoGet(treeViewCategories.SelectedNode);
                    return nodeInfo.Category.ID;
                }
                else
                    return "";
            }
        }

        private CategoryCachedInfo NodeInfoGet(TreeNode tn)
        {
            return tn.Tag as CategoryCachedInfo;
        }

        /// <summary>
        /// MultiSelect is off in the designer, so at most one row is selected and its SKU cell
        /// gives the id.
        /// </summary>
        private string ActiveProductId
        {
            get
            {
                if (dataGridViewProducts.SelectedRows.Count > 0)
                {
                    return dataGridViewProducts.SelectedRows[0].Cells[SKU_INDEX].Value.ToString();
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// The fetch happens first, so if CategoriesGet throws, the previous tree, root and
        /// selection for this database stay untouched.
        /// </summary>
        private void CategoriesRootLoadForDatabase(string dbName)
        {
            try
            {
                var rootCategoriesAnswers = _core.CategoriesGet(dbName, "root");
                _rootCategory = Category.CreateRootCategory();
                Db2ExportSelection.Remove(dbName);
                foreach (var categoryAns in rootCategoriesAnswers.Items)
                {
                    _rootCategory.AddCategory(categoryAns.Name, categoryAns.Id);
                }
                _uiTreeBuilder.RootCategory = _rootCategory;
                _uiTreeBuilder.BuidTreeView();
            }
            catch (Exception e)
            {
                LogView.MsgBoxStop(e.Message);
            }
        }
        private void TreeViewCategoriesNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            CategoryClickProcess(e.Node);
        }


        /// <summary>
        /// Starts with a product that holds only the id; when the answer has items, the first is
        /// converted and replaces it, and any others are ignored.
        /// </summary>
        private Product ProductLoad()
        {
            var ret = new Product();
            ret.ID = ActiveProductId;
            var productCategoriesAnswers = _core.ProductGet(ActiveDbId, ActiveCategoryId, ActiveProductId);
            foreach (var productAns in productCategoriesAnswers.Items)
            {
                ret = WebAPIClientCore.WebApiProduct2Product(productAns);
                break;
            }
            return ret;
        }

        /// <summary>
        /// Called on both single and double click; subcategories are fetched only while
        /// SubCategoriesWasLoaded is false, and a failed fetch leaves the flag unset so the next
        /// click retries.
        /// </summary>
        private void CategoryClickProcess(TreeNode node)
        {
            var cci = node.Tag as CategoryCachedInfo;
            if (cci == null) return;


            try
            {
                if (!cci.SubCategoriesWasLoaded)
                {
                    var ans = _core.CategoriesGet(ActiveDbId, cci.Category.ID);
                    cci.SubCategoriesWasLoaded = true;
                    foreach (var categoryAns in ans.Items)
                    {
                        cci.Category.AddCategory(categoryAns.Name, categoryAns.Id);
                    }
                    _uiTreeBuilder.BuildSubCategory(cci.Category, node);
                    node.Expand();
                }

                // BeginInvoke queues the grid refill on the UI thread to run after the current
                // mouse event handler returns.
                MethodInvoker invoker = () => this.ProductsLoad(cci.Category);
                this.BeginInvoke(invoker);


            }
            catch (Exception e)
            {
                LogView.MsgBoxStop(e.Message);
            }
        }

        /// <summary>
        /// Обновление таблицы с товарами выбранной категории
        /// </summary>
        private void ProductsLoad(Category category)
        {
            try
            {
                // Rows are cleared before the request, so a failed request leaves an empty grid.
                // The unbound export ticks are lost with the rows, but the ids already stored in
                // ExportSelection remain.
                uIDataSet.ProductsDataTable.Rows.Clear();
                var ans = _core.ProductsGet(ActiveDbId, category.ID, "");
                foreach (var productAns in ans.Items)
                {
                    // Only the id and name come from the list answer; the other two values are
                    // fixed placeholders.
                    uIDataSet.ProductsDataTable.AddProductsDataTableRow(productAns.Id, productAns.Name, "", "1 or more");
                }
            }
            catch (Exception e)
            {
                LogView.MsgBoxStop(e.Message);
            }
        }


        #endregion


        private void treeViewCategories_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            CategoryClickProcess(e.Node);
        }

        private void toolStripButtonProductPageShow_Click(object sender, EventArgs e)
        {
            ProductPageShow();
        }

        private void ProductPageShow()
        {
            try
            {

                var product = ProductLoad();
                var productPageDlg = new ProductPageDlg() { Product = product };
                productPageDlg.ShowDialog();

            }
            catch (Exception e)
            {
                LogView.MsgBoxStop(e.Message);
            }
        }

        /// <summary>
        /// Checking a node adds an empty product list, which ImportData reads as the whole
        /// category. Unchecking removes the category entry, including any products ticked under it.
        /// </summary>
        private void treeViewCategories_AfterCheck(object sender, TreeViewEventArgs e)
        {
            var categoryInfo = NodeInfoGet(e.Node);

            if (e.Node.Checked)
            {
                if (!ActiveExportSelection.CategoryId2Products.ContainsKey(categoryInfo.Category.ID))
                {
                    ActiveExportSelection.CategoryId2Products[categoryInfo.Category.ID] = new List<string>();
                }
            }
            else
            {
                if (ActiveExportSelection.CategoryId2Products.ContainsKey(categoryInfo.Category.ID))
                {
                    ActiveExportSelection.CategoryId2Products.Remove(categoryInfo.Category.ID);
                }
            }
        }

        /// <summary>
        /// Row index -1 is the header row. An empty or null cell converts to a string TryParse
        /// rejects, so the change is ignored.
        /// </summary>
        private void dataGridViewProducts_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1) return;
            string productId = dataGridViewProducts.Rows[e.RowIndex].Cells[SKU_INDEX].Value.ToString();
            var cellValue = Convert.ToString(dataGridViewProducts.Rows[e.RowIndex].Cells[EXPORT_INDEX].Value);
            bool isChecked;
            if (Boolean.TryParse(cellValue, out isChecked))
            {
                // Ticks are filed under the selected tree node (the empty-string key if none is
                // selected), and ticking a product registers its category even if the node is
                // unchecked.
                if (!ActiveExportSelection.CategoryId2Products.ContainsKey(ActiveCategoryId))
                {
                    ActiveExportSelection.CategoryId2Products[ActiveCategoryId] = new List<string>();
                }

                if (isChecked)
                {
                    if (!ActiveExportSelection.CategoryId2Products[ActiveCategoryId].Contains(productId))
                        ActiveExportSelection.CategoryId2Products[ActiveCategoryId].Add(productId);
                }
                else
                {
                    // Unticking the last product leaves an empty list, which ImportData then
                    // treats as a request for every product in that category.
                    if (ActiveExportSelection.CategoryId2Products[ActiveCategoryId].Contains(productId))
                        ActiveExportSelection.CategoryId2Products[ActiveCategoryId].Remove(productId);
                }
            }
        }

        private void toolStripButtonExport_Click(object sender, EventArgs e)
        {
            // Commits a pending checkbox edit so CellValueChanged updates the selection before
            // ImportData reads it.
            dataGridViewProducts.EndEdit();
            ImportData();


        }

        /// <summary>
        /// Imports the active database's export selection into a .clp catalog in the application data
        /// folder: a checked category with no product ticked brings all its products, else the ticked ones.
        /// </summary>
        private void ImportData()
        {
            try
            {
                var root = Category.CreateRootCategory();
                foreach (var categoryProducts in ActiveExportSelection.CategoryId2Products)
                {
                    // First throws if the key is missing from the current tree, for example the
                    // empty-string key; the catch below shows that error and no file is written.
                    var source = _rootCategory.GetCategoryList(false).First(c => c.ID == categoryProducts.Key);
                    var category = ImportCategoryGet(root, source);
                    // An example: {A: []} calls ProductsGet for A, then ProductGet once per
                    // returned id; {B: [x, y]} makes just two ProductGet calls.
                    var productIds = categoryProducts.Value.Count > 0 ? categoryProducts.Value
                        : _core.ProductsGet(ActiveDbId, source.ID, "").Items.Select(p => p.Id).ToList();
                    foreach (var productId in productIds)
                    {
                        foreach (var productAns in _core.ProductGet(ActiveDbId, source.ID, productId).Items)
                        {
                            category.Products.Add(WebAPIClientCore.WebApiProduct2Product(productAns));
                        }
                    }
                }
                // The file goes to the application data directory and is named after the database
                // plus a time label, so repeated exports produce separate files.
                var clpFile = System.IO.Path.Combine(UtilSmall.ApplicationDataDirectory, ActiveDbId + UtilSmall.TimeLabelGet() + ".clp");
                CatalogLoader.DatabaseConverterHelper.ConvertCategory2Clp(root, clpFile, null);
                LogView.MsgBoxInfo("Каталог сохранен в файл " + clpFile);
            }
            catch (Exception e)
            {
                LogView.MsgBoxStop(e.Message);
            }
        }

        /// <summary>
        /// Recursively climbs Parent up to the source root (Parent null), maps that root to the new
        /// root, then finds or adds each level by name on the way back down. For Root &gt; Tools
        /// &gt; Drills, Tools is looked up under root and Drills under Tools, so two selected
        /// categories that share a parent share one copy.
        /// </summary>
        private static Category ImportCategoryGet(Category root, Category source)
        {
            if (source.Parent == null)
            {
                return root;
            }
            var parent = ImportCategoryGet(root, source.Parent);
            Category category;
            return parent.SubCategories.TryGetValue(source.Name, out category) ? category : parent.AddCategory(source.Name, source.ID);
        }

        /// <summary>
        /// Accepts any drag over the tree as a copy.
        /// </summary>
        private void treeViewCategories_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }


        /// <summary>
        /// The drag data is the node's CategoryCachedInfo, which is null if the Tag holds another
        /// type.
        /// </summary>
        private void treeViewCategories_ItemDrag(object sender, ItemDragEventArgs e)
        {
            var tn = e.Item as TreeNode;
            if (tn == null) return;
            var categoryInfo = NodeInfoGet(tn);


            DoDragDrop(categoryInfo, DragDropEffects.Copy);
        }

        private void dataGridViewProducts_DoubleClick(object sender, EventArgs e)
        {
            ProductPageShow();
        }

        /// <summary>
        /// Reads the ticks shown in the current grid rows, not ExportSelection; rows with a null or
        /// unparsable export cell are skipped.
        /// </summary>
        public List<string> ExportSkuGet()
        {
            List<string> ret = new List<string>();
            foreach (DataGridViewRow row in dataGridViewProducts.Rows)
            {
                if (row.Cells[EXPORT_INDEX].Value == null) continue;
                var isExport = row.Cells[EXPORT_INDEX].Value.ToString();
                bool canExport = false;
                if (Boolean.TryParse(isExport, out canExport))
                {
                    if (canExport)
                    {
                        ret.Add(row.Cells[SKU_INDEX].Value.ToString());
                    }
                }
            }
            return ret;
        }
        private void dataGridViewProducts_MouseDown(object sender, MouseEventArgs e)
        {
            // Get the index of the item the mouse is below.
            rowIndexFromMouseDown = dataGridViewProducts.HitTest(e.X, e.Y).RowIndex;
            if (rowIndexFromMouseDown != -1)
            {
                // Remember the point where the mouse down occurred. 
                // The DragSize indicates the size that the mouse can move 
                // before a drag event should be started.                
                Size dragSize = SystemInformation.DragSize;

                // Create a rectangle using the DragSize, with the mouse position being
                // at the center of the rectangle.
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                    e.Y - (dragSize.Height / 2)), dragSize);
            }
            else
                // Reset the rectangle if the mouse is not over a row.
                dragBoxFromMouseDown = Rectangle.Empty;
        }

        private void dataGridViewProducts_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // If the mouse moves outside the rectangle, start the drag.
                if (dragBoxFromMouseDown != Rectangle.Empty &&
                        !dragBoxFromMouseDown.Contains(e.X, e.Y))
                {
                    // Proceed with the drag and drop, passing in the selected products.   
                    dataGridViewProducts.EndEdit();
                    // The drag payload pairs the ticked SKUs with the selected node's category;
                    // with no selected node, SelectedNode.Tag throws here.
                    var exportSelectedProducts = new ExportSelectedProducts();
                    exportSelectedProducts.Ids = ExportSkuGet();
                    
                    exportSelectedProducts.WebApiCategory = (treeViewCategories.SelectedNode.Tag as CategoryCachedInfo).Category;
                    DoDragDrop(exportSelectedProducts, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Accepts any drag over the grid as a copy.
        /// </summary>
        private void dataGridViewProducts_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// A click on the export column header toggles all ticks, the same as the menu item and the
        /// toolbar button.
        /// </summary>
        private void dataGridViewProducts_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == EXPORT_INDEX)
            {
                RowsExportSelectAll();
            }
        }

        /// <summary>
        /// A toggle driven by the first row: for rows [true, false, false], isSelect is false and
        /// every row is cleared; a null first cell converts to false, so all rows are ticked. Each
        /// assignment raises CellValueChanged, which updates ExportSelection row by row.
        /// </summary>
        private void RowsExportSelectAll()
        {
            if (dataGridViewProducts.Rows.Count == 0) return;

            var row0 = dataGridViewProducts.Rows[0];
            var isSelect = !Convert.ToBoolean(row0.Cells[EXPORT_INDEX].Value);

            foreach (DataGridViewRow row in dataGridViewProducts.Rows)
            {
                row.Cells[EXPORT_INDEX].Value = isSelect;
            }
            dataGridViewProducts.EndEdit();
        }

        private void selectAllForExportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RowsExportSelectAll();
         }

        private void productPageShowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProductPageShow();
        }

        private void toolStripButtonSelectAll_Click(object sender, EventArgs e)
        {
            RowsExportSelectAll();
        }
    }
}
