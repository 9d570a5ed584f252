/*
 * Reads registry values under HKEY_LOCAL_MACHINE to report the installed .NET Framework 4.5+
 * version and build, whether .NET 3.5 is installed, the IIS version, whether ASP.NET 4.x is
 * registered and the Windows edition. Each member is a separate static lookup with no shared
 * state, and each falls back to 0.0, 0, false or an empty string when its value is absent.
 */
using System;
using Microsoft.Win32;

namespace WeemtiduppBuild
{
    public enum FrameworkVersion { Fx45 }

    /// <summary>
    /// The installed .NET Framework, read from SOFTWARE\Microsoft\NET Framework Setup\NDP.
    /// </summary>
    public class FrameworkVersionDetection
    {
        private const string c_strNdp = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\";

        // Lowest Release value of each version, newest first.
        private static readonly int[] s_arrRelease = { 533320, 528040, 461808, 461308, 460798, 394802, 394254, 393295, 379893, 378675, 378389 };
        /// <summary>
        /// Parallel to s_arrRelease: entry i names the version whose lowest Release is
        /// s_arrRelease[i], so both arrays must keep the same length and order.
        /// </summary>
        private static readonly string[] s_arrVersion = { "4.8.1", "4.8", "4.7.2", "4.7.1", "4.7", "4.6.2", "4.6.1", "4.6", "4.5.2", "4.5.1", "4.5" };

        /// <summary>Version of the 4.5-or-later framework from its Release number; 0.0 when none is installed.</summary>
        public static Version GetNetfx45Version()
        {
            object oRelease = Registry.GetValue(c_strNdp + @"v4\Full", "Release", null);
            if (oRelease != null)
            {
                int nRelease = Convert.ToInt32(oRelease);
                // The first threshold not above the value wins; for example, 461814 passes 533320
                // and 528040 and stops at 461808, giving 4.7.2, while anything below 378389 falls
                // through to 0.0.
                for (int i = 0; i < s_arrRelease.Length; i++)
                    if (nRelease >= s_arrRelease[i]) return new Version(s_arrVersion[i]);
            }
            return new Version(0, 0);
        }

        public static string GetNetfx45VersionBuild()
        {
            return Convert.ToString(Registry.GetValue(c_strNdp + @"v4\Full", "Version", ""));
        }

        public static bool IsNetfx35Installed()
        {
            // The ?? 0 covers a missing v3.5 key, for which GetValue returns null rather than the
            // default.
            return 1 == Convert.ToInt32(Registry.GetValue(c_strNdp + "v3.5", "Install", 0) ?? 0);
        }
    }

    public class InternetInformationServicesDetection
    {
        public static bool GetIISVersion(out int nMajor, out int nMinor)
        {
            nMajor = Convert.ToInt32(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\InetStp", "MajorVersion", 0) ?? 0);
            nMinor = Convert.ToInt32(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\InetStp", "MinorVersion", 0) ?? 0);
            // IIS counts as present only for a positive MajorVersion, though nMinor is set either
            // way.
            return nMajor > 0;
        }

        /// <summary>ASP.NET 4.x is registered with IIS when its 4.0.30319.0 key exists.</summary>
        public static bool IsAspNetRegistered(FrameworkVersion fxVersion)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\ASP.NET\4.0.30319.0"))
            {
                // Only whether the key exists is checked; none of its values are read.
                return key != null;
            }
        }
    }

    public class OSInfo
    {
        public static string Edition
        {
            get { return Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "EditionID", "")); }
        }
    }
}
