namespace CatalogLoaderWebAPIUI
{
    partial class WebContentUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebContentUserControl));
            this.panelTop = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonProductPageShow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMoveTop = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMovePrev = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMoveEnd = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewCategories = new System.Windows.Forms.TreeView();
            this.comboBoxDatabases = new System.Windows.Forms.ComboBox();
            this.dataGridViewProducts = new System.Windows.Forms.DataGridView();
            this.SelectedForExport = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.sKUDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.manufacturerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imagesCountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productsDataTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.uIDataSet = new CatalogLoaderWebAPIUI.UIDataSet();
            this.contextMenuStripDataGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllForExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.productPageShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonSelectAll = new System.Windows.Forms.ToolStripButton();
            this.panelTop.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProducts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.productsDataTableBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uIDataSet)).BeginInit();
            this.contextMenuStripDataGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.toolStrip);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(603, 35);
            this.panelTop.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonProductPageShow,
            this.toolStripSeparator2,
            this.toolStripButtonMoveTop,
            this.toolStripButtonMovePrev,
            this.toolStripButtonMoveNext,
            this.toolStripButtonMoveEnd,
            this.toolStripButtonSelectAll,
            this.toolStripButtonExport});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(603, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonProductPageShow
            // 
            this.toolStripButtonProductPageShow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonProductPageShow.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonProductPageShow.Image")));
            this.toolStripButtonProductPageShow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonProductPageShow.Name = "toolStripButtonProductPageShow";
            this.toolStripButtonProductPageShow.Size = new System.Drawing.Size(154, 22);
            this.toolStripButtonProductPageShow.Text = "Показать карточку товара";
            this.toolStripButtonProductPageShow.Click += new System.EventHandler(this.toolStripButtonProductPageShow_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonMoveTop
            // 
            this.toolStripButtonMoveTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonMoveTop.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMoveTop.Image")));
            this.toolStripButtonMoveTop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMoveTop.Name = "toolStripButtonMoveTop";
            this.toolStripButtonMoveTop.Size = new System.Drawing.Size(61, 22);
            this.toolStripButtonMoveTop.Text = "В начало";
            // 
            // toolStripButtonMovePrev
            // 
            this.toolStripButtonMovePrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonMovePrev.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMovePrev.Image")));
            this.toolStripButtonMovePrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMovePrev.Name = "toolStripButtonMovePrev";
            this.toolStripButtonMovePrev.Size = new System.Drawing.Size(42, 22);
            this.toolStripButtonMovePrev.Text = "Пред.";
            // 
            // toolStripButtonMoveNext
            // 
            this.toolStripButtonMoveNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonMoveNext.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMoveNext.Image")));
            this.toolStripButtonMoveNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMoveNext.Name = "toolStripButtonMoveNext";
            this.toolStripButtonMoveNext.Size = new System.Drawing.Size(41, 22);
            this.toolStripButtonMoveNext.Text = "След.";
            // 
            // toolStripButtonMoveEnd
            // 
            this.toolStripButtonMoveEnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonMoveEnd.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMoveEnd.Image")));
            this.toolStripButtonMoveEnd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMoveEnd.Name = "toolStripButtonMoveEnd";
            this.toolStripButtonMoveEnd.Size = new System.Drawing.Size(54, 22);
            this.toolStripButtonMoveEnd.Text = "В конец";
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonExport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExport.Image")));
            this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Size = new System.Drawing.Size(99, 19);
            this.toolStripButtonExport.Text = "Импортировать";
            this.toolStripButtonExport.Click += new System.EventHandler(this.toolStripButtonExport_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 35);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewCategories);
            this.splitContainer1.Panel1.Controls.Add(this.comboBoxDatabases);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dataGridViewProducts);
            this.splitContainer1.Size = new System.Drawing.Size(603, 265);
            this.splitContainer1.SplitterDistance = 201;
            this.splitContainer1.TabIndex = 1;
            // 
            // treeViewCategories
            // 
            this.treeViewCategories.AllowDrop = true;
            this.treeViewCategories.CheckBoxes = true;
            this.treeViewCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewCategories.Location = new System.Drawing.Point(0, 21);
            this.treeViewCategories.Name = "treeViewCategories";
            this.treeViewCategories.Size = new System.Drawing.Size(201, 244);
            this.treeViewCategories.TabIndex = 1;
            this.treeViewCategories.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCategories_AfterCheck);
            this.treeViewCategories.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewCategories_ItemDrag);
            this.treeViewCategories.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewCategories_NodeMouseClick);
            this.treeViewCategories.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeViewCategoriesNodeMouseDoubleClick);
            this.treeViewCategories.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewCategories_DragEnter);
            // 
            // comboBoxDatabases
            // 
            this.comboBoxDatabases.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboBoxDatabases.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDatabases.FormattingEnabled = true;
            this.comboBoxDatabases.Location = new System.Drawing.Point(0, 0);
            this.comboBoxDatabases.Name = "comboBoxDatabases";
            this.comboBoxDatabases.Size = new System.Drawing.Size(201, 21);
            this.comboBoxDatabases.TabIndex = 0;
            this.comboBoxDatabases.SelectedIndexChanged += new System.EventHandler(this.comboBoxDatabases_SelectedIndexChanged);
            // 
            // dataGridViewProducts
            // 
            this.dataGridViewProducts.AllowDrop = true;
            this.dataGridViewProducts.AllowUserToAddRows = false;
            this.dataGridViewProducts.AllowUserToDeleteRows = false;
            this.dataGridViewProducts.AutoGenerateColumns = false;
            this.dataGridViewProducts.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewProducts.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewProducts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewProducts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SelectedForExport,
            this.sKUDataGridViewTextBoxColumn,
            this.manufacturerDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.imagesCountDataGridViewTextBoxColumn});
            this.dataGridViewProducts.ContextMenuStrip = this.contextMenuStripDataGrid;
            this.dataGridViewProducts.DataSource = this.productsDataTableBindingSource;
            this.dataGridViewProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewProducts.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewProducts.MultiSelect = false;
            this.dataGridViewProducts.Name = "dataGridViewProducts";
            this.dataGridViewProducts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewProducts.Size = new System.Drawing.Size(398, 265);
            this.dataGridViewProducts.TabIndex = 0;
            this.dataGridViewProducts.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewProducts_CellValueChanged);
            this.dataGridViewProducts.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewProducts_ColumnHeaderMouseClick);
            this.dataGridViewProducts.DragOver += new System.Windows.Forms.DragEventHandler(this.dataGridViewProducts_DragOver);
            this.dataGridViewProducts.DoubleClick += new System.EventHandler(this.dataGridViewProducts_DoubleClick);
            this.dataGridViewProducts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridViewProducts_MouseDown);
            this.dataGridViewProducts.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGridViewProducts_MouseMove);
            // 
            // SelectedForExport
            // 
            this.SelectedForExport.HeaderText = "Export";
            this.SelectedForExport.Name = "SelectedForExport";
            this.SelectedForExport.Width = 43;
            // 
            // sKUDataGridViewTextBoxColumn
            // 
            this.sKUDataGridViewTextBoxColumn.DataPropertyName = "SKU";
            this.sKUDataGridViewTextBoxColumn.HeaderText = "SKU";
            this.sKUDataGridViewTextBoxColumn.Name = "sKUDataGridViewTextBoxColumn";
            this.sKUDataGridViewTextBoxColumn.ReadOnly = true;
            this.sKUDataGridViewTextBoxColumn.Width = 54;
            // 
            // manufacturerDataGridViewTextBoxColumn
            // 
            this.manufacturerDataGridViewTextBoxColumn.DataPropertyName = "Manufacturer";
            this.manufacturerDataGridViewTextBoxColumn.HeaderText = "Manufacturer";
            this.manufacturerDataGridViewTextBoxColumn.Name = "manufacturerDataGridViewTextBoxColumn";
            this.manufacturerDataGridViewTextBoxColumn.ReadOnly = true;
            this.manufacturerDataGridViewTextBoxColumn.Visible = false;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.FillWeight = 400F;
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameDataGridViewTextBoxColumn.Width = 60;
            // 
            // imagesCountDataGridViewTextBoxColumn
            // 
            this.imagesCountDataGridViewTextBoxColumn.DataPropertyName = "ImagesCount";
            this.imagesCountDataGridViewTextBoxColumn.HeaderText = "ImagesCount";
            this.imagesCountDataGridViewTextBoxColumn.Name = "imagesCountDataGridViewTextBoxColumn";
            this.imagesCountDataGridViewTextBoxColumn.ReadOnly = true;
            this.imagesCountDataGridViewTextBoxColumn.Visible = false;
            // 
            // productsDataTableBindingSource
            // 
            this.productsDataTableBindingSource.DataMember = "ProductsDataTable";
            this.productsDataTableBindingSource.DataSource = this.uIDataSet;
            // 
            // uIDataSet
            // 
            this.uIDataSet.DataSetName = "UIDataSet";
            this.uIDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // contextMenuStripDataGrid
            // 
            this.contextMenuStripDataGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllForExportToolStripMenuItem,
            this.productPageShowToolStripMenuItem});
            this.contextMenuStripDataGrid.Name = "contextMenuStripDataGrid";
            this.contextMenuStripDataGrid.Size = new System.Drawing.Size(255, 48);
            // 
            // selectAllForExportToolStripMenuItem
            // 
            this.selectAllForExportToolStripMenuItem.Name = "selectAllForExportToolStripMenuItem";
            this.selectAllForExportToolStripMenuItem.Size = new System.Drawing.Size(254, 22);
            this.selectAllForExportToolStripMenuItem.Text = "Выделить все \\ Снять выделение";
            this.selectAllForExportToolStripMenuItem.Click += new System.EventHandler(this.selectAllForExportToolStripMenuItem_Click);
            // 
            // productPageShowToolStripMenuItem
            // 
            this.productPageShowToolStripMenuItem.Name = "productPageShowToolStripMenuItem";
            this.productPageShowToolStripMenuItem.Size = new System.Drawing.Size(254, 22);
            this.productPageShowToolStripMenuItem.Text = "Показать карточку товара";
            this.productPageShowToolStripMenuItem.Click += new System.EventHandler(this.productPageShowToolStripMenuItem_Click);
            // 
            // toolStripButtonSelectAll
            // 
            this.toolStripButtonSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSelectAll.Image")));
            this.toolStripButtonSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSelectAll.Name = "toolStripButtonSelectAll";
            this.toolStripButtonSelectAll.Size = new System.Drawing.Size(199, 22);
            this.toolStripButtonSelectAll.Text = "Выделить все \\ Убрать выбранное";
            this.toolStripButtonSelectAll.Click += new System.EventHandler(this.toolStripButtonSelectAll_Click);
            // 
            // WebContentUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelTop);
            this.Name = "WebContentUserControl";
            this.Size = new System.Drawing.Size(603, 300);
            this.Load += new System.EventHandler(this.WebContentUserControl_Load);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewProducts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.productsDataTableBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uIDataSet)).EndInit();
            this.contextMenuStripDataGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ComboBox comboBoxDatabases;
        private System.Windows.Forms.DataGridView dataGridViewProducts;
        private System.Windows.Forms.BindingSource productsDataTableBindingSource;
        private UIDataSet uIDataSet;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonProductPageShow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveTop;
        private System.Windows.Forms.ToolStripButton toolStripButtonMovePrev;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveNext;
        private System.Windows.Forms.ToolStripButton toolStripButtonMoveEnd;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SelectedForExport;
        private System.Windows.Forms.DataGridViewTextBoxColumn sKUDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn manufacturerDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn imagesCountDataGridViewTextBoxColumn;
        private System.Windows.Forms.ToolStripButton toolStripButtonExport;
        public System.Windows.Forms.TreeView treeViewCategories;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDataGrid;
        private System.Windows.Forms.ToolStripMenuItem selectAllForExportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem productPageShowToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonSelectAll;
    }
}
