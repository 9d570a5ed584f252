/*
 * Drives the remaining jobs of the installer window one by one. These are the help download,
 * browsing to the site, HTTPS in web.config, system settings, install from a package file, and the
 * .NET and Access driver downloads. They also include .NET repair, the ODBC driver lists, IIS
 * features, folder rights, starting Windows programs and the installation report. Each test resets
 * the host, opens a Window, calls one click handler by name and answers its dialogs. It then
 * checks logged rows, dialog texts, files written next to the test binaries or in Host.Folder, and
 * Host's logs. Many jobs end in an error on this host, and the tests pin down the step where they
 * stop.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>The browse, download, diagnostics and tool jobs.</summary>
    public class MiscJobTests
    {
        /// <summary>
        /// Runs before each test, since xUnit makes a new instance per test.
        /// </summary>
        public MiscJobTests() { Host.Reset(); }

        /// <summary>
        /// Downloads that go next to the running program land in the test's base directory, where
        /// this builds its paths.
        /// </summary>
        static string Local(string name) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name); }

        [Fact]
        public void Instructions_DownloadsTheHelpPdf()
        {
            // Deleting first makes sure the file checked below comes from this download.
            File.Delete(Local("webtid_install.pdf"));
            using (Window w = new Window())
            {
                var seen = Dialogs.Answer(() => w.Call("btnHelp_Click"), Dialogs.Click("OK"));
                // A PDF file begins with %PDF, so this shows a document arrived rather than an
                // error page.
                Assert.StartsWith("%PDF", File.ReadAllText(Local("webtid_install.pdf")));
                // Mono can't open a document with Process.Start(path).
                Assert.StartsWith("WEBTID-Installation: Fel (btnHelp_Click): (InstallFm.HelpPdf)", seen.Last());
            }
        }

        [Fact]
        public void BrowseToWebtidAndDiagnostics_BuildTheSiteUrl()
        {
            Host.AddWebtidSite();
            using (Window w = new Window())
            {
                // Mono can't open a URL with Process.Start: both jobs stop there.
                var seen = Dialogs.Answer(() => w.Call("btnTestWeb_Click"), Dialogs.Click("OK"), Dialogs.Click("OK"));
                // The URL is built from the site's port 8080 binding with localhost as the host.
                w.Has("URL | http://localhost:8080/ | ");
                Assert.StartsWith("Surfa till WEBTID: Fel (SurfToSite)", seen.Last());
                // Diagnostics reuses the same address with its page added, and its job shows one
                // dialog fewer.
                seen = Dialogs.Answer(() => w.Call("btnDiagnos_Click"), Dialogs.Click("OK"));
                w.Has("URL | http://localhost:8080/Diagnostics.aspx | ");
                Assert.StartsWith("Surfa till WEBTID: Fel (SurfToSite)", seen.Single());
                // This job lets the Win32Exception escape instead of showing an error dialog.
                Assert.Throws<Win32Exception>(() => w.Call("laddaHemNETToolStripMenuItem_Click"));
            }
        }

        [Fact]
        public void HttpsInWebConfig_FindsTheSiteAndStopsAtTheWebConfigurationApi()
        {
            string path = Host.AddWebtidSite();
            string before = File.ReadAllText(Path.Combine(path, "web.config"));
            using (Window w = new Window())
            {
                // Yes confirms the change, and OK closes the error that follows.
                var seen = Dialogs.Answer(() => w.Call("btnHttpsCfg_Click"), Dialogs.Click("Yes"), Dialogs.Click("OK"));
                w.Has("Site detekterad: | WEBTID | OK");
                // Mono's WebConfigurationManager opens its own config, which has no WEBTID service.
                w.Has("AddHttpsToWebconfig | Object reference not set to an instance of an object | ERROR");
                // The file still matches its text from before, so the failed step leaves
                // web.config unchanged.
                Assert.Equal(before, File.ReadAllText(Path.Combine(path, "web.config")));
            }
        }

        [Fact]
        public void SystemSettings_StopsAtGlobalReg()
        {
            // The job reads this connection string, stored here under the empty company.
            GARLATOR.DBBase.SetODBCKey("DRIVER=PostgreSQL Unicode;SERVER=127.0.0.1;PORT=5432;DATABASE=webtid;UID=webtid;PWD=webtid", "");
            using (Window w = new Window())
            {
                var seen = Dialogs.Answer(() => w.Call("btnSystemInställningar_Click"), Dialogs.Click("OK"));
                // Mono's OdbcConnection.GetSchema is missing, so the one-time password can't be written.
                Assert.StartsWith("Surfa till SystemInställningar i WEBTID misslyckades! | (DBBase.WriteGlobalReg)", w.Rows.Last());
                // The one message shown names the registry value the job tried to write.
                Assert.Contains("WEB_TEMP_SI_PW", seen.Single());
            }
        }

        [Fact]
        public void InstallFromFile_UnpacksTheChosenPackage()
        {
            string path = Host.AddWebtidSite();
            // The package is a file under Host.Folder, handed to the open-file dialog answered
            // below.
            string package = Path.Combine(Host.Folder, "www-built", "downlwebtid", "webtid_bb.exe");
            using (Window w = new Window())
            {
                // Yes confirms, FileName fills the open-file dialog, and OK closes the error that
                // ends the job.
                var seen = Dialogs.Answer(() => w.Call("updateFromFile_Click"), Dialogs.Click("Yes"), Dialogs.FileName(package), Dialogs.Click("OK"));
                w.Has("Radera innehåll i katalog: | " + path + " | OK");
                // The site's old version file is gone, and no new one has been written by the time
                // the job stops.
                Assert.False(File.Exists(Path.Combine(path, "webtid_curver.txt")));
                // Mono has no Windows ACLs: the install from a file stops when it sets the folder rights.
                Assert.StartsWith("WEBTID-Uppdatering: Fel (updateFromFile_Click): Uppdateringen misslyckades!: (SetRightsWEBTID)", seen.Last());
            }
        }

        [Fact]
        public void DotNet48_IsDownloadedToTheChosenFile()
        {
            string target = Path.Combine(Host.Folder, "ndp48.exe");
            File.Delete(target);
            using (Window w = new Window())
            {
                // The only dialog is the save dialog, which supplies the target path.
                Dialogs.Answer(() => w.Call("laddaHemNET48FrånGaldariaToolStripMenuItem_Click"), Dialogs.FileName(target));
                Assert.StartsWith("Stand-in for the .NET Framework 4.8", File.ReadAllText(target));
                Assert.Empty(Host.PlainHttp);
            }
        }

        [Fact]
        public void RepairDotNet_RunsTheRepairAndChecksBindings()
        {
            Host.AddWebtidSite();
            using (Window w = new Window())
            {
                // No answers are given and seen must stay empty, so the repair runs without any
                // dialog.
                var seen = Dialogs.Answer(() => w.Call("repareraNetToolStripMenuItem_Click"));
                Assert.Empty(seen);
                // The repair program's log shows it was started with /repair.
                Assert.Contains("/repair", Host.Log("dotnet-repair.log"));
                // After the repair, the job checks the site bindings and marks the site on port
                // 8080 as likely the one it installs.
                w.Has("Site | WEBTID, http *:8080: -- Sannolikt en WEBTID-site | OK");
            }
        }

        [Fact]
        public void AccessDrivers_AreDownloadedAndStoppedAtStartingTheSetup()
        {
            File.Delete(Local("AccessDatabaseEngine_x64.exe"));
            using (Window w = new Window())
            {
                // The custom responder picks the 64-bit choice on the driver form before clicking
                // its button. The Yes and OK after it answer the questions that follow the
                // download.
                var seen = Dialogs.Answer(() => w.Call("hämtaAccessdrivrutinerToolStripMenuItem_Click"), Dialogs.Click("Yes"), f =>
                {
                    ((RadioButton)Dialogs.Find(f, "rb64")).Checked = true;
                    Dialogs.Click("Hämta och Installera")(f);
                }, Dialogs.Click("Yes"), Dialogs.Click("OK"));
                Assert.StartsWith("Stand-in for the 64-bit", File.ReadAllText(Local("AccessDatabaseEngine_x64.exe")));
                w.Has("Ladda hem 64-bitars Access-drivrutin | OK | OK");
                // Mono can't start a setup file with Process.Start(path).
                Assert.StartsWith("Installationen av access-drivrutiner misslyckades! | ", w.Rows.Last());
            }
        }

        [Fact]
        public void OdbcDriverLists_ShowTheInstalledDrivers()
        {
            using (Window w = new Window())
            {
                // The driver names follow a colon and are joined by newlines; the 32-bit list is
                // empty on this host.
                Assert.Equal(": PostgreSQL ANSI\nPostgreSQL Unicode", Dialogs.Answer(() => w.Call("visaInstallerade64bitODBCdrivrutinerToolStripMenuItem_Click"), Dialogs.Click("OK")).Single());
                Assert.Equal(": ", Dialogs.Answer(() => w.Call("visaInstallerade32bitODBCdrivrutinerToolStripMenuItem_Click"), Dialogs.Click("OK")).Single());
            }
        }

        [Fact]
        public void HttpRedirect_EnablesTheIisFeatureAndClearLogEmptiesTheList()
        {
            using (Window w = new Window())
            {
                w.Call("läggPåTjänstenHTTPRedirectToolStripMenuItem_Click");
                // The feature is enabled through dism, and its log holds only that feature name.
                w.Has("IIS-feature: IIS-HttpRedirect | The operation completed successfully. | OK");
                Assert.Equal("IIS-HttpRedirect", Host.Log("dism-features.txt").Trim());
                // Clearing the log removes every row.
                w.Call("rensaLoggenToolStripMenuItem_Click");
                Assert.Empty(w.Rows);
            }
        }

        [Fact]
        public void IisRightsOnFolder_StopsAtTheAcl()
        {
            using (Window w = new Window())
            {
                Exception ex = null;
                // The exception escapes the job, so Record.Exception catches it inside
                // Dialogs.Answer, which still answers the one OK dialog.
                Dialogs.Answer(() => ex = Record.Exception(() => w.Call("sättIISrättigheterPåMappToolStripMenuItem_Click")), Dialogs.Click("OK"));
                // Mono has no Windows ACLs.
                Assert.Contains("(FileFunc.SetFileSystemAccessRights)", ex.Message);
            }
        }

        [Fact]
        public void IisManagerAndHosts_StartTheWindowsPrograms()
        {
            using (Window w = new Window())
            {
                w.Call("startIISmanagerToolStripMenuItem_Click");
                // The program starts without waiting for it, so the test polls the log for up to
                // five seconds, 50 times 100 ms.
                for (int i = 0; i < 50 && Host.Log("programs.log") == ""; i++) System.Threading.Thread.Sleep(100);
                Assert.Equal("inetmgr.exe", Host.Log("programs.log").Trim());
                // Mono can't start explorer.exe with the quoted hosts path: its command-line parser
                // reads \" as an escaped quote.
                Assert.Throws<Win32Exception>(() => w.Call("hostsToolStripMenuItem_Click"));
            }
        }

        [Fact]
        public void DocumentInstallation_CopiesTheReportToTheClipboard()
        {
            using (Window w = new Window())
            {
                var seen = Dialogs.Answer(() => w.Call("dokumenteraInstallationenToolStripMenuItem_Click"), Dialogs.Click("OK"));
                // The message ends the job; the report itself is read from the clipboard.
                Assert.Equal(": Informationen är samlad och finns också i klippbordet", seen.Last());
                string doc = Clipboard.GetText();
                // The report lists the outside IP and the machine name as the system reports them.
                Assert.Contains("Utsides       IP: 127.0.0.1", doc);
                Assert.Contains("Namn på maskinen: " + System.Net.Dns.GetHostName(), doc);
            }
        }
    }
}
