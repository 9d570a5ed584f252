/*
 * Checks the helper library's rules one at a time. It covers comparing installed and offered
 * versions, the local update flag, a failing web version lookup, and listing .NET versions from
 * the registry. It also covers the numeric text box's key filter, command-line parsing and handler
 * mappings in IIS's applicationHost.config. Host.Reset runs before each test, and the registry and
 * config edits go to the host it prepares.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using GARLATOR;
using Microsoft.Win32;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>The helper library's rules: versions, command line, handler mappings, .NET list, numeric box.</summary>
    public class LibraryTests
    {
        public LibraryTests() { Host.Reset(); }

        [Fact]
        public void WebtidVersions_OlderMajorMinorRevisionOrBetaNeedsUpdate()
        {
            // The first four arguments describe the installed version and the last four the
            // offered one. true means no update is needed; an older minor, major or revision gives
            // false.
            Assert.False(garlatorVersion.CompareWebtidVersions(3, 9, "a", "", 3, 10, "a", ""));
            // Major wins over minor and revision: 2.30z is still older than 3.0a.
            Assert.False(garlatorVersion.CompareWebtidVersions(2, 30, "z", "", 3, 0, "a", ""));
            Assert.False(garlatorVersion.CompareWebtidVersions(3, 21, "a", "", 3, 21, "b", ""));
            Assert.True(garlatorVersion.CompareWebtidVersions(3, 21, "b", "", 3, 21, "b", ""));
            Assert.True(garlatorVersion.CompareWebtidVersions(3, 22, "a", "", 3, 21, "b", ""));
            // A beta install of the same version still needs the release, but a release install
            // does not need the beta of the same version.
            Assert.False(garlatorVersion.CompareWebtidVersions(3, 21, "b", "beta", 3, 21, "b", ""));
            Assert.True(garlatorVersion.CompareWebtidVersions(3, 21, "b", "", 3, 21, "b", "beta"));
            // Numeric revisions compare by value.
            Assert.False(garlatorVersion.CompareWebtidVersions(3, 21, "99", "", 3, 21, "100", ""));
            // As text, "99" would sort after "100", so these lines fail if revisions are compared
            // as strings.
            Assert.False(garlatorVersion.CompareVersions(6, 1, "99", 6, 1, "100"));
        }

        [Fact]
        public void VersionFiles_UpdateFlagIsReadAndAMissingWebFileFails()
        {
            string path = Path.Combine(Host.Folder, "Uppdateringar", "byggsam_curver.txt");
            // Deleting first makes the first set call start with no file.
            File.Delete(path);
            garlatorVersion.SetUpdateFlagLocal(false, path);
            Assert.False(garlatorVersion.GetUpdateFlagLocal(path));
            garlatorVersion.SetUpdateFlagLocal(true, path);
            Assert.True(garlatorVersion.GetUpdateFlagLocal(path));
            int major, minor;
            string rev, status, file;
            // The web file does not exist, so the lookup returns false instead of throwing.
            Assert.False(garlatorVersion.GetVersionWeb(out major, out minor, out rev, out status, out file, "https://dorvobex.se/webtid/saknas.txt"));
        }

        [Fact]
        public void DotNetVersions_ListV4WithoutARelease()
        {
            const string full = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
            // Removing Release leaves the v4 Full key with only its other values, which the
            // listing must still show.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(full, true)) key.DeleteValue("Release");
            try
            {
                string versions;
                AppHelper.GetDotNetVersionFromRegistry(out versions);
                // The version in parentheses must still appear without a Release value to go with
                // it.
                Assert.Contains("(4.8.03761)", versions);
                Assert.DoesNotContain("Release", versions);
            }
            finally { Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + full, "Release", 528049); }
        }

        /// <summary>
        /// The subclass exposes the protected OnKeyPress, so a key can be fed in and its Handled
        /// flag read; Handled true means the key is refused.
        /// </summary>
        class Digits : NumericTextBox
        {
            public bool Refuses(char c) { KeyPressEventArgs e = new KeyPressEventArgs(c); OnKeyPress(e); return e.Handled; }
        }

        [Fact]
        public void NumericTextBox_TakesDigitsAndControlKeys()
        {
            Digits box = new Digits();
            Assert.False(box.Refuses('7'));
            Assert.False(box.Refuses('\x03')); // Ctrl+C
            Assert.False(box.Refuses('\x16')); // Ctrl+V
            // Among these keys only the letter is refused.
            Assert.True(box.Refuses('a'));
        }

        [Fact]
        public void CmdLineSettings_SplitOnTildeAndQuestionMark()
        {
            Hashtable map = new Hashtable();
            // Settings are split on ~ and a name from its value on ?, and the quotes around a
            // value are removed.
            CmdLine.GetCmdLineSettings("UPDATE~SITE?\"Min site\"~DEBUG", ref map);
            Assert.Equal("", map["UPDATE"]);
            Assert.Equal("Min site", map["SITE"]);
            // DEBUG has no value yet counts as set, while PW is absent.
            Assert.True(map.IsKeySet("DEBUG"));
            Assert.False(map.IsKeySet("PW"));
            // The whole command line is also kept under key 1.
            Assert.Equal("UPDATE~SITE?\"Min site\"~DEBUG", map["1"]);
        }

        [Fact]
        public void HandlerMapping_AddsBeforeTheLastHandlerAndFindsItAgain()
        {
            // A mapping that already exists with the same settings returns false. The same name
            // with another type returns true, yet the Single check below finds only one entry by
            // that name.
            Assert.False(HandlerMapping.Add("", "svc-Integrated-4.0", "*.svc", "*", "System.ServiceModel.Activation.ServiceHttpHandlerFactory", "integratedMode,runtimeVersionv4.0", "", ""));
            Assert.True(HandlerMapping.Add("", "svc-Integrated-4.0", "*.svc", "*", "Other", "", "", ""));

            HandlerMapping hm = new HandlerMapping();
            // The new mapping sits just before the last handler, StaticFile, so the catch-all
            // stays last in IIS's ordered handler list.
            Assert.Equal(hm.Count - 2, hm.GetPos("svc-Integrated-4.0"));
            Assert.Equal(hm.Count - 1, hm.GetPos("StaticFile"));
            Assert.Equal("svc-Integrated-4.0", hm.GetName("*.svc", "System.ServiceModel.Activation.ServiceHttpHandlerFactory"));
            // An empty string means no script processor path was found faulty.
            Assert.Equal("", hm.CheckScriptProcessorPaths());
            Assert.Single(XDocument.Load(Host.AppHostConfig).Descendants("add"), a => (string)a.Attribute("name") == "svc-Integrated-4.0");
        }

        [Fact]
        public void HandlerMapping_ForASiteLandsInItsLocationAndReportsDoubledBackslashes()
        {
            // A site name puts the mapping in that site's location section, so the server-level
            // lookup finds nothing and gives -1.
            HandlerMapping.Add("Default Web Site", "bad", "*.bad", "*", "", "", "IsapiModule", @"C:\Windows\\bad.dll");
            Assert.Equal(-1, HandlerMapping.GetPos("bad"));
            HandlerMapping site = new HandlerMapping("Default Web Site");
            Assert.Equal(site.Count - 2, site.GetPos("bad"));
            // The doubled backslash in the processor path is reported together with the mapping's
            // name.
            Assert.Contains("bad Felaktig sökväg", site.CheckScriptProcessorPaths());
        }
    }
}
