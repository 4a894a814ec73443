namespace AnyStoreManager
{
    partial class ExcelRuleUserControl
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
            this.textBoxRule = new System.Windows.Forms.TextBox();
            this.buttonSelectRule = new System.Windows.Forms.Button();
            this.comboBoxAttribute = new System.Windows.Forms.ComboBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonSetRule = new System.Windows.Forms.Button();
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBoxRule
            // 
            this.textBoxRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRule.Location = new System.Drawing.Point(281, 3);
            this.textBoxRule.Name = "textBoxRule";
            this.textBoxRule.Size = new System.Drawing.Size(242, 20);
            this.textBoxRule.TabIndex = 1;
            // 
            // buttonSelectRule
            // 
            this.buttonSelectRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectRule.Location = new System.Drawing.Point(529, 1);
            this.buttonSelectRule.Name = "buttonSelectRule";
            this.buttonSelectRule.Size = new System.Drawing.Size(33, 23);
            this.buttonSelectRule.TabIndex = 2;
            this.buttonSelectRule.Text = "...";
            this.buttonSelectRule.UseVisualStyleBackColor = true;
            // 
            // comboBoxAttribute
            // 
            this.comboBoxAttribute.FormattingEnabled = true;
            this.comboBoxAttribute.Location = new System.Drawing.Point(0, 1);
            this.comboBoxAttribute.Name = "comboBoxAttribute";
            this.comboBoxAttribute.Size = new System.Drawing.Size(206, 21);
            this.comboBoxAttribute.TabIndex = 3;
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemove.Location = new System.Drawing.Point(607, 1);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(33, 23);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "-";
            this.buttonRemove.UseVisualStyleBackColor = true;
            // 
            // buttonSetRule
            // 
            this.buttonSetRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetRule.Location = new System.Drawing.Point(568, 1);
            this.buttonSetRule.Name = "buttonSetRule";
            this.buttonSetRule.Size = new System.Drawing.Size(33, 23);
            this.buttonSetRule.TabIndex = 5;
            this.buttonSetRule.Text = "Set";
            this.buttonSetRule.UseVisualStyleBackColor = true;
            // 
            // textBoxValue
            // 
            this.textBoxValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxValue.Location = new System.Drawing.Point(212, 3);
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.Size = new System.Drawing.Size(63, 20);
            this.textBoxValue.TabIndex = 6;
            // 
            // ExcelRuleUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxValue);
            this.Controls.Add(this.buttonSetRule);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.comboBoxAttribute);
            this.Controls.Add(this.buttonSelectRule);
            this.Controls.Add(this.textBoxRule);
            this.DoubleBuffered = true;
            this.Name = "ExcelRuleUserControl";
            this.Size = new System.Drawing.Size(653, 25);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public System.Windows.Forms.TextBox textBoxRule;
        public System.Windows.Forms.Button buttonSelectRule;
        public System.Windows.Forms.ComboBox comboBoxAttribute;
        public System.Windows.Forms.Button buttonRemove;
        public System.Windows.Forms.Button buttonSetRule;
        public System.Windows.Forms.TextBox textBoxValue;
    }
}
