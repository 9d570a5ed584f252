/*
 * Partial form class that holds the install tool's advanced actions on IIS: deleting sites,
 * editing the first binding, switching the pool between 32-bit and 64-bit, pruning non-http
 * bindings, patching web.config and opening the site in the browser. Most handlers clear the
 * on-screen report list and locate the site through FindSite into the shared _siteWebtid field.
 * They then change IIS through a ServerManager followed by CommitChanges, and write outcome rows
 * with InsertLogItem. Exceptions are caught, logged and shown in a message box, so the form stays
 * usable. Other handlers gather registry and per-company ODBC details into a text report on the
 * clipboard, keep Company and CompanyTxt in step with the company combo, and show extra buttons
 * only after a password check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Data.Odbc;
using System.Reflection;
using System.Security.Cryptography;
using System.Management;
using Microsoft.Win32;
using Microsoft.Web.Administration;
using GARLATOR;

namespace Webtid_Install
{
    public partial class InstallFm : BaseForm
    {
        /// <summary>
        /// Clears the report list and then runs the connection-string editor. An exception from the
        /// editor becomes an error row and a message box instead of ending the form.
        /// </summary>
        private void btnODBC_Reg_Click(object sender, EventArgs e)
        {
            // Visa ODBC-connection
            try
            {
                ClearReportList();
                RedigeraAnslutningsStr();
            }
            catch (Exception ex)
            {
                InsertLogItem("Ange anslutningssträng misslyckades!", LI.Error, ex.Message);

                MessageBox.Show("Fel (btnODBC_Reg_Click): " + ex.Message, "Anslutningssträng", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lists all IIS sites in a picker dialog and removes the chosen one. Cancelling logs an
        /// abort and changes nothing. An OK with no selected site also does nothing. With zero
        /// sites, only a message is shown.
        /// </summary>
        private void DeleteSite()
        {
            try
            {
                ClearReportList();

                ServerManager serverManagerIIS = new ServerManager();

                // The sites are copied into an ArrayList because that is the type the SelSiteFm
                // constructor takes here.
                ArrayList al = new ArrayList();
                foreach (Site site in serverManagerIIS.Sites)
                {
                    al.Add(site);
                }
                if (al.Count > 0)
                {
                    SelSiteFm f = new SelSiteFm(al, "Välj Site att Radera");
                    if (f.ShowDialog() != DialogResult.OK)
                    {
                        InsertLogItem("Radering Avbruten!", LI.Error, "");
                        return;
                    }
                    if (f._selSite != null)
                    {
                        // Remove only changes the in-memory configuration; the site stays in IIS
                        // until CommitChanges writes it.
                        serverManagerIIS.Sites.Remove(f._selSite);
                        serverManagerIIS.CommitChanges();
                        InsertLogItem("Radering av site", LI.OK, f._selSite.Name);
                    }
                }
                else
                {
                    MessageBox.Show("Det finns inga siter i din IIS.", "Radera Site", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                InsertLogItem("Radera Site!", LI.Error, ex.Message);

                MessageBox.Show("Fel (DeleteSite): " + ex.Message, "Radera Site", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SurfToSite(bool bMsg, string strSubPage = "")
        {
            try
            {
                if (!FindSite(out _siteWebtid, InsertLogItem, ScrLogAndException, ""))
                    return;

                // 20141104 Ändra från Port till Bindning
                Bindning bindEx = new Bindning(_siteWebtid.Bindings[0].BindingInformation);
                // When the parsed binding has no host name, localhost is used so that the URL
                // still points at this machine.
                string strHost = GARLATOR.StringExt.IsNotEmpty(bindEx.Host) ? bindEx.Host : "localhost";
                // Only the first binding is used to build the URL. If the site has no bindings, this
                // indexing throws, and the catch below shows the error.
                string str = _siteWebtid.Bindings[0].Protocol + "://" + strHost + ":" + bindEx.Port + "/" + strSubPage;

                InsertLogItem("URL", LI.None, str);
                if (bMsg)
                    MessageBox.Show("Nu kommer din default internet browser att navigera till WEBTID.\n\nOm du får en felkod i browsern,\r\nså klicka på knappen [ Instruktioner ]\n(i detta programmet) och läs vidare om Felkoder.", "Surfa till WEBTID", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Process.Start with a URL lets the shell open it, normally in the default
                // browser.
                Process.Start(str);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fel (SurfToSite): " + ex.Message, "Surfa till WEBTID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnTestWeb_Click(object sender, EventArgs e)
        {
            ClearReportList();
            InsertLogItem("Surfa till Localhost", LI.None, "");
            // true shows the explanatory message before navigating; the diagnostics button passes
            // false and skips it.
            SurfToSite(true);
        }

        private void btnDiagnos_Click(object sender, EventArgs e)
        {
            ClearReportList();
            InsertLogItem("Surfa till Diagnostics", LI.None, "");
            // Goes to Diagnostics.aspx under the same protocol, host and port as the site root.
            SurfToSite(false, "Diagnostics.aspx");
        }

        /// <summary>
        /// The menu text offers the mode that is passed in: 64 gives the 64-bit text and any other
        /// value gives the 32-bit text. Callers pass the mode the pool is not in after a change, so
        /// the menu always offers the opposite switch.
        /// </summary>
        public void UpdateMenuItem32_64(int iBitToSet)
        {
            string strMenuText = "Kör WEBTID i 32-bitars läge";
            if (iBitToSet == 64) strMenuText = "Kör WEBTID i 64-bitars läge";

            // The item is found by its designer name as a string, so this value must match the
            // menu item's name in the designer.
            MenuFunc.UpdateMenuItemText(menuStrip1, "körWEBtidI32bitarsApplicationPoolToolStripMenuItem", strMenuText);
        }

        /// <summary>
        /// Switches Enable32BitAppOnWin64 on the pool named by _strWebtidPool in either direction,
        /// after a yes/no question. Answering No returns without a log row. A missing pool shows an
        /// error and logs an abort.
        /// </summary>
        private void RunWEBtidAs32Bit()
        {
            try
            {
                ServerManager serverManagerIIS = new ServerManager();
                ApplicationPool apWebtid = serverManagerIIS.ApplicationPools[_strWebtidPool];
                if (apWebtid == null)
                {
                    MessageBox.Show("Poolen: 'WEBTID' saknas!", "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    InsertLogItem("Ställ om WEBTID til 32-bit", LI.Error, "Avbruten!");
                    return;
                }
                // The pool already runs 32-bit, so the user is offered 64-bit. The return after
                // the change keeps the 32-bit branch below from running.
                if (apWebtid.Enable32BitAppOnWin64)
                {
                    if (MessageBox.Show("Poolen: 'WEBTID' körs i 32-bitars läge.\r\n\r\nVill du ställa om den till 64-bitars läge?", "Ställ om WEBTID till 64-bitar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                    // The new setting is saved only by the CommitChanges that follows.
                    apWebtid.Enable32BitAppOnWin64 = false;
                    serverManagerIIS.CommitChanges();

                    InsertLogItem("Ställ om WEBTID-pool til 64-bit", LI.OK, "Klar");
                    UpdateMenuItem32_64(32);    

                    return;
                }
                if (MessageBox.Show("Poolen: 'WEBTID' körs i 64-bitars läge.\r\n\r\nVill du ställa om den till 32-bitars läge?", "Ställ om WEBTID till 32-bitar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                apWebtid.Enable32BitAppOnWin64 = true;
                serverManagerIIS.CommitChanges();

                InsertLogItem("Ställ om WEBTID-pool til 32-bit", LI.OK, "Klar");
                UpdateMenuItem32_64(64);    
            }
            catch (Exception ex)
            {
                InsertLogItem("Ställ om WEBTID til 32-bit", LI.Error, ex.Message);

                MessageBox.Show("Fel (RunWEBtidAs32Bit): " + ex.Message, "Ställ om WEBTID til 32-bit", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens PortFm on the first binding of the located site. On OK, the edited binding string
        /// and protocol are written back and committed, and the site is restarted. Only binding
        /// index 0 is read or changed; other bindings stay as they are.
        /// </summary>
        private void EditBindings()
        {
            try
            {
                ClearReportList();
                if (!FindSite(out _siteWebtid, InsertLogItem, ScrLogAndException, ""))
                {
                    InsertLogItem("Redigering av Bindning", LI.Error, "Avbruten!");
                    return;
                }

                // The protocol is kept in the shared _strProtocol field as well as being passed to
                // the dialog.
                _strProtocol = _siteWebtid.Bindings[0].Protocol;

                PortFm fm = new PortFm(_siteWebtid.Name, _strProtocol, _siteWebtid.Bindings[0].BindingInformation);
                if (fm.ShowDialog() != DialogResult.OK)
                {
                    InsertLogItem("Redigering av Bindning", LI.Error, "Avbruten!");
                    return;
                }
                // The site is fetched again by name from this new ServerManager, so the edits
                // belong to the manager whose CommitChanges saves them.
                using (ServerManager sm = new ServerManager())
                {
                    _siteWebtid = sm.Sites[_siteWebtid.Name];
                    // The dialog's ToString result becomes the binding information.
                    _siteWebtid.Bindings[0].BindingInformation = fm.ToString();
                    _siteWebtid.Bindings[0].Protocol = fm._strProtocol;
                    sm.CommitChanges();

                    // Stop and Start run after the commit, so the site restarts with the saved
                    // binding.
                    _siteWebtid.Stop();
                    _siteWebtid.Start();
                }
                // The log reads the values back from the reloaded site object.
                InsertLogItem("Bindning redigerad till:", LI.OK, _siteWebtid.Bindings[0].Protocol + "  " + _siteWebtid.Bindings[0].BindingInformation);
            }
            catch (Exception ex)
            {
                InsertLogItem("Redigera Bindning", LI.Error, ex.Message);

                MessageBox.Show("Fel (btnBinding_Click): " + ex.Message, "Redigera Bindning", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnBinding_Click(object sender, EventArgs e)
        {
            EditBindings();
        }

        /// <summary>
        /// Changes only web.config. The question first lists the IIS work that must still be done
        /// by hand. Declining logs an abort and returns.
        /// </summary>
        private void btnHttpsCfg_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("Notera att denna funktion ENDAST lägger till HTTPS/SSL stöd" + "\n" +
                                    "i WEBTIDs 'web.config'." + "\n\n" +
                                    "För att WEBTID skall kunna köras mot HTTPS måste du vidare göra ett antal justeringar i din IIS." + "\n" +
                                    "T ex skapa och installera certifikat, lägga till https-bindning, ta bort http-bindning, kräva SSL, öppna brandväggen osv." + "\n" +
                                    "Du kanske även måste redigera listenUri i <endpoint> mm." + "\n\n" +
                                    "Vill du fortsätta?", "Redgiera web.config", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    InsertLogItem("Lägg till https stöd i web.config", LI.Error, "Avbruten!");
                    return;
                }


                if (!FindSite(out _siteWebtid, InsertLogItem, ScrLogAndException, ""))
                {
                    InsertLogItem("Lägg till https stöd i web.config", LI.Error, "Avbruten!");
                    return;
                }

                // The success row is written only if AddHttpsToWebconfig returns without throwing.
                AddHttpsToWebconfig(_siteWebtid, InsertLogItem, ScrLogAndException);
                InsertLogItem("web.config", LI.OK, "Justerad för att stödja https/ssl.");
            }
            catch (Exception ex)
            {
                InsertLogItem("Lägg till https stöd i web.config", LI.Error, ex.Message);

                MessageBox.Show("Fel (btnHttpsCfg_Click): " + ex.Message, "Lägg till https stöd i web.config", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same flow as the HTTPS handler, without a confirmation question: locate the site, patch
        /// web.config for Web API, and log the result.
        /// </summary>
        private void webAPIIWebconfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!FindSite(out _siteWebtid, InsertLogItem, ScrLogAndException, ""))
                {
                    InsertLogItem("Lägg till Web API stöd i web.config", LI.Error, "Avbruten!");
                    return;
                }

                AddWebAPIToWebconfig(_siteWebtid, InsertLogItem, ScrLogAndException);
                InsertLogItem("web.config", LI.OK, "Justerad för att stödja Web API.");
            }
            catch (Exception ex)
            {
                InsertLogItem("Lägg till Web API stöd i web.config", LI.Error, ex.Message);

                MessageBox.Show("Fel (webAPIIWebconfigToolStripMenuItem_Click): " + ex.Message, "Lägg till Web API stöd i web.config", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clears the list directly, not through ClearReportList, and does the same as the
        /// applicationHost.config menu item below.
        /// </summary>
        private void btnAppHost_Click(object sender, EventArgs e)
        {
            listViewResult.Items.Clear();
            CheckAndFixAppHost(true, InsertLogItem, ScrLogAndException);
        }

        private void hämtaAccessdrivrutinerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InstallAccessDriver();
        }

        /// <summary>
        /// The menu handlers in this block forward to the same methods the buttons use, so both
        /// paths act the same way.
        /// </summary>
        private void raderaSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteSite();
        }

        private void aktiveraWCFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActivateWCF();
        }

        private void redigeraBindningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditBindings();
        }

        private void fixaApplicationHostconfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listViewResult.Items.Clear();
            CheckAndFixAppHost(true, InsertLogItem, ScrLogAndException);
        }

        /// <summary>
        /// RepairDotNet returns an error text, or empty on success. The binding cleanup after it
        /// runs whether or not the repair reported an error, and passes false, so the log list is
        /// not cleared.
        /// </summary>
        private void repareraNetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string strFel = IISInstall.RepairDotNet();
            if (StringExt.IsNotEmpty(strFel))
                MessageBox.Show("Installationen misslyckades: \n" + strFel);

            // 20141104 Ändra från Port till Bindning
            RemoveInvalidBindingsOnAllWEBtidSites(false);
        }

        /// <summary>
        /// Checks IIS with CheckIIS(true) before installing. The report refresh and the success
        /// message after the try block are reached only when neither step failed and nothing threw.
        /// </summary>
        private void InstalleraSitetoolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                listViewResult.Items.Clear();
                if (!CheckIIS(true))
                {
                    InsertLogItem("Installationen misslyckades!", LI.Error, "");
                    MessageBox.Show("IIS:en är inte korrekt installerad (se fel-log på skärmen).\nKorrigera detta innan du installerar WEBTID.", "Installation av WEBTID", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (!InstallWEBTID())
                {
                    InsertLogItem("Installationen misslyckades!", LI.Error, "");
                    return;
                }
            }
            catch (Exception ex)
            {
                InsertLogItem("Installationen misslyckades!", LI.Error, ex.Message);

                MessageBox.Show("Fel (btnInstallWEBTID_Click): " + ex.Message, "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            RefreshReportList();
            MessageBox.Show("WEBTID är nu installerad på din IIS.", "WEBTID-Installation");
        }

        /// <summary>
        /// The log methods are wrapped explicitly in the delegate types InsertLogItem_d and
        /// ScrLogAndException_d. The report list is refreshed only when no exception occurred.
        /// </summary>
        private void fixaHanterarmappningarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            #region Anrop
            try
            {
                listViewResult.Items.Clear();
                AddOrCheckHandleMappings("", new InsertLogItem_d(InsertLogItem), new ScrLogAndException_d(ScrLogAndException), true);
            }
            catch (Exception ex)
            {
                InsertLogItem("Fixa Hanterarmappningar misslyckades!", LI.Error, ex.Message);

                MessageBox.Show("Fel (fixaHanterarmappningarToolStripMenuItem_Click): " + ex.Message, "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            #endregion

            RefreshReportList();
        }

        private void startIISmanagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Launches IIS Manager by its executable name.
            Process.Start("inetmgr.exe");
        }

        private void visaInstallerade32bitODBCdrivrutinerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the installed 32-bit ODBC driver names, one per line.
            ArrayList al = GARLATORReg.GetInstalled32BitODBCDrivers();
            string str = StrFunc.ArrayToString(al, "\n");
               
            MessageBox.Show(str);
        }

        private void visaInstallerade64bitODBCdrivrutinerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Under the 64-bit menu entry, shows the list from GetInstalledODBCDrivers, one per
            // line.
            ArrayList al = GARLATORReg.GetInstalledODBCDrivers();
            string str = StrFunc.ArrayToString(al, "\n");
               
            MessageBox.Show(str);
        }

        /// <summary>
        /// Reads twelve GlobalReg values (cValue rows selected by cKey) over ODBC and formats them
        /// into an indented block for the installation report. Before connecting, the Access driver
        /// name in the connection string is changed to match this process's bitness. If any read
        /// throws, the error and the rewritten connection string are shown and an empty string is
        /// returned, so that company's block is blank.
        /// </summary>
        private string GetInfoFromDatabase(string strCompSettingName, string strODBC, string strDataPath)
        {
            string str = "";
            // The connection string as stored is kept for the report, so the report does not show
            // the bitness-adjusted form.
            string strODBC_WWW = strODBC;

            if (AppHelper.IsThisAppRunning64Bit())
            {
                // A 64-bit process gets the 64-bit Access driver name, and ";FIL=MS Access" is
                // removed as well. A 32-bit process gets only the reverse name swap.
                strODBC = strODBC.Replace(c_strAccess32, c_strAccess64);
                strODBC = strODBC.Replace(";FIL=MS Access", "");
            }
            else
                strODBC = strODBC.Replace(c_strAccess64, c_strAccess32);

            try
            {
                // The twelve keys are read one by one. A failure on any of them skips the rest and
                // the formatting step.
                string strIntern = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEBTID_URL'");
                string strExtern = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEBTID_URL_E'");
                string strCompCode = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEBTID_COMP'");
                string strSmtpSrv = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEB_SMTP'");
                string strSmtpName = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEB_SMTP_NAME'");
                string strSmtpPw = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEB_SMTP_PW'");
                string strSmtpPort = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEB_PORT'");
                string strSmtpSSL = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEB_SSL'");
                string strFtpSrv = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEB_FTP'");
                string strFtpName = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEB_FTP_NAME'");
                string strFtpPw = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEB_FTP_PW'");
                string strFtpSSL = GARLATOR.OdbcEx.GetField(strODBC, "GlobalReg", "cValue", "cKey= 'WEB_FTP_SSL'");

                // Argument {14}, the data path, prints on the second line but is passed last.
                // Indices must match the argument order: the fifteenth argument, strDataPath,
                // fills the "Datapath:" line.
                str = string.Format("Företag: {0}\r\n   Datapath: {14}\r\n   OCBC: {1}\r\n   Intern WEBtidadress: {2}\r\n   Extern WEBtidadress: {3}\r\n   Företagsnyckel: {4}\r\n   SMTP {5}  Namn: {6} Pwd: {7}  Port: {8}  SSL: {9}\r\n   FTP {10}  Namn: {11} Pwd: {12}  SSL: {13}\r\n", strCompSettingName, strODBC_WWW, strIntern, strExtern, strCompCode, strSmtpSrv, strSmtpName, strSmtpPw, strSmtpPort, strSmtpSSL, strFtpSrv, strFtpName, strFtpPw, strFtpSSL, strDataPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n ODBC= " + strODBC);
            }
            return str;
        }

        /// <summary>
        /// Reads ScanLevFaktPath under the given path below the HKEY_CURRENT_CONFIG root and
        /// returns one indented report line. On error it shows a message and returns an empty
        /// string.
        /// </summary>
        private string GetInfoFromRegistry(string strMainRegPath)
        {
            string str = "";
            try
            {
                string strScanFPath = GARLATORReg.GetRegistryVal(Registry.CurrentConfig, strMainRegPath, "ScanLevFaktPath");
                str = string.Format("   Leverantörsfakturor: {0}\r\n", strScanFPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n GetInfoFromRegistry");
            }
            return str;
        }

        /// <summary>
        /// Builds a plain-text document and copies it to the clipboard. The document holds date,
        /// local IP, machine name and outside IP, then one database block and one registry line for
        /// each configured company.
        /// </summary>
        private void dokumenteraInstallationenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            
            // Systemet som skriptet körs på
            string strDatum = "Datum           : " + StrFunc.Date_GetTodayIsoDateTime();
            string strIPVal = "Lokal         IP: " + NetWFunc.GetLocalIPAdress();
            string strNamn = "Namn på maskinen: " + NetWFunc.GetLocalMachineName();
            string strUtsidashIP = "Utsides       IP: " + NetWFunc.GetOutsideIPAdress();

            string strODBC = "";
            string strDataPath = "";
            string strInsert = "";
            // The Default entry is read with empty defaults. Unlike the subkeys below, it is
            // queried even when its ODBC value is empty.
            GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", "ODBC", out strODBC, "");
            GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", "DATA_PATH", out strDataPath, "");
            // The "Default" company comes from the GARLATOR_WWW config values. Further companies come
            // from the subkeys read below.
            strInsert = strInsert + "\r\n" + GetInfoFromDatabase("Default", strODBC, strDataPath);
            strInsert = strInsert + "\r\n" + GetInfoFromRegistry("GARLATOR_WWW");

            //
            // CurrentConfig\Software\BriviRa WEBTID
            //
            string[] asWWWKeys = GARLATORReg.GetRegistrySubKeys(Registry.CurrentConfig, "Software\\BriviRa WEBTID");
            // Subkeys without an ODBC value are skipped, so they add nothing to the report.
            foreach (string strKey in asWWWKeys)
            {
                strODBC = GARLATORReg.GetRegistryVal(Registry.CurrentConfig, "Software\\BriviRa WEBTID\\" + strKey, "ODBC");
                if (StringExt.IsNotEmpty(strODBC))
                {
                    strDataPath = GARLATORReg.GetRegistryVal(Registry.CurrentConfig, "Software\\BriviRa WEBTID\\" + strKey, "DATA_PATH");
                    strInsert = strInsert + "\r\n" + GetInfoFromDatabase(strKey, strODBC, strDataPath);
                    strInsert = strInsert + "\r\n" + GetInfoFromRegistry("Software\\BriviRa WEBTID\\" + strKey);
                }
            }

            // The date ({4}) is placed first, ahead of the machine details and company blocks.
            string strDoc = string.Format("{4}\r\n{0}\r\n{1}\r\n{2}\r\n{3}", strIPVal, strNamn, strUtsidashIP, strInsert, strDatum);
            Clipboard.SetText(strDoc);
            MessageBox.Show("Informationen är samlad och finns också i klippbordet");
        }

        /// <summary>
        /// Scans every IIS site and treats one as an application site when its first application's
        /// first virtual directory holds Settings_garlator_321_1.aspx. On such sites with two or
        /// more bindings, every binding whose protocol does not start with "http" is removed. A
        /// site with a single binding is only logged, and a site with no binding gets an error row.
        /// Example: bindings http, https and net.tcp leave http and https.
        /// </summary>
        private void RemoveInvalidBindingsOnAllWEBtidSites(bool bClearLoglist)
        {
            // 20141104 Ändra från Port till Bindning
            if (bClearLoglist) listViewResult.Items.Clear();
            try
            {
                ServerManager serverManagerIIS = new ServerManager();

                InsertLogItem("Antal webbplatser", LI.None, serverManagerIIS.Sites.Count.ToString());

                foreach (Microsoft.Web.Administration.Site site in serverManagerIIS.Sites)
                {
                    // Sites without an application or virtual directory are skipped before
                    // indexing them.
                    if (site.Applications.Count <= 0 || site.Applications[0].VirtualDirectories.Count <= 0)
                        continue;
                    // Physical paths can contain environment variables such as %SystemDrive%, so
                    // they are expanded before File.Exists.
                    string physicalPath = Environment.ExpandEnvironmentVariables(site.Applications[0].VirtualDirectories[0].PhysicalPath);
                    if (!File.Exists(physicalPath + @"\Settings_garlator_321_1.aspx"))
                        continue;

                    if (site.Bindings.Count > 0)
                    {
                        InsertLogItem("Site", LI.OK, site.Name + ", " + site.Bindings[0].Protocol + " " + site.Bindings[0].BindingInformation + " -- Sannolikt en WEBTID-site");
                        if (site.Bindings.Count >= 2)
                        {
                            // The loop runs from the end because RemoveAt shifts later items down;
                            // counting upward would skip the binding after each removed one.
                            for (int n = site.Bindings.Count - 1; n >= 0; n--)
                            {
                                // Left with 4 compares only the first four letters, so "https" is
                                // kept as well as "http".
                                if (StringExt.Left(site.Bindings[n].Protocol, 4) == "http")
                                    continue;
                                InsertLogItem("Felaktig bidning", LI.OK, site.Name + ", " + site.Bindings[n].Protocol + " " + site.Bindings[n].BindingInformation + " -> Raderas !!");
                                site.Bindings.RemoveAt(n);
                            }
                            // Commits once per site with two or more bindings, even when nothing
                            // was removed.
                            serverManagerIIS.CommitChanges();
                        }
                    }
                    else
                        InsertLogItem("Site", LI.Error, site.Name + ", Bindning saknas! -- Sannolikt en WEBTID-site");
                }
            }
            catch (Exception ex)
            {
                // An exception stops the whole scan, so sites after it are not checked. Changes
                // already committed for earlier sites remain.
                ScrLogAndException("ViewSites", ex.Message, ex.Message);
            }
        }
        private void kontrolleraJusteraBindningarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 20141104 Ändra från Port till Bindning
            RemoveInvalidBindingsOnAllWEBtidSites(true);
        }

        private void hostsToolStripMenuItem_Click(object sender, EventArgs e)
        {
           // The hosts folder is found from %windir%. If the folder is missing, only a message is
           // shown.
           string strWin = System.Environment.ExpandEnvironmentVariables(@"%windir%\system32\drivers\etc\");
           if (Directory.Exists(strWin) == false)
            {
                MessageBox.Show("Path:en finns inte:\n\n" + strWin, "hosts");
            }
           else
            {
                // "/select," makes Explorer open the folder with the hosts file highlighted.
                string strAPP = @"/select, """ + strWin + @"""hosts";
                System.Diagnostics.Process.Start("explorer.exe", strAPP);

                string strMsg = "[ Tips för HTTPS ]" + Environment.NewLine +  Environment.NewLine +
                            
                                "För att testa Webtid med HTTPS direkt på servern, editera filen:" + Environment.NewLine +  
                                @"c:\Windows\System32\drivers\etc\hosts" + Environment.NewLine + Environment.NewLine +  
                            
                                "lägg in t ex" + Environment.NewLine +
                                "192.168.105.28  webtid.exempelbolaget.se" + Environment.NewLine + Environment.NewLine + 

                                "Nedan kanske funkar oxå // xy" + Environment.NewLine +  
                                "127.0.0.1   webtid.exempelbolaget.se" + Environment.NewLine +  
                                "localhost webtid.exempelbolaget.se" + Environment.NewLine + Environment.NewLine +
                            
                                "Surfa sen till webtid.exempelbolaget.se";
                InfoFm fmInfo = new Webtid_Install.InfoFm ("Hosts exempel", strMsg);
                // Show is used rather than ShowDialog, so the tips window stays open next to the
                // main form.
                fmInfo.Show();
            }
        }

        private void SystemInställningar()
        {
            try
            {
                ClearReportList();

                InsertLogItem("Surfa till SystemInställningar", LI.None, "");
                string strCompanyArg = "";
                if (ConnectionStringWEBTID.UseCompanyReg() == true)
                {
                    if (StringExt.IsEmpty(BaseForm.Company))
                    {
                        MessageBox.Show("Företag är inte valt!", "Surfa till SystemInställningar i WEBTID", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        cbCompany.Focus();
                        return;
                    }
                    // Without company registry, the ft argument is left out entirely.
                    strCompanyArg = "&ft=" + BaseForm.Company;
                }


                ClearReportList();
                InsertLogItem("Surfa till SystemInställningar", LI.None, "");

                string strTimeNo = DateTime.Now.Ticks.ToString();

                GARLATOR.DBBase.WriteGlobalReg("WEB_TEMP_SI_PW", strTimeNo);
                GARLATOR.DBBase.ReadGlobalReg("WEBTID_URL", out _strIntern, "", ConnectionStringWEBTID.GetConnectionString());
                if (!_strIntern.EndsWith("/"))
                    _strIntern += "/";
                string strURL = _strIntern + "default.aspx?md=si" + strCompanyArg + "&pw=" + strTimeNo;
                Process.Start(strURL);
            }
            catch (Exception ex)
            {
                InsertLogItem("Surfa till SystemInställningar i WEBTID misslyckades!", LI.Error, ex.Message);

                MessageBox.Show("Fel (SystemInställningar): " + ex.Message, "Surfa till SystemInställningar i WEBTID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void systemInställningarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SystemInställningar();
        }

        private void btnSystemInställningar_Click(object sender, EventArgs e)
        {
            SystemInställningar();
        }

        private void avanceradeFunktionerToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The company combo is enabled only when company registry is used. Otherwise it stays
        /// disabled and is not filled. The selection handler is handed to FillCompanyCombo along
        /// with the combo and the company list.
        /// </summary>
        private void FillCompany(bool bSelect)
        {
            bool bUseCmpReg = ConnectionStringWEBTID.UseCompanyReg();
            cbCompany.Enabled = bUseCmpReg;

            if (!bUseCmpReg)   
                return;

            ConnStrFm.FillCompanyCombo(CompanyTxt, bSelect, false, cbCompany, DBBase.GetCompanies(), _cmbSource, cbCompany_SelectedIndexChanged); 
        }

        /// <summary>
        /// Copies the combo text to CompanyTxt and the selected value to Company. With no
        /// selection, Company becomes empty, which SystemInställningar rejects.
        /// </summary>
        private void cbCompany_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CompanyTxt = cbCompany.Text;
                if (cbCompany.SelectedIndex >= 0)
                    Company = cbCompany.SelectedValue.ToString();
                else
                    Company = "";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fel (InstallFm.cbCompany_SelectedIndexChanged): " + ex.Message, "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores a new company name from CompanyFm through DBBase.SetCompany, then refills the
        /// combo with bSelect true. Cancelling changes nothing.
        /// </summary>
        private void skapaNyttFöretagEntryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CompanyFm f = new CompanyFm();

            if (f.ShowDialog() != DialogResult.OK)
                return;
            string strName = f.GetCompanyName();
            DBBase.SetCompany(strName, true);

            FillCompany(true);
        }

        /// <summary>
        /// Edits connectionTimeout under siteDefaults/limits in applicationHost.config, the default
        /// for all sites, in whole minutes. Reading converts through a long, so 2 minutes 30
        /// seconds shows as 2. On OK the value is written back as exact minutes, dropping the
        /// seconds. Nothing is committed on Cancel.
        /// </summary>
        private void inställningarFörWEBtidsitenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SiteSettings f = new SiteSettings();

            using (ServerManager sm = new ServerManager())
            {
                Configuration config = sm.GetApplicationHostConfiguration();
                ConfigurationSection sitesSection = config.GetSection("system.applicationHost/sites");

                ConfigurationElementCollection sitesCollection = sitesSection.GetCollection();

                ConfigurationElement siteDefaultsElement = sitesSection.GetChildElement("siteDefaults");

                ConfigurationElement limitsElement = siteDefaultsElement.GetChildElement("limits");

                f._nTimeOutMinutes = (long)((TimeSpan)limitsElement["connectionTimeout"]).TotalMinutes;

                f.ShowDialog();
                if (f.DialogResult == DialogResult.OK)
                {
                    // The constructor arguments are days, hours, minutes, seconds and
                    // milliseconds, so only the minutes field is set.
                    TimeSpan tSpan = new TimeSpan(0, 0, (int)f._nTimeOutMinutes, 0, 0);
                    limitsElement["connectionTimeout"] = tSpan;

                    sm.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Returns true only when _strPw equals one of two fixed strings exactly, including case.
        /// </summary>
        private bool ValidatePw()
        {
            return ("<UNLOCK_PASSWORD_1>" == _strPw || "<UNLOCK_PASSWORD_2>" == _strPw);
        }

        /// <summary>
        /// Runs the password check. On success it hides the unlock button and passes true to
        /// ShowHideButtons; otherwise it keeps the button visible and passes false. The result is
        /// returned to the caller.
        /// </summary>
        private bool UnlockGUI()
        {
            bool bUnlock = ValidatePw();
            btnUnlock.Visible = !bUnlock;
            ShowHideButtons(bUnlock);
            return bUnlock;
        }

    } // Class
} // Namespace
