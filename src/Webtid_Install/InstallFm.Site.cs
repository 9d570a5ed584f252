/*
 * Drives the installer form's site actions: checking an existing IIS site, choosing and granting
 * rights on the data folder, downloading the instruction PDF and database drivers, and running
 * full installs and updates. Button and menu handlers clear the result list, ask for confirmation,
 * then call shared helpers such as UpdateWEBTID, Install_IIS and ControlWEBTIDSite, with results
 * written through InsertLogItem into the report list. ControlWEBTIDSite finds the site by its
 * configured name or lets the user pick one, then passes it to CheckWEBTIDSite, which runs its
 * checks in a fixed order and stops at the first blocking problem. The update handlers, except the
 * one that installs from a file, end by running ControlWEBTIDSite.
 */
using System;
using System.Management;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

using Microsoft.Win32;

using System.Security;
using System.Security.AccessControl;


using System.Collections;

using GARLATOR;
using Microsoft.Web.Administration;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Security.Cryptography.X509Certificates;

namespace Webtid_Install
{
  public partial class InstallFm : BaseForm
  {
    /// <summary>Check ONE WEBTID-site. Typically there is only ONE webtid-site on any machine!</summary>
    private bool CheckWEBTIDSite(Site site, bool bLogOK)
    {
      // Returns false at the first blocking failure, after logging it. The pool runtime, pipeline
      // mode, pool state and site state checks only log an error and let the check go on. bLogOK
      // controls most of the OK rows, while errors, the bitness rows and the two ODBC registry
      // values are logged regardless.
      try
      {
        ServerManager smIIS = new ServerManager();
        //---------------
        // Check for SSL
        bool bBindingSSL = "https" == site.Bindings[0].Protocol;
        // Only the first binding's protocol is compared with the IIS SSL setting, and the check
        // fails when the two disagree. For example, SSL switched on with an http binding fails,
        // and so does an https binding with SSL off.
        bool bOnSSL      = CheckSSL(site, ScrLogAndException);
        if (bOnSSL)
        {
          InsertLogItem("HTTPS/SSL", LI.Debug, "Aktiverat i IIS:en.");
          if (!bBindingSSL)
          {
            InsertLogItem("Bindningskontroll", LI.Error,
              @"Du har slagit på SSL i IIS:en men inte bundit via https.");
            return false;
          } //if (!bBindingSSL)
        } //if (bOnSSL)
        else
        {
          InsertLogItem("HTTPS/SSL", LI.Debug, "Ej aktiverat i IIS:en.");
          if (bBindingSSL)
          {
            InsertLogItem("Bindningskontroll", LI.Error,
              @"Du har bundit via https men inte slagit på SSL i IIS:en.");
            return false;
          }
        } //if (bOnSSL)
        //---------------

        AddOrCheckHandleMappings(site.Name, InsertLogItem, ScrLogAndException, false); // Only check, and log what is missing

        // Control Authentication
        CheckAutentisering(smIIS, site.Name); // Defaults... (Log not OK...)

        // A site with two or more bindings fails here, even when its first binding passed the SSL
        // check above.
        if (site.Bindings.Count > 1)
        {
          InsertLogItem("Bindningskontroll", LI.Error,
            @"Du har fler än 1st bindning till WEBTID-webbplatsen.");
          return false;
        }

        // Exactly one application is required, because the path and pool checks below read
        // site.Applications[0]. Both zero applications and more than one stop the check.
        if (site.Applications.Count > 1)
        {
          InsertLogItem("Programpool", LI.Error, _strWebtidSite + " är kopplad till fler än 1 pool!");
          return false;
        }
        if (site.Applications.Count < 1)
        {
          InsertLogItem("Programpool", LI.Error, _strWebtidSite + " är inte kopplad till någon pool!");
          return false;
        }        

        //---------------
        string strPathWebtid = System.Environment.ExpandEnvironmentVariables(site.Applications[0].VirtualDirectories[0].PhysicalPath);
        // The path comes from the first virtual directory of that application, with environment
        // variables expanded. A stored value such as %SystemDrive%\inetpub\x therefore becomes an
        // absolute folder that the rights checks further down can use.
        if (string.IsNullOrEmpty(strPathWebtid))
        {
          InsertLogItem("Sökväg", LI.Error, @"Saknas till siten i IIS-manager.");
          return false;
        }

        if (bLogOK) InsertLogItem("Sökväg", LI.OK, strPathWebtid);
        //---------------

        //---------------
        string   dotNetVersion = "v4.0";
  
        Microsoft.Web.Administration.Application appWebtid = site.Applications[0];
        // The third argument makes the comparison ignore case, so a pool named "apppool" matches
        // "AppPool". Any other name stops the check and logs both the expected name and the actual
        // one.
        if (String.Compare(_strWebtidPool, appWebtid.ApplicationPoolName, true) != 0)
        {
          InsertLogItem("Programpool", LI.Error,
            @"Fel pool (eller fel namn på poolen). Skall vara: " + _strWebtidPool + @". Är: " + appWebtid.ApplicationPoolName + ".");
          return false;
        }
        if (bLogOK) InsertLogItem("Programpool", LI.OK, appWebtid.ApplicationPoolName);

        // The pool is looked up by the name the application reports. The comparison above already
        // ensures that name matches _strWebtidPool apart from letter case.
        ApplicationPool poolWebtid = smIIS.ApplicationPools[appWebtid.ApplicationPoolName];
        // The runtime check compares the exact string "v4.0", so a pool set to "v2.0" is reported.
        // This check and the next two log an error but do not return, so one run can report all
        // three problems.
        if (poolWebtid.ManagedRuntimeVersion != dotNetVersion)
          InsertLogItem("Programpool:: .Net CLR-version", LI.Error, @"Pool:" + _strWebtidPool + ". Version skall vara: " + dotNetVersion + ", (är " + poolWebtid.ManagedRuntimeVersion + ")");
        else if (bLogOK) InsertLogItem("Programpool::Net-version", LI.OK, dotNetVersion);
        
        if (poolWebtid.ManagedPipelineMode != ManagedPipelineMode.Integrated)
          InsertLogItem("Programpool::ManagedPipelineMode", LI.Error, @"Siten använder fel PipelineMode (inte 'Integrated')!");
        else if (bLogOK) InsertLogItem("Programpool::ManagedPipelineMode", LI.OK, "Integrated mode.");

        if (poolWebtid.State != ObjectState.Started)
          InsertLogItem("Programpool::Status", LI.Error, "Ej startad!");
        else if (bLogOK) InsertLogItem("Programpool::Status", LI.OK, "Startad");

        // The pool's 32-bit flag is kept here because it is also passed to both ODBC driver checks
        // below.
        bool bIs32BitAppOnWin64 = poolWebtid.Enable32BitAppOnWin64;
        // With a 64-bit installer process, the pool flag decides whether 32-bit or 64-bit mode is
        // reported. Otherwise the OS is taken to be 32-bit and 32-bit mode is reported without
        // looking at the flag. All three branches log as OK.
        if (AppHelper.IsThisAppRunning64Bit())
        {
          if (bIs32BitAppOnWin64)
            InsertLogItem("Programpool::32 Bit", LI.OK, "32 Bitars programläge är aktiverat");
          else
            InsertLogItem("Programpool::64 Bit", LI.OK, "64 Bitars programläge är aktiverat");
        }
        else
          InsertLogItem("Programpool::32 Bit", LI.OK, "32 Bitars programläge är aktiverat, OS= 32 Bit");
        //---------------

        //---------------
        // Kontrollera behörighet på sökvägen (IIS-poolen).
        if (!ChkFolderRights(strPathWebtid, "IUSR", System.Security.AccessControl.FileSystemRights.ReadAndExecute | System.Security.AccessControl.FileSystemRights.Synchronize, "Användare",bLogOK)) return false;
        // Like the IUSR check above, which needs read-and-execute plus synchronize, this check
        // requires full control for the IIS_IUSRS group on the site folder. Any missing right ends
        // the whole check with false.
        if (!ChkFolderRights(strPathWebtid, "IIS_IUSRS", System.Security.AccessControl.FileSystemRights.FullControl, "Gruppen", bLogOK)) return false;
        //---------------

        //---------------
        // Kontrollera drivrutiner.
        string strValue;
        // Both ODBC registry values must exist and be non-empty. Each one is turned into a driver
        // name by DBBase.GetConnectionDriver, and that name goes to CheckAndLogODBCDriver together
        // with the pool's 32-bit flag. A missing value or a failing driver check returns false.
        if (!GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", "ODBC", out strValue, "") || StringExt.IsEmpty(strValue))
        {
          InsertLogItem(@"Registry GARLATOR_WWW::ODBC", LI.Error, @"Är inte angiven. Inloggning kanske sker via 'Företag'. Kontrollen avbruten!");
          return false;
        }
        InsertLogItem(@"Registry GARLATOR_WWW::ODBC", LI.OK, strValue);
        string   strDriver        = DBBase.GetConnectionDriver(strValue);

        if (!CheckAndLogODBCDriver(strDriver, bIs32BitAppOnWin64)) return false;
 
        // The second value, ODBC_RES, goes through the same steps, reusing strValue and strDriver
        // from the first round.
        if (!GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", "ODBC_RES", out strValue, "") || StringExt.IsEmpty(strValue))
        {
          InsertLogItem(@"Registry GARLATOR_WWW::ODBC_RES", LI.Error, @"Är inte angiven. Kontrollen avbruten!");
          return false;
        }
        InsertLogItem(@"Registry GARLATOR_WWW::ODBC_RES", LI.OK, strValue);
        strDriver = DBBase.GetConnectionDriver(strValue);
        if (!CheckAndLogODBCDriver(strDriver, bIs32BitAppOnWin64)) return false;
        //---------------


        //---------------
        // Database-sökvägen (avser Access-databaser)
        // Behörighet:IUSR,IIS_IUSRS
        RegistryKey keyWebTID = Microsoft.Win32.Registry.CurrentConfig.CreateSubKey(GARLATOR.DBBase.GetDataPathKey(GARLATOR.BaseForm.Company));
        string      strPath   = String.Empty;
        if (keyWebTID != null)
        {
          object obj = keyWebTID.GetValue("DATA_PATH");
          if (obj != null) strPath = obj.ToString();
        }

        if (string.IsNullOrEmpty(strPath))
        {
          InsertLogItem(@"Registry GARLATOR_WWW::DATA_PATH", LI.Error, @"Är inte given. Kontrollen avbruten!");
          return false;
        }
        if (bLogOK) InsertLogItem(@"Registry GARLATOR_WWW::DATA_PATH", LI.OK, strPath);

        // If not FTP ==> Rights on folder
        if (strPath.IndexOf(@"ftp://", System.StringComparison.CurrentCultureIgnoreCase) == -1)
        {
          if (!ChkFolderRights(strPath, "IUSR", System.Security.AccessControl.FileSystemRights.FullControl, "Användare",bLogOK)) return false;
          if (!ChkFolderRights(strPath, "IIS_IUSRS", System.Security.AccessControl.FileSystemRights.FullControl, "Gruppen", bLogOK)) return false;
        }
        //---------------

        //---------------
        // Kontrollera att Site är startad.
        if (site.State != ObjectState.Started)
          InsertLogItem("Site::Status.", LI.Error, "Ej startad!");
        else if (bLogOK) InsertLogItem("Site::Status", LI.OK, "Startad");
        //---------------
      }
      catch (Exception exc)
      {
        ExceptionEx.Log("(InstallFm.ControlWEBTIDSite) " + StringExt.BR(1) + exc.Message, true, true);
      }

      return true;
    }

    /// <summary>Checka befintlig installation (IIS).</summary>
    private void ControlWEBTIDSite()
    {
      // Clears the report and calls CheckIIS and CheckAndFixAppHost with false before looking up
      // the site by its configured name.
      try
      {
        ClearReportList();

        // IIS-installation
        CheckIIS(false);
        CheckAndFixAppHost(false, InsertLogItem, ScrLogAndException);

        // kontrollera befintlig ev. inst.
        //----------
        Site   siteWebtid = GetSite(_strWebtidSite, true, InsertLogItem,ScrLogAndException);
        // This is the fallback when no site carries the expected name: every site IIS lists is
        // copied into an ArrayList for SelSiteFm. Cancelling that dialog logs an abort and returns
        // before any check runs.
        if (siteWebtid == null)
        {
          ServerManager iisManager = new ServerManager();
          System.Collections.ArrayList arrSites = new ArrayList();
          foreach (Site site in iisManager.Sites)
          {
            arrSites.Add(site);
          }
          if (arrSites.Count > 0)
          {
            SelSiteFm fm = new SelSiteFm(arrSites, "Välj Site att Kontrollera");
            if (fm.ShowDialog() != DialogResult.OK)
            {
              InsertLogItem("Kontroll", LI.Error, @"Avbruten av användaren!");
              return;
            }
            siteWebtid = fm._selSite;
          }
        } //if (siteWebtid == null)

        // siteWebtid can still be null here when IIS has no sites at all, and that case is logged
        // as a missing site.
        if (siteWebtid != null)
        {
          // The boolean result is not used. The version check on the next call runs either way,
          // with the same arguments as the version menu item.
          CheckWEBTIDSite(siteWebtid, true);
 
          // Kontrollera WEBTID-Versionen
          UpdateWEBTID(out _strWebtidExePath, WEBTID_EXE, false, true, false, InsertLogItem, ScrLogAndException, RefreshReportList, "", "");
        } // if (siteWebtid != null)
        else
          InsertLogItem(@"Site saknas!", LI.Error, _strWebtidSite);
      }
      catch (Exception exc)
      {
        // Any exception ends the whole check with one error row and a message box.
        InsertLogItem(@"Kontroll av WEBTID Site.", LI.Error, @"Misslyckades!");
        MessageBox.Show(@"Fel (ControlWEBTIDSite): " + exc.Message, "Kontroll av WEBTID",MessageBoxButtons.OK,MessageBoxIcon.Error);
      } //EXCEPTION
    }

    /// <summary>
    /// ControlWEBTIDSite handles its own exceptions, so this handler needs no try block.
    /// </summary>
    private void buttonControlWEBTIDSite_Click(object sender, EventArgs e)
    {
      ControlWEBTIDSite();
    } //buttonControlWEBTIDSite_Click

    /// <summary>Sätt rättigheterna för en viss katalog. Åtminstone för katalogen som avses för WEBTID-installationen. (mappen)</summary>
    public static void SetFileSystemAccessRights(string strFolder)
    {
      // Both the IUSR user and the IIS_IUSRS group get a full-control allow rule through FileFunc.
      // These match the full-control rights that CheckWEBTIDSite later requires on a non-FTP data
      // path.
      FileFunc.SetFileSystemAccessRights(strFolder, "IUSR", FileSystemRights.FullControl,AccessControlType.Allow);
      FileFunc.SetFileSystemAccessRights(strFolder, "IIS_IUSRS", FileSystemRights.FullControl,AccessControlType.Allow);
    }

    /// <summary>
    /// Opens the folder picker at strFolder when that folder exists, otherwise at C:\. On OK,
    /// strFolder is replaced by the selection with a trailing backslash added, so callers can
    /// append a file name directly. On cancel, strFolder is unchanged and false is returned.
    /// </summary>
    public static bool BrowseForByggDataFolder(ref string strFolder)
    {
      FolderBrowserDialog fd = new FolderBrowserDialog();
      fd.Description = "Om Access: ange sökväg till databasen (BYGGsamordnarens: 'objekt.bsm').\n\nOm SQL: ange istället sökväg till projekt-mappen. Om FTP: ange en temporär/godtycklig sökväg (detta justeras senare i DATA_PATH).";

      fd.SelectedPath      = Directory.Exists(strFolder) ? strFolder : @"C:\";

      if (fd.ShowDialog() != DialogResult.OK) return false;

      strFolder = fd.SelectedPath;

      StrFunc.AddTrailingBS(ref strFolder);
      return true;
    } // BrowseForByggDataFolder

    /// <summary>Sätta sökväg till var Access-databasen skall tankas fram.</summary>
    public static bool SetPathToByggData_Base( ref string strFolder, out bool bSQL)
    {
      // Returns false only when the folder dialog or the SQL question is cancelled. If objekt.bsm
      // is not in the chosen folder, Yes sets bSQL, No keeps bSQL false and goes on, and Cancel
      // stops. Example: picking D:\Data gives D:\Data\, so the file tested is D:\Data\objekt.bsm.
      Cursor cursor = Cursor.Current;
      bSQL=false;
      try
      {

        if (!BrowseForByggDataFolder(ref strFolder)) return false;
        if (!File.Exists(strFolder+"objekt.bsm"))
        {
          DialogResult drSQL = MessageBox.Show("BYGGsamordnarens databas (objekt.bsm) hittades inte i angiven katalog.\n\nÄr det korrekt att anta att du skall köra WEBTID mot en SQL-databas?", "SQL?",
              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
          if (DialogResult.Yes == drSQL)
            bSQL = true;
          else if (DialogResult.Cancel == drSQL)
            return false;
        }
          // The wait cursor shows only while rights are being set. The cursor saved at the start
          // is restored in finally, even if setting rights throws.
          Cursor.Current = Cursors.WaitCursor;
        
        SetFileSystemAccessRights(strFolder);

      }
      catch (Exception exc)
      {
        ExceptionEx.Log(@"(InstallFm.SetPathToByggData_Base) " + StringExt.BR(1) + exc.Message, true, true);
      }
      finally
      {
        Cursor.Current = cursor;
      }

      return true;
    } // SetPathToByggData_Base

    /// <summary>
    /// Exempelvis C:\ByggData
    /// </summary>
    private bool SetPathToByggData(out bool bSQL)
    {
      // The browser opens at the last chosen data path, or at C:\ByggData\ when none is stored
      // yet. _strDataPath is overwritten only after a successful pick, so a cancel keeps the
      // previous value.
      string strFolder = StringExt.IsEmpty(_strDataPath) ? @"C:\ByggData\" : _strDataPath;
      if (!SetPathToByggData_Base(ref strFolder,out bSQL) ) return false;
      _strDataPath=strFolder;
      InsertLogItem(@"Sätta Fil-Rättigheter DataPath", LI.OK, @"IUSR & IIS_IUSRS för: " + strFolder);
      return true;
    }
    
    private void btnSetPathToByggData_Click(object sender, EventArgs e)
    {
      try
      {
        bool bSQL;
        // bSQL is not used here. Picking the folder and granting its rights is the whole effect of
        // this button.
        SetPathToByggData(out bSQL);
      }
      catch (Exception exc)
      {
        MessageBox.Show(@"Fel (btnSetPathToByggData_Click): " + exc.Message, "WEBTID-Installation",MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    } // btnSetPathToByggData_Click

    /// <summary>Hämta pdf-filen med Instruktioner och visa denna.</summary>
    private void HelpPdf()
    {
      try
      {
        // The PDF is saved in the application's base folder as webtid_install.pdf. It is opened
        // only after DownloadFm reports OK; otherwise DownloadFm's error text is shown and nothing
        // is opened.
        string strLocalPath = AppDomain.CurrentDomain.BaseDirectory;
        StrFunc.AddFilenameToPath(ref strLocalPath,"webtid_install.pdf");

        DownloadFm fm = new DownloadFm(@"https://downloads.example/downlwebtid/WEBTID_Install.pdf",
                                       strLocalPath,
                                       @"Hämtar Instruktioner...");
        if (fm.ShowDialog() != DialogResult.OK)
        {
          MessageBox.Show("Det gick inte att hämta instruktions-filen!\r\n\r\n" + fm._strError, "WEBTID-Installation",MessageBoxButtons.OK,MessageBoxIcon.Error);
          return;
        }
        System.Diagnostics.Process.Start(strLocalPath);

      }
      catch (Exception exc)
      {
        ExceptionEx.Log(@"(InstallFm.HelpPdf) " + StringExt.BR(1) + exc.Message, true, true);
      }
    }

    private void btnHelp_Click(object sender, EventArgs e)
    {
      try
      {
        HelpPdf();
      }
      catch (Exception exc)
      {
        MessageBox.Show(@"Fel (btnHelp_Click): " + exc.Message, "WEBTID-Installation",MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    }

    /// <summary>Ny-Installation (komplett webtid installation) ==> IIS(allt), WCF, WEBTID-Webbplats(pool, site) </summary>
    private void btnInstallAll_Click(object sender, EventArgs e)
    {
      try
      {
        // The full install runs in this order: confirmations, Install_IIS(true), InstallWEBTID,
        // then an offer to open the site. Each refusal logs "Avbruten" and returns, and a failed
        // IIS install stops before the site install.
        listViewResult.Items.Clear();

        string         strDelSites = "";
        ServerManager  sm          = new ServerManager();
        // The deletion warning is added to the first prompt only when IIS already has at least one
        // site. In that case a second, separate confirmation follows.
        if (sm != null && sm.Sites.Count>0)
          strDelSites = "\r\nOBS, alla befintliga IIS Site:r kommer att RADERAS!";


        string strMsg = "Kör endast detta om du vill installera (allt) från grunden:\r\n" +
                        "* IIS (Internet Information Server)\r\n" +
                        "* WCF-stöd (Windows Communication Foundation)\r\n" +
                        "* WEBTID Server\r\n" + strDelSites + "\r\n\r\n" +
                        "Om du istället endast vill installera WEBTID på en befintlig IIS,\r\n" +
                        "se 'Installera WEBTID' under gruppen 'Avancerat' samt läs instruktionerna genom att\r\n" +
                        "klicka på knappen [ Instruktioner ].\r\n\r\n" +
                        "Vill du fortsätta med Ny-Installationen?\r\n\r\n" +
                        "Installationen kan ta flera minuter!";

        if (MessageBox.Show(strMsg,"WEBTID Ny-Installation",MessageBoxButtons.YesNo,MessageBoxIcon.Question)!=DialogResult.Yes)
        {
          InsertLogItem(@"WEBTID Ny-Installation", LI.Error, @"Avbruten");
          return;
        }
        
        // Kontrollera IIS-manager
        //------------------------
      
        if (sm.Sites.Count>0)
        {
          string strSites;
          // ViewAllSites fills strSites with text about the existing sites, which the second
          // prompt shows above its delete question.
          ViewAllSites(false, out strSites);

          DialogResult dr =
            MessageBox.Show(StringExt.bra("", 2) + strSites + "\r\n\r\nÄr du säker på att du vill RADERA alla?",
"WEBTID Ny-Installation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

          if (dr != DialogResult.Yes)
          {
            InsertLogItem(@"WEBTID Ny-Installation", LI.Error, @"Avbruten");
            return;
          }

        } //if (sm.Sites.Count>0)
     
        //------------------------

        if (!Install_IIS(true))
        {
          MessageBox.Show(
            "Det gick inte att installera IIS:en.\nKorrigera detta innan du installerar WEBTID.", "Installation av WEBTID", MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }

        MessageBox.Show(
          "Installationen av IIS är klar.\r\nKlicka på OK för att fortstätta med installation av WEBTID-site:n.",
                        "Installation av WEBTID", MessageBoxButtons.OK, MessageBoxIcon.Information);

        // No message is shown here when InstallWEBTID returns false; the flow just ends.
        if (!InstallWEBTID()) return;

        // The offer to open the site appears only after both the IIS install and the site install
        // succeeded.
        if (MessageBox.Show("WEBTID och dess moduler (IIS, WCF) är installerade!\r\n\r\nVill du surfa till WEBTID (localhost)?","WEBTID-Installation",MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.Yes) SurfToSite(true, @""); // WEBTID-site to check.
      }
      catch (Exception exc)
      {
        MessageBox.Show(@"Fel (btnInstallAll_Click): " + exc.Message, "WEBTID-Installation",MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    } // btnInstallAll_Click

    private void kontrolleraVersionToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // Runs the same UpdateWEBTID call as ControlWEBTIDSite, without the site check and with
        // the result discarded.
        listViewResult.Items.Clear();
        UpdateWEBTID(out _strWebtidExePath, WEBTID_EXE, false, true, false, InsertLogItem, ScrLogAndException, RefreshReportList, "", "");
      }
      catch (Exception exc)
      {
        InsertLogItem(@"Versionskontrollen misslyckades!", LI.Error, exc.Message);
        MessageBox.Show(@"Fel (kontrolleraVersionToolStripMenuItem_Click): " + exc.Message, "WEBTID-Versionskontroll",MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    }

    /// <summary>Update If and only if..</summary>
    private void btnUpdate_Click(object sender, EventArgs e)
    {
      try
      {
        if (MessageBox.Show(@"Är du säker på att du vill installera en uppdatering av WEBTID-Server?", "Uppdatera WEBTID-Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
        
        listViewResult.Items.Clear();

        // This first call uses the check arguments. As the message shows, a true result means the
        // installed version is already current, and nothing more runs.
        if (UpdateWEBTID(out _strWebtidExePath, WEBTID_EXE, false, true, false, InsertLogItem, ScrLogAndException, RefreshReportList, "", ""))
        {
          MessageBox.Show("Du har redan senaste versionen installerad.\nIngen uppdatering kommer därför att köras.", "Uppdatera WEBTID-Server",MessageBoxButtons.OK,MessageBoxIcon.Information);
          return;
        }

        // A failed IIS install is only logged; the update still goes on to the second call.
        if (!Install_IIS(false))
        {
          InsertLogItem(@"Det gick inte att installera IIS:en", LI.Error, "");
        }        

        // The second call sets the first flag to true and the second to false. The site check runs
        // only when this call returns true.
        if (UpdateWEBTID(out _strWebtidExePath, WEBTID_EXE, true, false, false, InsertLogItem, ScrLogAndException, RefreshReportList, "", ""))
        {
          MessageBox.Show("WEBTID är uppdaterat!\r\n\r\nNu kommer en kontroll av WEBTID-webplatsen att köras.", "WEBTID-Kontroll av webbplats", MessageBoxButtons.OK, MessageBoxIcon.Information);
          ControlWEBTIDSite();
        }
      }
      catch (Exception exc)
      {
        InsertLogItem(@"Installationen misslyckades!", LI.Error, exc.Message);
        MessageBox.Show(@"Fel (btnUpdate_Click): " + exc.Message, "WEBTID-Uppdatering",MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    }

    private void updateFromFile_Click(object sender, EventArgs e)
    {
      try
      {
        listViewResult.Items.Clear();

        DialogResult dr = MessageBox.Show("Är du säker på att du vill installera WEBTID från fil?\r\rDu bör ha en fungerande installation av senaste versionen av WEBTID innan du kör detta.\r\r-Ingen ny site kommer att skapas.\r-IIS kommer inte att installeras.\r-.NET kommer inte att uppdateras/installeras.\r-Ingen versionkontroll kommer att göras.", "Installera/Uppdatera från fil", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        if (dr != DialogResult.Yes)
        {
          InsertLogItem(@"Installationen avbröts!", LI.Error, "Uppdatering via fil");
          return;
        }

        // The picker starts at c:\ and lists only .exe files.
        OpenFileDialog ofd = new OpenFileDialog();
        ofd.InitialDirectory = "c:\\";
        ofd.Filter = "WEBTID (*.exe)|*.exe";
        ofd.FilterIndex = 0;
        ofd.RestoreDirectory = false;
        if (ofd.ShowDialog() != DialogResult.OK)
        {
          InsertLogItem(@"Uppdateringen misslyckades", LI.Error, "Ingen fil valdes");
          return;
        }

        // SafeFileName, the bare file name, takes the slot where other handlers pass a name
        // constant, and FileName, the full path, goes in as the last argument. All three flags are
        // false, and no site check follows.
        if (UpdateWEBTID(out _strWebtidExePath, ofd.SafeFileName, false, false, false, InsertLogItem, ScrLogAndException, RefreshReportList,"", ofd.FileName))
          MessageBox.Show(@"WEBTID är uppdaterat!", _strWebtidPool, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      catch (Exception exc)
      {
        InsertLogItem(@"Uppdateringen misslyckades!", LI.Error, exc.Message);
        MessageBox.Show(@"Fel (updateFromFile_Click): " + exc.Message, "WEBTID-Uppdatering",MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    }

    private void updatePreRelease_Click(object sender, EventArgs e)
    {
      try
      {
        listViewResult.Items.Clear();

      DialogResult dr = MessageBox.Show("Är du säker på att du vill installera en förhandsversion av WEBTID?\r\rDu bör ha en fungerande version av senaste versionen av WEBTID installerad innan du kör detta.\r\r-Ingen ny site kommer att skapas.\r-IIS kommer inte att installeras.\r-.NET kommer inte att uppdateras/installeras.\r-Ingen versionkontroll kommer att göras.", "Installera förhandsversion", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        if (dr != DialogResult.Yes)
        {
          InsertLogItem(@"Installationen avbröts!", LI.Error, "Uppdatering till förhandsversion");
          return;
        }

        // This is the same call as the update without version check, except that WEBTID_PRE
        // replaces WEBTID_EXE as the second argument.
        if (UpdateWEBTID(out _strWebtidExePath, WEBTID_PRE, false, false, false, InsertLogItem, ScrLogAndException, RefreshReportList, "", ""))
        {
          MessageBox.Show("WEBTID är uppdaterat!\r\n\r\nNu kommer en kontroll av WEBTID-webplatsen att köras.", "WEBTID-Kontroll av webbplats", MessageBoxButtons.OK, MessageBoxIcon.Information);
          ControlWEBTIDSite();
        }
      }
      catch (Exception exc)
      {
        InsertLogItem(@"Installationen misslyckades!", LI.Error, exc.Message);
        MessageBox.Show(@"Fel (updatePreRelease_Click): " + exc.Message, "WEBTID-Uppdatering",MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    }

    private void installeraUtanVersionskontrollToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        listViewResult.Items.Clear();

        DialogResult dr = MessageBox.Show("Är du säker på att du vill uppdatera WEBTID till den senaste versionen?\r\rDu bör ha en fungerande version av senaste versionen av WEBTID installerad innan du kör detta.\r\r-Ingen ny site kommer att skapas.\r-IIS kommer inte att installeras.\r-.NET kommer inte att uppdateras/installeras.\r-Ingen versionkontroll kommer att göras.",

          "Installera förhandsversion", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        if (dr != DialogResult.Yes)
        {
          InsertLogItem(@"Installationen avbröts!", LI.Error, "Uppdatering utan versionskontroll");
          return;
        }

        // Compared with btnUpdate_Click, there is no first version-check call and no IIS install
        // step, just one call with all three flags false.
        if (UpdateWEBTID(out _strWebtidExePath, WEBTID_EXE, false, false, false, InsertLogItem, ScrLogAndException, RefreshReportList, "", ""))
        {
          MessageBox.Show("WEBTID är uppdaterat!\r\n\r\nNu kommer en kontroll av WEBTID-webplatsen att köras.", "WEBTID-Kontroll av webbplats", MessageBoxButtons.OK, MessageBoxIcon.Information);
          ControlWEBTIDSite();
        }
      }
      catch (Exception exc)
      {
        InsertLogItem(@"Installationen misslyckades!", LI.Error, exc.Message);
        MessageBox.Show(@"Fel (installeraUtanVersionskontrollToolStripMenuItem_Click): " + exc.Message, "WEBTID-Uppdatering",MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    } // installeraUtanVersionskontrollToolStripMenuItem_Click

    /// <summary>
    /// Microsoft Access Database Engine 2010 (x64)
    /// Microsoft Access Database Engine 2010 (x86)
    /// 
    /// http://www.microsoft.com/en-us/download/details.aspx?id=13255
    /// </summary>
    private void InstallAccessDriver()
    {
      try
      {
       // The user confirms twice, once before the choice dialog and once before a downloaded
       // installer is started. Declining either prompt returns without logging.
       DialogResult drQuest = MessageBox.Show("Om du har Office 32-bit installerat,\r\nså måste du köra WEBTID i 32-bitars läge.\r\nLäs i så fall först i Instruktionerna\r\n(klicka knappen längst upp till vänster i Installationsprogrammet)\r\n\r\nVill du fortsätta för att hämta hem Access-drivrutiner?", "Hämta Access-drivrutiner", MessageBoxButtons .YesNo, MessageBoxIcon.Question);
        if (drQuest!= DialogResult.Yes) return;

        AccDownFm fmAQ = new AccDownFm();
        if (fmAQ.ShowDialog() != DialogResult.OK) return;

        // GET_32 and GET_64 choose the installer file name and the bitness text used in every log
        // row. GET_MS opens a download page instead, and any other result does nothing.
        if (AccDownFm.RET.GET_32 == fmAQ._Ret || AccDownFm.RET.GET_64 == fmAQ._Ret)
        {
          string strSetupFilename = "";
          string strBitVers = "";

          if (fmAQ._Ret == AccDownFm.RET.GET_32)
          {
            strSetupFilename = @"AccessDatabaseEngine.exe";
            strBitVers = "32";
          }
          else if (AccDownFm.RET.GET_64 == fmAQ._Ret)
          {
            // For GET_64 the local file becomes the application folder plus
            // AccessDatabaseEngine_x64.exe, and the log rows read "64-bitars".
            strSetupFilename = @"AccessDatabaseEngine_x64.exe";
            strBitVers = "64";
          }

          string strLocalPath = AppDomain.CurrentDomain.BaseDirectory;
          StrFunc.AddFilenameToPath(ref strLocalPath, strSetupFilename);

          string strDownFile = @"https://downloads.example/downloads/drivers/" + strSetupFilename;

          InsertLogItem(@"Ladda hem " + strBitVers + "-bitars Access-drivrutin", LI.OK, "Startad");

          DownloadFm fm = new DownloadFm(strDownFile,
                                         strLocalPath,
                                         @"Laddar hem " + strBitVers + "-bitars Access-drivrutin.");
          // A failed download logs DownloadFm's error and an abort row, and the installer is not
          // started.
          if (fm.ShowDialog() != DialogResult.OK)
          {
            InsertLogItem(@"Ladda hem " + strBitVers + "-bitars Access-drivrutin", LI.Error, fm._strError);
            InsertLogItem(@"WEBTID Installation", LI.Error, "Avbruten!");
            return;
          }
          InsertLogItem(@"Ladda hem " + strBitVers + "-bitars Access-drivrutin", LI.OK, "OK");

          DialogResult drQuest2 = MessageBox.Show(@"Vill du starta installation av " + strBitVers + "-bitars Acccess-drivrutin?", "Installation av Access-drivrutin", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
          if (drQuest2 == DialogResult.No) return;

          InsertLogItem(@"Installation av " + strBitVers + "-bitars Access-drivrutin", LI.OK, "Startad");
          // The downloaded setup runs as a separate process. This method does not wait for it and
          // logs only that it was started.
          System.Diagnostics.Process.Start(strLocalPath);

        }//IF 32/64-bit

        else if (AccDownFm.RET.GET_MS == fmAQ._Ret)
        {
          System.Diagnostics.Process.Start("http://www.microsoft.com/en-us/download/details.aspx?id=13255" );

        }//IF Microsoft

      }
      catch (Exception exc)
      {
        InsertLogItem(@"Installationen av access-drivrutiner misslyckades!", LI.Error, exc.Message);
        MessageBox.Show(@"Fel (btnAccessDrivers_Click): " + exc.Message, "Access-drivrutin-installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }//InstallAccessDriver

    private void btnAccessDrivers_Click(object sender, EventArgs e)
    {
      InstallAccessDriver();
    }    //btnAccessDrivers_Click
  }
}
