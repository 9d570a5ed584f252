/*
 * Base form holding process-wide static settings that every form shares: the company name and its
 * text, the last error message, a fixed base address, a debug flag, and whether FTP is in use.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Management;

namespace GARLATOR
{
    public class BaseForm : Form
    {
        private static string _strCompany = "";
        private static string _strCompanyTxt = "";

        /// <summary>
        /// Public and static, so any code can read the last message passed to SetErrorMsg; nothing
        /// here clears it.
        /// </summary>
        public static string _strError = "";

        // HTTP
        public const string BASE_URL = "http://company-site.example/";

        // ********************************************************
        public static String Company
        {
            get
            {
                return _strCompany;
            }
            set
            {
                _strCompany = value;
            }
        }

        public static String CompanyTxt
        {
            get
            {
                return _strCompanyTxt;
            }
            set
            {
                _strCompanyTxt = value;
            }
        }

        public static void GetCompany( out string strCompany)
        {
            strCompany = Company;
        }
        public static void SetErrorMsg( string str )
        {
            _strError = str;
        }

        public static bool GetDebug
        {
            get
            {
                // Always false, so code guarded by this flag never runs.
                return (false);
            }
        }

        public static bool UseFtp
        {
            get
            {
                string strFTPFilePathDets;
                // Evaluated on every read, so FTP detection runs again each time, and the detected
                // file path is discarded.
                return Ftp.DetectUseFtp( out strFTPFilePathDets, "" );
            }
        }
    }
}
