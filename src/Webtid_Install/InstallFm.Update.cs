/*
 * Updates an existing web application on a local IIS server and holds the checks and web.config
 * edits the update uses. UpdateWEBTID finds the site in one of three ways: by the given name, by
 * the stored _strWebtidSite, or by scanning all sites for a marker file. It then backs up
 * web.config, runs optional version checks, gets the package by download or from a given path, and
 * deletes and unzips the site files. After that it restores or hand-merges the config for https
 * sites, adds Web API settings to web.config and sets the application pool to CLR v4.0.
 * BackupConfig and RestoreConfig share one fixed backup file in a Backup folder beside the
 * installer exe, so a backup must come before the delete and unzip and a restore after them. The
 * other helpers check handler mappings, SSL flags, authentication settings, folder rights and ODBC
 * drivers, and write their findings through the log delegates.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using System.Security.AccessControl;
using System.ServiceModel;
using Microsoft.Web.Administration;
using System.Windows.Forms;
using System.Management;
using System.Xml.XPath;
using System.Xml;
using System.ServiceModel.Configuration;
using System.Web.Configuration;

namespace Webtid_Install
{
    public partial class InstallFm : GARLATOR.BaseForm
    {
        /// <summary>
        /// Returns true on success, true when the installed version is already the newest, and true
        /// after an exception only if ScrLogAndException returns. It returns false on any abort,
        /// and in check-only mode (bOnlyVerChk) it also returns false when a newer version exists.
        /// So in that mode false means "update available", not failure. strWebtidExePath gets the
        /// directory of the package used, and stays "" for any return before the package path is
        /// known.
        /// </summary>
        public static bool UpdateWEBTID(out string strWebtidExePath, string strWEBTID_EXE, bool bVersionCheck, bool bOnlyVerChk, bool bSilent, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException, RefreshReportList_d RefreshReportList, string strSite, string strInstallFromPath)
        {
            // The current cursor is saved so the finally block can put it back, whichever return
            // or exception ends the method.
            Cursor curCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // An out parameter must be assigned on every path, including the early returns below.
            strWebtidExePath = "";
            // This flag decides two things: whether the package is downloaded or taken from
            // strInstallFromPath, and whether folder rights are set around the unzip.
            bool bPathIsGiven = GARLATOR.StringExt.IsNotEmpty(strInstallFromPath);
            try
            {
                InsertLogItem("- - - - - - - - - - - - - - -", LI.None, "");
                if (bOnlyVerChk)
                    InsertLogItem("WEBTID Versionskontroll", LI.None, "Startad...");
                else
                    InsertLogItem("WEBTID Uppdatering", LI.None, "Startad...");
                CheckAndFixAppHost(true, InsertLogItem, ScrLogAndException);
                // The registry value is read from the IIS setup key. Only a missing value (null)
                // is acted on; the value itself is not used further in this method.
                object objWWWRoot = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\InetStp", "PathWWWRoot", null);
                if (objWWWRoot == null)
                {
                    ScrLogAndException("Sökväg till PathWWWRoot", "Saknas i registret.", "Ingen sökväg till PathWWWRoot är given i Registry (t ex c:\\inetpub\\wwwroot)!");
                }
                string strSitePath = "";
                // A non-empty strSite overwrites the static _strWebtidSite, so the chosen name is
                // also kept for later calls in the same process.
                if (GARLATOR.StringExt.IsNotEmpty(strSite))
                    _strWebtidSite = strSite;
                Site site = GetSite(_strWebtidSite, true, InsertLogItem, ScrLogAndException);
                // When a site name was given explicitly but cannot be found, the update stops here
                // rather than falling back to scanning all sites.
                if (site == null && GARLATOR.StringExt.IsNotEmpty(strSite))
                {
                    InsertLogItem("Angiven site saknas:", LI.Error, strSite);
                    InsertLogItem("Uppdatering Avbruten!", LI.Error, "");
                    return false;
                }
                // The same ServerManager is used for the site scan and, at the end, to change and
                // commit the application pool's CLR version.
                ServerManager serverManager = new ServerManager();
                // Scanning runs only when no site was found and no name was given, so it depends
                // on what GetSite returned for _strWebtidSite.
                if (site == null && GARLATOR.StringExt.IsEmpty(strSite))
                {
                    ArrayList alSites = new ArrayList();
                    if (Program._bDebug)
                        InsertLogItem("Funna webplatser:", LI.Debug, serverManager.Sites.Count.ToString());
                    foreach (Site candidateSite in serverManager.Sites)
                    {
                        // Only the first application and its first virtual directory are looked
                        // at. Environment variables in the path are expanded, e.g.
                        // "%SystemDrive%\inetpub\wwwroot" becomes "C:\inetpub\wwwroot" when the
                        // system drive is C:.
                        strSitePath = Environment.ExpandEnvironmentVariables(candidateSite.Applications[0].VirtualDirectories[0].PhysicalPath);
                        if (Program._bDebug)
                            InsertLogItem("WEBTIDPath:", LI.Debug, strSitePath);
                        // A site counts as an install only if this marker file exists in its
                        // physical root.
                        if (File.Exists(strSitePath + @"\Settings_garlator_321_1.aspx"))
                        {
                            if (Program._bDebug)
                                InsertLogItem("Settings_garlator_321_1.aspx", LI.Debug, "HITTAD");
                            string appPoolName = candidateSite.Applications[0].ApplicationPoolName;

                            // A site whose first application has an empty pool name is skipped,
                            // even when it has the marker file.
                            if (GARLATOR.StringExt.IsNotEmpty(appPoolName))
                            {
                                alSites.Add(candidateSite);
                                // The first matching site becomes the default, so with exactly one
                                // match no selection dialog is shown.
                                if (alSites.Count == 1)
                                    site = candidateSite;
                            }
                        }
                        else
                        {
                            if (Program._bDebug)
                                InsertLogItem("Settings_garlator_321_1.aspx", LI.Debug, "SAKNAS");
                        }
                    }
                    // site is still null only when no scanned site had both the marker file and a
                    // pool name.
                    if (site == null)
                    {
                        InsertLogItem("Uppdatering Avbruten!", LI.Error, "WEBTID site saknas.");
                        MessageBox.Show("WEBTID Site saknas!\r\n\r\nSätt upp en manuellt eller välj Ny-Installation.", "WEBTID-Uppdatering", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // With two or more matches the user must pick one. Cancelling the dialog
                    // aborts the update before any file is touched.
                    if (alSites.Count > 1)
                    {
                        SelSiteFm selSite = new SelSiteFm(alSites, "");
                        if (selSite.ShowDialog() != DialogResult.OK)
                        {
                            InsertLogItem("Uppdatering Avbruten!", LI.Error, "");
                            return false;
                        }
                        else
                        {
                            site = selSite._selSite;
                        }
                    }
                    InsertLogItem("Site Detekterad:", LI.OK, site.Name);
                    InsertLogItem("Programpool:", LI.OK, site.Applications[0].ApplicationPoolName);
                }
                // At least one binding is required, because Bindings[0] is read for the log line
                // and for the https test below.
                if (!(site.Bindings.Count > 0))
                {
                    InsertLogItem("Site:en saknar bindningar:", LI.Error, site.Name + ", Uppdatering Avbruten!");
                    return false;
                }
                InsertLogItem("Site Binding:", LI.OK, site.Bindings[0].BindingInformation);

                // The .NET check comes before any backup or file change, so a failure here leaves
                // the site untouched.
                if (!CheckDotNet(InsertLogItem, ScrLogAndException))
                    return false;

                // The path is computed again here because on the GetSite path strSitePath is still
                // "".
                strSitePath = Environment.ExpandEnvironmentVariables(site.Applications[0].VirtualDirectories[0].PhysicalPath);

                InsertLogItem("Site Path:", LI.OK, strSitePath);

                // The backup must be taken before DeleteWebtid and UnzipWebtid replace the site
                // files. An empty result means there was no web.config to back up. In that case
                // the earlier-version test below is skipped, and a later RestoreConfig may copy an
                // older backup left from a previous run.
                string strConfigBackUp = BackupConfig(strSitePath, InsertLogItem, ScrLogAndException);
                // The site counts as https when either the first binding uses https or sslFlags is
                // set on the site's access section.
                bool bUseHttps = site.Bindings[0].Protocol == "https";
                bool bIsHttps = CheckSSL(site, ScrLogAndException) || bUseHttps;
                // Check-only mode ends here, after the backup but before any download or file
                // change.
                if (bOnlyVerChk)
                {
                    string oldVer = "";
                    string newVer = "";
                    if (CheckVersion(strSitePath, out oldVer, out newVer))
                    {
                        InsertLogItem("Kontroll klar", LI.OK, "Du har senaste versionen (" + oldVer + ").");
                        return true;
                    }
                    else
                    {
                        InsertLogItem("Kontroll klar", LI.OK, "Det finns en nyare version: " + newVer + ". Din version: " + oldVer);
                        return false;
                    }
                }
                // With bVersionCheck set, an up-to-date site ends the run as success. Otherwise
                // the update goes on as if no check had been made.
                if (bVersionCheck)
                {
                    string oldVer = "";
                    string newVer = "";
                    if (CheckVersion(strSitePath, out oldVer, out newVer))
                    {
                        InsertLogItem("Uppdatering avslutad", LI.OK, "Senaste versionen (" + oldVer + ") är redan installerad.");
                        return true;
                    }
                }

                // This flag is true only when a backup exists and CheckConfig35 reports the old
                // config format. It decides between restoring the backup and a manual merge for
                // https sites.
                bool bIsFromEarlierVersion = false;
                if (GARLATOR.StringExt.IsNotEmpty(strConfigBackUp))
                {
                    bIsFromEarlierVersion = CheckConfig35(strSitePath + @"\web.config", ScrLogAndException);
                    InsertLogItem("Uppdaterar från", LI.None, bIsFromEarlierVersion ? "WEBTID för .NET 3.5" : "WEBTID för .NET >= 4.5.1");
                }

                if (!bPathIsGiven)
                {
                    // DownloadWebtid fills strInstallFromPath through its out parameter, so the
                    // lines below use the downloaded package path.
                    if (!DownloadWebtid(out strInstallFromPath, strWEBTID_EXE, bSilent, InsertLogItem))
                        return false;
                }

                // Only the directory part of the package path is handed back to the caller.
                strWebtidExePath = GARLATOR.StringExt.GetDirectoryName(strInstallFromPath);
                // Old site files are removed before unzipping. A failure aborts the update, and
                // the site may then be left partly deleted.
                if (!DeleteWebtid(strSitePath, InsertLogItem, ScrLogAndException))
                    return false;

                // For a given package path, rights are set both before and after the unzip, so the
                // newly unzipped files get them as well.
                if (bPathIsGiven)
                    SetRightsWEBTID(strSitePath, strWEBTID_EXE, InsertLogItem, ScrLogAndException);
                if (!UnzipWebtid(strInstallFromPath, strSitePath, strWEBTID_EXE, InsertLogItem, ScrLogAndException))
                    return false;
                if (bPathIsGiven)
                    SetRightsWEBTID(strSitePath, strWEBTID_EXE, InsertLogItem, ScrLogAndException);

                // The config is touched only for https sites. For http sites web.config stays as
                // the unzip left it, and the backup is not restored.
                if (bIsHttps)
                {
                    if (bIsHttps && bIsFromEarlierVersion)
                    {
                        // In silent mode the old https config cannot be merged by hand. The error
                        // is only logged, and the update goes on and still returns true.
                        if (bSilent)
                        {
                            string msgHTTPSErr = "Du kör https och uppdaterar ifrån WEBTID 1.74x eller äldre.\r\n"
                                               + "Det är inte möjligt att göra via 'UPDATE' flaggan.\r\n"
                                               + "\r\n"
                                               + "Kör WEBTIDs installationsprogram med dess GUI!";
                            InsertLogItem("WEBTID Uppdatering - HTTPS", LI.Error, msgHTTPSErr);
                        }
                        else
                        {
                            string msgHTTPS = "Du kör https och uppdaterar ifrån WEBTID 1.74x eller äldre.\r\n"
                                              + "Därför måste du göra följande saker:\r\n"
                                              + "\r\n"
                                              + "1. Kopiera allt som står mellan\r\n"
                                              + "<system.serviceModel> och </system.serviceModel>\r\n"
                                              + "i din gamla web.config fil (för .NET 3.5).\r\n"
                                              + "\r\n"
                                              + "2. Klistra sedan in och ersätt det befintliga, på motsvarande ställe (<system.serviceModel>) i din nya web.config fil (för .NET 4.5.1).\r\n"
                                              + "\r\n"
                                              + "När du klickar OK så kommer båda web.config filerna att öppnas i varsin Anteckningar/Notepad (de kommer att öppnas ovanpå varandra så du måste flytta det ena fönstret för att se det andra).\r\n"
                                              + "\r\n"
                                              + "Den gamla refererar till .NET 3.5.0.\r\n"
                                              + "Den nya refererar till .NET 4.5.1.";
                            MessageBox.Show(msgHTTPS, "WEBTID - HTTPS");
                            // Process.Start returns at once and does not wait for Notepad. The
                            // second MessageBox is therefore what holds the installer until the
                            // user has merged and saved the files.
                            System.Diagnostics.Process.Start("notepad.exe", "\"" + strSitePath + @"\web.config" + "\"");
                            System.Diagnostics.Process.Start("notepad.exe", "\"" + strConfigBackUp + "\"");
                            MessageBox.Show("När du är klar med:\r\n"
                                        + "\r\n"
                                        + "1. Kopiera allt som står mellan\r\n"
                                        + "<system.serviceModel> och </system.serviceModel>\r\n"
                                        + "i din gamla web.config fil (för .NET 3.5).\r\n"
                                        + "\r\n"
                                        + "2. Klistra sedan in och ersätt det befintliga, på motsvarande ställe (<system.serviceModel>) i din nya web.config fil (för .NET 4.5.1).\r\n"
                                        + "\r\n"
                                        + "Alltså när du har redigerat den nya web.config färdigt, sparat och stängt båda filerna\r\n"
                                        + "så klicka på OK för att fortsätta installationen.", "WEBTID - HTTPS");
                        }
                    }
                    else
                    {
                        // An https site that is already on the newer format gets its previous
                        // web.config back, which keeps its https service settings over the
                        // unzipped file.
                        RestoreConfig(strSitePath, InsertLogItem, ScrLogAndException);
                    }
                }
                // Runs for every site, https or not, and after any restore, so the Web API
                // additions go into the web.config that is finally in place.
                AddWebAPIToWebconfig(site, InsertLogItem, ScrLogAndException);
                string strWebtidShareCompabibleDotNetMajorMinorVersion = "v4.0";
                Microsoft.Web.Administration.Application siteApp = site.Applications[0];
                ApplicationPool apppool = serverManager.ApplicationPools[siteApp.ApplicationPoolName];
                // The pool is changed and committed only when its CLR version differs from "v4.0".
                // An already correct pool is not rewritten.
                if (apppool.ManagedRuntimeVersion != strWebtidShareCompabibleDotNetMajorMinorVersion)
                {
                    InsertLogItem("Ändra WEBTID-Pool", LI.OK, "Sätt .NET CLR-version till: " + strWebtidShareCompabibleDotNetMajorMinorVersion);
                    apppool.ManagedRuntimeVersion = strWebtidShareCompabibleDotNetMajorMinorVersion;
                    serverManager.CommitChanges();
                }
            }
            catch (Exception ex)
            {
                // ScrLogAndException logs the exception and throws it on, so the "Klar!" line and
                // the true return are not reached.
                ScrLogAndException("Uppdateringen misslyckades!", ex.Message, ex.Message);
            }
            finally
            {
                Cursor.Current = curCursor;
            }
            // Reached only when the try block finished without an exception.
            InsertLogItem("WEBTID Uppdatering", LI.OK, "Klar!");
            RefreshReportList();
            return true;
        }

        /// <summary>
        /// Copies the site's web.config to "&lt;installer folder&gt;\Backup\web.config" and returns
        /// that path, or "" when the site has no web.config. There is only one backup name, so each
        /// run replaces the previous backup.
        /// </summary>
        private static string BackupConfig(string strSitePath, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
        {
            string strBackUpConfigFile = "";
            try
            {
                string strExePath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // CreateDirectory does nothing when the folder already exists, so this is safe to
                // repeat on every run.
                DirectoryInfo diBackup = System.IO.Directory.CreateDirectory(strExePath + @"\Backup");
                string strWebConfig = strSitePath + @"\web.config";
                if (File.Exists(strWebConfig))
                {
                    strBackUpConfigFile = diBackup.FullName + @"\web.config";
                    // An existing backup is deleted first, and the copy also overwrites, so the
                    // backup always ends up as the current site file.
                    if (File.Exists(strBackUpConfigFile))
                        FileFunc.DeleteSafe(strBackUpConfigFile, "");
                    File.Copy(strWebConfig, strBackUpConfigFile, true);
                }
                else
                    InsertLogItem("web.config Backup." + strWebConfig, LI.Error, "Hittar inte filen: " + strWebConfig);
            }
            catch (Exception ex)
            {
                ScrLogAndException("BackupConfig", ex.Message, ex.Message);
            }
            return strBackUpConfigFile;
        }

        /// <summary>
        /// Copies the fixed backup file from BackupConfig back over the site's web.config. It
        /// expects BackupConfig to have run earlier, since there is no per-site backup name. A
        /// missing backup is logged as an error and nothing is copied.
        /// </summary>
        private static void RestoreConfig(string strSitePath, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
        {
            try
            {
                string strExePath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                DirectoryInfo diBackup = System.IO.Directory.CreateDirectory(strExePath + @"\Backup");
                string strBackUpConfigFile = diBackup.FullName + @"\web.config";
                if (File.Exists(strBackUpConfigFile))
                    File.Copy(strBackUpConfigFile, strSitePath + @"\web.config", true);
                else
                    InsertLogItem("web.config Restore." + strBackUpConfigFile, LI.Error, "Hittar inte filen: " + strBackUpConfigFile);
            }
            catch (Exception ex)
            {
                ScrLogAndException("BackupConfig", ex.Message, ex.Message);
            }
        }

        /// <summary>
        /// Chooses one of three log lines. If the mapping existed, it logs OK whatever the mode. If
        /// it was missing and bAdd is set, it reports it as added. If it was missing in check-only
        /// mode (bAdd false), it logs an error.
        /// </summary>
        private static void LogHandlerMappings(string strSite, string strName, bool bAdd, bool bExisted, InsertLogItem_d InsertLogItem)
        {
            if (bExisted)
                InsertLogItem("Handler mappings", LI.OK, strName + " var redan upplagd på site:n '" + strSite + "'");
            else if (!bExisted & bAdd)
                InsertLogItem("Handler mappings", LI.OK, "Lagt till: " + strName + " på site:n '" + strSite + "'");
            else if (!bExisted && !bAdd)
                InsertLogItem("Handler mappings", LI.Error, strName + " saknas eller är felaktigt uppsatt på site:n '" + strSite + "'");
        }

        /// <summary>
        /// Adds (bAdd true) or only checks (bAdd false) three *.svc handler mappings on the site:
        /// 64-bit and 32-bit ISAPI for classic pipeline mode, and the ServiceModel handler factory
        /// for integrated mode. It then checks script processor paths and the position of
        /// StaticFile. Problems are logged, not fixed.
        /// </summary>
        private static void AddOrCheckHandleMappings(string strSite, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException, bool bAdd = true)
        {
            bool bExisted = false;
            string strName = "";
            string strModuleName = "";
            string strPath = "";
            try
            {
                GARLATOR.HandlerMapping hm = new GARLATOR.HandlerMapping(strSite);
                string strOSName = GARLATOR.AppHelper.GetOSProductName();

                strName = "svc-ISAPI-4.0_64bit";
                strPath = "*.svc";
                // The return value of HandlerMapping.Add is used as "mapping already existed", and
                // that value goes to LogHandlerMappings.
                bExisted = GARLATOR.HandlerMapping.Add(strSite, strName, strPath, "*"
                                                  , ""
                                                  , "classicMode,runtimeVersionv4.0,bitness64"
                                                  , "IsapiModule"
                                                  , @"%windir%\Microsoft.NET\Framework64\v4.0.30319\aspnet_isapi.dll", bAdd);
                LogHandlerMappings(strSite, strName, bAdd, bExisted, InsertLogItem);

                strName = "svc-ISAPI-4.0_32bit";
                strPath = "*.svc";
                bExisted = GARLATOR.HandlerMapping.Add(strSite, strName, strPath, @"*"
                                                  , ""
                                                  , "classicMode,runtimeVersionv4.0,bitness32"
                                                  , "IsapiModule"
                                                  , @"%windir%\Microsoft.NET\Framework\v4.0.30319\aspnet_isapi.dll", bAdd);
                LogHandlerMappings(strSite, strName, bAdd, bExisted, InsertLogItem);

                strName = "svc-Integrated-4.0";
                strModuleName = "System.ServiceModel.Activation.ServiceHttpHandlerFactory, System.ServiceModel.Activation, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35";
                strPath = "*.svc";
                bExisted = GARLATOR.HandlerMapping.Add(strSite, strName, strPath, @"*"
                                                  , strModuleName
                                                  , "integratedMode,runtimeVersionv4.0"
                                                  , "", "", bAdd);
                // For the integrated-mode mapping, bExisted is taken from hm.Exists on path and
                // type instead of from the Add result. So the log reports whether that path/type
                // pair is present at this point.
                bExisted = hm.Exists(strPath, strModuleName);
                LogHandlerMappings(strSite, strName, bAdd, bExisted, InsertLogItem);

                // A non-empty result is treated as a description of processor path problems and
                // logged as an error.
                string sProcessorPaths = hm.CheckScriptProcessorPaths();
                if (GARLATOR.StringExt.IsNotEmpty(sProcessorPaths))
                {
                    InsertLogItem("Handler mappings", LI.Error, sProcessorPaths);
                }

                // StaticFile must be the last handler mapping. For example, with 10 mappings it
                // has to sit at index 9, or else an error is logged.
                int iStaticPos = hm.GetPos("StaticFile");
                if (!(iStaticPos == hm.Count - 1))
                {
                    InsertLogItem("Handler mappings", LI.Error, "Static ligger inte sist i handler mappings.");
                }
            }
            catch (Exception ex)
            {
                ScrLogAndException("AddOrCheckHandleMappings - " + strSite + " : " + strName, ex.Message, ex.Message);
            }
        }

        /// <summary>
        /// Opens the site's web.config through WebConfigurationManager and finds the service
        /// "WebTid.WebtidSrv". Its first endpoint is pointed at an https address the user types in,
        /// with webHttpBinding. Every existing webHttpBinding entry is replaced by one named
        /// binding that uses Transport security. Cancelling the URL dialog returns false before
        /// anything is saved.
        /// </summary>
        private static bool AddHttpsToWebconfig(Site site, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
        {
            bool bResult = false;
            try
            {
                //  Retrieve the Configuration of  the Site of Web Application
                string strSitePath = Environment.ExpandEnvironmentVariables(site.Applications[0].VirtualDirectories[0].Path);
                // The virtual path (Path) is passed here, not the physical path, because
                // OpenWebConfiguration resolves the file through the named site.
                System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration(strSitePath, site.Name);
                //Retrieve The Service Model Section
                ServiceModelSectionGroup serviceModel = ServiceModelSectionGroup.GetSectionGroup(config);
                //Retrieve Services from ServiceModel
                ServicesSection services = serviceModel.Services;
                //Retrieve the service from Services  by passing the Service Name that we are Editing
                ServiceElementCollection svcCollection = services.Services;
                // Only the first endpoint of this one service is changed. Other endpoints and
                // services stay as they are.
                ServiceElement svcElement = svcCollection["WebTid.WebtidSrv"];

                //Retrieve the EndPoint of the Service. Remember service can have multiple endpoints pointing to different binding
                ServiceEndpointElement svcEndpointElement = svcElement.Endpoints[0];

                UrlFm url = new UrlFm("");
                if (url.ShowDialog() != DialogResult.OK)
                {
                    InsertLogItem("Ange URL", LI.Error, "Avbruten.");
                    return false;
                }
                Uri newUri;
                //Set the new  URI value to  ListField  Endpoint Attribute
                newUri = new Uri(@"https://" + url.Url);
                svcEndpointElement.ListenUri = newUri;

                //Set the Behavior Configuration to be used by the Service
                svcEndpointElement.BehaviorConfiguration = "WebTid.WebtidSrvAspNetAjaxBehavior";
                //Set the new Binding name to be used by the Service
                svcEndpointElement.Binding = "webHttpBinding";

                //Set the new Contract name to be used by the Service
                svcEndpointElement.Contract = "WebTid.WebtidSrv";
                // This name must match newBinding.Name below, so that the endpoint uses the
                // Transport-security binding added here.
                svcEndpointElement.BindingConfiguration = "webtid.https.modification";
                InsertLogItem("Justerar <enpoint> på <service>", LI.Debug, svcElement.Name);
                WebHttpBindingCollectionElement bindings = serviceModel.Bindings["webHttpBinding"] as WebHttpBindingCollectionElement;
                WebHttpBindingElement newBinding = new WebHttpBindingElement();
                newBinding.Name = "webtid.https.modification";
                newBinding.Security.Mode = WebHttpSecurityMode.Transport;
                // RemoveAt followed by i-- keeps the index at 0, so every entry is removed. With 3
                // bindings, index 0 is removed three times and the loop ends when Count is 0.
                for (int i = 0; i < bindings.Bindings.Count; i++)
                {
                    InsertLogItem("Raderar bindning", LI.Debug, bindings.Bindings[i].Name);
                    bindings.Bindings.RemoveAt(i);
                    i--;
                }
                InsertLogItem("Lägger till bindning", LI.Debug, newBinding.Name);
                bindings.Bindings.Add(newBinding);
                serviceModel.Bindings.BindingCollections.Add(bindings);
                //Commit The Changes
                config.Save();
                // After Save, the section is refreshed so later reads in this process see the new
                // values and not cached ones.
                ConfigurationManager.RefreshSection("system.serviceModel");
            }
            catch (Exception ex)
            {
                ScrLogAndException("AddHttpsToWebconfig", ex.Message, ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Creates the attribute in doc's context, which is needed before it can be appended to
        /// nodes of the same document. The caller must append it to a node.
        /// </summary>
        public static XmlAttribute CreateAttribute(string strName, string strValue, XmlDocument doc)
        {
            XmlAttribute attribute = doc.CreateAttribute(strName);
            attribute.Value = strValue;
            return attribute;
        }

        /// <summary>
        /// Edits web.config as plain XML, in two independent steps. If no &lt;handlers&gt; exists
        /// under &lt;system.webServer&gt;, a handlers block for extensionless URLs is added. If
        /// there is no &lt;runtime&gt;, a Newtonsoft.Json binding redirect is added. Existing
        /// blocks are left as they are, and each change is saved at once.
        /// </summary>
        private static bool AddWebAPIToWebconfig(Site site, InsertLogItem_d InsertLogItem, ScrLogAndException_d ScrLogAndException)
        {
            bool bResult = false;
            try
            {
                InsertLogItem("Kontrollerar web.config", LI.Debug, "stöd för Web API...");
                // The file path comes from the physical path of the first virtual directory, the
                // same folder that UpdateWEBTID unzips into.
                string strConfigFilePath = Environment.ExpandEnvironmentVariables(site.Applications[0].VirtualDirectories[0].PhysicalPath) + @"\web.config";
                // Create an XmlDocument object.
                XmlDocument doc = new XmlDocument();
                // Load the configuration XML file into the XmlDocument object.
                doc.Load(strConfigFilePath);

                XmlNode nodeConfiguration = doc.SelectSingleNode("configuration");
                // A file without a root <configuration> element is left unchanged and the method
                // returns false.
                if (nodeConfiguration == null) return false;

                // <system.webServer>
                XmlNode xnSystemWebServer = doc.SelectSingleNode("configuration//system.webServer");
                // The "//" descendant step means a <handlers> element at any depth under
                // <system.webServer> counts as present and stops the whole handlers block from
                // being added.
                XmlNode xnHandlers = doc.SelectSingleNode("configuration//system.webServer//handlers");
                // If <handlers> is missing, it is added to <system.webServer> (created when
                // missing), and the settings already there stay.
                if (xnHandlers == null)
                {
                    if (xnSystemWebServer == null)
                        xnSystemWebServer = doc.CreateNode(XmlNodeType.Element, "system.webServer", "");
                    // The empty <staticContent> is appended only when <system.webServer> has none,
                    // so existing static content settings are not duplicated.
                    XmlNode xnStaticContent = doc.CreateNode(XmlNodeType.Element, "staticContent", "");
                    //////<handlers>
                    //////    <remove name="ExtensionlessUrlHandler-Integrated-4.0" />
                    //////    <remove name="OPTIONSVerbHandler" />
                    //////    <remove name="TRACEVerbHandler" />
                    //////    <add name="ExtensionlessUrlHandler-Integrated-4.0" path="*." verb="*" type="System.Web.Handlers.TransferRequestHandler" preCondition="integratedMode,runtimeVersionv4.0" />
                    //////</handlers>

                    xnHandlers = doc.CreateNode(XmlNodeType.Element, "handlers", "");
                    XmlNode xnRemove_ExtensionlessUrlHandlerIntegrated40 = doc.CreateNode(XmlNodeType.Element, "remove", "");
                    XmlNode xnRemove_OPTIONSVerbHandler = doc.CreateNode(XmlNodeType.Element, "remove", "");
                    XmlNode xnRemove_TRACEVerbHandler = doc.CreateNode(XmlNodeType.Element, "remove", "");
                    XmlNode xnAdd_ExtensionlessHandlerIntegrated40 = doc.CreateNode(XmlNodeType.Element, "add", "");

                    //////<remove name="ExtensionlessUrlHandler-Integrated-4.0" />
                    xnRemove_ExtensionlessUrlHandlerIntegrated40.Attributes.Append(CreateAttribute("name", "ExtensionlessUrlHandler-Integrated-4.0", doc));
                    //////<remove name="OPTIONSVerbHandler" />
                    xnRemove_OPTIONSVerbHandler.Attributes.Append(CreateAttribute("name", "OPTIONSVerbHandler", doc));
                    //////<remove name="TRACEVerbHandler" />
                    xnRemove_TRACEVerbHandler.Attributes.Append(CreateAttribute("name", "TRACEVerbHandler", doc));
                    //////<add name="ExtensionlessUrlHandler-Integrated-4.0" path="*." verb="*" type="System.Web.Handlers.TransferRequestHandler" preCondition="integratedMode,runtimeVersionv4.0" />
                    xnAdd_ExtensionlessHandlerIntegrated40.Attributes.Append(CreateAttribute("name", "ExtensionlessUrlHandler-Integrated-4.0", doc));
                    // Together with the three remove entries, this re-registers the extensionless
                    // handler for integrated mode on v4.0.
                    xnAdd_ExtensionlessHandlerIntegrated40.Attributes.Append(CreateAttribute("path", "*.", doc));
                    xnAdd_ExtensionlessHandlerIntegrated40.Attributes.Append(CreateAttribute("verb", "*", doc));
                    xnAdd_ExtensionlessHandlerIntegrated40.Attributes.Append(CreateAttribute("type", "System.Web.Handlers.TransferRequestHandler", doc));
                    xnAdd_ExtensionlessHandlerIntegrated40.Attributes.Append(CreateAttribute("preCondition", "integratedMode,runtimeVersionv4.0", doc));

                    xnHandlers.AppendChild(xnRemove_ExtensionlessUrlHandlerIntegrated40);
                    xnHandlers.AppendChild(xnRemove_OPTIONSVerbHandler);
                    xnHandlers.AppendChild(xnRemove_TRACEVerbHandler);
                    xnHandlers.AppendChild(xnAdd_ExtensionlessHandlerIntegrated40);

                    // staticContent is appended before handlers, so a new staticContent comes
                    // before handlers inside system.webServer.
                    if (xnSystemWebServer.SelectSingleNode("staticContent") == null)
                        xnSystemWebServer.AppendChild(xnStaticContent);
                    xnSystemWebServer.AppendChild(xnHandlers);
                    // AppendChild moves a node that is already in the tree. An existing
                    // <system.webServer> is therefore moved to the end of <configuration>, and a
                    // new one is attached there.
                    nodeConfiguration.AppendChild(xnSystemWebServer);
                    // Saved right away, so the handlers change stays on disk even if the runtime
                    // step below throws.
                    doc.Save(strConfigFilePath);
                    InsertLogItem("Editera web.config", LI.Debug, "<system.webServer> tillagt");
                }

                ////////<runtime>
                ////////    <assemblyBinding xmlns="urn:schemas-microsoft-com:asm.v1">
                ////////        <dependentAssembly>
                ////////            <assemblyIdentity name="Newtonsoft.Json" publicKeyToken="30ad4fe6b2a6aeed" culture="neutral" />
                ////////            <bindingRedirect oldVersion="0.0.0.0-11.0.0.0" newVersion="11.0.0.0" />
                ////////        </dependentAssembly>
                ////////    </assemblyBinding>
                ////////</runtime>

                XmlNode xnRuntime = doc.SelectSingleNode("configuration//runtime");
                if (xnRuntime == null)
                {
                    // assemblyBinding and its children must be in the asm.v1 namespace for the
                    // runtime to read the redirect. <runtime> itself gets no namespace.
                    const string strAsmNamespace = "urn:schemas-microsoft-com:asm.v1";
                    xnRuntime = doc.CreateNode(XmlNodeType.Element, "runtime", "");
                    XmlNode xnAssemblyBinding = doc.CreateNode(XmlNodeType.Element, "assemblyBinding", strAsmNamespace);
                    XmlNode xnDependentAssembly = doc.CreateNode(XmlNodeType.Element, "dependentAssembly", strAsmNamespace);
                    XmlNode xnAssemblyIdentity = doc.CreateNode(XmlNodeType.Element, "assemblyIdentity", strAsmNamespace);
                    XmlNode xnBindingRedirect = doc.CreateNode(XmlNodeType.Element, "bindingRedirect", strAsmNamespace);

                    ////    <dependentAssembly>
                    ////        <assemblyIdentity name="Newtonsoft.Json" publicKeyToken="30ad4fe6b2a6aeed" culture="neutral" />
                    xnAssemblyIdentity.Attributes.Append(CreateAttribute("name", "Newtonsoft.Json", doc));
                    xnAssemblyIdentity.Attributes.Append(CreateAttribute("publicKeyToken", "30ad4fe6b2a6aeed", doc));
                    xnAssemblyIdentity.Attributes.Append(CreateAttribute("culture", "neutral", doc));
                    xnAssemblyIdentity.Attributes.Append(CreateAttribute("name", "Newtonsoft.Json", doc));
                    ////        <bindingRedirect oldVersion="0.0.0.0-11.0.0.0" newVersion="11.0.0.0" />
                    xnBindingRedirect.Attributes.Append(CreateAttribute("oldVersion", "0.0.0.0-11.0.0.0", doc));
                    xnBindingRedirect.Attributes.Append(CreateAttribute("newVersion", "11.0.0.0", doc));

                    xnDependentAssembly.AppendChild(xnAssemblyIdentity);
                    xnDependentAssembly.AppendChild(xnBindingRedirect);
                    ////        </dependentAssembly>

                    xnAssemblyBinding.AppendChild(xnDependentAssembly);

                    xnRuntime.AppendChild(xnAssemblyBinding);
                    ////   </runtime>
                    nodeConfiguration.AppendChild(xnRuntime);
                    doc.Save(strConfigFilePath);
                    InsertLogItem("Editera web.config", LI.Debug, "<runtime> tillagt");
                }
            }
            catch (Exception ex)
            {
                ScrLogAndException("AddWebAPIToWebconfig", ex.Message, ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Returns true when the sslFlags value in system.webServer/security/access for the site's
        /// first application is above 0, meaning some SSL flag is set. If the lookup throws and
        /// ScrLogAndException returns, the result stays false.
        /// </summary>
        private static bool CheckSSL(Site site, ScrLogAndException_d ScrLogAndException)
        {
            bool bResult = false;
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    Microsoft.Web.Administration.Configuration config = serverManager.GetApplicationHostConfiguration();
                    // The location path is the site name plus the application path, e.g. "Default
                    // Web Site" and "/" give "Default Web Site/".
                    Microsoft.Web.Administration.ConfigurationSection accessSection = config.GetSection("system.webServer/security/access", site.Name + site.Applications[0].Path);
                    // sslFlags is a flags value, so any nonzero combination counts as SSL.
                    bResult = ((int)accessSection["sslFlags"] > 0);
                }
            }
            catch (Exception ex)
            {
                ScrLogAndException("CheckSSL", ex.Message, ex.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Clears the report list, logs the start and shows the text returned by
        /// IISInstall.ActivateWCF in the report list. An error is logged and also shown in a
        /// message box.
        /// </summary>
        private void ActivateWCF()
        {
            try
            {
                ClearReportList();
                InsertLogItem("- - - - - - - - - - - - - - -", LI.None, "");
                InsertLogItem("Aktivering av WFC", LI.None, "Startad");
                string strWCF = GARLATOR.IISInstall.ActivateWCF();
                InsertReportResult(strWCF);
            }
            catch (Exception ex)
            {
                InsertLogItem("Aktivering av WFC misslyckades!", LI.Error, "");
                MessageBox.Show("Fel (buttonActivateWCF_Click): " + ex.Message, "Aktivering av WCF", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The cursor is set to Default rather than put back to an earlier saved value.
                Cursor.Current = Cursors.Default;
            }
        }

        private void buttonActivateWCF_Click(object sender, EventArgs e)
        {
            ActivateWCF();
        }

        /// <summary>
        /// Returns true when FileFunc reports the rights for the user on the path, and logs an
        /// error otherwise. The user is passed as "*\" plus the name, e.g. "IUSR" becomes "*\IUSR".
        /// Success is logged only when bLogOK is set.
        /// </summary>
        private bool ChkFolderRights(string strPath, string strUser, FileSystemRights rights, string strUserType, bool bLogOK)
        {
            bool bResult;
            if (!FileFunc.GetFileSecurityStatus(strPath, "*\\" + strUser, rights))
            {
                InsertLogItem(strUserType + " " + strUser, LI.Error, "Saknar rättigheter (" + rights.ToString() + ") i: " + strPath);
                bResult = false;
            }
            else
            {
                if (bLogOK)
                    InsertLogItem(strUserType + " " + strUser, LI.OK, "Har rättigheter (" + rights.ToString() + ") i: " + strPath);
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Reads the site's authentication settings from applicationHost.config and its identity
        /// setting from the site's web configuration, and logs an error for each value that differs
        /// from what is expected. Expected values: anonymous login on; client certificate mapping,
        /// digest, basic and Windows login off; impersonation off. No setting is changed here.
        /// </summary>
        private void CheckAutentisering(ServerManager serverManager, string strSiteName)
        {
            //Check Enable-Disable security setting
            Microsoft.Web.Administration.Configuration webSiteServerConfigManager = serverManager.GetApplicationHostConfiguration();
            // Each section is read for the site's location path, so settings made at site level
            // are the ones checked.
            Microsoft.Web.Administration.ConfigurationSection securityAnonAuthenticationSection = webSiteServerConfigManager.GetSection("system.webServer/security/authentication/anonymousAuthentication", strSiteName);
            bool bEnabled = (bool)securityAnonAuthenticationSection["enabled"];
            // Aktivera anonym (alla användare är anonyma)
            if (!bEnabled)
                InsertLogItem("Autentisering", LI.Error, "Anonym inloggning är inte aktiverat !");
            Microsoft.Web.Administration.ConfigurationSection securityClientCertAuthSection = webSiteServerConfigManager.GetSection("system.webServer/security/authentication/iisClientCertificateMappingAuthentication", strSiteName);
            bEnabled = (bool)securityClientCertAuthSection["enabled"];
            if (bEnabled)
                InsertLogItem("Autentisering", LI.Error, "IIS ClientCertificate inloggning är aktiverat !");

            Microsoft.Web.Administration.ConfigurationSection digestAuthSection = webSiteServerConfigManager.GetSection("system.webServer/security/authentication/digestAuthentication", strSiteName);
            bEnabled = (bool)digestAuthSection["enabled"];
            if (bEnabled)
                InsertLogItem("Autentisering", LI.Error, "Digest inloggning är aktiverat !");
            Microsoft.Web.Administration.ConfigurationSection securityBasicAuthenticationSection = webSiteServerConfigManager.GetSection("system.webServer/security/authentication/basicAuthentication", strSiteName);
            // Inaktivera grundläggande (vanligt användarnamn och lösen)
            bEnabled = (bool)securityBasicAuthenticationSection["enabled"];
            if (bEnabled)
                InsertLogItem("Autentisering", LI.Error, "Basic inloggning är aktiverat !");
            Microsoft.Web.Administration.ConfigurationSection securityWindowsAuthenticationSection = webSiteServerConfigManager.GetSection("system.webServer/security/authentication/windowsAuthentication", strSiteName);
            // Inaktivera windows inloggning
            bEnabled = (bool)securityWindowsAuthenticationSection["enabled"];
            if (bEnabled)
                InsertLogItem("Autentisering", LI.Error, "Windows inloggning är aktiverat !");

            // Impersonation is read from the site's web configuration, not from
            // applicationHost.config like the sections above.
            Microsoft.Web.Administration.Configuration webSiteWebConfigManager = serverManager.GetWebConfiguration(strSiteName);

            // Aktivera personifiering
            Microsoft.Web.Administration.ConfigurationSection identitySection = webSiteWebConfigManager.GetSection("system.web/identity", strSiteName);
            bool bImpersonate = (bool)identitySection["impersonate"];
            if (bImpersonate)
                InsertLogItem("Autentisering", LI.Error, "ASP.NET-Personifiering är aktiverat !");
        }

        /// <summary>
        /// The bitness label starts from whether this installer runs as 64-bit. When the first
        /// lookup fails and either the pool is 32-bit or the OS is 64-bit, a second lookup among
        /// 32-bit drivers is made and the label becomes "32 Bit". Example: a 64-bit installer on a
        /// 64-bit OS with only a 32-bit driver fails the first lookup, passes the second, and logs
        /// "&lt;driver&gt; 32 Bit" as OK.
        /// </summary>
        private bool CheckAndLogODBCDriver(string strDriver, bool bAppPoolIs32)
        {
            bool bPresent = GARLATORReg.IsODBCDriverPresent(strDriver);
            string str64Bit = "64 Bit";
            if (!GARLATOR.AppHelper.IsThisAppRunning64Bit())
                str64Bit = "32 Bit";
            if ((bAppPoolIs32 || OS.Is64OS()) && !bPresent)
            {
                bPresent = GARLATORReg.Is32BitODBCDriverPresent(strDriver);
                str64Bit = "32 Bit";
            }
            // When both lookups fail, the label shows the bitness of the last lookup made, and
            // that is the one logged in the error.
            strDriver = strDriver + " " + str64Bit;
            if (!bPresent)
            {
                InsertLogItem("Angiven drivrutin saknas", LI.Error, strDriver + " Kontrollen avbruten!");
                return false;
            }
            else
            {
                InsertLogItem("Matchar drivrutin.", LI.OK, strDriver);
                return true;
            }
        }
    }
}
