using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CatalogLoaderCommon;

namespace CatalogLoader
{
    /// <summary>
    /// Turns a price list table into products by the attribute each column is mapped to in the rules row
    /// (an image column also gives the product's image), skipping the first lines asked, and writes them
    /// as a .clp catalog into the application data folder.
    /// </summary>
    public class SimpleImporter : Runnable
    {
        /// <summary>
        /// The rows a run in demo mode imports.
        /// </summary>
        private const int DemoRowsCount = 10;

        public DataTable InputData;
        public DataGridViewRow RulesView;
        public Dictionary<string, string> UserName2Clp = new Dictionary<string, string>();
        public int IgnoreFirstLinesCount;
        public bool PriceUpdaterIsRun;
        public bool DemoMode;
        public bool FinishedWithSuccess { get; private set; }

        public event Action<SimpleImporter> OnTaskFinished;

        public override void MainProcess(object[] parameters, out object result)
        {
            base.MainProcess(parameters, out result);
            var root = Category.CreateRootCategory();
            var category = root.AddCategory(PriceUpdaterIsRun ? "Обновление цен" : "Товары", "1");
            int last = InputData.Rows.Count;
            if (DemoMode && last > IgnoreFirstLinesCount + DemoRowsCount)
            {
                last = IgnoreFirstLinesCount + DemoRowsCount;
                m_ti.AddLogInfo(string.Format("Demo mode: only the first {0} rows are imported", DemoRowsCount));
            }
            for (int r = IgnoreFirstLinesCount; r < last; r++)
            {
                var product = new Product();
                for (int c = 0; c < InputData.Columns.Count && c < RulesView.Cells.Count; c++)
                {
                    string attribute = Convert.ToString(RulesView.Cells[c].Value);
                    string value = InputData.Rows[r][c].ToString();
                    if (attribute.Length > 0 && value.Length > 0)
                    {
                        string clpName;
                        product.SetAttributeValue(UserName2Clp.TryGetValue(attribute, out clpName) ? clpName : attribute, value);
                        if (attribute == "SYS_PRODUCT_IMAGE_FULL")
                        {
                            product.ImageAdd(value, Path.GetFileName(value));
                        }
                    }
                }
                if ((PriceUpdaterIsRun ? product.Art : product.Name).Length == 0)
                {
                    continue;
                }
                product.ID = product.Art.Length > 0 ? product.Art : (r + 1).ToString();
                category.Products.Add(product);
            }
            DatabaseConverterHelper.ConvertCategory2Clp(root, Path.Combine(UtilSmall.ApplicationDataDirectory, "import" + UtilSmall.TimeLabelGet() + ".clp"), m_ti);
            m_ti.AddLogInfo(string.Format("{0} products imported", category.Products.Count));
        }

        /// <summary>
        /// Runs MainProcess on the calling (window's) thread, then raises OnTaskFinished and shows the whole
        /// log when asked for the outcome. A run in the background or into a log file is not offered here.
        /// </summary>
        public void RunStandartOnGui(LogViewMode logViewMode, bool inBackground, bool showLogOnSuccess, bool showLogOnError, bool logToFile)
        {
            try
            {
                object result;
                MainProcess(null, out result);
                FinishedWithSuccess = true;
            }
            catch (Exception e)
            {
                m_ti.AddLogError(e);
                FinishedWithSuccess = false;
            }
            OnTaskFinished?.Invoke(this);
            if (FinishedWithSuccess ? showLogOnSuccess : showLogOnError)
            {
                LogView.MsgBoxInfo(string.Join(Environment.NewLine, m_ti.Log));
            }
        }
    }
}
