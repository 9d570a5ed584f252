using System;
using System.Collections;
using System.Xml.Linq;
using GARLATOR;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>The helper library's rules: version comparison, command line, handler mappings.</summary>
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
    }
}
