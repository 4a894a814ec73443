/*
 * Fills the attribute combo box from the grabber settings' well-known attribute list, with an
 * empty entry placed first and selected. Call Init after construction, because the constructor
 * only builds the controls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AnyStoreManager
{
    public partial class ExcelRuleUserControl : UserControl
    {
        public ExcelRuleUserControl()
        {
            InitializeComponent();
        }

        public void Init()
        {
            List<string> attributes = CatalogLoader.GrabberSettings.AdditionalWelknownAttributes();
            attributes.Insert(0, "");
            comboBoxAttribute.SuspendLayout();
            comboBoxAttribute.Items.AddRange(attributes.ToArray());
            if (comboBoxAttribute.Items.Count > 0)
                comboBoxAttribute.SelectedIndex = 0;
            comboBoxAttribute.ResumeLayout();
        }
    }
}
