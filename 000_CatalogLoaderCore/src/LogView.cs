using System.Windows.Forms;

namespace CatalogLoaderCommon
{
    /// <summary>
    /// Which of a task's log lines are shown to the user when it ends.
    /// </summary>
    public enum LogViewMode
    {
        All
    }

    /// <summary>
    /// Message boxes the programs show to the user.
    /// </summary>
    public static class LogView
    {
        public static void MsgBoxStop(string text)
        {
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        public static void MsgBoxExclamation(string text)
        {
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static void MsgBoxInfo(string text)
        {
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
