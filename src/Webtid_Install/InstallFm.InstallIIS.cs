/*
 * Installs the IIS features the installer needs and handles downloading, unpacking, emptying and
 * setting rights on the application folder. Install_IIS maps the OS product name to a known label,
 * enables that label's Windows features through Install_IISFeature, can delete every IIS site, and
 * then adds handler mappings and the .msg MIME type. Errors go through InsertLogItem and
 * ScrLogAndException. The instance ScrLogAndException always throws after logging. The static
 * helpers take both as delegates, so they can run without a form instance.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Security.Principal;
using System.Security.AccessControl;
using Microsoft.Win32;
using GARLATOR;
using Microsoft.Web.Administration;

namespace Webtid_Install
{
	public partial class InstallFm : BaseForm
	{
		#region InstallIIS 


		/// <summary>
		/// Returns false for a plain 2008 server and when any Install_IISFeature call fails, which
		/// stops at that feature so later ones in the list are not attempted. With bDelAllSites it
		/// also removes every existing IIS site.
		/// </summary>
		private bool Install_IIS(bool bDelAllSites)
		{
            // Saved so that the finally block can restore the cursor, whichever way the method
            // leaves.
            Cursor currentCursor = Cursor.Current;
            try
            {
                string strVersion = AppHelper.GetOSProductName();

                // Each test below overwrites strProductVer, so the last matching test wins. For
                // example, "Windows Server 2008 R2 Standard" first matches "Server 2008" and then
                // "Server 2008 R2", and ends with the R2 label.
                string strProductVer = "";

                if (strVersion.Contains("Server 2022"))
                {
                    strProductVer = "Server 2022";
                }
                if (strVersion.Contains("Server 2019"))
                {
                    strProductVer = "Server 2019";
                }
                if (strVersion.Contains("Server 2016"))
                {
                    strProductVer = "Server 2016";
                }
                if (strVersion.Contains("Server 2012"))
                {
                    strProductVer = "Server 2012";
                }
                // 2011-server == 2008R2
                if (strVersion.Contains("Server 2011"))
                {
                    strProductVer = "Server 2011";
                }
                if (strVersion.Contains("Server 2008"))
                {
                    strProductVer = "Server 2008";
                }
                if (strVersion.Contains("Server 2008 R2"))
                {
                    strProductVer = "Server 2008 R2";
                }
                if (strVersion.Contains("Windows 10"))
                {
                    strProductVer = "Windows 10";
                }
                if (strVersion.Contains("Windows 8"))
                {
                    strProductVer = "Windows 8";
                }
                if (strVersion.Contains("Windows 7"))
                {
                    strProductVer = "Windows 7";
                }
                // When no test matched, the name becomes "?" and then the label below, which the
                // switch handles together with Server 2022 and 2019.
                if (StringExt.IsEmpty(strProductVer))
                {
                    strProductVer = "?";
                }
               
                if (strProductVer == "?")
                {
                    strProductVer = "? Kör som Server 2022";
                }

                Cursor.Current = Cursors.WaitCursor;
                InsertLogItem("- - - - - - - - - - - - - - -", LI.None, "");
                InsertLogItem("Installation av IIS.", LI.None, "Startad, DETTA KAN TA FLERA MINUTER...");
                // Logs both the raw product name and the chosen label, so a wrong mapping can be
                // seen in the log.
                InsertLogItem("Server Product Name", LI.None, strVersion + " -> " + strProductVer);

                string cmdOut = string.Empty;
                try
                {
                    // Each case enables its features in the listed order. A false from
                    // Install_IISFeature returns false at once and skips the rest of the case, the
                    // site deletion, the handler mappings and the MIME types.
                    switch (strProductVer)
                    {
                        //*** 2022 / 2019
                        case "? Kör som Server 2022":
                        case "Server 2022":
                        case "Server 2019":
                            // Newer systems use a single call with "/All" and true, while the
                            // older lists enable each feature separately with false.
                            if (!Install_IISFeature(	"WCF-HTTP-Activation45 /All", true))	return false;
                            break;

                        //*** 2016
                        case "Server 2016":
                            if (!Install_IISFeature("WCF-HTTP-Activation45 /All", true)) return false;
                            break;

                        //*** 2012
                        case "Server 2012":
                            if (!Install_IISFeature("IIS-WebServerRole",							false)					) return false;
                            if (!Install_IISFeature("NetFx4Extended-ASPNET45",								false)					) return false;
                            if (!Install_IISFeature("IIS-ApplicationDevelopment",							false)					) return false;
                            if (!Install_IISFeature("IIS-NetFxExtensibility45",								false)					) return false;
                            if (!Install_IISFeature("IIS-ISAPIFilter",										false)					) return false;
                            if (!Install_IISFeature("IIS-ISAPIExtensions",									false)					) return false;
                            if (!Install_IISFeature("IIS-ASPNET45",											false)					) return false;
                            if (!Install_IISFeature("WAS-WindowsActivationService",							false)					) return false;
                            if (!Install_IISFeature("WAS-ProcessModel",										false)					) return false;
                            if (!Install_IISFeature("WAS-ConfigurationAPI",									false)					) return false;
                            if (!Install_IISFeature("WCF-HTTP-Activation45",								false)					) return false;
                            break;

                        //*** >= Windows 10
                        case "Windows 10":
                        // >= Win8
                        case "Windows 8":
                            if (!Install_IISFeature("WCF-HTTP-Activation45 /All",	true)	) return false;
                            break;

                        //*** 2008 - kan inte automatisera. Måste göras manuellt.
                        case "Server 2008":
                            // Plain 2008 gets no automatic installation: the user is told the
                            // setup must be done by hand, and the method returns false.
                            MessageBox.Show("Installation av IIS kan inte automatiseras på 2008-server\nInstallation av WEBTID måste göras helt manuellt.\n(2008 R2 går däremot bra)");
                            return false;

                        //*** Win7, 2008R2, 2011
                        case "Windows 7":
                        case "Server 2008 R2":
                        case "Server 2011":
                            if (!Install_IISFeature("IIS-WebServerRole",										false)					) return false;
                            if (!Install_IISFeature("IIS-ManagementConsole",									false)					) return false;
                            if (!Install_IISFeature("NetFx3",												false)					) return false;
                            if (!Install_IISFeature("IIS-ISAPIFilter",											false)					) return false;
                            if (!Install_IISFeature("IIS-ISAPIExtensions",										false)					) return false;
                            if (!Install_IISFeature("IIS-RequestFiltering",										false)					) return false;
                            if (!Install_IISFeature("IIS-NetFxExtensibility",									false)					) return false;
                            if (!Install_IISFeature("WAS-WindowsActivationService",								false)					) return false;
                            if (!Install_IISFeature("WAS-NetFxEnvironment",										false)					) return false;
                            if (!Install_IISFeature("WAS-ProcessModel",											false)					) return false;
                            if (!Install_IISFeature("WAS-ConfigurationAPI",										false)					) return false;
                            if (!Install_IISFeature("WCF-HTTP-Activation",										false)					) return false;
                            if (!Install_IISFeature("IIS-ASP",													false)					) return false;
                            if (!Install_IISFeature("IIS-DefaultDocument",										false)					) return false;
                            if (!Install_IISFeature("IIS-ASPNET",												false)					) return false;
                            if (!Install_IISFeature("IIS-StaticContent",											false)					) return false;

                            // reparera om möjligt .Net-ramverk
                            string strRepairError = IISInstall.RepairDotNet(); 
                            // An empty result is logged as success and any other text as an error.
                            // Either way the case goes on.
                            if (strRepairError.IsEmpty())	InsertLogItem("Reparering av .Net", LI.OK,		"Ominstallation/reparering av .Net gick bra"); 
                            else							InsertLogItem("Reparering av .Net", LI.Error,	strRepairError);

                            // Only this case calls RemoveInvalidBindingsOnAllWEBtidSites.
                            RemoveInvalidBindingsOnAllWEBtidSites(false);

                            break;

                        //*** Default - other systems
                        default:
                            if (!Install_IISFeature(	"IIS-WebServerRole",			false)					) return false;
                            if (!Install_IISFeature(	"IIS-WebServer",				false)					) return false;
                            if (!Install_IISFeature(	"IIS-WebServerManagementTools",	false)					) return false;
                            if (!Install_IISFeature(	"IIS-CommonHttpFeatures", 		false)					) return false;
                            if (!Install_IISFeature(	"IIS-StaticContent",			false)					) return false;
                            if (!Install_IISFeature(	"IIS-DefaultDocument",			false)					) return false;
                            if (!Install_IISFeature(	"IIS-DirectoryBrowsing",		false)					) return false;
                            if (!Install_IISFeature(	"IIS-HttpErrors",				false)					) return false;
                            if (!Install_IISFeature(	"IIS-HttpRedirect",				false)					) return false;
                            if (!Install_IISFeature(	"IIS-HttpLogging", 				false)					) return false;
                            if (!Install_IISFeature(	"IIS-HttpCompressionStatic", 	false)					) return false;
                            if (!Install_IISFeature(	"IIS-HttpCompressionDynamic",	false)					) return false;
                            if (!Install_IISFeature(	"IIS-ApplicationDevelopment",	false)					) return false;
                            if (!Install_IISFeature(	"IIS-NetFxExtensibility",		false)					) return false;
                            if (!Install_IISFeature(	"IIS-ASPNET",					false)					) return false;
                            if (!Install_IISFeature(	"IIS-ASP",						false)					) return false;
                            if (!Install_IISFeature(	"IIS-ISAPIExtensions",			false)					) return false;
                            if (!Install_IISFeature(	"IIS-ISAPIFilter",				false)					) return false;
                            if (!Install_IISFeature(	"IIS-ServerSideIncludes",		false)					) return false;
                            if (!Install_IISFeature(	"IIS-HealthAndDiagnostics",		false)					) return false;
                            if (!Install_IISFeature(	"IIS-LoggingLibraries",			false)					) return false;
                            if (!Install_IISFeature(	"IIS-RequestMonitor",			false)					) return false;
                            if (!Install_IISFeature(	"IIS-HttpTracing",				false)					) return false;
                            if (!Install_IISFeature(	"IIS-CustomLogging",			false)					) return false;
                            if (!Install_IISFeature(	"IIS-Security",					false)					) return false;
                            if (!Install_IISFeature(	"IIS-BasicAuthentication",		false)					) return false;
                            if (!Install_IISFeature(	"IIS-URLAuthorization",			false)					) return false;
                            if (!Install_IISFeature(	"IIS-RequestFiltering",			false)					) return false;
                            if (!Install_IISFeature(	"IIS-IPSecurity",				false)					) return false;
                            if (!Install_IISFeature(	"IIS-Performance",				false)					) return false;
                            if (!Install_IISFeature(	"IIS-ManagementConsole", 		false)					) return false;
                            if (!Install_IISFeature(	"IIS-IIS6ManagementCompatibility",	false)					) return false;
                            if (!Install_IISFeature(	"WAS-WindowsActivationService",	false)					) return false;
                            if (!Install_IISFeature(	"WAS-ProcessModel",				false)					) return false;
                            if (!Install_IISFeature(	"WAS-NetFxEnvironment",			false)					) return false;
                            if (!Install_IISFeature(	"WAS-ConfigurationAPI", 		false)					) return false;
                            break;
                    }
                }
                catch (Exception e)
                {
                    InsertLogItem("Installation av IIS avbruten.", LI.Error, "");
                    ScrLogAndException("Installerar/konfigurerar IIS.", "CmdToExecute", e.Message);
                    return false;
                }

                //*** Delete all sites
                if (bDelAllSites)
                {
                    ServerManager serverManager = new ServerManager();

                    try
                    {
                        // Always takes Sites[0] and reads Count again, because removing a site
                        // shifts the rest down. CommitChanges after each removal keeps the sites
                        // already removed, even if a later removal fails.
                        while (serverManager.Sites.Count > 0)
                        {
                            Site site0 = serverManager.Sites[0];
                            string strLogOK = site0.Name;
                            // A site may have no bindings, so the first binding is added to the
                            // log text only when one exists.
                            if (site0.Bindings.Count > 0)
                            {
                                strLogOK += " (" + site0.Bindings[0].BindingInformation + ")";
                            }
                            serverManager.Sites.Remove(site0);
                            serverManager.CommitChanges();

                            InsertLogItem("Raderar site", LI.OK, strLogOK);
                        }
                    }
                    catch (Exception e)
                    {
                        InsertLogItem("Installation av IIS avbruten.", LI.Error, "");
                        ScrLogAndException("Raderar site:er.", "", e.Message);
                        return false;
                    }
                }

                // Runs after every feature path that succeeded, whether or not sites were deleted.
                AddOrCheckHandleMappings("", InsertLogItem, ScrLogAndException, true);
                // The result is not checked. RegisterMimeTypes logs its own failures and returns
                // -1 in that case.
                RegisterMimeTypes();

                InsertLogItem("Installation av IIS.", LI.OK, "Klar!");
            }
            catch (Exception e)
            {
                InsertLogItem("Installation av IIS avbruten.", LI.Error, "");
                ExceptionEx.Log("(InstallFm.Install_IIS) " + StringExt.BR(1) + e.Message, true, true);
            }
            finally
            {
                 Cursor.Current = currentCursor;
            }

            return true;
        }

        private void buttonInstallIIS_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Logs strComp as an error with strNot as its detail, then always throws an Exception that
		/// carries strComp and strMsg. No code after a call to it runs; a caller inside a try block
		/// ends up in its catch.
		/// </summary>
		private	void ScrLogAndException(string strComp, string strNot, string strMsg)
		{
			InsertLogItem(strComp, LI.Error, strNot);
			throw new Exception(strComp + ": " + strMsg);
		}

		/// <summary>
		/// Searches the IIS sites by name, ignoring case, and returns the first match, or null when
		/// none matches. With bLogOK it also logs the site and its first binding.
		/// </summary>
		private static Site GetSite(string strSite, bool bLogOK, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
		{
			ServerManager serverManager = new ServerManager();

			try
			{
				foreach (Site site in serverManager.Sites)
				{
				    if (string.Compare(site.Name, strSite, true) == 0)
					{
						if (bLogOK)
						{
							InsertLogItem("Site detekterad:", LI.OK, strSite);
							InsertLogItem("Bindning:", LI.OK, site.Bindings[0].Protocol + "  " + site.Bindings[0].BindingInformation);
						}
						return site;
					}
				}
			}
			catch(Exception e)
			{
				// Whether control reaches the null return after a failure depends on the
				// ScrLogAndException delegate that was passed in.
				ScrLogAndException.Invoke("Sök efter site.", strSite, e.Message);
			}

			return null;
		}

		/// <summary>
		/// Case-insensitive name search, like GetSite, but over application pools. It uses the
		/// instance ScrLogAndException, which always throws, so null is returned only when no pool
		/// matches.
		/// </summary>
		private ApplicationPool GetPool(string strPool, bool bLogOK)
		{
			try
			{
				ServerManager serverManager = new ServerManager();

				foreach (ApplicationPool appPool in serverManager.ApplicationPools)
				{
					if (string.Compare(appPool.Name, strPool, true) == 0)
						{
						if (bLogOK) InsertLogItem("Pool detekterad.", LI.OK, strPool);
						return appPool;
						}
				}
			}
			catch(Exception e)
			{
				ScrLogAndException("Sök efter programpool.", strPool, e.Message);
			}

			return null;
		}


		#endregion InstallIIS 

		#region DownloadWebtid

		/// <summary>
		/// Downloads strWEBTID_EXE into the application's base directory and returns its full path
		/// in strTargetPath. Returns true only when the file then exists with a non-zero size. In
		/// interactive mode it also returns false when the download dialog does not end with OK.
		/// </summary>
		private static bool DownloadWebtid(out string strTargetPath, string strWEBTID_EXE, bool bSilent, InsertLogItem_d InsertLogItem)
		{
			strTargetPath = AppDomain.CurrentDomain.BaseDirectory;
			StrFunc.AddFilenameToPath(ref strTargetPath, strWEBTID_EXE);
			// Any earlier copy is deleted first, so the existence and size test below can only
			// pass for a file from this download.
			File.Delete(strTargetPath);

			if (bSilent)
				{
				// Silent mode shows no dialog and ignores strErr. Success is judged only by the
				// file test below.
				string	strErr;
				garlatorVersion.DownloadFile("https://dorvobex.se/downlwebtid/" + strWEBTID_EXE, strTargetPath, out strErr);
				}
			else
				{
				DownloadFm	dlfm = new DownloadFm("https://dorvobex.se/downlwebtid/" + strWEBTID_EXE, strTargetPath, "Laddar hem " + strWEBTID_EXE);
				// Any result other than OK, such as Cancel from the dialog's cancel button, stops
				// here and logs the dialog's _strError.
				if (dlfm.ShowDialog() != DialogResult.OK)
					{
					InsertLogItem("Ladda hem " + strWEBTID_EXE, LI.Error, 	dlfm._strError);
					InsertLogItem("WEBTID Installation", LI.Error, "Avbruten!");
					return false;
					}
				}


			if (File.Exists(strTargetPath) && FileFunc.GetFileSize(strTargetPath) > 0)
				InsertLogItem("Ladda hem " + strWEBTID_EXE, LI.OK, "");
			else
				{
				// A zero-length file left behind is deleted as well.
				File.Delete(strTargetPath);
				InsertLogItem("Ladda hem " + strWEBTID_EXE, LI.Error, "Misslyckades! Filen laddades inte ner.");
				InsertLogItem("WEBTID Installation", LI.Error, "Avbruten!");

				// Only in interactive mode is the user offered the download page for a newer
				// installer. The method returns false whatever the answer.
				if (!bSilent && MessageBox.Show(
						"WEBTID (" + strWEBTID_EXE + ") kunde inte laddas ner.\r\n\r\n"+
						"Antingen är det något tillfälligt problem med ert internet / vår server,\r\n"+
						"eller så behöver du ta hem en ny version av Installationsprogrammet.\r\n\r\n"+
						"Vill du gå till nerladdningssidan av WEBTID-Installationsprogram?", "Problem vid nerladdning av WEBTID", 
						MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
					InsertLogItem("Hämta ny installation", LI.None, "Visar WEBTIDs nerladdningssida.");
					Process.Start("IExplore.exe", @"http://dorvobex.se/documents/garlator_webtid_anvndarsida.php");
					}

				return false;
				}

			return true;
			}


		#endregion DownloadWebtid 

		/// <summary>
		/// Returns false when the web version file cannot be read, which leaves both out strings
		/// empty, or when CompareWebtidVersions returns false. Otherwise it returns true. strVerL
		/// and strVerW are display strings for the local and the web version.
		/// </summary>
		public static bool CheckVersion(string strPath, out string strVerL, out string strVerW)
			{
			strVerW = "";
			strVerL = "";

			int nWVerMajor;
			int nWVerMinor;
			string strWVerBuild;
			string strWVerRev;
			if (!garlatorVersion.GetVersionWeb(out nWVerMajor, out nWVerMinor, out strWVerBuild, out strWVerRev, out string strWVerBeta, "https://dorvobex.se/webtid/webtid_curver.txt"))
				{
				return false; // unable to access internet
				}

			// WEBTID_CURVER is appended directly to strPath below, so strPath is first passed
			// through AddTrailingBS.
			StrFunc.AddTrailingBS(ref strPath);

			int nLVerMajor;
			int nLVerMinor;
			string strLVerBuild;
			string strLVerRev;
			garlatorVersion.ReadCurVerFileInfoNum(strPath + WEBTID_CURVER, out nLVerMajor, out nLVerMinor, out strLVerBuild, out strLVerRev);

			// For example, major 3, minor 7 and build "a" give "v3.7a". The build is appended
			// without a separator, and the web revision and beta parts are not part of this
			// string.
			strVerW = "v" + nWVerMajor.ToString() + "." + nWVerMinor.ToString() + strWVerBuild;
			strVerL = "v" + nLVerMajor.ToString();
			// The local string is built piece by piece with Add, using the separators ".", "" and
			// " ". It includes the local revision.
			strVerL = strVerL.Add(nLVerMinor.ToString(), ".");
			strVerL = strVerL.Add(strLVerBuild, "");
			strVerL = strVerL.Add(strLVerRev, " ");

			if (!garlatorVersion.CompareWebtidVersions(nLVerMajor, nLVerMinor, strLVerBuild, strLVerRev, nWVerMajor, nWVerMinor, strWVerBuild, strWVerRev)) return false; // no uppdate necessary
			return true;
		}


		#region UnzipWebtid



		/// <summary>
		/// Unpacks the archive at strDownlPath into strWEBTIDPath with Zipper.UnPack. Errors go
		/// only to ScrLogAndException, and the method returns true after the catch, so a caller
		/// learns of a failure only if that delegate throws.
		/// </summary>
		private static bool UnzipWebtid(string strDownlPath, string strWEBTIDPath, string strWEBTID_EXE, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
		{
			try
			{
				InsertLogItem("Packa upp " + strWEBTID_EXE, LI.OK, "Till: " + strWEBTIDPath);
				
				//new zip to reduce .Net req
                Zipper.UnPack(strDownlPath, strWEBTIDPath);
			}
			catch(Exception e)
			{
				ScrLogAndException.Invoke("Packa upp " + strWEBTID_EXE, strWEBTIDPath, e.Message);
			}

			return true;
		}
		#endregion UnzipWebtid

		#region DeleteWebtid
		/// <summary>
		/// Logs the folder, then empties it with FileFunc.EmptyDirectory. It reports errors and
		/// returns in the same way as UnzipWebtid.
		/// </summary>
		private static bool DeleteWebtid(string strWEBTIDPath, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
		{
			try
			{
				InsertLogItem("Radera innehåll i katalog:", LI.OK, strWEBTIDPath);
				FileFunc.EmptyDirectory(strWEBTIDPath);
			}
			catch(Exception e)
			{
				ScrLogAndException.Invoke("Radera innehåll i katalog.", strWEBTIDPath, e.Message);
			}
			;

			return true;
			}
		#endregion DeleteWebtid
		
		/// <summary>
		/// Shows ConnStrFm for the current company and connection strings. On cancel it restores
		/// the previous company selection and returns false. After OK it keeps the edited
		/// _strIntern and _strExtern and returns true.
		/// </summary>
		private bool RedigeraAnslutningsStr()
			{
			try
				{
				ArrayList	arrLic	= DBBase.GetCompanies();
				// Remembered so that, after a cancel, the code can tell whether the dialog's
				// company checkbox was changed.
				bool		bReg	= ConnectionStringWEBTID.UseCompanyReg();
				ConnStrFm	dlgFm	= new ConnStrFm(Company, CompanyTxt, arrLic);
				dlgFm._strIntern = _strIntern;
				dlgFm._strExtern = _strExtern;
				// Saved before the dialog opens, so they can be put back if it is cancelled.
				string	strOldComp	= Company;
				string	strOldCTxt	= CompanyTxt;

				if (dlgFm.ShowDialog() != DialogResult.OK)
					{
					// If the checkbox now differs from the stored setting, SetCompany is called
					// with the old bReg before the company list is refilled.
					if (dlgFm.cbCompany.Checked != bReg)	DBBase.SetCompany("", bReg);
					FillCompany(false);
					Company 					= strOldComp;
					CompanyTxt					= strOldCTxt;
					cbCompany.SelectedValue	= Company;
					// An empty CompanyTxt leaves the combo box with no selection (index -1).
					if (CompanyTxt.IsEmpty())	cbCompany.SelectedIndex = -1;
					return false;
					}

				_strIntern	= dlgFm._strIntern;
				_strExtern	= dlgFm._strExtern;

				FillCompany(true);
				}
			catch (Exception e)
				{
				// ScrLogAndException throws, so an exception here leaves the method through a new
				// exception rather than a return value.
				ScrLogAndException("Redigera anslutningssträngar.", "", e.Message);
				}

			return true;
			}

		/// <summary>
		/// Grants IUSR read and execute and IIS_IUSRS full control on strWEBTIDPath. Both delegates
		/// may be null: without InsertLogItem success is not logged, and without ScrLogAndException
		/// a failure is shown in a message box instead.
		/// </summary>
		public static void SetRightsWEBTID(string strWEBTIDPath, string strWEBTID_EXE, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
		{
			try // give user rights
				{
				FileFunc.SetFileSystemAccessRights(strWEBTIDPath, "IUSR",		FileSystemRights.ReadAndExecute, AccessControlType.Allow);
				FileFunc.SetFileSystemAccessRights(strWEBTIDPath, "IIS_IUSRS",	FileSystemRights.FullControl, AccessControlType.Allow);

				if (InsertLogItem != null) InsertLogItem("Sätta filrättigheter.", LI.OK, "IUSR & IIS_IUSR för: " + strWEBTIDPath);
				}
			catch (Exception e)
				{
				if (ScrLogAndException != null)		ScrLogAndException("(SetRightsWEBTID) Sätta filrättigheter.", "IUSR & IIS_IUSR för: " + strWEBTIDPath, e.Message);
				else								System.Windows.Forms.MessageBox.Show(("").bra(1) + e.Message);
				}
		}

	}
}
