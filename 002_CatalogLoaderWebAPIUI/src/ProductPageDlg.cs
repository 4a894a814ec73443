/*
 * Hosts a product page control that fills the window. The caller sets Product before showing the
 * dialog, and OnLoad hands it to the control and asks it to render.
 */
using System;
using System.Windows.Forms;
using CatalogLoaderCommon;

namespace CatalogLoaderWebAPIUI
{
    /// <summary>
    /// A dialog that shows its Product's card.
    /// </summary>
    public class ProductPageDlg : Form
    {
        public Product Product;
        private readonly WebContentProductPageUserControl _productPage = new WebContentProductPageUserControl { Dock = DockStyle.Fill };

        public ProductPageDlg()
        {
            Text = "Карточка товара";
            Width = 820;
            Height = 400;
            Controls.Add(_productPage);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Product is read only at load, so setting it after the dialog is shown does not
            // refresh the card.
            _productPage.Product = Product;
            _productPage.ShowProduct();
        }
    }
}
