/*
 * Modal download dialog that runs a single transfer. The constructor builds the progress bar,
 * label and cancel button, then passes them with the URL, target path and title to InitBase. The
 * base class's BaseLoad and BaseFormClosing handlers, wired in InitializeComponent, drive the
 * download and closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Webtid_Install
{
    /// <summary>
    /// Downloads one file with a progress bar; the caller reads _strError afterwards.
    /// </summary>
    public class DownloadFm : GARLATOR.DownLoadBase
    {
        private System.ComponentModel.IContainer components = null;
        private ProgressBar pbDownload;
        private Label labelInfo;
        private Button btnCancel;

        public DownloadFm(string strUrl, string strTarget, string strTitle)
        {
            InitializeComponent();
            // InitializeComponent must run first, because pbDownload and labelInfo are still null
            // until it creates them.
            InitBase(strUrl, strTarget, strTitle, pbDownload, labelInfo);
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
            this.pbDownload = new System.Windows.Forms.ProgressBar();
            this.labelInfo = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pbDownload
            // 
            this.pbDownload.Location = new System.Drawing.Point(12, 12);
            this.pbDownload.Name = "pbDownload";
            this.pbDownload.Size = new System.Drawing.Size(436, 23);
            this.pbDownload.TabIndex = 0;
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 44);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(436, 32);
            this.labelInfo.TabIndex = 1;
            this.labelInfo.Text = "Ansluter...";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(373, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Avbryt";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DownloadFm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 115);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pbDownload);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadFm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Laddar hem";
            this.Load += new System.EventHandler(this.BaseLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseFormClosing);
            this.ResumeLayout(false);

        }
    }


}
