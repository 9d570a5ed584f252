using System;
using System.Drawing;
using System.Windows.Forms;


namespace Webtid_Install
{
    /// <summary>
    /// Edits a site binding: protocol, IP, port and host name. ToString() gives the IIS binding
    /// information "IP:Port:Host".
    /// </summary>
    public class PortFm : Form
    {
        public string _strProtocol = "http";

        private System.ComponentModel.IContainer components = null;
        private Label labelProtocol;
        private ComboBox cbProtocol;
        private Label labelIP;
        private TextBox tbIP;
        private Label labelPort;
        private TextBox tbPort;
        private Label labelHost;
        private TextBox tbHost;
        private Button btnOK;
        private Button btnCancel;

        public PortFm(string strName, string strProtocol, string strBindingInformation)
        {
            InitializeComponent();
            Text = "Bindning för " + strName;
            cbProtocol.SelectedItem = "https" == strProtocol ? "https" : "http";
            Bindning bind = new Bindning(strBindingInformation);
            tbIP.Text = GARLATOR.StringExt.IsNotEmpty(bind.IP) ? bind.IP : "*";
            tbPort.Text = GARLATOR.StringExt.IsNotEmpty(bind.Port) ? bind.Port : ("https" == strProtocol ? "443" : "80");
            tbHost.Text = bind.Host;
        }

        public override string ToString()
        {
            return tbIP.Text.Trim() + ":" + tbPort.Text.Trim() + ":" + tbHost.Text.Trim();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _strProtocol = cbProtocol.SelectedItem.ToString();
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
            this.labelProtocol = new System.Windows.Forms.Label();
            this.cbProtocol = new System.Windows.Forms.ComboBox();
            this.labelIP = new System.Windows.Forms.Label();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.labelHost = new System.Windows.Forms.Label();
            this.tbHost = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProtocol
            // 
            this.labelProtocol.Location = new System.Drawing.Point(12, 15);
            this.labelProtocol.Name = "labelProtocol";
            this.labelProtocol.Size = new System.Drawing.Size(90, 20);
            this.labelProtocol.Text = "Protokoll:";
            // 
            // cbProtocol
            // 
            this.cbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProtocol.Items.AddRange(new object[] { "http", "https" });
            this.cbProtocol.Location = new System.Drawing.Point(108, 12);
            this.cbProtocol.Name = "cbProtocol";
            this.cbProtocol.Size = new System.Drawing.Size(90, 21);
            this.cbProtocol.TabIndex = 0;
            // 
            // labelIP
            // 
            this.labelIP.Location = new System.Drawing.Point(12, 43);
            this.labelIP.Name = "labelIP";
            this.labelIP.Size = new System.Drawing.Size(90, 20);
            this.labelIP.Text = "IP-adress:";
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(108, 40);
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(160, 20);
            this.tbIP.TabIndex = 1;
            // 
            // labelPort
            // 
            this.labelPort.Location = new System.Drawing.Point(12, 69);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(90, 20);
            this.labelPort.Text = "Port:";
            // 
            // tbPort
            // 
            this.tbPort.Location = new System.Drawing.Point(108, 66);
            this.tbPort.Name = "tbPort";
            this.tbPort.Size = new System.Drawing.Size(60, 20);
            this.tbPort.TabIndex = 2;
            // 
            // labelHost
            // 
            this.labelHost.Location = new System.Drawing.Point(12, 95);
            this.labelHost.Name = "labelHost";
            this.labelHost.Size = new System.Drawing.Size(90, 20);
            this.labelHost.Text = "Värdnamn:";
            // 
            // tbHost
            // 
            this.tbHost.Location = new System.Drawing.Point(108, 92);
            this.tbHost.Name = "tbHost";
            this.tbHost.Size = new System.Drawing.Size(230, 20);
            this.tbHost.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(182, 126);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(263, 126);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Avbryt";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PortFm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(352, 161);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbHost);
            this.Controls.Add(this.labelHost);
            this.Controls.Add(this.tbPort);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.tbIP);
            this.Controls.Add(this.labelIP);
            this.Controls.Add(this.cbProtocol);
            this.Controls.Add(this.labelProtocol);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PortFm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bindning";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }


}
