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
        public readonly WebContentProductPageUserControl ProductPage = new WebContentProductPageUserControl { Dock = DockStyle.Fill };

        public ProductPageDlg()
        {
            Text = "Карточка товара";
            Width = 820;
            Height = 400;
            Controls.Add(ProductPage);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ProductPage.Product = Product;
            ProductPage.ShowProduct();
        }
    }
}
