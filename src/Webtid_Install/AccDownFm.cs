/*
 * A dialog offering a 32-bit or 64-bit download, or a download via Microsoft's site. Either button
 * stores the choice in _Ret, sets DialogResult to OK and closes the form. The caller reads _Ret
 * after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


namespace Webtid_Install
{
    public class AccDownFm : Form
    {
        public enum RET {
            GET_32 = 0, 
            GET_64 = 1, 
            GET_MS = 2
        }

        /// <summary>
        /// Stays GET_32 if neither radio button is checked when "get" is pressed.
        /// </summary>
        public RET _Ret = RET.GET_32;

        /// <summary>
        /// Holds toolTip1 so that Dispose releases it.
        /// </summary>
        System.ComponentModel.IContainer components;

        private RadioButton rb32;
        private RadioButton rb64;
        private Button btnGet;
        private ToolTip toolTip1;
        private Button btnMS;

        public AccDownFm()
        {
            InitializeComponent();
        }

        private void btnMS_Click(object sender, EventArgs e)
        {
            _Ret = RET.GET_MS; 
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnGet_Click(object sender, EventArgs e)
        {
            if (rb32.Checked)
                _Ret = RET.GET_32;
            // If both checks failed, _Ret keeps its earlier value.
            if (rb64.Checked)
                _Ret = RET.GET_64;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccDownFm));
            this.rb32 = new System.Windows.Forms.RadioButton();
            this.rb64 = new System.Windows.Forms.RadioButton();
            this.btnGet = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnMS = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rb32
            // 
            this.rb32.AutoSize = true;
            this.rb32.Location = new System.Drawing.Point(22, 16);
            this.rb32.Name = "rb32";
            this.rb32.Size = new System.Drawing.Size(65, 17);
            this.rb32.TabIndex = 0;
            this.rb32.TabStop = true;
            this.rb32.Text = "32-bitars";
            this.rb32.UseVisualStyleBackColor = true;
            // 
            // rb64
            // 
            this.rb64.AutoSize = true;
            this.rb64.Location = new System.Drawing.Point(22, 40);
            this.rb64.Name = "rb64";
            this.rb64.Size = new System.Drawing.Size(65, 17);
            this.rb64.TabIndex = 1;
            this.rb64.TabStop = true;
            this.rb64.Text = "64-bitars";
            this.rb64.UseVisualStyleBackColor = true;
            // 
            // btnGet
            // 
            this.btnGet.Location = new System.Drawing.Point(119, 16);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(185, 41);
            this.btnGet.TabIndex = 2;
            this.btnGet.Text = "Hämta och Installera";
            this.toolTip1.SetToolTip(this.btnGet, "Laddar hem vald Access-drivrutin ifrån DorvoBexs hemsida\r\noch startar sedan i" +
        "nstallationen av den.");
            this.btnGet.UseVisualStyleBackColor = true;
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // btnMS
            // 
            this.btnMS.Location = new System.Drawing.Point(22, 91);
            this.btnMS.Name = "btnMS";
            this.btnMS.Size = new System.Drawing.Size(282, 23);
            this.btnMS.TabIndex = 3;
            this.btnMS.Text = "Hämta via Microsofts hemsida";
            this.toolTip1.SetToolTip(this.btnMS, resources.GetString("btnMS.ToolTip"));
            this.btnMS.UseVisualStyleBackColor = true;
            this.btnMS.Click += new System.EventHandler(this.btnMS_Click);
            // 
            // AccDownFm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 127);
            this.Controls.Add(this.btnMS);
            this.Controls.Add(this.btnGet);
            this.Controls.Add(this.rb64);
            this.Controls.Add(this.rb32);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccDownFm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Hämta Access-drivrutiner";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }


}
