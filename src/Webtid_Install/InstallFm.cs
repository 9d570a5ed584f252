/*
 * Checks whether a Windows machine is ready to host the WEBTID web application under IIS, and
 * reports each finding as a row in a list view that is also appended to a log file. On load the
 * form requires administrator rights and the IIS Management Console, and closes if either is
 * missing. It then logs .NET, ASP.NET, IIS, OS and Office details, detects the Access ODBC
 * drivers, inspects the WEBTID application pool and fills the company list. All reporting goes
 * through InsertLogItem, which relies on the columns and image keys that SetStdReportLayout sets
 * up, so that layout must exist before rows are added. The IIS checks read registry values and
 * stop at the first missing prerequisite, and IIS feature installs parse the installer's text
 * output to decide whether it succeeded. Shared state is the log file path in _strLogFile, the two
 * Access-driver flags and listViewResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using System.ComponentModel;
using System.Security.Permissions;
using WeemtiduppBuild;
using System.Net.NetworkInformation;
using GARLATOR;
using System.Security;
using System.Drawing;
using System.Data.SqlClient;
using System.Runtime.ExceptionServices;
using System.Data;
using System.Diagnostics;
using System.ServiceProcess;
using System.Web.Configuration;

using Microsoft.Web.Administration;
using System.Management;

using System.Security.Principal;

namespace Webtid_Install
{
    public partial class InstallFm : GARLATOR.BaseForm
    {
        /// <summary>
        /// ODBC driver names passed to GARLATORReg.IsODBCDriverPresent in the load handler; the
        /// 64-bit name also lists *.accdb.
        /// </summary>
        public const string
            c_strAccess32 = "Microsoft Access Driver (*.mdb)",
            c_strAccess64 = "Microsoft Access Driver (*.mdb, *.accdb)";

        /// <summary>
        /// Set once in InstallFm_Load from the installed ODBC driver list; only the flag that
        /// matches this process's bitness is ever reported.
        /// </summary>
        private bool
            _b32Access = false,
            _b64Access = false;

        /// <summary>
        /// The password argument is only stored in _strPw here; InitializeComponent runs first so
        /// the designer controls exist before anything else touches them.
        /// </summary>
        public InstallFm(string strPw)
        {
            InitializeComponent();
            _strPw = strPw;
        }

        private void InstallFm_Load(object sender, EventArgs e)
        {
            try
            {
                // The log path is resolved only when it has not already been assigned, because
                // _strLogFile is public; it must be set before the first InsertLogItem, which
                // writes every row to this file.
                if (_strLogFile.IsEmpty()) _strLogFile = FileFunc.GetApplicationLogFile("WEBTID_Install", true);

                // Builds the two columns and the OK/ERROR/DEBUG image list that InsertLogItem's
                // image keys refer to, so it must come before any row is logged.
                SetStdReportLayout();

                // Without administrator rights the form logs the failure, tells the user and
                // closes; the return is needed because Close does not stop the rest of this method
                // from running.
                if (!AppHelper.IsAdministrator())
                {
                    InsertLogItem("Kontrollerar Administrator rättigheter.", LI.Error, "Saknas!");
                    MessageBox.Show("Du måste starta 'WEBTID_Install.exe' med\r\n" +
                        "Administrator-rättigheter ('Kör som administratör').\r\n\r\n" +
                        "WEBTID-Install kommer att avslutas.", "WEBTID-Install", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                    return;
                }

                // Same registry test that CheckIIS repeats later; here a missing Management
                // Console also opens the help PDF before the form closes.
                if (!ManagementConsole())
                {
                    InsertLogItem("(IIS) Management Console", LI.Error, "Funktionen för Management Console är inte installerad i IIS");
                    MessageBox.Show("(IIS) Hanteringskonsol (Management Console)\r\n" +
                        "är inte aktiverad på din dator.\r\n" +
                        "Det behövs för att köra WEBTID-Installation.\r\n\r\n" +
                        "Aktivera detta via kontrollpanelen / Aktivera windowsfunktioner alt.\r\n" +
                        "Server Manager / Roles", "WEBTID-Installation",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    HelpPdf();
                    Close();
                    return;
                }

                string strDotNetVer;
                // The version text comes back through the out parameter and is logged as-is; the
                // same variable is reused below for the ASP.NET versions.
                AppHelper.GetDotNetVersion_4_5_OrAbove_FromRegistry(out strDotNetVer);
                InsertLogItem(".NET Framework version(er)", LI.None, strDotNetVer);

                string strRebootInfo;
                // A pending reboot is logged as an error but does not stop loading.
                if (GARLATORReg.RebootRequired(out strRebootInfo))
                    InsertLogItem("Datorn behöver startas om.", LI.Error, strRebootInfo);

                AppHelper.GetAspDotNetVersionFromRegistry(out strDotNetVer);
                InsertLogItem("ASP.NET Framework version(er)", LI.None, strDotNetVer);

                // CheckDotNet logs its own outcome and may offer the download page; loading
                // continues whatever it returns.
                if (!CheckDotNet(InsertLogItem, ScrLogAndException)) { };

                int iver, iminor;
                // Logged as "major.minor", e.g. major 10 and minor 0 give "10.0".
                InternetInformationServicesDetection.GetIISVersion(out iver, out iminor);
                InsertLogItem("IIS version", LI.None, iver.ToString() + "." + iminor.ToString());

                InsertLogItem("OS Base version", LI.None, OS.VersionName());
                InsertLogItem("Product Name", LI.None, AppHelper.GetOSProductName());
                // The OS edition row is added only when its text is non-empty.
                if (OSInfo.Edition.ToString().IsNotEmpty()) InsertLogItem("OS Edition", LI.None, OSInfo.Edition.ToString());

                // Office bitness is logged only when the returned value is above zero; otherwise
                // no row appears.
                int ibits = GARLATORReg.GetOutlookBits();
                if (ibits > 0) InsertLogItem("Office", LI.None, ibits.ToString() + "-bitars är installerat.");


                // The installed driver list is read once and searched for both Access driver
                // names.
                ArrayList alDriverList = GARLATORReg.GetInstalledODBCDrivers();
                _b32Access = GARLATORReg.IsODBCDriverPresent(alDriverList, c_strAccess32);
                _b64Access = GARLATORReg.IsODBCDriverPresent(alDriverList, c_strAccess64);

                // The title suffix shows this process's bitness, and only the Access driver of the
                // same bitness is reported; when it is absent no row is written.
                if (AppHelper.IsThisAppRunning64Bit())
                {
                    this.Text = this.Text + " : 64-bitars";
                    if (_b64Access) InsertLogItem("Access Drivrutiner", LI.OK, "64-bitars detekterade.");
                }
                else
                {
                    this.Text = this.Text + " : 32-bitars";
                    if (_b32Access) InsertLogItem("Access Drivrutiner", LI.OK, "32-bitars detekterade.");
                }

                // The WEBTID pool is looked up by the name in _strWebtidPool; the indexer yields
                // null when no such pool exists, in which case nothing is changed.
                ServerManager iisManager = new ServerManager();
                ApplicationPool poolWebtid = iisManager.ApplicationPools[_strWebtidPool];

                if (poolWebtid != null)
                {
                    // Only an existing pool with 32-bit applications enabled leads to the
                    // UpdateMenuItem32_64(64) call.
                    if (poolWebtid.Enable32BitAppOnWin64) UpdateMenuItem32_64(64);
                }
                // The ServerManager is disposed as soon as the pool lookup is done.
                iisManager.Dispose();

                string strConn;
                // The connection string returned through strConn is not used further here.
                ViewAllSites(true, out strConn);

                // After the company list is filled, SelectedIndex -1 leaves it with no company
                // preselected.
                FillCompany(false);
                cbCompany.SelectedIndex = -1;

                // Reached only when no earlier step closed the form or threw; any exception in the
                // load sequence ends in the error message box below instead.
                UnlockGUI();
                ScreenFunc.CheckResolution(this);
            }
            catch (Exception ex) { MessageBox.Show("Fel (InstallFm_Load): " + ex.Message, "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Shows or hides the main controls together; btnUpdate and btnUnlock are not part of this
        /// set.
        /// </summary>
        protected void ShowHideButtons(bool bShow)
        {
            btnInstallAll.Visible = bShow;
            btnHelp.Visible = bShow;
            btnTestWeb.Visible = bShow;
            btnInstallWEBtid.Visible = bShow;
            cbCompany.Visible = bShow;
            btnODBC_Reg.Visible = bShow;
            avanceradeFunktionerToolStripMenuItem.Visible = bShow;
            btnHttpsCfg.Visible = bShow;
            btnCheckIIS.Visible = bShow;
            buttonControlWEBtidSite.Visible = bShow;
            btnDiagnos.Visible = bShow;
            btnSystemInställningar.Visible = bShow;
            groupBox1.Visible = bShow;
            labelForetag.Visible = bShow;
        }

        /// <summary>
        /// Resets the list view to an item column of 300 pixels plus a note column that fills the
        /// rest, e.g. a list 800 wide gives 800 - 300 - 5 = 495 for the note. Each call builds a
        /// new image list with fresh bitmaps under the keys InsertLogItem uses.
        /// </summary>
        public void SetStdReportLayout()
        {
            try
            {
                listViewResult.Columns.Clear();
                listViewResult.Columns.Add("Komponent/Uppgift", 300, HorizontalAlignment.Left);
                listViewResult.Columns.Add("Notering", listViewResult.Size.Width - listViewResult.Columns[0].Width - 5, HorizontalAlignment.Left);

                ImageList smallImageList = new ImageList();
                Bitmap okBitmap = new Bitmap(Webtid_Install.Properties.Resources.accept);
                smallImageList.Images.Add("OK", okBitmap);
                Bitmap errBitmap = new Bitmap(Webtid_Install.Properties.Resources.cancel);
                smallImageList.Images.Add("ERROR", errBitmap);
                Bitmap debugBitmap = new Bitmap(Webtid_Install.Properties.Resources.debug);
                smallImageList.Images.Add("DEBUG", debugBitmap);

                listViewResult.SmallImageList = smallImageList;
            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.SetStdReportLayout) " + StringExt.BR(1) + Exc.Message, true, true);
            }
        }

        /// <summary>
        /// Replaces the columns with a single 800-pixel column; rows added afterwards by
        /// InsertLogItem still carry a note sub-item, but it has no column to show in.
        /// </summary>
        public void SetSimpleReportLayout()
        {
            try
            {
                listViewResult.Columns.Clear();
                listViewResult.Columns.Add("Beskrivning", 800, HorizontalAlignment.Left);
            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.SetSimpleReportLayout) " + StringExt.BR(1) + Exc.Message, true, true);
            }
        }

        /// <summary>
        /// Removes the rows only; columns and the image list stay as they are.
        /// </summary>
        public void ClearReportList()
        {
            try
            {
                listViewResult.Items.Clear();
            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.ClearReportList) " + StringExt.BR(1) + Exc.Message, true, true);
            }
        }

        /// <summary>
        /// Scrolls to the newest row and forces a repaint; an empty list returns early because
        /// there is no last index to scroll to.
        /// </summary>
        public void RefreshReportList()
        {
            if (listViewResult.Items.Count == 0) return;
            listViewResult.EnsureVisible(listViewResult.Items.Count - 1);
            listViewResult.Update();
        }

        /// <summary>
        /// Central logging step: adds a two-cell row whose icon key follows the LI value, with None
        /// and any unlisted value getting an empty key and so no icon, then appends "item : note"
        /// to the log file. If the file write throws, the row is already in the list and the error
        /// goes to ExceptionEx.Log.
        /// </summary>
        private void InsertLogItem(string strItem, LI Icon, string strNote = "")
        {
            try
            {
                ListViewItem li = new ListViewItem(new string[] { strItem, strNote });
                switch (Icon)
                {
                    case LI.None:
                        li.ImageKey = ""; break;
                    case LI.Error:
                        li.ImageKey = "ERROR"; break;
                    case LI.OK:
                        li.ImageKey = "OK"; break;
                    case LI.Debug:
                        li.ImageKey = "DEBUG"; break;
                    default:
                        li.ImageKey = ""; break;
                }

                listViewResult.Items.Add(li);

                FileFunc.WriteToLogFile(_strLogFile, strItem + " : " + strNote);
            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.InsertLogItem) " + StringExt.BR(1) + Exc.Message, true, true);
            }
        }

        /// <summary>
        /// Turns multi-line command output into rows, splitting each line at its first colon. For
        /// "Version: 10.0" the item is "Version:", keeping the colon, and the note is "10.0". A
        /// line whose only colon is its last character, such as "Result:", goes whole into the note
        /// with an empty item. Blank lines and bare "\r" lines left by CRLF output are skipped, and
        /// Trim strips the trailing "\r" from the rest.
        /// </summary>
        public void InsertReportResult(String output)
        {
            try
            {
                string[] lines = output.Split('\n');
                foreach (string line in lines)
                {
                    if (line.IsEmpty() || "\r" == line) continue;

                    string s1 = "";
                    string s2 = line;

                    int iPos = line.IndexOf(":");
                    if (iPos != -1 && iPos < line.Length - 1)
                    {
                        s1 = StringExt.Left(line, iPos + 1);
                        s2 = line.Remove(0, iPos + 1);
                    }

                    InsertLogItem(s1.Trim(), LI.None, s2.Trim());
                }
            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.InsertReportResult) " + StringExt.BR(1) + Exc.Message, true, true);
            }
        }
        /// <summary>
        /// Decides success by looking for the English success phrase or a Swedish fragment in any
        /// line; when several lines match, the last one wins, and a Swedish match is replaced by a
        /// fixed message. On success it logs one OK row; otherwise every non-blank line is logged
        /// as an error with the same colon split as InsertReportResult. It returns false when no
        /// line matched, and also when an exception happens before a match.
        /// </summary>
        public bool InsertReportResultIISFeature(string strFeature, String output)
        {
            bool bSucc = false;

            try
            {
                string[] lines = output.Split('\n');

                string strRes = "";
                foreach (string line in lines)
                {
                    if (line.IsEmpty() || "\r" == line) continue;

                    string s2 = line;
                    if (s2.Contains("completed successfully") || 
                        s2.IndexOf("rden har slutf", StringComparison.InvariantCultureIgnoreCase) > -1) 
                    {
                        bSucc = true;
                        strRes = s2;
                        if (s2.IndexOf("rden har slutf", StringComparison.InvariantCultureIgnoreCase) > -1) 
                            strRes = "Åtgärden har slutförts.";
                    }
                }

                if (bSucc)
                {
                    InsertLogItem("IIS-feature: " + strFeature, LI.OK, strRes);
                }
                else
                {
                    foreach (string line in lines)
                    {
                        if (line.IsEmpty() || "\r" == line) continue;

                        string s1 = "";
                        string s2 = line;

                        int iPos = line.IndexOf(":");
                        if (iPos != -1 && iPos < line.Length - 1)
                        {
                            s1 = StringExt.Left(line, iPos + 1);
                            s2 = line.Remove(0, iPos + 1);
                        }

                        InsertLogItem(s1.Trim(), LI.Error, s2.Trim());
                    }
                }
            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.InsertReportResult) " + StringExt.BR(1) + Exc.Message, true, true);
            }

            return bSucc;
        }

        /// <summary>
        /// True only when the ManagementConsole value exists under the IIS components key and is
        /// non-zero; a missing value reads as null and gives false.
        /// </summary>
        private bool ManagementConsole()
        {
            object oVal = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\InetStp\\Components", "ManagementConsole", null);
            return (null != oVal && Convert.ToUInt32(oVal) != 0);
        }

        /// <summary>
        /// Static and given the logging delegates as parameters, so it does not touch the form's
        /// fields directly. It compares the installed 4.5-family version with 4.8: e.g. 4.7.2 is
        /// less than 4.8, so an error row is logged and the user is asked whether to open the
        /// download page. It returns false only in that too-old case; exceptions are logged and the
        /// method returns true.
        /// </summary>
        private static bool CheckDotNet(InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
        {
            try
            {
                string strPrefRel = "4.8";
                Version dotnetContract = new Version(strPrefRel);
                Version dotnetVer = FrameworkVersionDetection.GetNetfx45Version();
                string strDotnetBuild = FrameworkVersionDetection.GetNetfx45VersionBuild();

                if (dotnetVer < dotnetContract)
                {
                    InsertLogItem(".NET Version", LI.Error, string.Format(".NET v{0} eller nyare krävs (du har: " + dotnetVer + ")", strPrefRel));
                    string qstr = string.Format("WEBTID kräver .NET Framework: v{0} eller nyare.", strPrefRel) + 
                        "\r\nDu har: v" + dotnetVer + string.Format(".\r\n\r\nVill du ladda ner .NET Framework v{0}?\r\n\r\nEfter nerladdning måste du köra filen och sedan starta om WEBTID-Uppdateringen.", strPrefRel);
                    if (MessageBox.Show(qstr, ".NET Framework är för gammalt eller saknas",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        InsertLogItem(".NET Version", LI.None, string.Format("Visar microsofts nerladdningssida för svenska .NET {0}.", strPrefRel));
                        // Open the download page
                        Process.Start("https://support.microsoft.com/sv-se/topic/microsoft-net-framework-4-8-offlineinstallationsprogram-f%C3%B6r-windows-9d23f658-3b97-68ab-d013-aa3c3e7495e0");
                    }
                    return false;
                }
                else InsertLogItem(".NET Version", LI.OK, dotnetVer.ToString() + " (" + strDotnetBuild + ")");
            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.CheckDotNet) " + StringExt.BR(1) + Exc.Message, true, true);
            }
            return true;
        }

        /// <summary>
        /// Scans the modules section of applicationHost.config for the entry named ServiceModel and
        /// compares its preCondition with "managedHandler,runtimeVersionv2.0". In fix mode a
        /// different value is overwritten and committed at once; otherwise it is only reported as
        /// wrong. When no ServiceModel entry exists, nothing is logged.
        /// </summary>
        private static void CheckAndFixAppHost(bool bFix, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
        {
            try
            {
                ServerManager manager = new ServerManager();
                if (null == manager)
                    return;

                Configuration appHostConfig = manager.GetApplicationHostConfiguration();
                if (null == appHostConfig)
                    return;

                ConfigurationSection modulesSection = appHostConfig.GetSection("system.webServer/modules");

                ConfigurationElementCollection col = modulesSection.GetCollection();

                foreach (ConfigurationElement confel in col)
                {
                    ConfigurationAttribute attrib = confel.GetAttribute("name");
                    string strAttribVal = attrib.Value.ToString();

                    if (strAttribVal == "ServiceModel")
                    {
                        ConfigurationAttribute attribPreCondition = confel.GetAttribute("preCondition");
                        string strPreCondition = attribPreCondition.Value.ToString();

                        if (strPreCondition != "managedHandler,runtimeVersionv2.0")
                        {
                            if (bFix)
                            {
                                attribPreCondition.Value = "managedHandler,runtimeVersionv2.0";
                                manager.CommitChanges();
                                InsertLogItem("applicationHost.config", LI.None, "Uppdaterades. Omstart av datorn kan behövas.");
                            }
                            else InsertLogItem("applicationHost.config", LI.Error, "Är felaktig!");
                        }
                        else
                            InsertLogItem("applicationHost.config", LI.OK, "Kontrollerad OK");
                    }
                }
            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.CheckAndFixAppHost) " + StringExt.BR(1) + Exc.Message, true, true);
            }
        }

        /// <summary>
        /// Runs the IIS prerequisites in a fixed order: the InetStp MajorVersion key, Static
        /// Content, Management Console, then ASP.NET registration for Fx45. It returns false at the
        /// first one that is missing, so later checks are not logged. The .NET 3.5 HTTP Activation
        /// check only adds a debug row and never changes the result. Passing true clears the rows
        /// and rebuilds the standard layout first.
        /// </summary>
        private bool CheckIIS(bool bClearResetList)
        {
            try
            {
                if (bClearResetList)
                {
                    listViewResult.Items.Clear();
                    SetStdReportLayout();
                }

                //Win2008: This is the key for testing if IIS is installed
                object oVal = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\InetStp", "MajorVersion", null);
                if (null == oVal)
                {
                    InsertLogItem("InternetInformationServer (IIS)", LI.Error, "IIS verkar inte vara installerad på denna maskin");
                    return false;
                }
                else InsertLogItem("InternetInformationServer (IIS)", LI.OK, "");

                oVal = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\InetStp\\Components", "StaticContent", null);
                // A missing value and a zero value are both treated as the feature not being
                // installed.
                if (null == oVal || Convert.ToUInt32(oVal) == 0)
                {
                    InsertLogItem("(IIS) Static Content", LI.Error, "Funktionen för static content är inte installerad i IIS");
                    return false;
                }
                else InsertLogItem("(IIS) Static Content", LI.OK, "");

                if (!ManagementConsole())
                {
                    InsertLogItem("(IIS) Management Console", LI.Error, "Funktionen för Management Console är inte installerad i IIS");
                    return false;
                }
                else InsertLogItem("(IIS) Management Console", LI.OK, "");

                if (InternetInformationServicesDetection.IsAspNetRegistered(FrameworkVersion.Fx45))
                    InsertLogItem("(IIS) ASP.NET 4.0", LI.OK, "");
                else
                {
                    InsertLogItem("(IIS) ASP.NET", LI.Error, "ASP.NET 4.0 är inte aktiverat i IIS:en.");
                    return false;
                }

                if (!Check35HttpActivation())
                {
                    InsertLogItem(".NET 3.5", LI.Debug, ".NET 3.5 är installerat, men HTTP Activation för .NET 3.5 verkar inte vara påslaget/installerat. Det kan vara ett problem på vissa servrar.");
                }

            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.CheckIIS) " + StringExt.BR(1) + Exc.Message, true, true);
            }
            return true;
        }

        /// <summary>
        /// The WCF HTTP Activation registry state is read only on Server 2012 and 2012 R2; on every
        /// other OS version the result stays true. InstallState 1 means installed, and a missing
        /// value gives false.
        /// </summary>
        private bool CheckWCF()
        {
            bool bSucc = true;

            try
            {
                if (OS.Version() == OS.OSVER.SRV2012 ||
                    OS.Version() == OS.OSVER.SRV2012_R2)
                {
                    object oVal = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\ServerManager\\ServicingStorage\\ServerComponentCache\\NET-WCF-HTTP-Activation45", "InstallState", null);
                    if (null != oVal)
                    {
                        bSucc = 1 == (int)oVal;
                    }
                    else
                    {
                        bSucc = false;
                    }
                }
            }
            catch (Exception Exc)
            {
                ExceptionEx.Log("(InstallFm.CheckWCF) " + StringExt.BR(1) + Exc.Message, true, true);
            }
            return bSucc;
        }

        /// <summary>
        /// Wraps CheckIIS(false) in a separator, a start row and an end row; the end row is logged
        /// with the OK icon whatever the check returned, and the caller gets the real result.
        /// </summary>
        private bool CheckIIS()
        {
            InsertLogItem("- - - - - - - - - - - - - - -", LI.None, "");
            InsertLogItem("Kontroll av IIS.", LI.None, "Startad...");
            bool bResult = CheckIIS(false);
            InsertLogItem("Kontroll av IIS.", LI.OK, "Klar!");
            return bResult;
        }

        private void btnCheckIIS_Click(object sender, EventArgs e)
        {
            try
            {
                // Rows from earlier actions are cleared so that only this IIS check is shown.
                ClearReportList();
                if (!CheckIIS())
                    MessageBox.Show("IIS:en verkar inte vara korrekt installerad!", "Kontroll av IIS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception Exc)
            {
                InsertLogItem("Kontroll av IIS.", LI.Error, "");
                MessageBox.Show("Fel (btnCheckIIS_Click): " + Exc.Message, "IIS-Installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Hands the install to IISInstall.Install_IISFeature and logs one of three outcomes. If
        /// the installer call fails, an error row and a message box follow and the method returns
        /// false. In non-silent mode the output is not parsed, so an OK row with an unknown-result
        /// note is written. In silent mode the output goes to InsertReportResultIISFeature, and a
        /// failed parse adds an error row yet still returns true, so false comes only from the
        /// installer call itself.
        /// </summary>
        private bool Install_IISFeature(string strFeature, bool bUseNonSilent = false)
        {
            string strOutput;
            if (!IISInstall.Install_IISFeature(strFeature, out strOutput, _strLogFile, bUseNonSilent))
            {
                InsertLogItem("Installation av IIS", LI.Error, strFeature);
                MessageBox.Show("Installation av IIS: " + strFeature + "\r\ngick fel.\r\n\r\n" + strOutput, "IIS-Installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (bUseNonSilent)
            {
                InsertLogItem("IIS-feature: " + strFeature, LI.OK, "Okänt returvärde");
                return true;
            }
            else if (!InsertReportResultIISFeature(strFeature, strOutput))
            {
                InsertLogItem("Installation av IIS", LI.Error, strFeature);
                return true;
            }

            return true;
        }

        /// <summary>
        /// Returns true at once when .NET 3.5 is absent, per the comment above. Otherwise it reads
        /// the optional-feature Selection value, defaulting to 0, so a missing value counts as not
        /// activated and only 1 passes.
        /// </summary>
        private bool Check35HttpActivation()
        {
            // Detta behöver endast göras om .NET 3.5 finns, annars får 3.5 automatiskt in HTTP Activation när den installeras
            if (!FrameworkVersionDetection.IsNetfx35Installed())
                return true;

            long val = ObjectExt.GetSafelong(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Component Based Servicing\\Notifications\\OptionalFeatures\\WCF-HTTP-Activation", "Selection", 0));
            if (1 == val)
                return true;

            return false;
        }

        /// <summary>
        /// Starts the non-silent install of WCF-HTTP-Activation only when Check35HttpActivation
        /// reports it missing; with .NET 3.5 absent that check returns true and nothing is
        /// installed.
        /// </summary>
        private void HttpActivation35()
        {
            // Detta behöver endast göras om .NET 3.5 finns, annars får 3.5 automatiskt in HTTP Activation när den installeras
            if (Check35HttpActivation())
                return;

            Install_IISFeature("WCF-HTTP-Activation", true);
        }

        /// <summary>
        /// Public log path used by InsertLogItem; InstallFm_Load fills it only if it is still
        /// empty.
        /// </summary>
        public string _strLogFile;

        public const string WEBTID_EXE = "webtid_bb.exe";
        public const string WEBTID_PRE = "webtid_pre.exe";
        private const string WEBTID_CURVER = "webtid_curver.txt";
        /// <summary>
        /// Name used by InstallFm_Load to look up the application pool in IIS.
        /// </summary>
        private const string _strWebtidPool = "WEBTID";
        private static string _strWebtidSite = "WEBTID";

        #region ConnectionStrings
        /// <summary>
        /// Collects, for one company name, the main and secondary connection strings, the data path
        /// and the scan path, passing false to each of the four lookups.
        /// </summary>
        public static void GetConnStrings(string strCompany,
            out string strOdbc, out string strOdbcRes, out string strDatapath, out string strScanLev)
        {
            strOdbc = ConnectionStringWEBTID.GetConnectionString(strCompany, false);
            strOdbcRes = ConnectionStringWEBTID.GetConnectionStringRes(strCompany, false);
            strDatapath = ConnectionStringWEBTID.GetDataPath(strCompany, false);
            strScanLev = DBBase.Get_ScanLevFaktPath(strCompany, false);
        }
        #endregion ConnectionStrings

        private string _strWebtidExePath = "", _strDataPath = "";
        /// <summary>
        /// Protocol starts as "http"; the intern and extern strings start empty.
        /// </summary>
        private string _strProtocol = "http";
        private string _strIntern = "";
        private string _strExtern = "";

        /// <summary>
        /// Receives the password passed to the constructor.
        /// </summary>
        private string _strPw = "";
        private int _nPwCtrl = 0;

        private Site _siteWebtid = null;
        private Dictionary<string, object> _cmbSource = new Dictionary<string, object>();

        /// <summary>
        /// Designer-created container and controls; ShowHideButtons toggles many of these together,
        /// and the load handler fills cbCompany and writes all results to listViewResult.
        /// </summary>
        private IContainer components = null;
        private Button btnCheckIIS;
        private ListView listViewResult;
        private Button btnInstallWEBtid;
        private Button buttonControlWEBtidSite;
        private Button btnHelp;
        private Button btnInstallAll;
        private GroupBox groupBox1;
        private Button btnUpdate;
        private Button btnODBC_Reg;
        private Button btnTestWeb;
        private Button btnDiagnos;
        private ToolTip toolTip1;
        private Button btnHttpsCfg;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem avanceradeFunktionerToolStripMenuItem;
        private ToolStripMenuItem raderaSiteToolStripMenuItem;
        private ToolStripMenuItem redigeraBindningToolStripMenuItem;
        private ToolStripMenuItem fixaApplicationHostconfigToolStripMenuItem;
        private ToolStripMenuItem startIISmanagerToolStripMenuItem;
        private ToolStripMenuItem dokumenteraInstallationenToolStripMenuItem;
        private ToolStripMenuItem InstalleraSitetoolStripMenuItem;
        private ToolStripMenuItem aktiveraWCFToolStripMenuItem;
        private ToolStripMenuItem fixaHanterarmappningarToolStripMenuItem;
        private ToolStripMenuItem kontrolleraJusteraBindningarToolStripMenuItem;
        private ToolStripMenuItem webAPIIWebconfigToolStripMenuItem;
        private ToolStripMenuItem hostsToolStripMenuItem;
        private ComboBox cbCompany;
        private Label labelForetag;
        private Button btnSystemInställningar;
        private ToolStripMenuItem företagsinställningarToolStripMenuItem;
        private ToolStripMenuItem skapaNyttFöretagEntryToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem inställningarFörWEBtidsitenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem hämtaAccessdrivrutinerToolStripMenuItem;
        private ToolStripMenuItem visaInstallerade32bitODBCdrivrutinerToolStripMenuItem;
        private ToolStripMenuItem visaInstallerade64bitODBCdrivrutinerToolStripMenuItem;
        private Button btnUnlock;
        private ToolStripMenuItem toolStripMenuItemRegisterMimetypes;
        private ToolStripMenuItem installationToolStripMenuItem;
        private ToolStripMenuItem updateFromFile;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem installeraUtanVersionskontrollToolStripMenuItem;
        private ToolStripMenuItem installeraFörhandsversionToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem kontrolleraVersionToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem körWEBtidI32bitarsApplicationPoolToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem rensaLoggenToolStripMenuItem;
        private ToolStripMenuItem läggPåTjänstenHTTPRedirectToolStripMenuItem;
        private ToolStripMenuItem sättIISrättigheterPåMappToolStripMenuItem;
        private ToolStripMenuItem nETToolStripMenuItem;
        private ToolStripMenuItem laddaHemNETToolStripMenuItem;
        private ToolStripMenuItem repareraNetToolStripMenuItem;
        private ToolStripMenuItem laddaHemNET48FrånGaldariaToolStripMenuItem;

    }
}
