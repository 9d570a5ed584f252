/*
 * Checks rules the jobs depend on: splitting an IIS binding string, and where connection strings
 * and data paths are kept in the registry for each company. It also checks registry reads with
 * defaults and the Web API edit of a site's web.config. Host.Reset runs before each test, so the
 * company flags set here start from none.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GARLATOR;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>Rules the jobs rest on: bindings, company key paths and the Web API edit of web.config.</summary>
    public class RuleTests
    {
        public RuleTests() { Host.Reset(); }

        [Fact]
        public void Binding_SplitsIpPortAndHost()
        {
            // The binding splits on colons into IP, port and host name, in that order.
            Bindning b = new Bindning("*:8080:webtid.example");
            Assert.Equal(new[] { "*", "8080", "webtid.example" }, new[] { b.IP, b.Port, b.Host });
            Bindning noHost = new Bindning("*:80:");
            // A trailing colon with nothing after it gives an empty host, not null.
            Assert.Equal(new[] { "*", "80", "" }, new[] { noHost.IP, noHost.Port, noHost.Host });
        }

        [Fact]
        public void CompanyKeys_FollowTheCompanyFlag()
        {
            // Without the company flag, the key is a fixed name whatever company is asked for.
            Assert.Equal("GARLATOR_WWW", DBBase.GetConnectionStringKey("bolag"));
            DBBase.SetCompany("bolag", true);
            Assert.True(ConnectionStringWEBTID.UseCompanyReg());
            // With the flag set, each company gets its own subkey under the common key, and an
            // empty company gives the common key itself.
            Assert.Equal(@"Software\BriviRa WEBTID\bolag", DBBase.GetConnectionStringKey("bolag"));
            Assert.Equal(@"Software\BriviRa WEBTID", DBBase.GetConnectionStringKey(""));
            DBBase.SetODBCKey("DSN=bolag", "bolag");
            Assert.Equal("DSN=bolag", ConnectionStringWEBTID.GetConnectionString("bolag", false));
            // The company subkey is created under HKEY_CURRENT_CONFIG, where GetRegistrySubKeys
            // then finds it.
            Assert.Equal(new[] { "bolag" }, GARLATORReg.GetRegistrySubKeys(Microsoft.Win32.Registry.CurrentConfig, @"Software\BriviRa WEBTID"));
            // Clearing the flag brings back the fixed key for the check that follows.
            DBBase.SetCompany("", false);
            Assert.False(ConnectionStringWEBTID.UseCompanyReg());
        }

        [Fact]
        public void OtherCompany_DataPathIsReadAndWrittenUnderItsOwnKey()
        {
            DBBase.SetCompany("bolag-a", true);
            DBBase.SetCompany("bolag-b", true);
            // The current company is bolag-a, yet reading and writing for bolag-b must use
            // bolag-b's own key.
            BaseForm.Company = "bolag-a";
            DBBase.SetODBCKey("DRIVER=PostgreSQL Unicode;SERVER=127.0.0.1", "bolag-a");
            DBBase.SetODBCKey("DRIVER={Microsoft Access Driver (*.mdb)};DBQ=/data/b/objekt.bsm", "bolag-b");
            // The data path is the folder from DBQ in bolag-b's Access string, with a backslash
            // added after the forward-slash path.
            Assert.Equal("/data/b\\", ConnectionStringWEBTID.GetDataPath("bolag-b", false));
            DBBase.SetDataPath("/data/b2/", "bolag-b");
            // The value is read straight from bolag-b's subkey, which shows it did not go to the
            // current company's key.
            Assert.Equal("/data/b2/", Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_CONFIG\Software\BriviRa WEBTID\bolag-b", "DATA_PATH", ""));
        }

        [Fact]
        public void Registry_AMissingValueGivesTheDefaultAndAMissingKeyNoSubkeys()
        {
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\WebtidTest").SetValue("Finns", "x");
            try
            {
                string val;
                // A missing value under an existing key still returns true and hands back the
                // default.
                Assert.True(GARLATORReg.GetCurrUserVal(@"Software\WebtidTest", "Saknas", out val, "standard"));
                Assert.Equal("standard", val);
                // A missing key gives an empty list of subkeys rather than an error.
                Assert.Empty(GARLATORReg.GetRegistrySubKeys(Microsoft.Win32.Registry.CurrentUser, @"Software\WebtidTest\Saknas"));
            }
            finally { Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\WebtidTest", false); }
        }

        [Fact]
        public void WebApi_AddsHandlersToAWebServerSectionAndKeepsItsSettingsAndAnExistingRuntime()
        {
            string path = Host.AddWebtidSite();
            string config = Path.Combine(path, "web.config");
            // The config already has a webServer section before runtime, each with a child, and
            // the job must keep both.
            File.WriteAllText(config, "<configuration><system.webServer><defaultDocument /></system.webServer><runtime><gcServer enabled=\"true\" /></runtime></configuration>");
            using (Window w = new Window())
            {
                w.Call("webAPIIWebconfigToolStripMenuItem_Click");
                XDocument doc = XDocument.Load(config);
                // The job adds staticContent and handlers after the existing defaultDocument.
                Assert.Equal(new[] { "defaultDocument", "staticContent", "handlers" }, doc.Root.Element("system.webServer").Elements().Select(e => e.Name.LocalName));
                Assert.Equal(new[] { "gcServer" }, doc.Root.Element("runtime").Elements().Select(e => e.Name.LocalName));
                // The webServer section ends up as the last element of configuration, after
                // runtime.
                Assert.Equal("system.webServer", doc.Root.Elements().Last().Name.LocalName);
            }
        }
    }
}
