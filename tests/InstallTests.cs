/*
 * Runs the install and update jobs of the installer window end to end. Each test creates a Window,
 * calls a click handler by name and answers the dialogs it raises. It then checks the rows the job
 * logged, the IIS sites through ServerManager, Host's logs and the site's version file. Host.Reset
 * runs before each test. Host.AddWebtidSite creates a site and returns its folder path, optionally
 * with a given minor version. Tests that change the registry restore it in finally, so later tests
 * see a complete IIS.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Web.Administration;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>The install and update jobs.</summary>
    public class InstallTests
    {
        /// <summary>
        /// xUnit makes a fresh instance per test, so every test starts from a reset host.
        /// </summary>
        public InstallTests() { Host.Reset(); }

        /// <summary>
        /// Reads the version file in the site folder; the tests look in it for key=value lines such
        /// as minor_version=21.
        /// </summary>
        static string Curver(string path) { return File.ReadAllText(Path.Combine(path, "webtid_curver.txt")); }

        [Fact]
        public void NewInstall_InstallsIisDeletesTheSitesAndStopsAtTheDataFolderRights()
        {
            using (Window w = new Window())
            {
                // Each responder answers one dialog in turn, so the list must match the number and
                // order of the full install's questions. seen collects the dialog texts.
                var seen = Dialogs.Answer(() => w.Call("btnInstallAll_Click"), Dialogs.Click("Yes"), Dialogs.Click("Yes"), Dialogs.Click("OK"),
                    Dialogs.Click("Yes"), Dialogs.Click("OK"), Dialogs.Click("OK"), Dialogs.Click("Yes"), Dialogs.Click("OK"));
                // Only the WCF activation feature is enabled through dism, and the job records it
                // in this log.
                Assert.Equal("WCF-HTTP-Activation45", Host.Log("dism-features.txt").Trim());
                // The default site is deleted, and the job stops before creating a new one, so no
                // site remains, as the count check below shows.
                w.Has("Raderar site | Default Web Site (*:80:) | OK");
                w.Has("Handler mappings | Lagt till: svc-Integrated-4.0 på site:n '' | OK");
                w.Has("Installation av IIS. | Klar! | OK");
                Assert.Equal(0, new ServerManager().Sites.Count);
                // Mono has no Windows ACLs: the install stops when it gives IUSR rights on the data folder.
                Assert.StartsWith("Installationen misslyckades! | (InstallFm.SetPathToByggData_Base)", w.Rows.Last());
                // The last row names both the install step and the failing helper, which pins down
                // where the install stops.
                Assert.Contains("SetFileSystemAccessRights", w.Rows.Last());
            }
        }

        [Fact]
        public void InstallWebtid_ChecksIisFixesAppHostAndStopsAtTheDataFolderRights()
        {
            using (Window w = new Window())
            {
                // This job asks fewer questions than the full install, so five answers are given.
                Dialogs.Answer(() => w.Call("btnInstallWEBTID_Click"), Dialogs.Click("Yes"), Dialogs.Click("OK"), Dialogs.Click("OK"), Dialogs.Click("Yes"), Dialogs.Click("OK"));
                Assert.Equal("WCF-HTTP-Activation45", Host.Log("dism-features.txt").Trim());
                w.Has("(IIS) ASP.NET 4.0 |  | OK");
                // The status column is empty here, unlike the OK or ERROR of other rows.
                w.Has("applicationHost.config | Uppdaterades. Omstart av datorn kan behövas. | ");
                Assert.Contains(w.Rows, r => r.Contains("SetFileSystemAccessRights"));
                // Unlike the full install, this job leaves one site in place.
                Assert.Equal(1, new ServerManager().Sites.Count);
            }
        }

        [Fact]
        public void InstallOnlySite_StopsWhenIisIsIncomplete()
        {
            // Marking static content as absent in the IIS components key makes the job's IIS check
            // fail before anything is installed.
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\InetStp\Components", "StaticContent", 0);
            try
            {
                using (Window w = new Window())
                {
                    // A single OK dismisses the one error message, and seen holds its text.
                    var seen = Dialogs.Answer(() => w.Call("InstalleraSitetoolStripMenuItem_Click"), Dialogs.Click("OK"));
                    w.Has("(IIS) Static Content | Funktionen för static content är inte installerad i IIS | ERROR");
                    Assert.Equal("Installationen misslyckades! |  | ERROR", w.Rows.Last());
                    // Single also proves that no other dialog was shown.
                    Assert.StartsWith("Installation av WEBTID: IIS:en är inte korrekt", seen.Single());
                }
            }
            finally { Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\InetStp\Components", "StaticContent", 1); }
        }

        [Fact]
        public void Update_DownloadsUnpacksAndChecksTheSite()
        {
            // A default site reports v3.20a, older than the v3.21b on offer, as the version-check
            // test shows, so the update has something to install.
            string path = Host.AddWebtidSite();
            using (Window w = new Window())
            {
                var seen = Dialogs.Answer(() => w.Call("btnUpdate_Click"), Dialogs.Click("Yes"), Dialogs.Click("OK"), Dialogs.Click("OK"));
                // The version file is rewritten from the downloaded package.
                Assert.Contains("minor_version=21", Curver(path));
                Assert.Contains(seen, s => s.StartsWith("WEBTID-Kontroll av webbplats: WEBTID är uppdaterat!"));
                // The update itself succeeds, but the site check that follows it ends the log with
                // an error.
                Assert.Equal("Kontroll av WEBTID Site. | Misslyckades! | ERROR", w.Rows.Last());
            }
        }

        [Fact]
        public void Update_StopsWhenTheLatestVersionIsInstalled()
        {
            string path = Host.AddWebtidSite("21");
            // The version file is set to the offered v3.21b with an empty status, so the
            // comparison finds nothing newer.
            File.WriteAllText(Path.Combine(path, "webtid_curver.txt"), "major_version=3\nminor_version=21\nrevision=b\nstatus=\n");
            using (Window w = new Window())
            {
                var seen = Dialogs.Answer(() => w.Call("btnUpdate_Click"), Dialogs.Click("Yes"), Dialogs.Click("OK"));
                w.Has("Kontroll klar | Du har senaste versionen (v3.21b). | OK");
                // seen[1] is the second dialog, the one shown after the opening question is
                // answered.
                Assert.StartsWith("Uppdatera WEBTID-Server: Du har redan senaste versionen", seen[1]);
            }
        }

        [Fact]
        public void CheckVersion_ReportsTheNewerVersion()
        {
            Host.AddWebtidSite();
            using (Window w = new Window())
            {
                // No dialog is expected, so the job is called without Dialogs.Answer.
                w.Call("kontrolleraVersionToolStripMenuItem_Click");
                Assert.Equal("Kontroll klar | Det finns en nyare version: v3.21b. Din version: v3.20a | OK", w.Rows.Last());
            }
        }

        [Fact]
        public void PreRelease_InstallsTheBetaPackage()
        {
            string path = Host.AddWebtidSite();
            using (Window w = new Window())
            {
                var seen = Dialogs.Answer(() => w.Call("updatePreRelease_Click"), Dialogs.Click("Yes"), Dialogs.Click("OK"), Dialogs.Click("OK"));
                // The beta package writes status=beta, which is how the pre-release differs from a
                // normal update.
                Assert.Contains("status=beta", Curver(path));
                Assert.Contains(seen, s => s.StartsWith("WEBTID-Kontroll av webbplats: WEBTID är uppdaterat!"));
            }
        }

        [Fact]
        public void UpdateWithoutVersionCheck_ReinstallsTheSameVersion()
        {
            string path = Host.AddWebtidSite("21");
            // The site already has the offered version, so this job must install anyway, skipping
            // the check that stopped the plain update.
            File.WriteAllText(Path.Combine(path, "webtid_curver.txt"), "major_version=3\nminor_version=21\nrevision=b\nstatus=\n");
            File.WriteAllText(Path.Combine(path, "old.txt"), "");
            using (Window w = new Window())
            {
                var seen = Dialogs.Answer(() => w.Call("installeraUtanVersionskontrollToolStripMenuItem_Click"), Dialogs.Click("Yes"), Dialogs.Click("OK"), Dialogs.Click("OK"));
                Assert.Contains(seen, s => s.StartsWith("WEBTID-Kontroll av webbplats: WEBTID är uppdaterat!"));
                // The stray file being gone shows the site folder is emptied before unpacking; the
                // file checked next comes from the package.
                Assert.False(File.Exists(Path.Combine(path, "old.txt")));
                Assert.True(File.Exists(Path.Combine(path, "Settings_garlator_321_1.aspx")));
            }
        }
    }
}
