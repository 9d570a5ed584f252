namespace Webtid_Install
{
    partial class InstallFm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallFm));
            this.btnCheckIIS = new System.Windows.Forms.Button();
            this.listViewResult = new System.Windows.Forms.ListView();
            this.btnInstallWEBtid = new System.Windows.Forms.Button();
            this.buttonControlWEBtidSite = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnInstallAll = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnSystemInställningar = new System.Windows.Forms.Button();
            this.labelForetag = new System.Windows.Forms.Label();
            this.cbCompany = new System.Windows.Forms.ComboBox();
            this.btnHttpsCfg = new System.Windows.Forms.Button();
            this.btnDiagnos = new System.Windows.Forms.Button();
            this.btnODBC_Reg = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.avanceradeFunktionerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.företagsinställningarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.skapaNyttFöretagEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.installationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateFromFile = new System.Windows.Forms.ToolStripMenuItem();
            this.installeraUtanVersionskontrollToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.installeraFörhandsversionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.kontrolleraVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rensaLoggenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.nETToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.laddaHemNETToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.laddaHemNET48FrånGaldariaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.repareraNetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.hämtaAccessdrivrutinerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visaInstallerade32bitODBCdrivrutinerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visaInstallerade64bitODBCdrivrutinerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.körWEBtidI32bitarsApplicationPoolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.läggPåTjänstenHTTPRedirectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sättIISrättigheterPåMappToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.startIISmanagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dokumenteraInstallationenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemRegisterMimetypes = new System.Windows.Forms.ToolStripMenuItem();
            this.raderaSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redigeraBindningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fixaApplicationHostconfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.InstalleraSitetoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inställningarFörWEBtidsitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aktiveraWCFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fixaHanterarmappningarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kontrolleraJusteraBindningarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webAPIIWebconfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hostsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTestWeb = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnUnlock = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCheckIIS
            // 
            this.btnCheckIIS.BackColor = System.Drawing.Color.White;
            this.btnCheckIIS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckIIS.Location = new System.Drawing.Point(22, 372);
            this.btnCheckIIS.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnCheckIIS.Name = "btnCheckIIS";
            this.btnCheckIIS.Size = new System.Drawing.Size(258, 40);
            this.btnCheckIIS.TabIndex = 0;
            this.btnCheckIIS.Text = "Check IIS";
            this.toolTip1.SetToolTip(this.btnCheckIIS, "Kontrollera den installerade IIS:en");
            this.btnCheckIIS.UseVisualStyleBackColor = false;
            this.btnCheckIIS.Click += new System.EventHandler(this.btnCheckIIS_Click);
            // 
            // listViewResult
            // 
            this.listViewResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewResult.HideSelection = false;
            this.listViewResult.Location = new System.Drawing.Point(345, 20);
            this.listViewResult.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.listViewResult.Name = "listViewResult";
            this.listViewResult.Size = new System.Drawing.Size(1135, 805);
            this.listViewResult.TabIndex = 1;
            this.listViewResult.UseCompatibleStateImageBehavior = false;
            this.listViewResult.View = System.Windows.Forms.View.Details;
            // 
            // btnInstallWEBtid
            // 
            this.btnInstallWEBtid.BackColor = System.Drawing.Color.White;
            this.btnInstallWEBtid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInstallWEBtid.Location = new System.Drawing.Point(22, 38);
            this.btnInstallWEBtid.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnInstallWEBtid.Name = "btnInstallWEBtid";
            this.btnInstallWEBtid.Size = new System.Drawing.Size(258, 62);
            this.btnInstallWEBtid.TabIndex = 3;
            this.btnInstallWEBtid.Text = "Installera WEBTID";
            this.toolTip1.SetToolTip(this.btnInstallWEBtid, "Lägger först på IIS:en, \r\nkontrollerar den\r\noch installerar sedan WEBTID.\r\n");
            this.btnInstallWEBtid.UseVisualStyleBackColor = false;
            this.btnInstallWEBtid.Click += new System.EventHandler(this.btnInstallWEBTID_Click);
            // 
            // buttonControlWEBtidSite
            // 
            this.buttonControlWEBtidSite.BackColor = System.Drawing.Color.White;
            this.buttonControlWEBtidSite.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonControlWEBtidSite.Location = new System.Drawing.Point(22, 417);
            this.buttonControlWEBtidSite.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonControlWEBtidSite.Name = "buttonControlWEBtidSite";
            this.buttonControlWEBtidSite.Size = new System.Drawing.Size(258, 40);
            this.buttonControlWEBtidSite.TabIndex = 5;
            this.buttonControlWEBtidSite.Text = "Check WEBTID-site";
            this.toolTip1.SetToolTip(this.buttonControlWEBtidSite, "Kontrollera den installerade WEBTID site:n");
            this.buttonControlWEBtidSite.UseVisualStyleBackColor = false;
            this.buttonControlWEBtidSite.Click += new System.EventHandler(this.buttonControlWEBTIDSite_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.BackColor = System.Drawing.Color.White;
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHelp.Location = new System.Drawing.Point(18, 152);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(303, 45);
            this.btnHelp.TabIndex = 9;
            this.btnHelp.Text = "Instruktioner";
            this.toolTip1.SetToolTip(this.btnHelp, "Hjälp för detta programmet.");
            this.btnHelp.UseVisualStyleBackColor = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnInstallAll
            // 
            this.btnInstallAll.BackColor = System.Drawing.Color.White;
            this.btnInstallAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInstallAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInstallAll.Location = new System.Drawing.Point(18, 20);
            this.btnInstallAll.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnInstallAll.Name = "btnInstallAll";
            this.btnInstallAll.Size = new System.Drawing.Size(303, 45);
            this.btnInstallAll.TabIndex = 14;
            this.btnInstallAll.Text = "Ny-Installation";
            this.toolTip1.SetToolTip(this.btnInstallAll, "Installerar ALLT (IIS, WCF och WEBTID) från grunden.\r\n\r\nVill du installera varje del" +
        " för sig, se \'Avancerat\' nedan.\r\n\r\nFör mer information, klicka på knappen [ Instr" +
        "uktioner ].");
            this.btnInstallAll.UseVisualStyleBackColor = false;
            this.btnInstallAll.Click += new System.EventHandler(this.btnInstallAll_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnSystemInställningar);
            this.groupBox1.Controls.Add(this.labelForetag);
            this.groupBox1.Controls.Add(this.cbCompany);
            this.groupBox1.Controls.Add(this.btnHttpsCfg);
            this.groupBox1.Controls.Add(this.btnDiagnos);
            this.groupBox1.Controls.Add(this.btnODBC_Reg);
            this.groupBox1.Controls.Add(this.menuStrip1);
            this.groupBox1.Controls.Add(this.buttonControlWEBtidSite);
            this.groupBox1.Controls.Add(this.btnCheckIIS);
            this.groupBox1.Controls.Add(this.btnInstallWEBtid);
            this.groupBox1.Location = new System.Drawing.Point(18, 270);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox1.Size = new System.Drawing.Size(303, 562);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Avancerat";
            // 
            // btnSystemInställningar
            // 
            this.btnSystemInställningar.BackColor = System.Drawing.Color.White;
            this.btnSystemInställningar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSystemInställningar.Location = new System.Drawing.Point(22, 506);
            this.btnSystemInställningar.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnSystemInställningar.Name = "btnSystemInställningar";
            this.btnSystemInställningar.Size = new System.Drawing.Size(258, 40);
            this.btnSystemInställningar.TabIndex = 29;
            this.btnSystemInställningar.Text = "SystemInställningar";
            this.toolTip1.SetToolTip(this.btnSystemInställningar, "Startar en internetutforskare och surfar till WEBTIDs SystemInställningar");
            this.btnSystemInställningar.UseVisualStyleBackColor = false;
            this.btnSystemInställningar.Click += new System.EventHandler(this.btnSystemInställningar_Click);
            // 
            // labelForetag
            // 
            this.labelForetag.AutoSize = true;
            this.labelForetag.Location = new System.Drawing.Point(22, 120);
            this.labelForetag.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelForetag.Name = "labelForetag";
            this.labelForetag.Size = new System.Drawing.Size(65, 20);
            this.labelForetag.TabIndex = 28;
            this.labelForetag.Text = "Företag";
            // 
            // cbCompany
            // 
            this.cbCompany.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCompany.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbCompany.FormattingEnabled = true;
            this.cbCompany.Location = new System.Drawing.Point(22, 146);
            this.cbCompany.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbCompany.Name = "cbCompany";
            this.cbCompany.Size = new System.Drawing.Size(256, 28);
            this.cbCompany.TabIndex = 27;
            this.cbCompany.SelectedIndexChanged += new System.EventHandler(this.cbCompany_SelectedIndexChanged);
            // 
            // btnHttpsCfg
            // 
            this.btnHttpsCfg.BackColor = System.Drawing.Color.White;
            this.btnHttpsCfg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHttpsCfg.Location = new System.Drawing.Point(22, 308);
            this.btnHttpsCfg.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnHttpsCfg.Name = "btnHttpsCfg";
            this.btnHttpsCfg.Size = new System.Drawing.Size(258, 40);
            this.btnHttpsCfg.TabIndex = 24;
            this.btnHttpsCfg.Text = "HTTPS i web.config";
            this.toolTip1.SetToolTip(this.btnHttpsCfg, "Justera web.config så att den stödjer https.");
            this.btnHttpsCfg.UseVisualStyleBackColor = false;
            this.btnHttpsCfg.Click += new System.EventHandler(this.btnHttpsCfg_Click);
            // 
            // btnDiagnos
            // 
            this.btnDiagnos.BackColor = System.Drawing.Color.White;
            this.btnDiagnos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDiagnos.Location = new System.Drawing.Point(22, 462);
            this.btnDiagnos.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnDiagnos.Name = "btnDiagnos";
            this.btnDiagnos.Size = new System.Drawing.Size(258, 40);
            this.btnDiagnos.TabIndex = 21;
            this.btnDiagnos.Text = "Diagnostics";
            this.toolTip1.SetToolTip(this.btnDiagnos, "Starta en internetutforskare och surfa till WEBTIDs Diagnostik/Test-sida");
            this.btnDiagnos.UseVisualStyleBackColor = false;
            this.btnDiagnos.Click += new System.EventHandler(this.btnDiagnos_Click);
            // 
            // btnODBC_Reg
            // 
            this.btnODBC_Reg.BackColor = System.Drawing.Color.White;
            this.btnODBC_Reg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnODBC_Reg.Location = new System.Drawing.Point(22, 189);
            this.btnODBC_Reg.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnODBC_Reg.Name = "btnODBC_Reg";
            this.btnODBC_Reg.Size = new System.Drawing.Size(258, 40);
            this.btnODBC_Reg.TabIndex = 18;
            this.btnODBC_Reg.Text = "Redigera Anslutningssträngar";
            this.toolTip1.SetToolTip(this.btnODBC_Reg, "Ange/Redigera Anslutningssträng");
            this.btnODBC_Reg.UseVisualStyleBackColor = false;
            this.btnODBC_Reg.Click += new System.EventHandler(this.btnODBC_Reg_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.avanceradeFunktionerToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(22, 256);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(199, 33);
            this.menuStrip1.TabIndex = 26;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // avanceradeFunktionerToolStripMenuItem
            // 
            this.avanceradeFunktionerToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.avanceradeFunktionerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.företagsinställningarToolStripMenuItem,
            this.toolStripSeparator1,
            this.installationToolStripMenuItem,
            this.toolStripSeparator3,
            this.nETToolStripMenuItem,
            this.toolStripSeparator6,
            this.toolStripMenuItem1,
            this.toolStripSeparator5,
            this.toolStripMenuItem2,
            this.toolStripSeparator7,
            this.startIISmanagerToolStripMenuItem,
            this.dokumenteraInstallationenToolStripMenuItem,
            this.toolStripSeparator4,
            this.toolStripMenuItemRegisterMimetypes,
            this.raderaSiteToolStripMenuItem,
            this.redigeraBindningToolStripMenuItem,
            this.fixaApplicationHostconfigToolStripMenuItem,
            this.InstalleraSitetoolStripMenuItem,
            this.inställningarFörWEBtidsitenToolStripMenuItem,
            this.aktiveraWCFToolStripMenuItem,
            this.fixaHanterarmappningarToolStripMenuItem,
            this.kontrolleraJusteraBindningarToolStripMenuItem,
            this.webAPIIWebconfigToolStripMenuItem,
            this.hostsToolStripMenuItem});
            this.avanceradeFunktionerToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("avanceradeFunktionerToolStripMenuItem.Image")));
            this.avanceradeFunktionerToolStripMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.avanceradeFunktionerToolStripMenuItem.Name = "avanceradeFunktionerToolStripMenuItem";
            this.avanceradeFunktionerToolStripMenuItem.Size = new System.Drawing.Size(191, 29);
            this.avanceradeFunktionerToolStripMenuItem.Text = "Övriga funktioner";
            this.avanceradeFunktionerToolStripMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.avanceradeFunktionerToolStripMenuItem.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.avanceradeFunktionerToolStripMenuItem.Click += new System.EventHandler(this.avanceradeFunktionerToolStripMenuItem_Click);
            // 
            // företagsinställningarToolStripMenuItem
            // 
            this.företagsinställningarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.skapaNyttFöretagEntryToolStripMenuItem});
            this.företagsinställningarToolStripMenuItem.Name = "företagsinställningarToolStripMenuItem";
            this.företagsinställningarToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.företagsinställningarToolStripMenuItem.Text = "Företagsinställningar";
            // 
            // skapaNyttFöretagEntryToolStripMenuItem
            // 
            this.skapaNyttFöretagEntryToolStripMenuItem.Name = "skapaNyttFöretagEntryToolStripMenuItem";
            this.skapaNyttFöretagEntryToolStripMenuItem.Size = new System.Drawing.Size(318, 34);
            this.skapaNyttFöretagEntryToolStripMenuItem.Text = "Skapa nytt företag / entry";
            this.skapaNyttFöretagEntryToolStripMenuItem.Click += new System.EventHandler(this.skapaNyttFöretagEntryToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(415, 6);
            // 
            // installationToolStripMenuItem
            // 
            this.installationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateFromFile,
            this.installeraUtanVersionskontrollToolStripMenuItem,
            this.installeraFörhandsversionToolStripMenuItem,
            this.toolStripSeparator2,
            this.kontrolleraVersionToolStripMenuItem,
            this.rensaLoggenToolStripMenuItem});
            this.installationToolStripMenuItem.Name = "installationToolStripMenuItem";
            this.installationToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.installationToolStripMenuItem.Text = "Installation";
            // 
            // updateFromFile
            // 
            this.updateFromFile.Name = "updateFromFile";
            this.updateFromFile.Size = new System.Drawing.Size(355, 34);
            this.updateFromFile.Text = "Installera från fil";
            this.updateFromFile.ToolTipText = "Installera WEBTID via lokal fil. Ingen versionskontroll kommer att utföras.";
            this.updateFromFile.Click += new System.EventHandler(this.updateFromFile_Click);
            // 
            // installeraUtanVersionskontrollToolStripMenuItem
            // 
            this.installeraUtanVersionskontrollToolStripMenuItem.Name = "installeraUtanVersionskontrollToolStripMenuItem";
            this.installeraUtanVersionskontrollToolStripMenuItem.Size = new System.Drawing.Size(355, 34);
            this.installeraUtanVersionskontrollToolStripMenuItem.Text = "Installera utan versionskontroll";
            this.installeraUtanVersionskontrollToolStripMenuItem.ToolTipText = "Hämta hem och installera den versionen som finns tillgänglig. Ingen version kontr" +
    "oll kommer att göras innan.";
            this.installeraUtanVersionskontrollToolStripMenuItem.Click += new System.EventHandler(this.installeraUtanVersionskontrollToolStripMenuItem_Click);
            // 
            // installeraFörhandsversionToolStripMenuItem
            // 
            this.installeraFörhandsversionToolStripMenuItem.Name = "installeraFörhandsversionToolStripMenuItem";
            this.installeraFörhandsversionToolStripMenuItem.Size = new System.Drawing.Size(355, 34);
            this.installeraFörhandsversionToolStripMenuItem.Text = "Installera förhandsversion";
            this.installeraFörhandsversionToolStripMenuItem.ToolTipText = "Installera en förhandsversion av WEBTID. Ingen versionskontroll kommer att utförs" +
    "as.";
            this.installeraFörhandsversionToolStripMenuItem.Click += new System.EventHandler(this.updatePreRelease_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(352, 6);
            // 
            // kontrolleraVersionToolStripMenuItem
            // 
            this.kontrolleraVersionToolStripMenuItem.Name = "kontrolleraVersionToolStripMenuItem";
            this.kontrolleraVersionToolStripMenuItem.Size = new System.Drawing.Size(355, 34);
            this.kontrolleraVersionToolStripMenuItem.Text = "Kontrollera version";
            this.kontrolleraVersionToolStripMenuItem.Click += new System.EventHandler(this.kontrolleraVersionToolStripMenuItem_Click);
            // 
            // rensaLoggenToolStripMenuItem
            // 
            this.rensaLoggenToolStripMenuItem.Name = "rensaLoggenToolStripMenuItem";
            this.rensaLoggenToolStripMenuItem.Size = new System.Drawing.Size(355, 34);
            this.rensaLoggenToolStripMenuItem.Text = "Rensa loggen";
            this.rensaLoggenToolStripMenuItem.Click += new System.EventHandler(this.rensaLoggenToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(415, 6);
            // 
            // nETToolStripMenuItem
            // 
            this.nETToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.laddaHemNETToolStripMenuItem,
            this.laddaHemNET48FrånGaldariaToolStripMenuItem,
            this.repareraNetToolStripMenuItem});
            this.nETToolStripMenuItem.Name = "nETToolStripMenuItem";
            this.nETToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.nETToolStripMenuItem.Text = ".NET";
            // 
            // laddaHemNETToolStripMenuItem
            // 
            this.laddaHemNETToolStripMenuItem.Name = "laddaHemNETToolStripMenuItem";
            this.laddaHemNETToolStripMenuItem.Size = new System.Drawing.Size(427, 34);
            this.laddaHemNETToolStripMenuItem.Text = "Ladda hem .NET från Microsoft";
            this.laddaHemNETToolStripMenuItem.ToolTipText = "Surfar till Microsofts nerladdningssida för .NET";
            this.laddaHemNETToolStripMenuItem.Click += new System.EventHandler(this.laddaHemNETToolStripMenuItem_Click);
            // 
            // laddaHemNET48FrånGaldariaToolStripMenuItem
            // 
            this.laddaHemNET48FrånGaldariaToolStripMenuItem.Name = "laddaHemNET48FrånGaldariaToolStripMenuItem";
            this.laddaHemNET48FrånGaldariaToolStripMenuItem.Size = new System.Drawing.Size(427, 34);
            this.laddaHemNET48FrånGaldariaToolStripMenuItem.Text = "Ladda hem .NET 4.8 från Galdaria";
            this.laddaHemNET48FrånGaldariaToolStripMenuItem.ToolTipText = "Använder ingen web-browser.\r\nLaddar hem ifrån Dorvobexs ftp.";
            this.laddaHemNET48FrånGaldariaToolStripMenuItem.Click += new System.EventHandler(this.laddaHemNET48FrånGaldariaToolStripMenuItem_Click);
            // 
            // repareraNetToolStripMenuItem
            // 
            this.repareraNetToolStripMenuItem.Name = "repareraNetToolStripMenuItem";
            this.repareraNetToolStripMenuItem.Size = new System.Drawing.Size(427, 34);
            this.repareraNetToolStripMenuItem.Text = "Reparera .NET";
            this.repareraNetToolStripMenuItem.Click += new System.EventHandler(this.repareraNetToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(415, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hämtaAccessdrivrutinerToolStripMenuItem,
            this.visaInstallerade32bitODBCdrivrutinerToolStripMenuItem,
            this.visaInstallerade64bitODBCdrivrutinerToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(418, 34);
            this.toolStripMenuItem1.Text = "Databasdrivrutiner";
            // 
            // hämtaAccessdrivrutinerToolStripMenuItem
            // 
            this.hämtaAccessdrivrutinerToolStripMenuItem.Name = "hämtaAccessdrivrutinerToolStripMenuItem";
            this.hämtaAccessdrivrutinerToolStripMenuItem.Size = new System.Drawing.Size(434, 34);
            this.hämtaAccessdrivrutinerToolStripMenuItem.Text = "Hämta Access-drivrutiner";
            this.hämtaAccessdrivrutinerToolStripMenuItem.Click += new System.EventHandler(this.hämtaAccessdrivrutinerToolStripMenuItem_Click);
            // 
            // visaInstallerade32bitODBCdrivrutinerToolStripMenuItem
            // 
            this.visaInstallerade32bitODBCdrivrutinerToolStripMenuItem.Name = "visaInstallerade32bitODBCdrivrutinerToolStripMenuItem";
            this.visaInstallerade32bitODBCdrivrutinerToolStripMenuItem.Size = new System.Drawing.Size(434, 34);
            this.visaInstallerade32bitODBCdrivrutinerToolStripMenuItem.Text = "Visa installerade 32-bit ODBC-drivrutiner";
            this.visaInstallerade32bitODBCdrivrutinerToolStripMenuItem.Click += new System.EventHandler(this.visaInstallerade32bitODBCdrivrutinerToolStripMenuItem_Click);
            // 
            // visaInstallerade64bitODBCdrivrutinerToolStripMenuItem
            // 
            this.visaInstallerade64bitODBCdrivrutinerToolStripMenuItem.Name = "visaInstallerade64bitODBCdrivrutinerToolStripMenuItem";
            this.visaInstallerade64bitODBCdrivrutinerToolStripMenuItem.Size = new System.Drawing.Size(434, 34);
            this.visaInstallerade64bitODBCdrivrutinerToolStripMenuItem.Text = "Visa installerade 64-bit ODBC-drivrutiner";
            this.visaInstallerade64bitODBCdrivrutinerToolStripMenuItem.Click += new System.EventHandler(this.visaInstallerade64bitODBCdrivrutinerToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(415, 6);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.körWEBtidI32bitarsApplicationPoolToolStripMenuItem,
            this.läggPåTjänstenHTTPRedirectToolStripMenuItem,
            this.sättIISrättigheterPåMappToolStripMenuItem});
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(418, 34);
            this.toolStripMenuItem2.Text = "Justeringar på IIS";
            // 
            // körWEBtidI32bitarsApplicationPoolToolStripMenuItem
            // 
            this.körWEBtidI32bitarsApplicationPoolToolStripMenuItem.Name = "körWEBtidI32bitarsApplicationPoolToolStripMenuItem";
            this.körWEBtidI32bitarsApplicationPoolToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.körWEBtidI32bitarsApplicationPoolToolStripMenuItem.Text = "Kör WEBtid i 32-bitars ApplicationPool";
            this.körWEBtidI32bitarsApplicationPoolToolStripMenuItem.Click += new System.EventHandler(this.körWEBtidI32bitarsApplicationPoolToolStripMenuItem_Click);
            // 
            // läggPåTjänstenHTTPRedirectToolStripMenuItem
            // 
            this.läggPåTjänstenHTTPRedirectToolStripMenuItem.Name = "läggPåTjänstenHTTPRedirectToolStripMenuItem";
            this.läggPåTjänstenHTTPRedirectToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.läggPåTjänstenHTTPRedirectToolStripMenuItem.Text = "Lägg på tjänsten HTTP-Redirect";
            this.läggPåTjänstenHTTPRedirectToolStripMenuItem.Click += new System.EventHandler(this.läggPåTjänstenHTTPRedirectToolStripMenuItem_Click);
            // 
            // sättIISrättigheterPåMappToolStripMenuItem
            // 
            this.sättIISrättigheterPåMappToolStripMenuItem.Name = "sättIISrättigheterPåMappToolStripMenuItem";
            this.sättIISrättigheterPåMappToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.sättIISrättigheterPåMappToolStripMenuItem.Text = "Sätt IIS-rättigheter på mapp";
            this.sättIISrättigheterPåMappToolStripMenuItem.Click += new System.EventHandler(this.sättIISrättigheterPåMappToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(415, 6);
            // 
            // startIISmanagerToolStripMenuItem
            // 
            this.startIISmanagerToolStripMenuItem.Name = "startIISmanagerToolStripMenuItem";
            this.startIISmanagerToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.startIISmanagerToolStripMenuItem.Text = "Starta IIS-manager";
            this.startIISmanagerToolStripMenuItem.Click += new System.EventHandler(this.startIISmanagerToolStripMenuItem_Click);
            // 
            // dokumenteraInstallationenToolStripMenuItem
            // 
            this.dokumenteraInstallationenToolStripMenuItem.Name = "dokumenteraInstallationenToolStripMenuItem";
            this.dokumenteraInstallationenToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.dokumenteraInstallationenToolStripMenuItem.Text = "Dokumentera installationen";
            this.dokumenteraInstallationenToolStripMenuItem.Click += new System.EventHandler(this.dokumenteraInstallationenToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(415, 6);
            // 
            // toolStripMenuItemRegisterMimetypes
            // 
            this.toolStripMenuItemRegisterMimetypes.Name = "toolStripMenuItemRegisterMimetypes";
            this.toolStripMenuItemRegisterMimetypes.Size = new System.Drawing.Size(418, 34);
            this.toolStripMenuItemRegisterMimetypes.Text = "Registrera kända Mimetyper";
            this.toolStripMenuItemRegisterMimetypes.Click += new System.EventHandler(this.toolStripMenuItemRegisterMimetypes_Click);
            // 
            // raderaSiteToolStripMenuItem
            // 
            this.raderaSiteToolStripMenuItem.Name = "raderaSiteToolStripMenuItem";
            this.raderaSiteToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.raderaSiteToolStripMenuItem.Text = "Radera site";
            this.raderaSiteToolStripMenuItem.Click += new System.EventHandler(this.raderaSiteToolStripMenuItem_Click);
            // 
            // redigeraBindningToolStripMenuItem
            // 
            this.redigeraBindningToolStripMenuItem.Name = "redigeraBindningToolStripMenuItem";
            this.redigeraBindningToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.redigeraBindningToolStripMenuItem.Text = "Redigera bindning";
            this.redigeraBindningToolStripMenuItem.Click += new System.EventHandler(this.redigeraBindningToolStripMenuItem_Click);
            // 
            // fixaApplicationHostconfigToolStripMenuItem
            // 
            this.fixaApplicationHostconfigToolStripMenuItem.Name = "fixaApplicationHostconfigToolStripMenuItem";
            this.fixaApplicationHostconfigToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.fixaApplicationHostconfigToolStripMenuItem.Text = "Fixa application-Host.config";
            this.fixaApplicationHostconfigToolStripMenuItem.Click += new System.EventHandler(this.fixaApplicationHostconfigToolStripMenuItem_Click);
            // 
            // InstalleraSitetoolStripMenuItem
            // 
            this.InstalleraSitetoolStripMenuItem.Name = "InstalleraSitetoolStripMenuItem";
            this.InstalleraSitetoolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.InstalleraSitetoolStripMenuItem.Text = "Installera Endast WEBTID Site (utan IIS)";
            this.InstalleraSitetoolStripMenuItem.Click += new System.EventHandler(this.InstalleraSitetoolStripMenuItem_Click);
            // 
            // inställningarFörWEBtidsitenToolStripMenuItem
            // 
            this.inställningarFörWEBtidsitenToolStripMenuItem.Name = "inställningarFörWEBtidsitenToolStripMenuItem";
            this.inställningarFörWEBtidsitenToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.inställningarFörWEBtidsitenToolStripMenuItem.Text = "Inställningar för WEBTID-siten";
            this.inställningarFörWEBtidsitenToolStripMenuItem.Click += new System.EventHandler(this.inställningarFörWEBtidsitenToolStripMenuItem_Click);
            // 
            // aktiveraWCFToolStripMenuItem
            // 
            this.aktiveraWCFToolStripMenuItem.Name = "aktiveraWCFToolStripMenuItem";
            this.aktiveraWCFToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.aktiveraWCFToolStripMenuItem.Text = "Aktivera WCF";
            this.aktiveraWCFToolStripMenuItem.Click += new System.EventHandler(this.aktiveraWCFToolStripMenuItem_Click);
            // 
            // fixaHanterarmappningarToolStripMenuItem
            // 
            this.fixaHanterarmappningarToolStripMenuItem.Name = "fixaHanterarmappningarToolStripMenuItem";
            this.fixaHanterarmappningarToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.fixaHanterarmappningarToolStripMenuItem.Text = "Fixa Hanterarmappningar";
            this.fixaHanterarmappningarToolStripMenuItem.Click += new System.EventHandler(this.fixaHanterarmappningarToolStripMenuItem_Click);
            // 
            // kontrolleraJusteraBindningarToolStripMenuItem
            // 
            this.kontrolleraJusteraBindningarToolStripMenuItem.Name = "kontrolleraJusteraBindningarToolStripMenuItem";
            this.kontrolleraJusteraBindningarToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.kontrolleraJusteraBindningarToolStripMenuItem.Text = "Kontrollera / justera bindningar";
            this.kontrolleraJusteraBindningarToolStripMenuItem.Click += new System.EventHandler(this.kontrolleraJusteraBindningarToolStripMenuItem_Click);
            // 
            // webAPIIWebconfigToolStripMenuItem
            // 
            this.webAPIIWebconfigToolStripMenuItem.Name = "webAPIIWebconfigToolStripMenuItem";
            this.webAPIIWebconfigToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.webAPIIWebconfigToolStripMenuItem.Text = "Web API i web.config";
            this.webAPIIWebconfigToolStripMenuItem.Click += new System.EventHandler(this.webAPIIWebconfigToolStripMenuItem_Click);
            // 
            // hostsToolStripMenuItem
            // 
            this.hostsToolStripMenuItem.Name = "hostsToolStripMenuItem";
            this.hostsToolStripMenuItem.Size = new System.Drawing.Size(418, 34);
            this.hostsToolStripMenuItem.Text = "Gå till hosts";
            this.hostsToolStripMenuItem.Click += new System.EventHandler(this.hostsToolStripMenuItem_Click);
            // 
            // btnTestWeb
            // 
            this.btnTestWeb.BackColor = System.Drawing.Color.White;
            this.btnTestWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTestWeb.Location = new System.Drawing.Point(18, 206);
            this.btnTestWeb.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnTestWeb.Name = "btnTestWeb";
            this.btnTestWeb.Size = new System.Drawing.Size(303, 45);
            this.btnTestWeb.TabIndex = 20;
            this.btnTestWeb.Text = "Surfa till WEBTID (localhost)";
            this.toolTip1.SetToolTip(this.btnTestWeb, "Starta en internetutforskare och surfa till localhost / WEBTIDs inloggninssida");
            this.btnTestWeb.UseVisualStyleBackColor = false;
            this.btnTestWeb.Click += new System.EventHandler(this.btnTestWeb_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.BackColor = System.Drawing.Color.White;
            this.btnUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdate.Location = new System.Drawing.Point(18, 72);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(303, 45);
            this.btnUpdate.TabIndex = 16;
            this.btnUpdate.Text = "Uppdatering";
            this.toolTip1.SetToolTip(this.btnUpdate, resources.GetString("btnUpdate.ToolTip"));
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 50;
            this.toolTip1.ReshowDelay = 100;
            // 
            // btnUnlock
            // 
            this.btnUnlock.BackColor = System.Drawing.Color.White;
            this.btnUnlock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUnlock.Location = new System.Drawing.Point(18, 180);
            this.btnUnlock.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnUnlock.Name = "btnUnlock";
            this.btnUnlock.Size = new System.Drawing.Size(303, 45);
            this.btnUnlock.TabIndex = 21;
            this.btnUnlock.Text = "Övriga funktioner...";
            this.toolTip1.SetToolTip(this.btnUnlock, "Lås upp alla funktioner i Installationsprogrammet \r\n\r\nt ex \r\nNy-Installation \r\nIn" +
        "stallera WEBTID \r\nRedigera Anslutningssträngar\r\nInstallera Förhandsversion m fl");
            this.btnUnlock.UseVisualStyleBackColor = false;
            this.btnUnlock.Click += new System.EventHandler(this.btnUnlock_Click);
            // 
            // InstallFm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1500, 837);
            this.Controls.Add(this.btnUnlock);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnInstallAll);
            this.Controls.Add(this.btnTestWeb);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.listViewResult);
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MinimumSize = new System.Drawing.Size(1513, 868);
            this.Name = "InstallFm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation av WEBTID server - Version 0.995";
            this.Load += new System.EventHandler(this.InstallFm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
