/*
 * Runs the command-line update without a window by invoking Program's private static UpdateSilent
 * through reflection while console output is captured. It then checks the installed version file,
 * the printed result and the requests the host logged.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>J3 command-line update and the update jobs of the window.</summary>
    public class UpdateTests
    {
        public UpdateTests() { Host.Reset(); }

        [Fact]
        public void CommandLineUpdate_InstallsTheNewVersionWithoutAWindow()
        {
            string path = Host.AddWebtidSite();
            StringWriter console = new StringWriter();
            // Keeps the real output so the finally block can restore it even when Invoke throws;
            // otherwise later tests would write into this StringWriter.
            TextWriter stdout = Console.Out;
            Console.SetOut(console);
            bool ok;
            try
            {
                ok = (bool)typeof(InstallFm).Assembly.GetType("Webtid_Install.Program")
                    .GetMethod("UpdateSilent", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "WEBTID" });
            }
            finally { Console.SetOut(stdout); }
            // The captured output is the failure message, so a false result shows what the update
            // printed.
            Assert.True(ok, console.ToString());
            Assert.Contains("minor_version=21", File.ReadAllText(Path.Combine(path, "webtid_curver.txt")));
            Assert.Contains("WEBTID Uppdatering : Klar!", console.ToString());
            // The version file and the package come over HTTPS.
            Assert.Contains("443 dorvobex.se \"GET /downlwebtid/webtid_bb.exe", Host.Log("www.log"));
            // No request may have gone over plain HTTP.
            Assert.Empty(Host.PlainHttp);
        }
    }
}
