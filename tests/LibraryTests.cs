using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GARLATOR;
using Microsoft.Win32;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>The helper library's rules and its calls on the stand-in host.</summary>
    public class LibraryTests
    {
        public LibraryTests() { Host.Reset(); }

        [Fact]
        public void WebtidVersions_OlderMajorMinorRevisionOrBetaNeedsUpdate()
        {
            Assert.False(garlatorVersion.CompareWebtidVersions(3, 9, "a", "", 3, 10, "a", ""));
            Assert.False(garlatorVersion.CompareWebtidVersions(2, 30, "z", "", 3, 0, "a", ""));
            Assert.False(garlatorVersion.CompareWebtidVersions(3, 21, "a", "", 3, 21, "b", ""));
            Assert.True(garlatorVersion.CompareWebtidVersions(3, 21, "b", "", 3, 21, "b", ""));
            Assert.True(garlatorVersion.CompareWebtidVersions(3, 22, "a", "", 3, 21, "b", ""));
            Assert.False(garlatorVersion.CompareWebtidVersions(3, 21, "b", "beta", 3, 21, "b", ""));
            Assert.True(garlatorVersion.CompareWebtidVersions(3, 21, "b", "", 3, 21, "b", "beta"));
        }

        [Fact]
        public void CmdLineSettings_SplitOnTildeAndQuestionMark()
        {
            Hashtable map = new Hashtable();
            CmdLine.GetCmdLineSettings("UPDATE~SITE?\"Min site\"~DEBUG", ref map);
            Assert.Equal("", map["UPDATE"]);
            Assert.Equal("Min site", map["SITE"]);
            Assert.True(map.IsKeySet("DEBUG"));
            Assert.False(map.IsKeySet("PW"));
            Assert.Equal("UPDATE~SITE?\"Min site\"~DEBUG", map["1"]);
        }

        [Fact]
        public void HandlerMapping_AddsBeforeTheLastHandlerAndFindsItAgain()
        {
            Assert.False(HandlerMapping.Add("", "svc-Integrated-4.0", "*.svc", "*", "System.ServiceModel.Activation.ServiceHttpHandlerFactory", "integratedMode,runtimeVersionv4.0", "", ""));
            Assert.True(HandlerMapping.Add("", "svc-Integrated-4.0", "*.svc", "*", "Other", "", "", ""));

            HandlerMapping hm = new HandlerMapping();
            Assert.Equal(hm.Count - 2, hm.GetPos("svc-Integrated-4.0"));
            Assert.Equal(hm.Count - 1, hm.GetPos("StaticFile"));
            Assert.Equal("svc-Integrated-4.0", hm.GetName("*.svc", "System.ServiceModel.Activation.ServiceHttpHandlerFactory"));
            Assert.Equal("", hm.CheckScriptProcessorPaths());
            Assert.Single(XDocument.Load(Host.AppHostConfig).Descendants("add"), a => (string)a.Attribute("name") == "svc-Integrated-4.0");
        }

        [Fact]
        public void HandlerMapping_ForASiteLandsInItsLocationAndReportsDoubledBackslashes()
        {
            HandlerMapping.Add("Default Web Site", "bad", "*.bad", "*", "", "", "IsapiModule", @"C:\Windows\\bad.dll");
            Assert.Equal(-1, HandlerMapping.GetPos("bad"));
            HandlerMapping site = new HandlerMapping("Default Web Site");
            Assert.Equal(site.Count - 2, site.GetPos("bad"));
            Assert.Contains("bad Felaktig sökväg", site.CheckScriptProcessorPaths());
        }

        [Fact]
        public void InstallIISFeature_RunsDismAndReturnsItsOutput()
        {
            string output;
            Assert.True(IISInstall.Install_IISFeature("IIS-WebServerRole", out output, "", false));
            Assert.Contains("The operation completed successfully.", output);
            Assert.Equal("IIS-WebServerRole", Host.Log("dism-features.txt").Trim());
        }

        [Fact]
        public void VersionWeb_ReadsTheServersCurrentVersionAndDownloads()
        {
            int major, minor;
            string rev, status, file;
            Assert.True(garlatorVersion.GetVersionWeb(out major, out minor, out rev, out status, out file, "http://dorvobex.se/webtid/webtid_curver.txt"));
            Assert.Equal(new object[] { 3, 21, "b", "", "webtid_bb.exe" }, new object[] { major, minor, rev, status, file });

            string target = Path.Combine(Host.Folder, "dl", "webtid_bb.exe"), error;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            Assert.True(garlatorVersion.DownloadFile("http://dorvobex.se/downlwebtid/webtid_bb.exe", target, out error), error);
            Assert.True(new FileInfo(target).Length > 0);
        }

        [Fact]
        public void OdbcDrivers_AreListedFromTheRegistry()
        {
            ArrayList drivers = GARLATORReg.GetInstalledODBCDrivers();
            Assert.Contains("PostgreSQL Unicode", drivers.Cast<string>());
            Assert.True(GARLATORReg.IsODBCDriverPresent(drivers, "PostgreSQL Unicode"));
            Assert.False(GARLATORReg.IsODBCDriverPresent(drivers, InstallFm.c_strAccess64));
        }

        [Fact]
        public void RepairDotNet_RunsTheSetupCacheRepair()
        {
            Assert.Equal("", IISInstall.RepairDotNet());
            Assert.Contains("/repair /x86 /x64 /ia64 /Client /norestart", Host.Log("dotnet-repair.log"));
        }
    }
}
