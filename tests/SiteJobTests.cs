/*
 * Exercises the WEBTID installer window's IIS and site jobs on a host that Host.Reset restores.
 * Each test may add the WEBTID site, opens a Window and invokes a handler by name. It then checks
 * the rows the window lists and the configuration that was written. Handlers that open dialogs run
 * through Dialogs.Answer, which is given the code that answers each dialog in turn. Results are
 * read back from applicationHost.config, the site's web.config or a new ServerManager, so each
 * assertion sees what was saved.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Web.Administration;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>The jobs that check and adjust IIS and the WEBTID site.</summary>
    public class SiteJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the host is reset before each one and no
        /// test sees another's sites or config edits.
        /// </summary>
        public SiteJobTests() { Host.Reset(); }

        /// <summary>
        /// Reloads the file on every access, so each read reflects the latest write; a test that
        /// edits the document must keep it in a local, as CheckBindings does.
        /// </summary>
        static XDocument AppHost { get { return XDocument.Load(Host.AppHostConfig); } }

        [Fact]
        public void CheckIIS_ListsEachPrerequisite()
        {
            using (Window w = new Window())
            {
                // No handlers are given and the result must be empty, so the IIS check is expected
                // to open no dialog at all.
                var seen = Dialogs.Answer(() => w.Call("btnCheckIIS_Click"));
                Assert.Empty(seen);
                w.Has("InternetInformationServer (IIS) |  | OK");
                w.Has("(IIS) ASP.NET 4.0 |  | OK");
                w.Has("Kontroll av IIS. | Klar! | OK");
            }
        }

        [Fact]
        public void CheckWebtidSite_ChecksSslHandlersPoolAndStopsAtFolderRights()
        {
            Host.AddWebtidSite();
            using (Window w = new Window())
            {
                // The single handler answers one dialog with OK; the check ends in a failure whose
                // dialog text must name the folder-rights method.
                var seen = Dialogs.Answer(() => w.Call("buttonControlWEBTIDSite_Click"), Dialogs.Click("OK"));
                w.Has("HTTPS/SSL | Ej aktiverat i IIS:en. | DEBUG");
                w.Has("Handler mappings | svc-Integrated-4.0 saknas eller är felaktigt uppsatt på site:n 'WEBTID' | ERROR");
                w.Has("Programpool::ManagedPipelineMode | Integrated mode. | OK");
                w.Has("Programpool::Status | Startad | OK");
                // Mono has no Windows ACLs: the check stops at the folder rights of the site.
                Assert.Equal("Kontroll av WEBTID Site. | Misslyckades! | ERROR", w.Rows.Last());
                Assert.Contains("(FileFunc.GetFileSecurityStatus)", string.Join("", seen));
            }
        }

        [Fact]
        public void FixAppHost_SetsTheServiceModelPreCondition()
        {
            using (Window w = new Window())
            {
                // The first call finds the ServiceModel entry wrong and rewrites its preCondition;
                // the second call runs on the updated file and must report it as checked OK, so
                // the job changes nothing once the value is right.
                w.Call("fixaApplicationHostconfigToolStripMenuItem_Click");
                w.Has("applicationHost.config | Uppdaterades. Omstart av datorn kan behövas. | ");
                Assert.Equal("managedHandler,runtimeVersionv2.0", (string)AppHost.Descendants("add").Single(a => (string)a.Attribute("name") == "ServiceModel").Attribute("preCondition"));
                w.Call("fixaApplicationHostconfigToolStripMenuItem_Click");
                w.Has("applicationHost.config | Kontrollerad OK | OK");
            }
        }

        [Fact]
        public void FixHandlerMappings_AddsTheSvcHandlersOnceBeforeStaticFile()
        {
            using (Window w = new Window())
            {
                // Called twice on purpose: the last four handlers must still be the three svc
                // handlers followed by StaticFile, so a second run adds no duplicates and keeps
                // StaticFile last.
                w.Call("fixaHanterarmappningarToolStripMenuItem_Click");
                w.Call("fixaHanterarmappningarToolStripMenuItem_Click");
                var names = AppHost.Root.Element("system.webServer").Element("handlers").Elements("add").Select(a => (string)a.Attribute("name")).ToList();
                // Skip(Count - 4) keeps only the last four entries, e.g. with 40 handlers it skips
                // 36, so handlers earlier in the list do not matter.
                Assert.Equal(new[] { "svc-ISAPI-4.0_64bit", "svc-ISAPI-4.0_32bit", "svc-Integrated-4.0", "StaticFile" }, names.Skip(names.Count - 4));
                Assert.DoesNotContain(w.Rows, r => r.Contains("Static ligger inte sist"));
            }
        }

        [Fact]
        public void RegisterMimeTypes_AddsMsgToTheSitesWebConfig()
        {
            string path = Host.AddWebtidSite();
            using (Window w = new Window())
            {
                w.Call("toolStripMenuItemRegisterMimetypes_Click");
                w.Has("MIME Typer är tillagda. | .msg | ");
                XElement mime = XDocument.Load(Path.Combine(path, "web.config")).Descendants("mimeMap").Single();
                Assert.Equal("application/vnd.ms-outlook", (string)mime.Attribute("mimeType"));
                // The job can also be called directly; with the .msg mapping already in web.config
                // it must return 1.
                Assert.Equal(1, w.Call("RegisterMimeTypes"));
            }
        }

        [Fact]
        public void DeleteSite_RemovesTheChosenSite()
        {
            Host.AddWebtidSite();
            using (Window w = new Window())
            {
                Dialogs.Answer(() => w.Call("raderaSiteToolStripMenuItem_Click"), f =>
                {
                    ListBox lb = Dialogs.All(f).OfType<ListBox>().Single();
                    // Index 1 picks the second listed site; with Default Web Site and WEBTID
                    // present, only Default Web Site may remain afterwards.
                    lb.SelectedIndex = 1;
                    Dialogs.Click("OK")(f);
                });
                w.Has("Radering av site | WEBTID | OK");
                // A new ServerManager reads the configuration afresh, so the check sees what the
                // deletion saved.
                Assert.Equal(new[] { "Default Web Site" }, new ServerManager().Sites.Select(s => s.Name));
            }
        }

        [Fact]
        public void EditBinding_WritesTheNewBinding()
        {
            Host.AddWebtidSite();
            using (Window w = new Window())
            {
                Dialogs.Answer(() => w.Call("redigeraBindningToolStripMenuItem_Click"), f =>
                {
                    Dialogs.All(f).First(c => c.Name == "tbHost").Text = "webtid.example";
                    // Fill sets the port box and presses OK; with the host box set just before,
                    // port 8090 and host webtid.example must end up as the binding string
                    // *:8090:webtid.example.
                    Dialogs.Fill("tbPort", "8090", "OK")(f);
                });
                w.Has("Bindning redigerad till: | http  *:8090:webtid.example | OK");
                Assert.Equal("*:8090:webtid.example", new ServerManager().Sites["WEBTID"].Bindings[0].BindingInformation);
            }
        }

        [Fact]
        public void CheckBindings_RemovesNonHttpBindingsOfWebtidSites()
        {
            Host.AddWebtidSite();
            XDocument doc = AppHost;
            // Adds a net.tcp binding to WEBTID and saves it before the Window is created, so the
            // file already holds a non-http binding when the job runs.
            doc.Descendants("site").Single(s => (string)s.Attribute("name") == "WEBTID").Element("bindings")
                .Add(new XElement("binding", new XAttribute("protocol", "net.tcp"), new XAttribute("bindingInformation", "808:*")));
            doc.Save(Host.AppHostConfig);
            using (Window w = new Window())
            {
                w.Call("kontrolleraJusteraBindningarToolStripMenuItem_Click");
                w.Has("Felaktig bidning | WEBTID, net.tcp 808:* -> Raderas !! | OK");
                // Only the original http binding may be left.
                Assert.Equal(new[] { "http" }, new ServerManager().Sites["WEBTID"].Bindings.Select(b => b.Protocol));
            }
        }

        [Fact]
        public void SiteSettings_WritesTheTimeoutInMinutes()
        {
            using (Window w = new Window())
            {
                Dialogs.Answer(() => w.Call("inställningarFörWEBtidsitenToolStripMenuItem_Click"), f =>
                {
                    // The dialog opens at 2 minutes; setting 15 must be written to
                    // connectionTimeout as the TimeSpan string 00:15:00.
                    Assert.Equal(2m, Dialogs.All(f).OfType<NumericUpDown>().Single().Value);
                    Dialogs.All(f).OfType<NumericUpDown>().Single().Value = 15;
                    Dialogs.Click("OK")(f);
                });
                Assert.Equal("00:15:00", (string)AppHost.Descendants("limits").Single().Attribute("connectionTimeout"));
            }
        }

        [Fact]
        public void ActivateWCF_RunsServiceModelRegThroughCmd()
        {
            using (Window w = new Window())
            {
                w.Call("aktiveraWCFToolStripMenuItem_Click");
                w.Has("Installing: | HTTP Modules | ");
                // Trim drops surrounding whitespace such as a trailing newline, so only the logged
                // marker is compared.
                Assert.Equal("wcf-registered", Host.Log("wcf.log").Trim());
            }
        }

        [Fact]
        public void WebApi_AddsHandlersAndRuntimeToWebConfig()
        {
            string path = Host.AddWebtidSite();
            using (Window w = new Window())
            {
                w.Call("webAPIIWebconfigToolStripMenuItem_Click");
                w.Has("web.config | Justerad för att stödja Web API. | OK");
                XDocument config = XDocument.Load(Path.Combine(path, "web.config"));
                // Only the last dot-separated part of the type name is compared, so the namespace
                // in front of it does not matter.
                Assert.Equal("TransferRequestHandler", ((string)config.Descendants("add").Single().Attribute("type")).Split('.').Last());
                Assert.Equal(3, config.Descendants("remove").Count());
                XNamespace asm = "urn:schemas-microsoft-com:asm.v1";
                // bindingRedirect sits in the assembly-binding XML namespace, so a bare element
                // name would not find it.
                Assert.Equal("11.0.0.0", (string)config.Descendants(asm + "bindingRedirect").Single().Attribute("newVersion"));
                Assert.NotNull(config.Root.Element("system.serviceModel"));
            }
        }

        [Fact]
        public void Pool32Or64_TogglesEnable32BitAppOnWin64()
        {
            Host.AddWebtidSite();
            using (Window w = new Window())
            {
                // Each call flips Enable32BitAppOnWin64 once its Yes dialog is answered: the first
                // sets it true, the second sets it back to false, and the final row reports the
                // switch back to 64-bit.
                Dialogs.Answer(() => w.Call("körWEBtidI32bitarsApplicationPoolToolStripMenuItem_Click"), Dialogs.Click("Yes"));
                Assert.True(new ServerManager().ApplicationPools["WEBTID"].Enable32BitAppOnWin64);
                Dialogs.Answer(() => w.Call("körWEBtidI32bitarsApplicationPoolToolStripMenuItem_Click"), Dialogs.Click("Yes"));
                Assert.False(new ServerManager().ApplicationPools["WEBTID"].Enable32BitAppOnWin64);
                w.Has("Ställ om WEBTID-pool til 64-bit | Klar | OK");
            }
        }
    }
}
