using System;

namespace GARLATOR
{
    /// <summary>
    /// System settings shared by the library: the FTP login that Ftp() uses and the debug flag
    /// behind DBBase.IsDebug.
    /// </summary>
    class SysInst
    {
        public static bool FtpSSL { get; set; } = false;
        public static bool FtpPassive { get; set; } = true;
        public static string FtpName { get; set; } = "";
        public static string FtpPw { get; set; } = "";
        public static bool Debug { get; set; } = false;
    }
}
