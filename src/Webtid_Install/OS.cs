using System;
using Microsoft.Win32;

namespace Webtid_Install
{
    /// <summary>
    /// The Windows version of this machine, read from SOFTWARE\Microsoft\Windows NT\CurrentVersion.
    /// </summary>
    public class OS
    {
        public enum OSVER { UNKNOWN, VISTA, WIN7, WIN8, WIN81, WIN10, SRV2008, SRV2008_R2, SRV2012, SRV2012_R2, SRV2016, SRV2019 }

        private const string c_strCurrentVersion = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        public static OSVER Version()
        {
            string strProduct = Convert.ToString(Registry.GetValue(c_strCurrentVersion, "ProductName", ""));
            bool bServer = strProduct.Contains("Server");
            object oMajor = Registry.GetValue(c_strCurrentVersion, "CurrentMajorVersionNumber", null);
            if (oMajor != null && Convert.ToInt32(oMajor) >= 10)
            {
                int nBuild;
                int.TryParse(Convert.ToString(Registry.GetValue(c_strCurrentVersion, "CurrentBuildNumber", "0")), out nBuild);
                if (!bServer) return OSVER.WIN10;
                return nBuild >= 17763 ? OSVER.SRV2019 : OSVER.SRV2016;
            }
            switch (Convert.ToString(Registry.GetValue(c_strCurrentVersion, "CurrentVersion", "")))
            {
                case "6.0": return bServer ? OSVER.SRV2008 : OSVER.VISTA;
                case "6.1": return bServer ? OSVER.SRV2008_R2 : OSVER.WIN7;
                case "6.2": return bServer ? OSVER.SRV2012 : OSVER.WIN8;
                case "6.3": return bServer ? OSVER.SRV2012_R2 : OSVER.WIN81;
            }
            return OSVER.UNKNOWN;
        }

        public static string VersionName()
        {
            switch (Version())
            {
                case OSVER.VISTA: return "Windows Vista";
                case OSVER.WIN7: return "Windows 7";
                case OSVER.WIN8: return "Windows 8";
                case OSVER.WIN81: return "Windows 8.1";
                case OSVER.WIN10: return "Windows 10";
                case OSVER.SRV2008: return "Windows Server 2008";
                case OSVER.SRV2008_R2: return "Windows Server 2008 R2";
                case OSVER.SRV2012: return "Windows Server 2012";
                case OSVER.SRV2012_R2: return "Windows Server 2012 R2";
                case OSVER.SRV2016: return "Windows Server 2016";
                case OSVER.SRV2019: return "Windows Server 2019";
            }
            return "Okänd";
        }

        public static bool Is64OS()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }

    /// <summary>
    /// The parts of an IIS binding information "IP:Port:Host", for example "*:80:webtid.example".
    /// </summary>
    public class Bindning
    {
        public string IP = "";
        public string Port = "";
        public string Host = "";

        public Bindning(string strBindingInformation)
        {
            string[] arrParts = (strBindingInformation ?? "").Split(':');
            if (arrParts.Length > 0) IP = arrParts[0];
            if (arrParts.Length > 1) Port = arrParts[1];
            if (arrParts.Length > 2) Host = arrParts[2];
        }
    }
}
