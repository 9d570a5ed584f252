/*
 * Reads, compares and writes version files, and downloads files and directory listings. Version
 * files are text with one "key=value" line per entry. They are split into lines on CRLF, or on LF
 * when no CRLF appears, and then searched by key. Version data can come from a local file or over
 * HTTP. ChkWebVersion compares the two and writes the result back as the "update=" flag, which
 * GetUpdateFlagLocal reads later. Most public methods catch every exception and report failure
 * through a bool return.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

using System.ComponentModel;
using System.Collections.Generic;

using System.Windows.Forms;

namespace GARLATOR
{
    /**************** garlatorVersion  ***********************/

    public class garlatorVersion
    {

        // For Webtid

        public const string WEBTID_WEB_PATH = "https://downloads.example/webtid/";

        public const string WEBTID_FNAME = "webtid_curver.txt";

        // For Dorvobex

        public const string BSM_WEB_PATH = "https://downloads.example/downloads/";

        /// <summary>
        /// File name joined to the local update folder by GetLocalFullPath.
        /// </summary>
        public const string BSM_FNAME = "byggsam_curver.txt";

        /**
        * Konstruktor för curver-filen som klient-prog läser
        */
        public static string GetLocalFullPath(string strDbPath)
        {
            // With strDbPath "C:\Data\" this gives "C:\Data\Uppdateringar\byggsam_curver.txt".
            return GetLocalPath(strDbPath) + BSM_FNAME;
        }

        public static string GetLocalPath(string strDbPath)
        {
            // No separator is inserted, so strDbPath must already end with a backslash.
            return strDbPath + "Uppdateringar\\";
        }

        /**
         * Hämtar versions-info på aktuell post
         */
        protected static string GetVerInfo(string[] arr, string strVerName)
        {
            string strFile = "";

            // Only the first line containing the key is used, and the key may sit anywhere in the
            // line.
            foreach (string s in arr)
            {
                if (s.Contains(strVerName))
                {
                    // Removes every double quote and every copy of the key, so a line such as
                    // revision="356" gives 356. Returns "" when no line matches.
                    strFile = s.Replace("\"", "").Replace(strVerName, "");
                    break;
                }

            }
            return strFile;
        }

        protected static string GetValue(string[] arr, string strKey)
        {
            string strFile = "";

            foreach (string s in arr)
            {
                if (s.Contains(strKey))
                {
                    // Unlike GetVerInfo, quotes are kept here.
                    strFile = s.Replace(strKey, "");
                    break;
                }

            }
            return strFile;
        }

        protected static bool GetBool(string[] arr, string strKey)
        {
            string strVal = GetValue(arr, strKey);
            // Only the exact value "1" counts as true; a missing key gives "" and so false.
            return strVal == "1";
        }

        /// <summary>
        /// arr is passed by ref because Array.Resize replaces the array object when a line is
        /// added.
        /// </summary>
        protected static void SetValue(string strKey, string strVal, ref string[] arr)
        {
            bool found = false;
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].Contains(strKey))
                {
                    // The whole matching line is rewritten as key plus value, dropping anything
                    // else it held.
                    arr[i] = strKey + strVal;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                Array.Resize(ref arr, arr.Length + 1);
                arr[arr.Length - 1] = strKey + strVal;
            }
        }

        protected static int GetSubVersionInt(string[] arr, string strVerName)
        {
            string s = GetVerInfo(arr, strVerName);

            int num = 0;
            // A missing or unparsable value leaves num at 0.
            int.TryParse(s, out num);
            return num;
        }

        /**
         * Reads a file with a specific format and extract the version details
         */
        protected static void ExtractVersion(out int iMajor, out int iMinor, out string strRev, out string strStatus, string strVerData)
        {
            string[] splitChars1 = { "\r\n" };
            string[] splitChars2 = { "\n" };
            // The presence of one CRLF anywhere decides the split for the whole text, and empty
            // lines are dropped.
            string[] splitChars = strVerData.IndexOf("\r\n") > -1 ? splitChars1 : splitChars2;
            string[] arr = strVerData.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);

            iMajor = GetSubVersionInt(arr, "major_version=");
            iMinor = GetSubVersionInt(arr, "minor_version=");
            strRev = GetVerInfo(arr, "revision=");
            strStatus = GetVerInfo(arr, "status=");
        }

        /**
         * Reads a file with a specific format and extract the version details
         */
        protected static void ExtractVersion(out int iMajor, out int iMinor, out string strRev, out string strStatus, out string strFilename, string strVerData)
        {
            // The text is split a second time here so that the same line array can also give the
            // "filename=" entry.
            ExtractVersion(out iMajor, out iMinor, out strRev, out strStatus, strVerData);

            string[] splitChars1 = { "\r\n" };
            string[] splitChars2 = { "\n" };
            string[] splitChars = strVerData.IndexOf("\r\n") > -1 ? splitChars1 : splitChars2;
            string[] arr = strVerData.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);

            strFilename = GetVerInfo(arr, "filename=");
        }

        protected static void ExtractUpdate(out bool bUpdate, string strVerData)
        {
            string[] splitChars1 = { "\r\n" };
            string[] splitChars2 = { "\n" };
            string[] splitChars = strVerData.IndexOf("\r\n") > -1 ? splitChars1 : splitChars2;
            string[] arr = strVerData.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);

            // arr = {0: major_version = 6}, {1: minor_version = 1}, { 2:revision = 356}...

            bUpdate = GetBool(arr, "update=");
        }

        // ---------------------- Helpers -------------

        public static string FormatVersionStr(int iMajor, int iMinor, string strRev)
        {
            // For 6, 1 and "356" this gives "6.1 rev 356"; with an empty revision it gives "6.1".
            string strVer = string.Format("{0}.{1}", iMajor, iMinor);
            if (strRev.Length > 0)
                strVer += " rev " + strRev;
            return strVer;
        }

        // ------------- update flag -----------------

        /**
         * Reads the  _curver file available locally on the client PC to see if update is needed
         */
        public static bool GetUpdateFlagLocal(string strPath)
        {
            // A missing or unreadable file gives false rather than an error.
            bool bUpdate;
            try
            {
                string strVerData = File.ReadAllText(strPath);
                ExtractUpdate(out bUpdate, strVerData);
            }
            catch (Exception)
            {
                return false;
            }

            return bUpdate;
        }

        public static bool SetUpdateFlagLocal(bool bVal, string strPath)
        {
            try
            {
                string strVerData = "";
                string[] splitChars1 = { "\r\n" };
                string[] splitChars2 = { "\n" };
                // strVerData is still empty here, so this always picks LF; it only matters for the
                // default array of a new file.
                string[] splitChars = strVerData.IndexOf("\r\n") > -1 ? splitChars1 : splitChars2;
                string[] arr;

                if (File.Exists(strPath))
                {
                    strVerData = File.ReadAllText(strPath);
                    splitChars = strVerData.IndexOf("\r\n") > -1 ? splitChars1 : splitChars2;
                    // StringSplitOptions.None keeps blank lines, so the rewritten file keeps the
                    // other lines as they were.
                    arr = strVerData.Split(splitChars, StringSplitOptions.None);
                }
                else
                {
                    // Check directory exists or create
                    string dir = Path.GetDirectoryName(strPath);
                    // Path.GetDirectoryName returns an empty string for a bare file name, so
                    // CreateDirectory then throws, and the catch turns that into false.
                    if (!Directory.Exists(dir))
                        Directory.CreateDirectory(dir);

                    // Set arr with a default set of info
                    arr = strVerData.Split(splitChars, StringSplitOptions.None);
                    SetValue("name=", "BSM", ref arr);
                }

                // arr = {0: major_version = 6}, {1: minor_version = 1}, { 2:revision = 356}...

                SetValue("update=", bVal ? "1" : "0", ref arr);

                // Lines are joined with CRLF whatever the file used before. A separator is added
                // only once text exists, so leading empty entries vanish: {"", "name=BSM",
                // "update=1"} is written as "name=BSM", CRLF, "update=1".
                strVerData = "";
                foreach (string s in arr)
                {
                    if (strVerData.Length > 0)
                        strVerData += "\r\n";
                    strVerData += s;
                }
                File.WriteAllText(strPath, strVerData);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }



        // ------------- Local -----------------

        /**
         * Reads the  _curver file available locally on the client PC as defined in the Config file
         */
        public static bool GetVersionLocal(out int iMajor, out int iMinor, out string strRev, out string strStatus, string strPath)
        {
            iMajor = 0;
            iMinor = 0;
            strRev = "";
            strStatus = "";

            try
            {
                // A missing file still returns true, with 0, 0, "" and "", so a caller cannot tell
                // it apart from an empty version.
                if (File.Exists(strPath))
                {
                    string strVerData = File.ReadAllText(strPath);
                    ExtractVersion(out iMajor, out iMinor, out strRev, out strStatus, strVerData);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool GetVersionLocal(out string strVer, string strPath)
        {
            strVer = "";

            int iMajor = 0;
            int iMinor = 0;
            string strRev;
            string strStatus;

            bool bOK = GetVersionLocal(out iMajor, out iMinor, out strRev, out strStatus, strPath);
            if (bOK)
                strVer = FormatVersionStr(iMajor, iMinor, strRev);

            return bOK;
        }

        /**
         * Reads the  webtid_curver file available locally on the Webtid server to see if it is up to date
         * strFullPath includes full path to file
         */
        public static bool GetWebtidCurVer(string strFullPath, out string strMajorF, out string strMinorF, out string strRevF, out string strStatus)
        {
            strMajorF = "";
            strMinorF = "";
            strRevF = "";
            strStatus = "";

            if (!File.Exists(strFullPath))
                return false;

            using (StreamReader reader = new StreamReader(strFullPath))
            {
                // Each line is split on '=' with empty parts removed, and only lines with exactly
                // two parts count. "revision=" and "a=b=c" are therefore skipped.
                while (reader.Peek() >= 0)
                {
                    string line = reader.ReadLine();
                    char[] splitter = { '=' };
                    string[] inputs = line.Split(splitter, StringSplitOptions.RemoveEmptyEntries);

                    if (inputs.Length != 2)
                        continue;

                    // Keys must match exactly and values are kept raw, quotes included, unlike
                    // GetVerInfo.
                    if (inputs[0] == "major_version")
                        strMajorF = inputs[1];
                    else if (inputs[0] == "minor_version")
                        strMinorF = inputs[1];
                    else if (inputs[0] == "revision")
                        strRevF = inputs[1];
                    else if (inputs[0] == "status")
                        strStatus = inputs[1];
                }
            }
            return true;
        }


        // ------------- Web -------------------

        /**
         * Reads the curver file available from the webtid server
         */
        public static bool GetVersionWeb(out int iMajor, out int iMinor, out string strRev, out string strStatus, out string strFilename, string strPrg)
        {
            iMajor = 0;
            iMinor = 0;
            strRev = "";
            strStatus = "";
            strFilename = "";

            // Open a request for the target resource
            try
            {
                HttpWebRequest hRequest = (HttpWebRequest)WebRequest.Create(strPrg);
                // Timeout is in milliseconds, so a response slower than 4 seconds makes the call
                // throw and return false.
                hRequest.Timeout = 4000;

                Stream objStream;
                using (objStream = hRequest.GetResponse().GetResponseStream())
                {

                    using (StreamReader objReader = new StreamReader(objStream))
                    {
                        string strVerData = objReader.ReadToEnd();
                        ExtractVersion(out iMajor, out iMinor, out strRev, out strStatus, out strFilename, strVerData);
                    }
                }
            }
            catch (System.Net.WebException we)
            {
                // Any failure leaves the out values at the defaults set above.
                Console.WriteLine("\r\nWebException Raised. The following error occured : {0}", we.Status);
                return false;
            }
            catch (Exception e)
            {
                string s = e.Message;
                s += " ";
                return false;
            }

            return true;
        }

        public static bool GetVersionWeb(out string strVer, string strPrg)
        {
            strVer = "";

            int iMajor = 0;
            int iMinor = 0;
            string strRev;
            string strStatus;
            string strFilename;

            bool bOK = GetVersionWeb(out iMajor, out iMinor, out strRev, out strStatus, out strFilename, strPrg);
            if (bOK)
                strVer = FormatVersionStr(iMajor, iMinor, strRev);

            return bOK;
        }

        /**
         * Reads the webtid_curver file available locally on the Webtid server to see if it is up to date
         * WE provide the complete local path to the file
         */
        public static bool ReadCurVerFileInfo(string strFullPath, out string strMajorF, out string strMinorF, out string strRevF, out string strStatus)
        {
            strMajorF = "";
            strMinorF = "";
            strRevF = "";
            strStatus = "";

            // GetWebtidCurVer checks for the file again, so this check only adds an early return.
            if (!File.Exists(strFullPath))
                return false;

            return GetWebtidCurVer(strFullPath, out strMajorF, out strMinorF, out strRevF, out strStatus);
        }

        /**
         *  Read unpacked numbers from info
         */
        public static bool ReadCurVerFileInfoNum(string strFullPath, out int iMajorF, out int iMinorF, out string strRevF, out string strStatus)
        {
            iMajorF = 0;
            iMinorF = 0;

            string strMajorF = "";
            string strMinorF = "";

            if (!ReadCurVerFileInfo(strFullPath, out strMajorF, out strMinorF, out strRevF, out strStatus))
                return false;

            // Unparsable numbers leave the value at 0 while the method still returns true.
            int.TryParse(strMajorF, out iMajorF);
            int.TryParse(strMinorF, out iMinorF);

            return true;
        }

        /// <summary>
        /// Returns true when the local version (L) is not older than the web version (W). It
        /// compares major, then minor, then revision, and uses status only when all three are
        /// equal. Local 6.1 rev 356 with status "beta" against web 6.1 rev 356 with no status gives
        /// false.
        /// </summary>
        public static bool CompareWebtidVersions(int iMajorL, int iMinorL, string strRevL, string strStatusL, int iMajorW, int iMinorW, string strRevW, string strStatusW)
        {
            bool bRet = true;
            try
            {
                if (iMajorL < iMajorW)
                {
                    bRet = false;
                }
                else if (iMajorL == iMajorW && iMinorL < iMinorW)
                {
                    bRet = false;
                }
                else if (iMajorL == iMajorW && iMinorL == iMinorW && CompareRevisions(strRevL, strRevW) < 0)
                {
                    bRet = false;
                }
                else if (iMajorL == iMajorW && iMinorL == iMinorW && CompareRevisions(strRevL, strRevW) == 0)
                {
                    // Släpp igenom om det skulle vara Beta eller andra special-versioner

                    if (StringExt.IsNotEmpty(strStatusL) && StringExt.IsEmpty(strStatusW)) // Lokal beta-version och uppdaterings-versionen är produktion
                        bRet = false;
                    else if (StringExt.IsNotEmpty(strStatusL) && StringExt.IsNotEmpty(strStatusW)) // Både lokal version och uppdaterings-versionen har status
                    {
                        bool bLocalBeta = false;
                        bool bWebBeta = false;
                        // The test for "beta" ignores case and looks anywhere in the status text.
                        if (strStatusL.IndexOf("beta", StringComparison.OrdinalIgnoreCase) > -1)
                            bLocalBeta = true;
                        if (strStatusW.IndexOf("beta", StringComparison.OrdinalIgnoreCase) > -1)
                            bWebBeta = true;

                        if (bLocalBeta && !bWebBeta)
                            bRet = false;
                        else if (!bLocalBeta & bWebBeta)
                            bRet = true;
                        else if (string.CompareOrdinal(strStatusL, strStatusW) < 0)
                            bRet = false;
                    }
                }
            }
            catch (Exception)
            {
            }

            return bRet;
        }

        // Revisions that are both numbers compare by value (99 before 100), others as text.
        private static int CompareRevisions(string strRev1, string strRev2)
        {
            long lRev1, lRev2;
            // Numbers are compared only when both revisions parse as long. "99a" against "100"
            // falls to ordinal order and ranks after it, because '9' is greater than '1'.
            if (long.TryParse(strRev1, out lRev1) && long.TryParse(strRev2, out lRev2))
                return lRev1.CompareTo(lRev2);
            return string.CompareOrdinal(strRev1, strRev2);
        }

        // Returns bRun
        public static bool CompareVersions(int iMajor1, int iMinor1, string strRev1, int iMajor2, int iMinor2, string strRev2)
        {
            bool bRet = true;
            try
            {
                // Only the revisions decide the result; the major and minor arguments do not take
                // part.
                if (CompareRevisions(strRev1, strRev2) < 0)
                {
                    bRet = false;
                }

            }
            catch (Exception)
            {
            }

            return bRet;
        }

        // strLocal - path to curver file
        public static bool ChkWebVersion(string strWeb, string strLocal, out string strFilename)
        {
            bool bRet = true;
            strFilename = "";

            try
            {
                string strRev1;
                int iMajor1;
                int iMinor1;
                string strStatus;

                string strRev2;
                int iMajor2;
                int iMinor2;

                // An unreachable web file counts as up to date and leaves the local flag as it is.
                if (!GetVersionWeb(out iMajor2, out iMinor2, out strRev2, out strStatus, out strFilename, strWeb))
                    return true;

                // strStatus is reused, so the local status overwrites the web status.
                // GetVersionLocal returns true for a missing file, giving revision "". That
                // compares below any non-empty web revision, so the update flag is set.
                if (!GetVersionLocal(out iMajor1, out iMinor1, out strRev1, out strStatus, strLocal))
                    return false;

                bRet = CompareVersions(iMajor1, iMinor1, strRev1, iMajor2, iMinor2, strRev2);

                // Stores "update=1" when the web revision is newer, for GetUpdateFlagLocal to read
                // later; the write result is ignored.
                SetUpdateFlagLocal(!bRet, strLocal);
            }
            catch (Exception)
            {
            }

            return bRet;
        }


        // ---------------- FTP -------------

        // http://www.dotnetspark.com/kb/160-get-all-file-names-in-a-directory-through.aspx
        public static string[] GetFileList(string ftpServerIP, string ftpUserID, string ftpPassword)
        {
            StringBuilder result = new StringBuilder();
            WebResponse response = null;
            StreamReader reader = null;
            try
            {
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + ftpServerIP + "/"));
                reqFTP.UseBinary = true;
                reqFTP.Credentials = new NetworkCredential(ftpUserID, ftpPassword);
                reqFTP.Method = WebRequestMethods.Ftp.ListDirectory;
                reqFTP.Proxy = null;
                reqFTP.KeepAlive = false;
                // The listing uses passive mode, no proxy and a connection closed after the
                // request.
                reqFTP.UsePassive = true;
                response = reqFTP.GetResponse();
                using (reader = new StreamReader(response.GetResponseStream()))
                {
                    string line = reader.ReadLine();
                    while (line != null)
                    {
                        result.Append(line);
                        result.Append("\n");
                        line = reader.ReadLine();
                    }
                    // to remove the trailing '\n'
                    result.Remove(result.ToString().LastIndexOf('\n'), 1);
                    return result.ToString().Split('\n');
                }
            }
            catch (Exception)
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
                return null;
            }
        }

        // ---------------- File-handling ---------------

        public static void PrepareDownlFile(string strTarget)
        {
            string strDir = Path.GetDirectoryName(strTarget);
            // CreateDirectory does nothing when the folder already exists, and leaves the target
            // file untouched.
            Directory.CreateDirectory(strDir);
        }

        public static bool DownloadFileAsync(string strURL, string strTarget, out string strError,
                                            System.ComponentModel.AsyncCompletedEventHandler completed,
                                            System.Net.DownloadProgressChangedEventHandler progress,
                                            out WebClient webClient)
        {
            strError = "";
            webClient = null;
            try
            {
                PrepareDownlFile(strTarget);

                webClient = new WebClient();

                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(completed);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(progress);

                // This only starts the download. A true return means it began, and completion or
                // failure arrives through the completed handler. webClient stays null if setup
                // fails before it is created.
                webClient.DownloadFileAsync(new Uri(strURL), strTarget);

            }
            catch (WebException e)
            {
                strError = e.Message;
                return false;
            }
            catch (Exception e)
            {
                strError = e.Message;
                return false;
            }

            return true;
        }

        public static bool DownloadFile(string strURL, string strTarget, out string strError)
        {
            strError = "";

            try
            {
                PrepareDownlFile(strTarget);

                WebClient client = new WebClient();
                // Blocks until the whole file is written; any failure message comes back in
                // strError.
                client.DownloadFile(strURL, strTarget);
            }
            catch (Exception e)
            {
                strError = e.Message;
                return false;
            }

            return true;
        }

    }
}
