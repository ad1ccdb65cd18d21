namespace syroVo
{
    partial class JaltaTraView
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dlgJaltaTra = new BCF_Manager.DlgMain();
            this.SuspendLayout();
            // 
            // dlgJaltaTra
            // 
            this.dlgJaltaTra.AccessibleName = "DlgMain";
            this.dlgJaltaTra.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dlgJaltaTra.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.dlgJaltaTra.Enabled = false;
            this.dlgJaltaTra.FilterText = "";
            this.dlgJaltaTra.Location = new System.Drawing.Point(10, 11);
            this.dlgJaltaTra.Name = "dlgJaltaTra";
            this.dlgJaltaTra.Size = new System.Drawing.Size(588, 675);
            this.dlgJaltaTra.TabIndex = 0;
            // 
            // JaltaTraView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(610, 696);
            this.Controls.Add(this.dlgJaltaTra);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "JaltaTraView";
            this.Text = "CAD#11835#JaltaTra Plugin";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.JaltaTraView_FormClosing);
            this.ResumeLayout(false);
            this.Icon = AppInterface.Properties.Resources.JaltaTra_Icon;
        }

        #endregion

        private BCF_Manager.DlgMain dlgJaltaTra;
    }
}
