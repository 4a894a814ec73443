/*
 * Renders one product as an HTML page in an embedded web browser. ShowProduct joins three table
 * sections (fixed system attributes, the product's dynamic attributes, then its images) and hands
 * the result to the browser. The Product field must be set before ShowProduct is called, because
 * every helper reads it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CatalogLoaderCommon;

namespace CatalogLoaderWebAPIUI
{
    public class WebContentProductPageUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Assigned by the caller before ShowProduct; if it is null, the first attribute lookup
        /// throws.
        /// </summary>
        public Product Product;

        public WebContentProductPageUserControl()
        {
            InitializeComponent();
        }

        public void ShowProduct()
        {
            string html = GetGeneralDescs(Product);

            html += GetDynamicAttributes(Product);

            html += GetImages();

            // Setting DocumentText replaces the whole page, so each call re-renders from scratch.
            webBrowser.DocumentText = html;
        }

        string GetImages()
        {
            
            // Each key is used as the image address in the img tag, and each value is shown as the
            // file name.
            Dictionary<string, string> pics = Product.ImagesGet();
            
            // The heading count includes every entry, one per image.
            string html = string.Format("<h1>Изображения товара ({0})</h1>", pics.Count);

            foreach (KeyValuePair<string, string> es in pics)
            {
                html += string.Format("<tr><td>Название файла изображения: {0}</td></tr>", es.Value);
                html += string.Format("<tr><td>Ссылка на изображение: {0}</td></tr>", es.Key);
                html += string.Format("<tr><td><img src=\"{0}\"></td></tr>", es.Key);
            }

            // The heading is wrapped inside the table together with the rows.
            html = string.Format("<table width='100%' border='1'>{0}</table>", html);
            return html;
        }

        string GetDynamicAttributes(Product p)
        {
            string txt = "<h1>Параметры товара</h1>";

            var dynamicAttributes = p.GetDynamicAttributes();

            foreach (var es in dynamicAttributes)
            {
                // The key becomes the shown label and the value is the attribute name looked up,
                // so an attribute whose value is empty adds no row.
                txt += Get1ProdAttr(p, es.Key, es.Value);
            }

            txt = string.Format("<table width='100%' border='1'>{0}</table>", txt);
            return txt;
        }


        string GetGeneralDescs(Product p)
        {
            string txt = "<h1>Общее описание товара</h1>";

            // The first argument is the shown label and the second is the attribute name looked up
            // on the product.
            txt += Get1ProdAttr(p, "Имя товара", "SYS_PRODUCT_NAME");
            txt += Get1ProdAttr(p, "ID", "SYS_PRODUCT_SKU");
            txt += Get1ProdAttr(p, "Цена", "SYS_PRODUCT_PRICE");
            txt += Get1ProdAttr(p, "Краткое описание", "SYS_PRODUCT_DESC_SMALL");
            txt += Get1ProdAttr(p, "Полное описание", "SYS_PRODUCT_DESC");

            txt = string.Format("<table width='100%' border='1'>{0}</table>", txt);

            return txt;
        }

        string Get1ProdAttr(Product p, string humanName, string clName)
        {
            // Null or empty values yield an empty string, so attributes with no value leave no
            // row.
            string val = p.GetAttributeValue(clName);

            if (string.IsNullOrEmpty(val))
                return "";

            string txt = @"
<tr>
    <td style='width=180px;vertical-align:top'>
        <b>[humanName]</b>
    </td>
    <td>
        <div>
            [attrValue]
        </div>
    </td>
</tr>
".Replace("[humanName]", humanName).Replace("[attrValue]", val);

            return txt;
        }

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
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(796, 335);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // WebContentProductPageUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser);
            this.Name = "WebContentProductPageUserControl";
            this.Size = new System.Drawing.Size(796, 335);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.WebBrowser webBrowser;

        private System.ComponentModel.IContainer components = null;
    }
}
