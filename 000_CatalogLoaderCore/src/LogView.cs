using System.Windows.Forms;

namespace CatalogLoaderCommon
{
    /// <summary>
    /// Message boxes the programs show to the user.
    /// </summary>
    public static class LogView
    {
        public static void MsgBoxStop(string text)
        {
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        public static void MsgBoxInfo(string text)
        {
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
