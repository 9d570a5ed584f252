using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Web.Administration;


namespace Webtid_Install
{
    /// <summary>
    /// Lists IIS sites; _selSite is the chosen Site object itself.
    /// </summary>
    public class SelSiteFm : Form
    {
        public Site _selSite = null;

        private System.ComponentModel.IContainer components = null;
        private ListBox lbSites;
        private Button btnOK;
        private Button btnCancel;

        public SelSiteFm(ArrayList alSites, string strTitle = "")
        {
            InitializeComponent();
            if (GARLATOR.StringExt.IsNotEmpty(strTitle)) Text = strTitle;
            foreach (Site site in alSites) lbSites.Items.Add(site);
            if (lbSites.Items.Count > 0) lbSites.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _selSite = lbSites.SelectedItem as Site;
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
            this.lbSites = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbSites
            // 
            this.lbSites.DisplayMember = "Name";
            this.lbSites.Location = new System.Drawing.Point(12, 12);
            this.lbSites.Name = "lbSites";
            this.lbSites.Size = new System.Drawing.Size(296, 160);
            this.lbSites.TabIndex = 0;
            this.lbSites.DoubleClick += new System.EventHandler(this.btnOK_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(152, 180);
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
            this.btnCancel.Location = new System.Drawing.Point(233, 180);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Avbryt";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SelSiteFm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 215);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbSites);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelSiteFm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Välj Site";
            this.ResumeLayout(false);

        }
    }


}
