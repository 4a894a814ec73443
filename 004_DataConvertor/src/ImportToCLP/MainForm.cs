using System;
using System.Drawing;
using System.Windows.Forms;
using DataConvertor;

namespace ImportToCLP
{
    /// <summary>
    /// The main window, filled by the price list importer. Its Tag holds the base caption that the
    /// importer, made once the window is shown and active, puts before the template's name. The program
    /// has no registration, so its importer runs in demo mode.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "Импорт прайс-листов в CLP";
            Tag = Text;
            Size = new Size(920, 640);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Controls.Add(new SimpleWrapper { Dock = DockStyle.Fill, DemoMode = true });
        }
    }
}
