/*
 * Runs the WEBTID web install from this form. The button handler installs and checks IIS, then
 * calls InstallWEBTID. InstallWEBTID asks the user to confirm, fixes the IIS host configuration
 * and asks for the BYGGsamordnaren data path. It then downloads the package, prepares the folder
 * under IIS's wwwroot and creates or checks the site and pool through one ServerManager. Finally
 * it unzips the files, writes the database connection strings to the registry, may convert Access
 * 97 files, and verifies that the site and pool are running. The remaining methods list IIS sites,
 * find an existing WEBTID site by its marker .aspx file, and check a config file for a 3.5
 * assembly reference.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Management;
using System.Collections;
using System.Linq;
using Microsoft.Win32;
using System.Diagnostics;
using GARLATOR;
using Microsoft.Web.Administration;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc; //  Denna dll behövs för att använda ODBC.

namespace Webtid_Install
{
	public partial class InstallFm : BaseForm
	{
		#region IIS

		private bool InstallWEBTID()
		{
			// Saved so the finally block can put back the caller's cursor after the wait cursor is
			// set further down.
			Cursor cursor = Cursor.Current;
			try 
			{
				// Any answer but Yes cancels before anything is logged or changed on the machine.
				if (MessageBox.Show("Innan du kör installationen av WEBTID\r\n" +
                    "kontrollera att ingen är inloggad i BYGGsamordnaren.\r\n\r\n" +
                    "Vilka som är inloggade kan du t ex se i\r\n" +
                    "BYGGsamordnaren - Inställningar - Inloggningsstatistik.\r\n\r\n" +
                    "Vill du fortsätta?", "WEBTID-Installation",MessageBoxButtons.YesNo,
					MessageBoxIcon.Question)!= DialogResult.Yes) return false; 

                InsertLogItem("- - - - - - - - - - - - - - -", LI.None);
                InsertLogItem("WEBTID Installation", LI.None, "Startad...");

				// Runs before the user is asked for anything, so the IIS host configuration is
				// corrected even if the install is later cancelled.
				CheckAndFixAppHost(true, new InsertLogItem_d(InsertLogItem), new ScrLogAndException_d(ScrLogAndException)) ;

                MessageBox.Show("I nästa steg skall du ange sökväg till BYGGsamordnarens databas\r\n" +
                    "(alternativt projekt/data-mapp).\r\n" +
                    "Du bör också känna till om BYGGsamordnaren kör mot en Access-databas eller SQL-databas.\r\n" +
                    "Kör ni mot en SQL-databas så skall ni istället peka ut BYGGsamordnarens projekt/data-folder.\r\n\r\n" +
                    "Är du osäker på något av detta:\r\n" +
                    "1. Starta BYGGsamordnaren och logga in\r\n" +
                    "2. Välj 'HJÄLP' - 'Om BYGGsamordnaren...'.\r\n" +
                    "3. Se: 'ODBC-databas:'",
                    "Ange sökväg till databasen - extra info");
                bool bSqlConnection;
                // The out flag decides everything below: SQL-style connection strings and no
                // Access driver or conversion work when true, Access .bsm files when false.
                if (!SetPathToByggData(out bSqlConnection))
                {
                    InsertLogItem("Ange databas-sökväg.", LI.Error, "Avbruten av användaren.");
                    InsertLogItem("WEBTID Installation", LI.Error, "Avbruten!");
                    return false;
                }

                // IIS records its web root under InetStp. Without that value there is nowhere to
                // put the site, so the install stops.
                object oPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\InetStp", "PathWWWRoot", null);
				if (oPath == null)
				{
					InsertLogItem("Sökväg till PathWWWRoot.", LI.Error, "Saknas i registret.");
					MessageBox.Show("Ingen sökväg till PathWWWRoot är given i Registry (t ex c:\\inetpub\\wwwroot)!", "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					InsertLogItem("WEBTID Installation", LI.Error, "Avbruten!");
					return false;
				}
				string strPathWWWRoot = oPath.ToString();
				
				// The site name is appended as a subfolder, so the files land in wwwroot\<site
				// name> rather than in wwwroot itself.
				StrFunc.AddDirToPath( ref strPathWWWRoot,_strWebtidSite);

				string strLocalPath;
				// The downloaded file's folder is kept in _strWebtidExePath; strLocalPath itself
				// is needed later for unzipping.
				if (!DownloadWebtid(out strLocalPath, WEBTID_EXE, false, new InsertLogItem_d(InsertLogItem))) return false;
				_strWebtidExePath = strLocalPath.GetDirectoryName();

				Cursor.Current = Cursors.WaitCursor;

				// ScrLogAndException logs the failure and throws, so the install stops here.
				try { Directory.CreateDirectory(strPathWWWRoot); } catch(Exception e1) { ScrLogAndException("Skapa katalog.", strPathWWWRoot, e1.Message); }

				// Rights are set on the folder before any site points at it or files are unzipped
				// into it.
				SetRightsWEBTID(strPathWWWRoot, WEBTID_EXE, new InsertLogItem_d(InsertLogItem), new ScrLogAndException_d(ScrLogAndException));

				Site siteWebtid = GetSite(_strWebtidSite, true, new InsertLogItem_d(InsertLogItem), new ScrLogAndException_d(ScrLogAndException));
				if (siteWebtid != null)
				{
					// An existing site with this name is reused only if it passes the check; the
					// installer does not repair a site that is set up wrongly, so it stops.
					if (!CheckWEBTIDSite(siteWebtid, false))
					{
						InsertLogItem("Kontrollerar Site", LI.Error, _strWebtidSite );
						InsertLogItem("Site", LI.Error, "Det finns redan en " + _strWebtidSite + " site, men den är felaktigt uppsatt.");
						InsertLogItem("WEBTID Installation", LI.Error, "Avbruten!");
						return false;
					} else InsertLogItem("Kontrollerar Site.", LI.OK, _strWebtidSite );
				}

				// A missing pool is added to srvMgr with .NET 4 and the integrated pipeline; the
				// addition stays pending in srvMgr until CommitChanges.
				Microsoft.Web.Administration.ApplicationPool pool = GetPool(_strWebtidPool, true);
				Microsoft.Web.Administration.ServerManager srvMgr = new Microsoft.Web.Administration.ServerManager();
				if (pool == null)
				{
					pool = srvMgr.ApplicationPools.Add(_strWebtidPool);
					pool.ManagedRuntimeVersion = "v4.0";
					pool.ManagedPipelineMode = Microsoft.Web.Administration.ManagedPipelineMode.Integrated;
					InsertLogItem("Skapa Pool.", LI.OK, _strWebtidPool );
				}

				if (siteWebtid == null)
				{
					// Skapa webbplats
					PortFm dlg = new PortFm(_strWebtidPool, _strProtocol, "");
					// Cancelling the port dialog stops the install after the pool step has already
					// run.
					if (dlg.ShowDialog() != DialogResult.OK) 
					{
						InsertLogItem("WEBTID Installation", LI.Error, "Avbruten!");
						return false;
					}
					_strProtocol = dlg._strProtocol;
					// The dialog's ToString result is used directly as the binding information,
					// both for the clash check and for Sites.Add.
					string strIP = dlg.ToString();

					try 
					{
						// Först kolla att ej någon annan använder by:porten
						foreach(Microsoft.Web.Administration.Site s in srvMgr.Sites)
						{
							foreach(Microsoft.Web.Administration.Binding binding in s.Bindings)
							{
								// The match is an exact string comparison of binding information
								// plus protocol, so two spellings of the same address and port are
								// not caught.
								if (binding.BindingInformation.Equals(strIP) && binding.Protocol.Equals(_strProtocol))
								{
									string strMes = "Det finns redan en site (Webbplats) med samma bindning som du har angivit.\r\nInstallationen kommer att avbrytas!\r\n\r\n" + s.Name + "\r\nBindning: " + binding.Protocol + "  " + strIP;
									MessageBox.Show(strMes, "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
									InsertLogItem("WEBTID Installation", LI.Error, "Avbruten! Angiven Bindning upptagen.");
									return false;
								}
							}
						}

						// string a The application path for the default application. This path must already exist.
						siteWebtid = srvMgr.Sites.Add(_strWebtidSite, _strProtocol, strIP, strPathWWWRoot);
						siteWebtid.ServerAutoStart = true;
						InsertLogItem("Skapa Site.", LI.OK, _strWebtidSite + ", Bindning: " + strIP);

						// Koppla site med pool
						srvMgr.Sites[ _strWebtidSite ].Applications[0].ApplicationPoolName = _strWebtidPool;
						srvMgr.CommitChanges();
						InsertLogItem("Koppla Site till Pool", LI.OK, "Site: " + _strWebtidSite + ", Pool: WEBTID");
					} 
					catch (Exception e1) 
					{
						ScrLogAndException("Skapa Site.", _strWebtidSite + ", Bindning: " + strIP, e1.Message);
					}
				}
				// Runs for both new and reused sites, so authentication is set whichever path was
				// taken.
				IISInstall.FixAutentisering(srvMgr, _strWebtidSite, strPathWWWRoot);
				
				// Old site content is removed before the new package is unzipped; if either step
				// fails the install ends with false.
				if (!DeleteWebtid(strPathWWWRoot, new InsertLogItem_d(InsertLogItem), new ScrLogAndException_d(ScrLogAndException))) return false;
				if (!UnzipWebtid(strLocalPath, strPathWWWRoot, WEBTID_EXE, new InsertLogItem_d(InsertLogItem), new ScrLogAndException_d(ScrLogAndException))) return false;

				// CreateSubKey opens the key if it already exists. Values found there are kept, so
				// a reinstall does not overwrite connection strings the customer has edited.
				RegistryKey sreg = Registry.CurrentConfig.CreateSubKey("GARLATOR_WWW");
				bool bOdbc = false, bOdbcRes = false, bDataPath = false;
				string[] values = sreg.GetValueNames();
				foreach (string value in values)
				{
					if ("ODBC" == value) bOdbc = true;
					if ("ODBC_RES" == value) bOdbcRes = true;
					if ("DATA_PATH" == value) bDataPath = true;
				}

                string strDriver = c_strAccess32;
				string strSoFile = "";

                // The Access driver name has to match the bitness of the process; only the 32-bit
                // form gets the extra FIL part.
                bool bIs64Bit = AppHelper.IsThisAppRunning64Bit();

                if (bIs64Bit)
                {
                    strDriver = c_strAccess64;
                }
                else
                {
                    strDriver = c_strAccess32;
                    strSoFile = ";FIL=MS Access";
                }
 
                
                // For Access the string is built by plain concatenation, so _strDataPath must end
                // with a separator. For example, a 32-bit run with D:\Bygg\ gives DRIVER={32-bit
                // driver};FIL=MS Access;DBQ=D:\Bygg\objekt.bsm.
                if (!bOdbc)
                {
                    if (bSqlConnection)
                        sreg.SetValue("ODBC", @"DRIVER=SQL Server;SERVER=aaa.bbb.ccc.eee\sql_namn,port;DATABASE=db_namn;UID=garlator;PWD=hemligt");
                    else
                        sreg.SetValue("ODBC", "DRIVER={" + strDriver + "}" + strSoFile + ";DBQ=" + _strDataPath + "objekt.bsm");
				}
				if (!bOdbcRes)
				{
                    if (bSqlConnection)
                        sreg.SetValue("ODBC_RES", @"DRIVER=SQL Server;SERVER=aaa.bbb.ccc.eee\sql_namn,port;DATABASE=db_namn;UID=garlator;PWD=hemligt");
                    else
                        sreg.SetValue("ODBC_RES", "DRIVER={" + strDriver + "}" + strSoFile + ";DBQ=" + _strDataPath + "resurser.bsm");
				}

				if (!bDataPath) sreg.SetValue("DATA_PATH", _strDataPath);

				// The connection string editor opens only for SQL and only when ODBC was just
				// written from the template above.
				if (!bOdbc & bSqlConnection) RedigeraAnslutningsStr();

				InsertLogItem("Registernycklar", LI.OK, "Koppling mot databasen.");

				sreg.Close();

                // The driver check runs only when an Access string was newly written. A key that
                // already existed is assumed to point at a working driver.
                if (!bSqlConnection && (!bOdbc) && !GARLATORReg.IsODBCDriverPresent(strDriver))
				{
					DialogResult reply = MessageBox.Show("Drivrutinen som behövs är inte installerad.\n\n" + strDriver + "\n\nVill du installera den nu ?","WEBTID Installationsprogram",MessageBoxButtons.YesNo);
					if (reply == DialogResult.Yes)
					{
						InstallAccessDriver();
					}
				}

                // Conversion is skipped on 64-bit and for files already past Access 97. Only
                // objekt.bsm's version and read-only state are checked, and then the other four
                // files are converted together with it.
                if (!bSqlConnection)
                {
                    string strFile = StrFunc.AddFile(_strDataPath, "objekt.bsm");
                    bool bReadOnly = false;
                    FileFunc.CheckFileStatus(strFile, ref bReadOnly);
                    string strVersion = MDBFunc.GetAccessDBVersion(strFile);
                    InsertLogItem("Version på Accessfil", LI.None, strVersion);
                    if (strVersion == "Access 97" && !bIs64Bit)
                    {
                        // CheckFileStatus reports objekt.bsm as read-only when it cannot be
                        // written, for example while it is open, and then no file is converted.
                        if (bReadOnly) InsertLogItem("Objekt.bsm används", LI.None, "Filen kunde inte konverteras till Access-2000");
                        else
                        {
                            MDBFunc.ConvertAccessDBto2000(strFile);
                            InsertLogItem("Databaskonvertering", LI.None, "Objekt.bsm konverterad till 2000");

                            MDBFunc.ConvertAccessDBto2000(StrFunc.AddFile(_strDataPath, "users.bsm"));
                            InsertLogItem("Databaskonvertering", LI.None, "users.bsm konverterad till 2000");

                            MDBFunc.ConvertAccessDBto2000(StrFunc.AddFile(_strDataPath, "Resurser.bsm"));
                            InsertLogItem("Databaskonvertering", LI.None, "Resurser.bsm konverterad till 2000");

                            MDBFunc.ConvertAccessDBto2000(StrFunc.AddFile(_strDataPath, "Artiklar.bsm"));
                            InsertLogItem("Databaskonvertering", LI.None, "Artiklar.bsm konverterad till 2000");

                            MDBFunc.ConvertAccessDBto2000(StrFunc.AddFile(_strDataPath, "Kalkyl.bsm"));
                            InsertLogItem("Databaskonvertering", LI.None, "Kalkyl.bsm konverterad till 2000");
                        }
                    }
                }

				// Both checks run before returning, so a stopped site and a stopped pool are each
				// reported in the same run.
				bool bOK = true;
				// siteWebtid is set here: a failed site creation above throws through
				// ScrLogAndException and never reaches this check.
				if (siteWebtid.State != Microsoft.Web.Administration.ObjectState.Started)
				{
					InsertLogItem("Kontrollerar Site status.", LI.Error, "" + siteWebtid + " : Ej startad!");
					InsertLogItem("WEBTID Installation", LI.Error, "Avbruten!");
					MessageBox.Show("Fel: WEBTID-Site är inte startad!\r\nAv någon anledning så har inte din WEBTID-site startats!", "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Hand);	
					bOK = false;
				} 

				// The pool is looked up again by name from srvMgr, so its state reflects the
				// configuration rather than the local pool variable.
				Microsoft.Web.Administration.ApplicationPool poolTmp = srvMgr.ApplicationPools[_strWebtidPool];
				if (poolTmp.State != Microsoft.Web.Administration.ObjectState.Started)
				{
					InsertLogItem("Kontrollerar Pool status.", LI.Error, _strWebtidPool + " : Ej startad!");
					InsertLogItem("WEBTID Installation", LI.Error, "Avbruten!");
					MessageBox.Show("Fel: WEBTID-Pool är inte startad!\r\nAv någon anledning så har inte din WEBTID-pool startats!", "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					bOK = false;
				} 
				if (!bOK) return false;

				MessageBox.Show("Efter installation av WEBTID är det viktigt att du ställer in SMTP-server\r\ni 'WEBTID - Systeminställningar'\r\nså att e-posten fungerar.");
			}
			catch (Exception e2) 
			{
				// Catches failures from any step above and reports them with the message text.
				ScrLogAndException("Installationen misslyckades!", e2.Message, e2.Message);
			}
			finally { Cursor.Current = cursor; }
			// Not reached after an exception: the outer catch's ScrLogAndException throws it on
			// to the caller.
			InsertLogItem("WEBTID Installation", LI.OK, "Klar!");
			// Refreshes the report list only after a successful install; the click handler
			// refreshes it again on success.
			RefreshReportList();
			return true;
		}

		private void btnInstallWEBTID_Click(object sender, EventArgs e)
		{
            // Steps run in order, and each must succeed before the next one: install IIS, verify
            // IIS, then install WEBTID.
            try
            {
                // The on-screen log is cleared so that only this run's entries are shown.
                listViewResult.Items.Clear();
                if (!Install_IIS(false))
                {
                    InsertLogItem("Installationen misslyckades!", LI.Error, "");
                    MessageBox.Show("Det gick inte att installera IIS:en.\nKorrigera detta innan du installerar WEBTID.", "Installation av WEBTID", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (!CheckIIS(true))
                {
                    InsertLogItem("Installationen misslyckades!", LI.Error, "");
                    MessageBox.Show("IIS:en är inte korrekt installerad (se fel-log på skärmen).\nKorrigera detta innan du installerar WEBTID.", "Installation av WEBTID", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (!InstallWEBTID())
                {
                    InsertLogItem("Installationen misslyckades!", LI.Error, "");
                    // InstallWEBTID has already shown its own messages, so only a summary line is
                    // logged here.
                    return;
                }
            }
            catch (Exception exc)
            {
                InsertLogItem("Installationen misslyckades!", LI.Error, "");
                // Any exception that escapes the steps ends up here and is shown with the
                // handler's name.
                MessageBox.Show("Fel (btnInstallWEBTID_Click): " + exc.Message, "WEBTID-Installation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
			RefreshReportList();
			MessageBox.Show("WEBTID är nu installerad på din IIS.", "WEBTID-Installation");
		}


		/// <summary>
		/// Lists sites that have a root application with a virtual directory. A site is flagged as
		/// likely WEBTID when Settings_garlator_321_1.aspx exists in its physical path.
		/// </summary>
		private void ViewSites()
		{
			// Sites with no root application or no virtual directory are skipped and not logged.
			try
			{
                Microsoft.Web.Administration.ServerManager srvMgr = new Microsoft.Web.Administration.ServerManager();
				foreach(Site s in srvMgr.Sites)
				{
					if (s.Applications.Count > 0 && s.Applications[0].VirtualDirectories.Count > 0)
					{
						// IIS can store physical paths with environment variables such as
						// %SystemDrive%, so they are expanded before the file test.
						string strPhysPath = System.Environment.ExpandEnvironmentVariables(s.Applications[0].VirtualDirectories[0].PhysicalPath);
						if (File.Exists( strPhysPath + @"\Settings_garlator_321_1.aspx"))
						{
							// Only the first binding is shown. A likely WEBTID site with no
							// binding is logged as an error, while another site without one is
							// only informational.
							if (s.Bindings.Count > 0)
								InsertLogItem("Site", LI.OK, s.Name + ", " + s.Bindings[0].Protocol 
									+ " " + s.Bindings[0].BindingInformation + " -- Sannolikt en WEBTID-site");
							else
								InsertLogItem("Site", LI.Error, s.Name + ", Bindning saknas! -- Sannolikt en WEBTID-site");
						}
						else
						{
							if (s.Bindings.Count > 0)
								InsertLogItem("Site", LI.None, s.Name + ", " + s.Bindings[0].Protocol + " " + s.Bindings[0].BindingInformation);
							else
								InsertLogItem("Site", LI.None, s.Name + ", Bindning saknas.");
						}
					}
				}
			}
			catch(Exception e)
			{
				ScrLogAndException("ViewSites", e.Message, e.Message);
			}
		}

		/// <summary>
		/// Returns the number of listed sites, meaning those with a root application and virtual
		/// directory, not the IIS total. For example, with three sites of which one has no virtual
		/// directory it returns 2, and the labels read Site 1 (3) and Site 2 (3).
		/// </summary>
		private int ViewAllSites(bool bLog, out string strInfo)
		{
			strInfo = "";
			int nCount = 0;
			try
			{
				Microsoft.Web.Administration.ServerManager srvMgr = new Microsoft.Web.Administration.ServerManager();
				// When bLog is false nothing is logged; each line is added to strInfo, and br()
				// ends every site line.
				if (bLog) InsertLogItem("Antal webbplatser", LI.None, srvMgr.Sites.Count.ToString());
				else strInfo = "Antal webbplatser: " + srvMgr.Sites.Count.ToString();
				foreach(Site s in srvMgr.Sites)
				{
					if (s.Applications.Count > 0 && s.Applications[0].VirtualDirectories.Count > 0)
					{
						nCount = nCount + 1;
						string strPhysPath = System.Environment.ExpandEnvironmentVariables(s.Applications[0].VirtualDirectories[0].PhysicalPath);
						string strPool = s.Applications[0].ApplicationPoolName;
						string strBindnings = "Bindning saknas!";
						if (s.Bindings.Count > 0) strBindnings = s.Bindings[0].Protocol + " " + s.Bindings[0].BindingInformation;

						string strWebtidSite = "";
						LI li = LI.None;
						// The marker file decides both the WEBTID note and the OK status of the
						// entry.
						if (File.Exists( strPhysPath + "\\Settings_garlator_321_1.aspx"))
						{
							strWebtidSite = " -- Sannolikt en WEBTID-site";
							li = LI.OK;
						}

						if (bLog) InsertLogItem("Site " + nCount.ToString() + " (" + srvMgr.Sites.Count.ToString() + ")", li, s.Name + ", " + strBindnings + ", Pool: " + strPool + strWebtidSite);
						else strInfo += ("Site " + nCount.ToString() + " (" + srvMgr.Sites.Count.ToString() + "): " + s.Name + ", " + strBindnings + ", Pool: " + strPool + strWebtidSite).br();
					}
				}
			}
			catch(Exception e)
			{
				ScrLogAndException("ViewSites", e.Message, e.Message);
			}
			return nCount;
		}

        /// <summary>
        /// Static, so it works through the passed log delegates. A non-empty strSite also replaces
        /// the shared _strWebtidSite that later calls use.
        /// </summary>
        private static bool FindSite(out Site siteWebtid, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException
            , string strSite = "")
        {
			string strWEBTIDPath = "";
            siteWebtid = null;
			try 
			{ 
                if (strSite.IsNotEmpty()) _strWebtidSite = strSite;

                // A site found by name is returned at once with true, without the scan or the Site
                // Detekterad log entry.
                siteWebtid = GetSite(_strWebtidSite, true, InsertLogItem, ScrLogAndException);
                // An explicitly named site that does not exist is an error; there is no fallback
                // to searching.
                if (siteWebtid == null && strSite.IsNotEmpty())
                {
                    InsertLogItem("Angiven site saknas:", LI.Error, strSite);
                    InsertLogItem("Sökning av site Avbruten!", LI.Error, "");
                    return false;
                }

                if (siteWebtid == null && strSite.IsEmpty())
                {
					// With no name given and the default site missing, every site is searched for
					// the marker file. A site counts only if its root application also has a pool
					// name.
					Microsoft.Web.Administration.ServerManager srvMgr = new Microsoft.Web.Administration.ServerManager();
					ArrayList list = new ArrayList();
                    if (Program._bDebug) InsertLogItem("Funna webplatser:", LI.Debug, srvMgr.Sites.Count.ToString());
					foreach(Site s in srvMgr.Sites)
					{
						strWEBTIDPath = System.Environment.ExpandEnvironmentVariables(s.Applications[0].VirtualDirectories[0].PhysicalPath);
                        if (Program._bDebug) InsertLogItem("WEBTIDPath:", LI.Debug, strWEBTIDPath);
						if (File.Exists( strWEBTIDPath + @"\Settings_garlator_321_1.aspx"))
						{
                            if (Program._bDebug) InsertLogItem("Settings_garlator_321_1.aspx", LI.Debug, "HITTAD");
							string strPool = s.Applications[0].ApplicationPoolName;
							if (strPool.IsNotEmpty())
							{
								list.Add(s);
								// The first match becomes the result. If more than one site
								// matches, the user picks one in SelSiteFm, and cancelling that
								// dialog returns false.
								if (1 == list.Count) siteWebtid = s;
							}
						}
						else
						{
                            if (Program._bDebug) InsertLogItem("Settings_garlator_321_1.aspx", LI.Debug, "SAKNAS");
						}
					}

					if (siteWebtid == null)
					{
						InsertLogItem("Uppdatering Avbruten!", LI.Error, "WEBTID site saknas.");
						MessageBox.Show("WEBTID Site saknas!\r\n\r\nSätt upp en manuellt eller välj Ny-Installation.", "WEBTID-Uppdatering", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}
					if (list.Count > 1)
					{
                        SelSiteFm fm = new SelSiteFm(list);
                        if (fm.ShowDialog() != DialogResult.OK)
						{
							InsertLogItem("Sökning av Site Avbruten!", LI.Error, "");
							return false;
						}
                        siteWebtid = fm._selSite;
					}
					InsertLogItem("Site Detekterad:", LI.OK, siteWebtid.Name);
					string strSitePool = siteWebtid.Applications[0].ApplicationPoolName;
					InsertLogItem("Programpool:", LI.OK, strSitePool);
				}
			} 
			catch (Exception e2) 
			{
				ScrLogAndException("FindSite", e2.Message, e2.Message);
			}
            // An exception never returns here: ScrLogAndException logs it and throws it on.
            return true;
        }

		public static bool CheckConfig35(string strWEBTIDPath, ScrLogAndException_d ScrLogAndException)
		{
			string str = "";
			try 
			{
				using(StreamReader reader = new StreamReader(strWEBTIDPath)) { str = reader.ReadToEnd(); }
			} 
			catch (Exception e) 
			{
				ScrLogAndException("CheckConfig35", e.Message, e.Message);
			}
			// If the read fails and control returns here, str is still empty, so the result is
			// false.
			return str.IndexOf("Version=3.5.0.0") > -1;
		}
		#endregion IIS
	}
}
