/*
 * Shows a CSV or Excel file as a preview grid and lets the user map each column to a product
 * attribute key through a combo box in row 0. It keeps that mapping and the parse settings in a
 * template text file, and hands the whole table and the mapping row to a SimpleImporter. OpenFile
 * reads a preview through TableRead, puts the data in rows 1 and below, and builds one combo per
 * column. Changes to the delimiter, header flag or encoding reopen the file, and SaveState and
 * RestoreState carry the row-0 choices across that rebuild through the shared _columnSettings
 * list. Start checks that the required keys are mapped; RunImport then reads all rows and runs the
 * importer, or raises RunConverter when a handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CatalogLoader;
using CatalogLoaderCommon;
using CatalogLoaderCommon.Data;
using CatalogLoaderCommon.ResourcesCulture.SimpleWrapperResources;
using CatalogLoaderCommon.ResourcesCulture;


namespace DataConvertor
{
  public class SimpleWrapper: UserControl
  {
    public DataGridView dgvMain;
    public Button buttonRunConvertion;
    public GroupBox gbDelimiter;
    public GroupBox groupBoxRanges;
    public Button btnLoadFile;
    public GroupBox groupBoxIngores;
    public ComboBox cbEncoding;
    public Label labelEncoding;
    public Button buttonOpenFolderResults;
    public TextBox tbOther;
    public RadioButton rbOther;
    public RadioButton rbSemicolon;
    public RadioButton rbTab;
    public RadioButton rbComma;
    public CheckBox cbHasHeader;
    public Label label1;
    public TextBox tbQuote;
    public Label label3;
    public TextBox tbComment;
    public Label label2;
    public TextBox tbEscape;
    public TextBox tbFileName;
    public Button btnOpenFileDlg;
    public Label label5;
    public Label label4;
    public NumericUpDown udFirst;
    public ToolStrip toolStrip1;
    public ToolStripButton toolStripTemplateOpen;
    public ToolStripButton toolStripTemplateSave;
    public ToolStripDropDownButton toolStripTemplatesPreloaded;
    public ToolStripButton toolStripTemplateSaveAs;
    public ToolStripSeparator toolStripSeparator1;
    public ToolStripButton toolStripProcessStart;
    public ToolStripSeparator toolStripSeparator2;
    public ToolStripButton toolStripRuleAdd;
    public ToolStripButton toolStripScriptEdit;
    public Label labelFileName;
    public NumericUpDown udLast;
    public ToolStripLabel toolStripLabel1;

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Starts as tab to match rbTab, which the designer leaves checked; TableRead passes it to the
    /// CSV parser.
    /// </summary>
    private char _delimiter = '\t';
    /// <summary>
    /// Caption base taken from the active form's Tag at construction; TextSet appends the template
    /// file name to it.
    /// </summary>
    private string _origCaptionText = "";

    /// <summary>
    /// One entry per grid column (index, attribute key), filled by SaveState or a template and read
    /// by RestoreState and Start.
    /// </summary>
    private List<ColumnSetting> _columnSettings = new List<ColumnSetting>();
    /// <summary>
    /// Filled from a template's Settings block; TemplateOpen reopens the file named in its
    /// FileName.
    /// </summary>
    private SimpleTemplateSettings _simpleTemplateSettings = new SimpleTemplateSettings();
    /// <summary>
    /// Path of the last opened or saved template; while it is empty, Save falls through to Save As.
    /// </summary>
    private string _templateName = "";

    /// <summary>
    /// When true, the combos offer only SKU and price, and Start requires both to be mapped.
    /// </summary>
    public bool PriceUpdaterIsRun { get; set; }

    /// <summary>
    /// When set, it replaces the attribute list built from GrabberSettings in
    /// UserField2CatalogLoaderFieldName.
    /// </summary>
    public Dictionary<string,string> WellKnownColumns = null;

    /// <summary>
    /// Maps attribute key to caption; outside price-update mode, only keys found here appear in the
    /// combos.
    /// </summary>
    public Dictionary<string, string> AllowedAttrSchemaToAttrName { get; set; }

    public bool DemoMode { get; set; }

    public char Delimiter
    {
      get { return _delimiter; }
      set { _delimiter = value; }
    }

    private bool _ModeIsExcel = false;
    /// <summary>
    /// Setting true hides the CSV-only controls, the run button and the results button; setting
    /// false changes no control.
    /// </summary>
    public bool ModeIsExcel
    {
      get { return _ModeIsExcel; }
      set
      {
        _ModeIsExcel = value;
        if (_ModeIsExcel)
        {
          this.labelFileName.Text = "Excel";
          this.btnLoadFile.Visible = false;
          this.toolStripProcessStart.Visible = false;
          this.buttonOpenFolderResults.Visible = false;
          this.gbDelimiter.Visible = false;
          this.groupBoxRanges.Visible = false;
          this.cbEncoding.Visible = false;
          this.labelEncoding.Visible = false;
        }
      }

    }

    ExcelReader _excelReader = new ExcelReader();

    /// <summary>
    /// Replaced by a new instance on every RunImport, so a RunConverter handler reading this field
    /// gets the importer prepared for that run.
    /// </summary>
    public SimpleImporter simpleImporter = new SimpleImporter();

    /// <summary>
    /// These keys are what row-0 cells hold and what Start checks; SYS_PRODUCT_ART holds
    /// "SYS_PRODUCT_SKU".
    /// </summary>
    public string SYS_PRODUCT_NAME = "SYS_PRODUCT_NAME"; 
    public string SYS_PRODUCT_ART = "SYS_PRODUCT_SKU";
    public string SYS_PRODUCT_PRICE = "SYS_PRODUCT_PRICE";    
      



    /// <summary>
    /// Init must follow InitializeComponent, because OpenFile and Start depend on the map it
    /// builds. The encoding list puts three named encodings first, then UTF-8 without a byte-order
    /// mark, then every system encoding that the Contains check does not already find.
    /// </summary>
    public SimpleWrapper()
    {
      InitializeComponent();

      Init();      

      if (Form.ActiveForm!=null && Form.ActiveForm.Tag!= null)
       _origCaptionText = Form.ActiveForm.Tag.ToString();

       string[] encodingNames = {"windows-1251","utf-8", "utf-16", };
       foreach (var name in encodingNames)
       {
         var encoding = Encoding.GetEncoding(name);
         this.cbEncoding.Items.Add(new CbItem(encoding.EncodingName, encoding));
       }

      this.cbEncoding.Items.Add(new CbItem("Unicode(UTF-8 без BOM)", new UTF8Encoding(false)));

      foreach (var encodingInfo in Encoding.GetEncodings())
      {
        var encoding = Encoding.GetEncoding(encodingInfo.Name);
        var item = new CbItem(encoding.EncodingName, encoding);
        if (!this.cbEncoding.Items.Contains(item))
        {
          this.cbEncoding.Items.Add(item);
        }
      }
      
      // Index 0 makes windows-1251 the default; the SelectedValueChanged this raises loads nothing
      // because tbFileName is still empty.
      this.cbEncoding.SelectedIndex = 0;
    }

    /// <summary>
    /// Article is keyed through the SYS_PRODUCT_ART field, and the other attributes by literal
    /// strings.
    /// </summary>
    public void Init()
    {
      AllowedAttrSchemaToAttrName = new Dictionary<string, string>()
      {
        {SYS_PRODUCT_ART, SimpleWrapperResource.Article},
        {"SYS_PRODUCT_NAME", SimpleWrapperResource.ProductName},        
        {"SYS_PRODUCT_PRICE", SimpleWrapperResource.Price},        
        {"SYS_PRODUCT_DESC", SimpleWrapperResource.Description},
        {"SYS_PRODUCT_QUANTITY", SimpleWrapperResource.Quantity},
        {"SYS_PRODUCT_MANUFACTURER", SimpleWrapperResource.Manufacturer},        
        {"SYS_PRODUCT_IMAGE_FULL", SimpleWrapperResource.Image},
        {"SYS_PRODUCT_ORIG_URL", SimpleWrapperResource.Url},
      } ;
    }


    /// <summary>
    /// Rebuilds the grid from a preview read: row 0 holds one combo per column, and the data sits
    /// in rows 1 to N. For example, 3 columns and 100 preview rows give ColumnCount 3 and RowCount
    /// 101. If the grid already had columns, their mapping is saved first and restored by column
    /// index afterwards.
    /// </summary>
    public void OpenFile(string fileName)
    {
      var wasLoaded = false;
      if (this.dgvMain.ColumnCount > 0)
      {
        SaveState();
        wasLoaded = true;
      }

      try
      {
        // A null table leaves the grid and the mapping untouched.
        DataTable dt = TableRead(fileName, false);

        if (dt == null) return;

        dgvMain.ColumnCount = dt.Columns.Count;
        dgvMain.RowCount = dt.Rows.Count + 1;


        // Data rows are shifted down by one, so row 0 stays free for the mapping combos.
        for (var c = 0; c < dt.Columns.Count; c++)
          for (var r = 1; r <= dt.Rows.Count; r++)
          {
            dgvMain[c, r].Value = dt.Rows[r - 1][c].ToString();
          }

        DataGridViewComboBoxCell firstComboCell = null;

        for (var col = 0; col < dgvMain.ColumnCount; col++)
        {
          dgvMain.Columns[col].SortMode=DataGridViewColumnSortMode.NotSortable;
          dgvMain.Columns[col].Name = dt.Columns[col].ColumnName;
          var cbAttrNameCol = new DataGridViewComboBoxCell();
          if (firstComboCell == null)
          {
            firstComboCell = cbAttrNameCol;
          }

          // Each column gets its own list source; the first row is blank, so a column can be left
          // unmapped.
          DataTable tbl = new DataTable();
          tbl.Columns.Add(new DataColumn("Value", typeof(string)));
          tbl.Columns.Add(new DataColumn("Description", typeof(string)));


          // Only the keys are used here, in the order the map gives them, filtered through
          // AllowedAttrSchemaToAttrName.
          var clpAttributes = UserField2CatalogLoaderFieldName();
          tbl.Rows.Add("", "");
          // Добавили первую пустую колонку в ComboBox для создания "свободной колонки"

          if (PriceUpdaterIsRun)
          {
            tbl.Rows.Add(SYS_PRODUCT_ART, SimpleWrapperResource.Article);
            tbl.Rows.Add(SYS_PRODUCT_PRICE, SimpleWrapperResource.Price);
          }
          else
          {
            // Добавили остальные строки в ComboBox для создания правил для импорта товаров
            foreach (var wellKnownName in clpAttributes.Keys)
            {
              if (AllowedAttrSchemaToAttrName.ContainsKey(wellKnownName))
              {
                tbl.Rows.Add(wellKnownName, AllowedAttrSchemaToAttrName[wellKnownName]);
              }
            }

          }


          cbAttrNameCol.DataSource = tbl;
          cbAttrNameCol.ValueMember = "Value";
          cbAttrNameCol.DisplayMember = "Description";

          cbAttrNameCol.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
          cbAttrNameCol.Style.BackColor = Color.YellowGreen;
          this.dgvMain.Rows[0].Cells[col] = cbAttrNameCol;

        }

        // The grid took (0, 0) as its current cell before row 0 got its combo boxes, and Mono keeps
        // that old cell as the current one, so the first combo is made current anew.
        dgvMain.CurrentCell = null;
        dgvMain.CurrentCell = firstComboCell;

        // Columns wider than 250 after auto-sizing are fixed at 250; for example, a column sized
        // to 400 becomes 250.
        this.dgvMain.AutoResizeColumns();
        foreach (DataGridViewColumn c in this.dgvMain.Columns)
        {
          if (c.Width > 250)
          {
            c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            c.Width = 250;
          }
          
        }


        // With 100 data rows, RowCount is 101 and the maximum becomes 100, so at most every data
        // row can be skipped; NumericUpDown clamps a larger current value down to it.
        this.udFirst.Maximum = dgvMain.RowCount - 1;
        SetColor((int) this.udFirst.Value);

        if (wasLoaded) RestoreState();

        //Всплыание фокуса на имени атрибута
        if (firstComboCell != null)
        {
          // BeginInvoke defers the edit until the current message has been handled, after the grid
          // is rebuilt; the first combo drops down only if cell (0,0) is selected.
          this.BeginInvoke(new MethodInvoker(() =>
          {
            dgvMain.BeginEdit(true);

            if (dgvMain[0, 0].Selected)
            {
              var dcb = (this.dgvMain.EditingControl as DataGridViewComboBoxEditingControl);

              dcb.DroppedDown = true;
            }
          }));

        }
        
      }
      catch (Exception ex)
      {
        // Messages longer than 500 characters are cut to their first 500 before being shown.
        string msg = ex.Message.Length > 500 ? ex.Message.Substring(0, 500) : ex.Message;
        LogView.MsgBoxStop(msg);
      }
    }

    /// <summary>
    /// Reads a .csv file with the encoding, header, delimiter, quote, escape and comment chosen above
    /// (an empty box gives '\0', none), any other file as Excel; a preview takes the first 100 rows.
    /// </summary>
    DataTable TableRead(string fileName, bool returnAllData)
    {
      // The extension check ignores case, so ".CSV" is parsed as CSV; every other extension, .txt
      // included, goes to the Excel reader.
      if (Path.GetExtension(fileName).ToLower() != ".csv")
        return ExcelReader.GetDataTable(fileName, returnAllData);
      // Only the first character of each box is used; for example, "ab" in the quote box gives
      // 'a'.
      return CsvParser.ParseCsv(fileName, ((CbItem)this.cbEncoding.SelectedItem).Value, this.cbHasHeader.Checked, this.Delimiter,
        (this.tbQuote.Text + "\0")[0], (this.tbEscape.Text + "\0")[0], (this.tbComment.Text + "\0")[0], returnAllData ? 0 : 100);
    }

    /// <summary>
    /// Builds a map from each GrabberSettings attribute to itself; when WellKnownColumns is set,
    /// that map is returned instead and the built one is dropped. The importer receives the whole
    /// map, while OpenFile uses only its keys.
    /// </summary>
    Dictionary<string, string> UserField2CatalogLoaderFieldName()
    {
      Dictionary<string, string> clpFieldNames = new Dictionary<string, string>();
      foreach (var wellKnowAttr in GrabberSettings.AdditionalWelknownAttributes())
      {
        clpFieldNames[wellKnowAttr] = wellKnowAttr;
      }

      return this.WellKnownColumns == null ? clpFieldNames : this.WellKnownColumns;
    }

    private void dgvMain_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      // Under Mono a choice in a mapping combo leaves the item's display text as the cell's value;
      // row 0 holds the attribute key, so the text is turned back into its key.
      var cell = e.RowIndex == 0 ? this.dgvMain[e.ColumnIndex, 0] as DataGridViewComboBoxCell : null;
      // For example, a cell holding "Price" matches the row whose key is SYS_PRODUCT_PRICE and
      // gets that key back. The Value test skips rows whose caption equals their key, such as the
      // blank row, so writing the key back does not match again.
      var item = cell == null ? null : ((DataTable) cell.DataSource).Rows.Cast<DataRow>()
        .FirstOrDefault(r => Equals(r["Description"], cell.Value) && !Equals(r["Value"], cell.Value));
      if (item != null)
        cell.Value = item["Value"];
    }

    /// <summary>
    /// DropDownList forbids typed text, so a mapping cell can only take one of its list keys.
    /// </summary>
    private void dgvMain_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      if (e.Control is ComboBox)
      {
        ComboBox cb = e.Control as ComboBox;
        cb.DropDownStyle = ComboBoxStyle.DropDownList;
        cb.DropDownWidth = 250;
        // Mono's editor does not select the item of the key that the cell holds.
        cb.SelectedValue = Convert.ToString(this.dgvMain.CurrentCell.Value);
      }
    }

    public delegate void RunExcelConverter();

    /// <summary>
    /// When a handler is attached, RunImport calls it in place of the built-in run, after
    /// simpleImporter has been prepared.
    /// </summary>
    public event RunExcelConverter RunConverter;

    /// <summary>
    /// Reads the full table (returnAllData true), not the 100-row preview, and passes row 0 as the
    /// mapping rules. The number of leading rows to skip comes from udFirst.
    /// </summary>
    public void RunImport()
    {
      try
      {
        var table = TableRead(this.tbFileName.Text, true);

        // Each run gets an importer of its own, so its log and finish handler hold that run alone.
        simpleImporter = new SimpleImporter();

        simpleImporter.PriceUpdaterIsRun = this.PriceUpdaterIsRun;

        simpleImporter.InputData = table;

        simpleImporter.RulesView = this.dgvMain.Rows[0];

        simpleImporter.UserName2Clp = UserField2CatalogLoaderFieldName();

        simpleImporter.IgnoreFirstLinesCount = (int)this.udFirst.Value;


        simpleImporter.DemoMode = this.DemoMode;

        // Only a failed run shows a message; a successful one finishes without one.
        simpleImporter.OnTaskFinished += (o) =>
        {
          if (simpleImporter.FinishedWithSuccess)
          {
          }
          else
          {
            LogView.MsgBoxStop(SimpleWrapperResource.Error);
          }

        };

        if (RunConverter != null)
        {
          RunConverter();   
        }
        else
        {
          RunConverterCall();
        }



      }
      catch (Exception ex)
      {
        string msg = ex.Message.Length > 500 ? ex.Message.Substring(0, 500) : ex.Message;
        LogView.MsgBoxStop(msg);
      }
    }

    private void RunConverterCall()
    {
      this.simpleImporter.RunStandartOnGui(LogViewMode.All, false, true, true, false);
    }

    /// <summary>
    /// _columnSettings is kept; with no columns left, the next OpenFile neither saves nor restores
    /// a mapping.
    /// </summary>
    public void Clear()
    {
      this.dgvMain.Rows.Clear();
      this.dgvMain.Columns.Clear();
    }


    private void rbDelimiter_CheckedChanged(object sender, EventArgs e)
    {
      // The key comes from the control name, for example "rbSemicolon" gives "semicolon"; the
      // handler is also raised for the button being unchecked.
      switch ((sender as RadioButton).Name.Replace("rb", string.Empty).ToLower())
      {
        case "comma":
          {
            this.Delimiter = ',';
            break;
          }
        case "semicolon":
          {
            this.Delimiter = ';';
            break;
          }
        case "tab":
          {
            this.Delimiter = '\t';
            break;
          }
        case "other":
          {
            // Convert.ToChar needs exactly one character; an empty box leaves the delimiter as it
            // was.
            if (!string.IsNullOrEmpty(this.tbOther.Text))
              this.Delimiter = Convert.ToChar(this.tbOther.Text);
            break;
          }
      }

      // The file is reopened only once a grid exists; OpenFile carries the mapping across the
      // rebuild.
      if (this.dgvMain.RowCount > 0)
        OpenFile(this.tbFileName.Text);
    }

    private void tbOther_TextChanged(object sender, EventArgs e)
    {
      // Typing a custom delimiter selects the Other option; with Other already selected no
      // CheckedChanged comes, so the new character is taken here.
      if (this.rbOther.Checked)
        rbDelimiter_CheckedChanged(this.rbOther, e);
      else
        this.rbOther.Checked = true;
    }

    private void btnOpenFileDlg_Click(object sender, EventArgs e)
    {
      ExcelFileOpen();
    }

    [STAThread]
    public void ExcelFileOpen()
    {
      using (OpenFileDialog dlg = new OpenFileDialog())
      {
        // In Excel mode, only Excel files are offered.
        dlg.Filter =
          ModeIsExcel
              ? "Excel|*.xls*"
              : "Excel & Csv|*.xls*;*.csv|All files|*.*";

        dlg.Multiselect = false;
        Debug.Print("ExcelFileOpen: opening dialog");
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          Debug.Print("ExcelFileOpen: user select " + dlg.FileName);

          ExcelFilenameSet(dlg.FileName);
          this.OpenFile(dlg.FileName );
        }
      }
    }

    void ExcelFilenameSet(string fileName)
    {
      if (this.InvokeRequired)
      {
          this.BeginInvoke(new MethodInvoker(()=>{ ExcelFilenameSet(fileName);}));
      }
      this.tbFileName.Text = fileName;
    }

    private void btnLoadFile_Click(object sender, EventArgs e)
    {
      // tbFileName is read-only, so its path comes from the file dialog or from a template.
      if (!string.IsNullOrEmpty(this.tbFileName.Text))
      {
        if (new FileInfo(this.tbFileName.Text).Exists)
          OpenFile(this.tbFileName.Text);
        else LogView.MsgBoxExclamation("File not exist");
      }
      else LogView.MsgBoxExclamation("Please select file");

    }

    /// <summary>
    /// Paints every row white, then rows 1 to rowCount yellow as the skipped rows; row 0 holds the
    /// combos and is never painted. For example, rowCount 3 with RowCount 101 paints rows 1, 2 and
    /// 3; a rowCount of RowCount or more paints none.
    /// </summary>
    private void SetColor(int rowCount)
    {
      foreach (DataGridViewRow row in this.dgvMain.Rows)
        row.DefaultCellStyle.BackColor = Color.White;

      if (rowCount < this.dgvMain.RowCount)
      for (var r = 1; r < rowCount + 1; r++)
          this.dgvMain.Rows[r].DefaultCellStyle.BackColor = Color.Yellow;
    }

    private void udFirst_ValueChanged(object sender, EventArgs e)
    {
      SetColor((int) (sender as NumericUpDown).Value);
    }

    private void cbHasHeader_CheckedChanged(object sender, EventArgs e)
    {
      // Toggling the header flag reparses the file, keeping the mapping by column index.
      if (this.dgvMain.RowCount > 0)
        OpenFile(this.tbFileName.Text);
    }

    private void toolStripProcessStart_Click(object sender, EventArgs e)
    {
      Start();
    }

    /// <summary>
    /// EndEdit commits a pending combo choice before SaveState reads row 0. SaveState adds one
    /// entry per column, blank keys included, so the empty-template message appears only when the
    /// grid has no columns.
    /// </summary>
    void Start()
    {
      this.dgvMain.EndEdit();

      try
      {
        SaveState();
        if (_columnSettings.Count > 0)
        {
          bool isReady = false;

          if (PriceUpdaterIsRun)
          {
            var skuExists = _columnSettings.Any(columnSetting => columnSetting.Attribute == SYS_PRODUCT_ART);
            var priceExists = _columnSettings.Any(columnSetting => columnSetting.Attribute == SYS_PRODUCT_PRICE);

            isReady = skuExists && priceExists;
          }
          else
          {
            // In normal mode only the name key is required; price mode shows the same message when
            // SKU or price is missing.
            isReady = _columnSettings.Any(columnSetting => columnSetting.Attribute == "SYS_PRODUCT_NAME");
          }

          if (!isReady)
          {
            LogView.MsgBoxInfo(SimpleWrapperResource.ProductNameIsEmpty);
            return;
          }

          RunImport();
        }
        else
        {
          LogView.MsgBoxInfo(SimpleWrapperResource.ExportTemplateIsEmpty);
          return;
        }
      }
      catch
      {
      }
    }

    private void toolStripTemplateOpen_Click(object sender, EventArgs e)
    {
      using (OpenFileDialog dlg = new OpenFileDialog())
      {
        dlg.Filter = "*.stpl|*.stpl";
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          TemplateOpen(dlg.FileName);
          _templateName = dlg.FileName;
        }
      }
    }

    /// <summary>
    /// The template is "[CONFIG]" blocks, each a Settings or Rule header followed by its lines,
    /// which go with the header to StringArrayLoader. Saved files put Settings first, so any reopen
    /// caused by setting the header or delimiter controls, which refills _columnSettings through
    /// SaveState, happens before the Rule blocks are read. After a failure, the message is shown
    /// and the code still goes on to reopen the file named in the settings.
    /// </summary>
    private void TemplateOpen(String filePath)
    {
      try
      {
        TextSet(filePath);

        this.Cursor = Cursors.WaitCursor;
        string fileText = File.ReadAllText(filePath);

        // A block that starts with neither Rule nor Settings is skipped.
        var rules = fileText.Split(new string[] {"[CONFIG]"}, StringSplitOptions.RemoveEmptyEntries);

        _columnSettings.Clear();

        foreach (var rule in rules)
        {
          var ruleText = rule.Trim();

          var ruleLines = ruleText.Split(new string[] {"\r", "\n"}, StringSplitOptions.RemoveEmptyEntries);

          if (ruleText.StartsWith(@"Rule"))
          {
            var columnSetting = new ColumnSetting();
            StringArrayLoader.LoadFromLines(ruleLines, columnSetting);
            _columnSettings.Add(columnSetting);
          }
          else if (ruleText.StartsWith(@"Settings"))
          {
            StringArrayLoader.LoadFromLines(ruleLines, _simpleTemplateSettings);
            this.tbFileName.Text = _simpleTemplateSettings.FileName;
            // The stored delimiter must be a single character for Convert.ToChar.
            this.Delimiter = Convert.ToChar(_simpleTemplateSettings.Delimiter);
            this.cbHasHeader.Checked = _simpleTemplateSettings.HasHeader;
            this.tbQuote.Text = _simpleTemplateSettings.Quote;
            this.tbEscape.Text = _simpleTemplateSettings.Escape;
            this.tbComment.Text = _simpleTemplateSettings.Comment;
            // Values outside 0..1000, the designer maximum, make NumericUpDown throw, which lands
            // in the catch.
            this.udFirst.Value = _simpleTemplateSettings.IgnoreFirst;
            this.udLast.Value = _simpleTemplateSettings.IgnoreLast;


            // Checking a radio button raises rbDelimiter_CheckedChanged; for a custom delimiter,
            // the text box change also triggers a reopen.
            switch (this.Delimiter)
            {
              case '\t':
                this.rbTab.Checked = true;
                break;
              case ',':
                this.rbComma.Checked = true;
                break;
              case ';':
                this.rbSemicolon.Checked = true;
                break;
              default:
                this.rbOther.Checked = true;
                this.tbOther.Text = this.Delimiter.ToString();
                break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        ResumeLayout();
        this.Cursor = Cursors.Default;
        LogView.MsgBoxStop(ex.Message);
      }

      this.Cursor = Cursors.Default;

      // OpenFile keeps the grid's own mapping in _columnSettings; the template's rules are the ones restored.
      var templateRules = new List<ColumnSetting>(_columnSettings);
      OpenFile(_simpleTemplateSettings.FileName);
      _columnSettings = templateRules;
      RestoreState();
    }

    /// <summary>
    /// Gives a caption such as "&lt;base&gt; - name.stpl", using the file name without its folder.
    /// </summary>
    private void TextSet(string fPath)
    {
      if (Form.ActiveForm != null)
        Form.ActiveForm.Text = String.Format("{0} - {1}", _origCaptionText, new FileInfo(fPath).Name);
    }


    private void toolStripTemplateSave_Click(object sender, EventArgs e)
    {
      if (!string.IsNullOrEmpty(_templateName))
      {
        if (TemplateSave(_templateName))
          LogView.MsgBoxInfo(@"Шаблон сохранен");
      }
      else
      {
        toolStripTemplateSaveAs_Click(null, null);
      }
    }

    /// <summary>
    /// Replaces the file with a Settings block, then one Rule block per grid column holding its
    /// index and its row-0 key, blank when unmapped. For example, a price column at index 1 writes
    /// "ColumnIndex=1" and "Attribute=SYS_PRODUCT_PRICE". The delimiter is written as the character
    /// itself and HasHeader as True or False.
    /// </summary>
    bool TemplateSave(string filePath)
    {
      try
      {
        TextSet(filePath);

        if (File.Exists(filePath))
        {
          File.Delete(filePath);
        }

        File.AppendAllText(filePath, String.Format("[CONFIG]\r\n"));
        File.AppendAllText(filePath, String.Format("Settings\r\n"));
        File.AppendAllText(filePath, String.Format("FileName={0}\r\n", this.tbFileName.Text));
        File.AppendAllText(filePath, String.Format("Delimiter={0}\r\n", this.Delimiter));
        File.AppendAllText(filePath, String.Format("HasHeader={0}\r\n", this.cbHasHeader.Checked));
        File.AppendAllText(filePath, String.Format("Quote={0}\r\n", this.tbQuote.Text));
        File.AppendAllText(filePath, String.Format("Escape={0}\r\n", this.tbEscape.Text));
        File.AppendAllText(filePath, String.Format("Comment={0}\r\n", this.tbComment.Text));
        File.AppendAllText(filePath, String.Format("IgnoreFirst={0}\r\n", this.udFirst.Value));
        File.AppendAllText(filePath, String.Format("IgnoreLast={0}\r\n", this.udLast.Value));

        for (int i = 0; i < this.dgvMain.ColumnCount; i++)
        {
          File.AppendAllText(filePath, String.Format("[CONFIG]\r\n"));
          File.AppendAllText(filePath, String.Format("Rule\r\n"));
          File.AppendAllText(filePath, String.Format("ColumnIndex={0}\r\n", i));
          var c = this.dgvMain[i, 0];
          var selectedValue = c != null ? Convert.ToString(c.Value) : string.Empty;
          File.AppendAllText(filePath, String.Format("Attribute={0}\r\n", selectedValue));
        }
        return true;
      }
      catch (Exception ex)
      {
        LogView.MsgBoxStop(ex.Message);
        return false;
      }
    }

    /// <summary>
    /// _templateName takes the chosen path whatever TemplateSave returns.
    /// </summary>
    private void toolStripTemplateSaveAs_Click(object sender, EventArgs e)
    {
      using (SaveFileDialog dlg = new SaveFileDialog())
      {
        dlg.Filter = "*.stpl|*.stpl";

        if (dlg.ShowDialog() == DialogResult.OK)
        {
          TemplateSave(dlg.FileName);
          _templateName = dlg.FileName;
        }
      }
    }


    /// <summary>
    /// Stores the mapping by column position; Convert.ToString turns a null cell value into an
    /// empty string.
    /// </summary>
    void SaveState()
    {
      try
      {
        _columnSettings.Clear();
        for (int i = 0; i < this.dgvMain.ColumnCount; i++)
        {
          var c = this.dgvMain[i, 0];
          var selectedValue = c != null ? Convert.ToString(c.Value) : string.Empty;
          _columnSettings.Add(new ColumnSetting(i, selectedValue));
        }
      }
      catch (Exception)
      {
      }
    }

    void RestoreState()
    {
      // Closes the editor that the current combo opened while it was empty, so it can't write that
      // choice back over the restored value.
      this.dgvMain.EndEdit();
      // Settings are matched by column index only; with 5 saved entries and a file that now has 3
      // columns, only indexes 0 to 2 are restored.
      foreach (var cs in _columnSettings)
      {
        try
        {
          if (cs.ColumnIndex < this.dgvMain.ColumnCount)
          {
            this.dgvMain[cs.ColumnIndex, 0].Value = cs.Attribute;
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Any change of encoding rereads the current file, keeping the mapping.
    /// </summary>
    private void cbEncoding_SelectedValueChanged(object sender, EventArgs e)
    {
      if (!string.IsNullOrEmpty(this.tbFileName.Text))
        OpenFile(this.tbFileName.Text);
    }

    private void buttonRunConvertion_Click(object sender, EventArgs e)
    {
      Start();
    }

    private void buttonOpenFolderResults_Click(object sender, EventArgs e)
    {
      // Opens the export results folder through ProjectHelperCommon.
      ProjectHelperCommon.ExportFolderUIOpen();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout and wires the handlers. EditOnEnter opens a cell's editor as soon as it
    /// gets focus, and because users cannot add or delete rows, RowCount stays exactly what
    /// OpenFile sets. Both skip counters allow up to 1000 until OpenFile resets udFirst's maximum.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleWrapper));
      this.dgvMain = new DataGridView();
      this.gbDelimiter = new GroupBox();
      this.rbOther = new RadioButton();
      this.rbSemicolon = new RadioButton();
      this.rbTab = new RadioButton();
      this.rbComma = new RadioButton();
      this.tbOther = new TextBox();
      this.groupBoxRanges = new GroupBox();
      this.label3 = new Label();
      this.tbComment = new TextBox();
      this.label2 = new Label();
      this.tbEscape = new TextBox();
      this.label1 = new Label();
      this.tbQuote = new TextBox();
      this.cbHasHeader = new CheckBox();
      this.tbFileName = new TextBox();
      this.btnOpenFileDlg = new Button();
      this.btnLoadFile = new Button();
      this.groupBoxIngores = new GroupBox();
      this.udLast = new NumericUpDown();
      this.udFirst = new NumericUpDown();
      this.label5 = new Label();
      this.label4 = new Label();
      this.toolStrip1 = new ToolStrip();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.toolStripSeparator2 = new ToolStripSeparator();
      this.toolStripLabel1 = new ToolStripLabel();
      this.labelFileName = new Label();
      this.cbEncoding = new ComboBox();
      this.labelEncoding = new Label();
      this.buttonRunConvertion = new Button();
      this.buttonOpenFolderResults = new Button();
      this.toolStripTemplateOpen = new ToolStripButton();
      this.toolStripTemplateSave = new ToolStripButton();
      this.toolStripTemplateSaveAs = new ToolStripButton();
      this.toolStripTemplatesPreloaded = new ToolStripDropDownButton();
      this.toolStripProcessStart = new ToolStripButton();
      this.toolStripRuleAdd = new ToolStripButton();
      this.toolStripScriptEdit = new ToolStripButton();
      ((System.ComponentModel.ISupportInitialize)(this.dgvMain)).BeginInit();
      this.gbDelimiter.SuspendLayout();
      this.groupBoxRanges.SuspendLayout();
      this.groupBoxIngores.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udLast)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.udFirst)).BeginInit();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // dgvMain
      // 
      resources.ApplyResources(this.dgvMain, "dgvMain");
      this.dgvMain.AllowUserToAddRows = false;
      this.dgvMain.AllowUserToDeleteRows = false;
      this.dgvMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvMain.EditMode = DataGridViewEditMode.EditOnEnter;
      this.dgvMain.Name = "dgvMain";
      this.dgvMain.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgvMain_EditingControlShowing);
      this.dgvMain.CellValueChanged += new DataGridViewCellEventHandler(this.dgvMain_CellValueChanged);
      // 
      // gbDelimiter
      // 
      resources.ApplyResources(this.gbDelimiter, "gbDelimiter");
      this.gbDelimiter.Controls.Add(this.rbOther);
      this.gbDelimiter.Controls.Add(this.rbSemicolon);
      this.gbDelimiter.Controls.Add(this.rbTab);
      this.gbDelimiter.Controls.Add(this.rbComma);
      this.gbDelimiter.Controls.Add(this.tbOther);
      this.gbDelimiter.Name = "gbDelimiter";
      this.gbDelimiter.TabStop = false;
      // 
      // rbOther
      // 
      resources.ApplyResources(this.rbOther, "rbOther");
      this.rbOther.Name = "rbOther";
      this.rbOther.UseVisualStyleBackColor = true;
      this.rbOther.CheckedChanged += new EventHandler(this.rbDelimiter_CheckedChanged);
      // 
      // rbSemicolon
      // 
      resources.ApplyResources(this.rbSemicolon, "rbSemicolon");
      this.rbSemicolon.Name = "rbSemicolon";
      this.rbSemicolon.UseVisualStyleBackColor = true;
      this.rbSemicolon.CheckedChanged += new EventHandler(this.rbDelimiter_CheckedChanged);
      // 
      // rbTab
      // 
      resources.ApplyResources(this.rbTab, "rbTab");
      this.rbTab.Checked = true;
      this.rbTab.Name = "rbTab";
      this.rbTab.TabStop = true;
      this.rbTab.UseVisualStyleBackColor = true;
      this.rbTab.CheckedChanged += new EventHandler(this.rbDelimiter_CheckedChanged);
      // 
      // rbComma
      // 
      resources.ApplyResources(this.rbComma, "rbComma");
      this.rbComma.Name = "rbComma";
      this.rbComma.UseVisualStyleBackColor = true;
      this.rbComma.CheckedChanged += new EventHandler(this.rbDelimiter_CheckedChanged);
      // 
      // tbOther
      // 
      resources.ApplyResources(this.tbOther, "tbOther");
      this.tbOther.Name = "tbOther";
      this.tbOther.TextChanged += new EventHandler(this.tbOther_TextChanged);
      // 
      // groupBoxRanges
      // 
      resources.ApplyResources(this.groupBoxRanges, "groupBoxRanges");
      this.groupBoxRanges.Controls.Add(this.label3);
      this.groupBoxRanges.Controls.Add(this.tbComment);
      this.groupBoxRanges.Controls.Add(this.label2);
      this.groupBoxRanges.Controls.Add(this.tbEscape);
      this.groupBoxRanges.Controls.Add(this.label1);
      this.groupBoxRanges.Controls.Add(this.tbQuote);
      this.groupBoxRanges.Controls.Add(this.cbHasHeader);
      this.groupBoxRanges.Name = "groupBoxRanges";
      this.groupBoxRanges.TabStop = false;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // tbComment
      // 
      resources.ApplyResources(this.tbComment, "tbComment");
      this.tbComment.Name = "tbComment";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // tbEscape
      // 
      resources.ApplyResources(this.tbEscape, "tbEscape");
      this.tbEscape.Name = "tbEscape";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // tbQuote
      // 
      resources.ApplyResources(this.tbQuote, "tbQuote");
      this.tbQuote.Name = "tbQuote";
      // 
      // cbHasHeader
      // 
      resources.ApplyResources(this.cbHasHeader, "cbHasHeader");
      this.cbHasHeader.Name = "cbHasHeader";
      this.cbHasHeader.UseVisualStyleBackColor = true;
      this.cbHasHeader.CheckedChanged += new EventHandler(this.cbHasHeader_CheckedChanged);
      // 
      // tbFileName
      // 
      resources.ApplyResources(this.tbFileName, "tbFileName");
      this.tbFileName.Name = "tbFileName";
      this.tbFileName.ReadOnly = true;
      // 
      // btnOpenFileDlg
      // 
      resources.ApplyResources(this.btnOpenFileDlg, "btnOpenFileDlg");
      this.btnOpenFileDlg.Name = "btnOpenFileDlg";
      this.btnOpenFileDlg.UseVisualStyleBackColor = true;
      this.btnOpenFileDlg.Click += new EventHandler(this.btnOpenFileDlg_Click);
      // 
      // btnLoadFile
      // 
      resources.ApplyResources(this.btnLoadFile, "btnLoadFile");
      this.btnLoadFile.Name = "btnLoadFile";
      this.btnLoadFile.UseVisualStyleBackColor = true;
      this.btnLoadFile.Click += new EventHandler(this.btnLoadFile_Click);
      // 
      // groupBoxIngores
      // 
      resources.ApplyResources(this.groupBoxIngores, "groupBoxIngores");
      this.groupBoxIngores.Controls.Add(this.udLast);
      this.groupBoxIngores.Controls.Add(this.udFirst);
      this.groupBoxIngores.Controls.Add(this.label5);
      this.groupBoxIngores.Controls.Add(this.label4);
      this.groupBoxIngores.Name = "groupBoxIngores";
      this.groupBoxIngores.TabStop = false;
      // 
      // udLast
      // 
      resources.ApplyResources(this.udLast, "udLast");
      this.udLast.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
      this.udLast.Name = "udLast";
      // 
      // udFirst
      // 
      resources.ApplyResources(this.udFirst, "udFirst");
      this.udFirst.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
      this.udFirst.Name = "udFirst";
      this.udFirst.ValueChanged += new EventHandler(this.udFirst_ValueChanged);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // toolStrip1
      // 
      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.Items.AddRange(new ToolStripItem[] {
        this.toolStripTemplateOpen,
        this.toolStripTemplateSave,
        this.toolStripTemplateSaveAs,
        this.toolStripTemplatesPreloaded,
        this.toolStripSeparator1,
        this.toolStripProcessStart,
        this.toolStripSeparator2,
        this.toolStripRuleAdd,
        this.toolStripScriptEdit,
        this.toolStripLabel1});
      this.toolStrip1.Name = "toolStrip1";
      // 
      // toolStripSeparator1
      // 
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      // 
      // toolStripSeparator2
      // 
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      // 
      // toolStripLabel1
      // 
      resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
      this.toolStripLabel1.Name = "toolStripLabel1";
      // 
      // labelFileName
      // 
      resources.ApplyResources(this.labelFileName, "labelFileName");
      this.labelFileName.Name = "labelFileName";
      // 
      // cbEncoding
      // 
      resources.ApplyResources(this.cbEncoding, "cbEncoding");
      this.cbEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbEncoding.FormattingEnabled = true;
      this.cbEncoding.Name = "cbEncoding";
      this.cbEncoding.SelectedValueChanged += new EventHandler(this.cbEncoding_SelectedValueChanged);
      // 
      // labelEncoding
      // 
      resources.ApplyResources(this.labelEncoding, "labelEncoding");
      this.labelEncoding.Name = "labelEncoding";
      // 
      // buttonRunConvertion
      // 
      resources.ApplyResources(this.buttonRunConvertion, "buttonRunConvertion");
      this.buttonRunConvertion.Name = "buttonRunConvertion";
      this.buttonRunConvertion.UseVisualStyleBackColor = true;
      this.buttonRunConvertion.Click += new EventHandler(this.buttonRunConvertion_Click);
      // 
      // buttonOpenFolderResults
      // 
      resources.ApplyResources(this.buttonOpenFolderResults, "buttonOpenFolderResults");
      this.buttonOpenFolderResults.Name = "buttonOpenFolderResults";
      this.buttonOpenFolderResults.UseVisualStyleBackColor = true;
      this.buttonOpenFolderResults.Click += new EventHandler(this.buttonOpenFolderResults_Click);
      // 
      // toolStripTemplateOpen
      // 
      resources.ApplyResources(this.toolStripTemplateOpen, "toolStripTemplateOpen");
      this.toolStripTemplateOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripTemplateOpen.Image = Resources.folder;
      this.toolStripTemplateOpen.Name = "toolStripTemplateOpen";
      this.toolStripTemplateOpen.Click += new EventHandler(this.toolStripTemplateOpen_Click);
      // 
      // toolStripTemplateSave
      // 
      resources.ApplyResources(this.toolStripTemplateSave, "toolStripTemplateSave");
      this.toolStripTemplateSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripTemplateSave.Image = Resources.disk_blue;
      this.toolStripTemplateSave.Name = "toolStripTemplateSave";
      this.toolStripTemplateSave.Click += new EventHandler(this.toolStripTemplateSave_Click);
      // 
      // toolStripTemplateSaveAs
      // 
      resources.ApplyResources(this.toolStripTemplateSaveAs, "toolStripTemplateSaveAs");
      this.toolStripTemplateSaveAs.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripTemplateSaveAs.Image = Resources.disk_blue_window;
      this.toolStripTemplateSaveAs.Name = "toolStripTemplateSaveAs";
      this.toolStripTemplateSaveAs.Click += new EventHandler(this.toolStripTemplateSaveAs_Click);
      // 
      // toolStripTemplatesPreloaded
      // 
      resources.ApplyResources(this.toolStripTemplatesPreloaded, "toolStripTemplatesPreloaded");
      this.toolStripTemplatesPreloaded.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripTemplatesPreloaded.Image = Resources.document_dirty;
      this.toolStripTemplatesPreloaded.Name = "toolStripTemplatesPreloaded";
      // 
      // toolStripProcessStart
      // 
      resources.ApplyResources(this.toolStripProcessStart, "toolStripProcessStart");
      this.toolStripProcessStart.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripProcessStart.Image = Resources.media_fast_forward;
      this.toolStripProcessStart.Name = "toolStripProcessStart";
      this.toolStripProcessStart.Click += new EventHandler(this.toolStripProcessStart_Click);
      // 
      // toolStripRuleAdd
      // 
      resources.ApplyResources(this.toolStripRuleAdd, "toolStripRuleAdd");
      this.toolStripRuleAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripRuleAdd.Image = Resources.document_new;
      this.toolStripRuleAdd.Name = "toolStripRuleAdd";
      // 
      // toolStripScriptEdit
      // 
      resources.ApplyResources(this.toolStripScriptEdit, "toolStripScriptEdit");
      this.toolStripScriptEdit.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripScriptEdit.Image = Resources.edit;
      this.toolStripScriptEdit.Name = "toolStripScriptEdit";
      // 
      // SimpleWrapper
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.buttonOpenFolderResults);
      this.Controls.Add(this.buttonRunConvertion);
      this.Controls.Add(this.labelEncoding);
      this.Controls.Add(this.cbEncoding);
      this.Controls.Add(this.labelFileName);
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.groupBoxIngores);
      this.Controls.Add(this.btnLoadFile);
      this.Controls.Add(this.btnOpenFileDlg);
      this.Controls.Add(this.tbFileName);
      this.Controls.Add(this.groupBoxRanges);
      this.Controls.Add(this.gbDelimiter);
      this.Controls.Add(this.dgvMain);
      this.Name = "SimpleWrapper";
      ((System.ComponentModel.ISupportInitialize)(this.dgvMain)).EndInit();
      this.gbDelimiter.ResumeLayout(false);
      this.gbDelimiter.PerformLayout();
      this.groupBoxRanges.ResumeLayout(false);
      this.groupBoxRanges.PerformLayout();
      this.groupBoxIngores.ResumeLayout(false);
      this.groupBoxIngores.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.udLast)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.udFirst)).EndInit();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
