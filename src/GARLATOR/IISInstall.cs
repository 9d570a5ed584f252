/*
 * Static helpers prepare IIS and .NET on the local machine. DISM turns on Windows features,
 * cmd.exe runs the WCF registration and .NET repair tools, and ServerManager from
 * Microsoft.Web.Administration finds a site, adds a MIME mapping to its static content and sets
 * which authentication methods it allows. The ServerManager methods write through CommitChanges on
 * the instance the caller passes in. Depending on the method, errors are shown in a MessageBox,
 * logged through ExceptionEx.Log, or left to reach the caller.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Web;
using System.IO;
using System.Data;
using Microsoft.Web.Administration;
using System.Windows.Forms;

namespace GARLATOR
{
    class IISInstall
    {
	    /// <summary>
	    /// Returns true once DISM has exited, whatever its exit code, and false when starting or
	    /// reading fails, after the exception is shown in a MessageBox. When bNoSilentNoResult is
	    /// true, DISM runs with the default ProcessStartInfo settings and no output is captured, so
	    /// strResult stays empty.
	    /// </summary>
	    public static bool Install_IISFeature(string strFeature, out string strResult, string _strLogFile, bool bNoSilentNoResult) {
		    // Installera ett sån här feature

            string strCmdLine	= "/online /Enable-Feature /FeatureName:" + strFeature;

            if (_strLogFile.IsNotEmpty()) FileFunc.WriteToLogFile(_strLogFile, "Install_IISFeature: '" + strCmdLine + "'", true);

		    strResult	= "";
		    bool bRet	= false;

		    try {
			    Cursor.Current = Cursors.WaitCursor;

			    ProcessStartInfo startInfo = new ProcessStartInfo();

                startInfo.FileName = "DISM";
			    startInfo.Arguments = strCmdLine;

			    // Redirecting standard output requires UseShellExecute to be false, so these
			    // settings have to be set together.
			    if (!bNoSilentNoResult) {
				    startInfo.CreateNoWindow = true;
				    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
				    startInfo.RedirectStandardOutput = true;
				    startInfo.UseShellExecute = false;
			    }

			    using (Process exeProcess = Process.Start(startInfo)) {

				    // The output is read to its end before waiting for the exit, so DISM never
				    // blocks on a full pipe.
				    if (!bNoSilentNoResult) 
					    strResult = exeProcess.StandardOutput.ReadToEnd();

				    exeProcess.WaitForExit();
			    }

			    bRet = true;

		    }
		    catch (Exception ex) {
			    MessageBox.Show("Installerar/konfigurerar IIS.\nCmdToExecute=" + strCmdLine + "\n\n" + ex.Message);
		    }

		    // The log records strResult, which is empty in the non-silent mode or after a failure.
		    if (_strLogFile.IsNotEmpty()) FileFunc.WriteToLogFile(_strLogFile, "    Returvärde från processen: " + strResult, true);

		    return bRet;
	    }
        //-------------------------------------------------------------------
        public static string ActivateWCF() {
		    // Aktivera WCF
		    // Returnera behöver inte redogöras
            // serien av kommandon kommer från:
            // http://msdn.microsoft.com/en-us/library/cc948011%28v=ws.10%29.aspx
  
            string sRetAct = "";
            // The cursor in use is saved so the finally block can restore it even when the tool
            // fails to start.
            Cursor crCurCursor = Cursor.Current;
		    try {
                Cursor.Current = Cursors.WaitCursor;

                // Environment.ExpandEnvironmentVariables replaces %SystemRoot% with the Windows
                // folder before the text is passed to cmd.exe as its arguments.
                string cMainCmd = " cmd /c \"%SystemRoot%\\Microsoft.NET\\Framework\\v3.0\\Windows Communication Foundation\\ServiceModelReg.exe\" -i";

                // Expandera path med miljövariabler
                string cMainCmdExpanded = Environment.ExpandEnvironmentVariables(cMainCmd);


                Process proc = new System.Diagnostics.Process();
		        proc.StartInfo = new System.Diagnostics.ProcessStartInfo("cmd.exe", cMainCmdExpanded);
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
                // ReadToEnd comes before WaitForExit, so the tool never blocks on a full pipe.
                sRetAct = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();

	        }
	        catch (Exception ex) {
		        // A failure is logged rather than shown, and the method then returns the empty
		        // sRetAct.
		        ExceptionEx.Log("(InstallFm.ControlWEBTIDSite) " + StringExt.BR(1) + ex.Message, true, true);
	        }
	        finally {
              Cursor.Current = crCurCursor;
	        }
	        return sRetAct;
        }


        //-------------------------------------------------------------------
        public static Microsoft.Web.Administration.Site GetSite(ServerManager serverManager, string strSiteName) {
            // Site objektet

            try {
                // Site names match without regard to case and the first match is returned; null
                // means no match, or a failure while enumerating that has been logged.
                foreach (var item in serverManager.Sites) {
                    if (String.Compare(item.Name, strSiteName, true) == 0) {
                        return item;
                    }
                }
            }
            catch (Exception ex) {
                ExceptionEx.Log("Sök efter site.  (IISInstall.GetSite) " + StringExt.BR(1) + ex.Message, false, true);
            }
            return null;
        }
        //-------------------------------------------------------------------
        public static int AddMimetypeToSite(ServerManager serverManager, string strSiteName, string strSuffixToRegister, string strMimetype) {
            // Lägger IIS MimeMappning för en suffix till en site
            // <staticContent>
            //  <mimeMap fileExtension = ".workflow" mimeType="application/sharptrace" />
            // </staticContent>


            try {
                // Returns -1 for an empty name or an unknown site, 1 when the extension is already
                // mapped, and 0 after adding the mapping or after a logged exception, so 0 alone
                // does not prove the mapping was written.
                if (strSiteName.IsEmpty()) return -1;

                Site site = GetSite(serverManager, strSiteName);
                if (site == null) return -1;

                // The suffix gets a leading dot and is lowercased, so "WorkFlow" becomes
                // ".workflow" before it is compared with stored extensions, which are lowercased
                // too.
                if (strSuffixToRegister.Left(1) != ".") strSuffixToRegister = "." + strSuffixToRegister;
                strSuffixToRegister = strSuffixToRegister.ToLower();

                // Hämta inst kollektionen av alla mimetyper och leta först efter det som finns
                Configuration config = serverManager.GetWebConfiguration(strSiteName);
                // GetWebConfiguration opens the configuration of the named site, so the mapping is
                // added at site level.
                ConfigurationSection staticContentSection = config.GetSection("system.webServer/staticContent");
                ConfigurationElementCollection staticContentCollection = staticContentSection.GetCollection();

                // Söker efter den
                bool bFound = false;
                // The loop keeps going after a match; bFound only records whether any entry
                // matched.
                foreach (var mime in staticContentCollection) {
                    string strSuffixMime = mime["fileExtension"].GetSafeString().ToLower();
                    if (strSuffixMime.CompareTo(strSuffixToRegister) == 0) bFound = true;
                }

                // Har vi den, då är det ok
                if (bFound) return 1;

                // Inte, då ska den läggas till
                ConfigurationElement mimeMap = staticContentCollection.CreateElement("mimeMap");
                mimeMap["fileExtension"] = strSuffixToRegister;
                mimeMap["mimeType"]		 = strMimetype;

                staticContentCollection.Add(mimeMap);

                // CommitChanges writes every pending change held by this ServerManager, not only
                // the new mimeMap.
                serverManager.CommitChanges();

            }
            catch (Exception ex) {
                ExceptionEx.Log("(IISInstall.AddMimetypeToSite) ".bra(1) + ex.Message, true, true);
            }

            return 0;
        }
        //-------------------------------------------------------------------
        public static bool FixAutentisering(ServerManager serverManager, string strSiteName, string strWEBTIDPath) {
		// Fixar databasautentisering för webtidsite
	    if (strSiteName.IsEmpty()) return false;


	    // Each section is taken from the application host configuration with strSiteName as its
	    // location path, so only that site changes: anonymous authentication is turned on and the
	    // other four are turned off. There is no try block, so exceptions reach the caller.
	    Configuration config = serverManager.GetApplicationHostConfiguration();

	    ConfigurationSection anonymousAuthenticationSection = config.GetSection("system.webServer/security/authentication/anonymousAuthentication", strSiteName);
	    anonymousAuthenticationSection["enabled"] = true;

	    ConfigurationSection basicAuthenticationSection = config.GetSection("system.webServer/security/authentication/basicAuthentication", strSiteName);
	    basicAuthenticationSection["enabled"] = false;
	    ConfigurationSection WinAuthenticationSection = config.GetSection("system.webServer/security/authentication/windowsAuthentication", strSiteName);
	    WinAuthenticationSection["enabled"] = false;

	    ConfigurationSection certProvSection = config.GetSection("system.webServer/security/authentication/iisClientCertificateMappingAuthentication", strSiteName);
        certProvSection["enabled"] = false;

	    ConfigurationSection digestSection = config.GetSection("system.webServer/security/authentication/digestAuthentication", strSiteName);
        digestSection["enabled"] = false;

	    // A single commit writes all five authentication changes together.
	    serverManager.CommitChanges();
	    return true;
        }
        //-------------------------------------------------------------------
        public static string RepairDotNet() {
            // Reparerar net

            string sRes = "";
            // The Version value under the .NET 4 Full setup key names the SetupCache folder that
            // holds setup.exe; if the key or value is missing, no repair path is built and a
            // message is shown instead.
            Microsoft.Win32.RegistryKey fxKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full");
            string fxVersion = "";
            if (fxKey != null && fxKey.GetValue("Version") != null)
                fxVersion = fxKey.GetValue("Version").ToString();

            string cRepairCommand = "";
            string cRepairCommandExpanded = "";

            if (!fxVersion.IsEmpty()) {
                cRepairCommand = @"%windir%\Microsoft.NET\Framework64\v4.0.30319\SetupCache\v" + fxVersion + @"\setup.exe";

                // Expandera path med miljövariabler
                cRepairCommandExpanded = Environment.ExpandEnvironmentVariables(cRepairCommand);
            }

            if (cRepairCommandExpanded.IsNotEmpty()) { 
                // A missing setup file ends the method with a message and an empty result.
                if (!File.Exists(cRepairCommandExpanded)) {
                    MessageBox.Show("Reparationsfilen för .Net saknas: \n" + cRepairCommandExpanded + "\n\nDu måste reparera .Net manuellt");
                    return sRes;
                }
                string cMainCmd = " cmd /c \"" + cRepairCommandExpanded + " /repair /x86 /x64 /ia64 /Client /norestart\"";

                Process proc = new System.Diagnostics.Process();
		        proc.StartInfo = new System.Diagnostics.ProcessStartInfo("cmd.exe", cMainCmd);
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
                proc.WaitForExit();
                sRes = proc.StandardOutput.ReadToEnd();

            }
            else {
                MessageBox.Show("Vi kunde inte hitta någon reparationsfil för .Net\n\nDu måste reparera .Net manuellt");
            }
            return sRes;
        }
    }
}
