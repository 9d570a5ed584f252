using System;
using System.Drawing;
using System.Windows.Forms;


namespace Webtid_Install
{
    /// <summary>
    /// Settings for the WEBTID site: the connection timeout in whole minutes.
    /// </summary>
    public class SiteSettings : Form
    {
        public long _nTimeOutMinutes = 2;

        private System.ComponentModel.IContainer components = null;
        private Label labelTimeOut;
        private NumericUpDown nudTimeOut;
        private Button btnOK;
        private Button btnCancel;

        public SiteSettings()
        {
            InitializeComponent();
        }

        private void SiteSettings_Load(object sender, EventArgs e)
        {
            nudTimeOut.Value = Math.Max(nudTimeOut.Minimum, Math.Min(nudTimeOut.Maximum, _nTimeOutMinutes));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _nTimeOutMinutes = (long)nudTimeOut.Value;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelTimeOut = new System.Windows.Forms.Label();
            this.nudTimeOut = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeOut)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTimeOut
            // 
            this.labelTimeOut.Location = new System.Drawing.Point(12, 15);
            this.labelTimeOut.Name = "labelTimeOut";
            this.labelTimeOut.Size = new System.Drawing.Size(180, 20);
            this.labelTimeOut.Text = "Timeout för anslutning (minuter):";
            // 
            // nudTimeOut
            // 
            this.nudTimeOut.Location = new System.Drawing.Point(198, 12);
            this.nudTimeOut.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            this.nudTimeOut.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudTimeOut.Name = "nudTimeOut";
            this.nudTimeOut.Size = new System.Drawing.Size(70, 20);
            this.nudTimeOut.TabIndex = 0;
            this.nudTimeOut.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(112, 46);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(193, 46);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Avbryt";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SiteSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 81);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.nudTimeOut);
            this.Controls.Add(this.labelTimeOut);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SiteSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Inställningar för WEBTID-siten";
            this.Load += new System.EventHandler(this.SiteSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeOut)).EndInit();
            this.ResumeLayout(false);

        }
    }


}
