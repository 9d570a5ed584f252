using System;
using System.Drawing;
using System.Windows.Forms;


namespace Webtid_Install
{
    /// <summary>
    /// Asks for the site's public address; Url is host and path without "https://".
    /// </summary>
    public class UrlFm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label labelUrl;
        private TextBox tbUrl;
        private Button btnOK;
        private Button btnCancel;

        public UrlFm(string strUrl)
        {
            InitializeComponent();
            tbUrl.Text = strUrl;
        }

        public string Url
        {
            get
            {
                string strUrl = tbUrl.Text.Trim();
                foreach (string strScheme in new string[] { "https://", "http://" })
                    if (strUrl.StartsWith(strScheme, StringComparison.OrdinalIgnoreCase)) strUrl = strUrl.Substring(strScheme.Length);
                return strUrl;
            }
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
            this.labelUrl = new System.Windows.Forms.Label();
            this.tbUrl = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUrl
            // 
            this.labelUrl.Location = new System.Drawing.Point(12, 12);
            this.labelUrl.Name = "labelUrl";
            this.labelUrl.Size = new System.Drawing.Size(396, 20);
            this.labelUrl.Text = "Adress till WEBTID (t ex webtid.exempelbolaget.se/WebtidSrv.svc):  https://";
            // 
            // tbUrl
            // 
            this.tbUrl.Location = new System.Drawing.Point(12, 36);
            this.tbUrl.Name = "tbUrl";
            this.tbUrl.Size = new System.Drawing.Size(396, 20);
            this.tbUrl.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(252, 66);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(333, 66);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Avbryt";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // UrlFm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(420, 100);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbUrl);
            this.Controls.Add(this.labelUrl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UrlFm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ange URL";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }


}
