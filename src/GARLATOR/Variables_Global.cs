/*
 * Turns the program's command line into a settings table, resolves database connection strings and
 * data folders from registry values, and adds DataRow helpers that read and write cells with type
 * conversion and fallbacks. UseCompanyReg is the switch for all connection lookups: when on,
 * values are read from a company subkey under a base registry key, and when off, from one global
 * key. When no value is found, the lookups fall back to fixed connection strings. GetDataPath
 * builds on the connection lookup and derives a folder from the DBQ part when DATA_PATH is
 * missing. Most DataRow helpers catch failures, log them and return an empty or default value
 * rather than throwing.
 */
using System;
using System.Collections;
using System.Windows;
using System.IO;
using System.Windows.Forms;
using System.Net.Mail;
using System.Data;
using Microsoft.Win32;
using Microsoft.Web.Administration;


//------------------------------------------------------------
namespace GARLATOR
//------------------------------------------------------------
{
    //----------------------------------------------------------------------------------------
    class CmdLine
    //----------------------------------------------------------------------------------------
    {
        /// <summary>
        /// GetCommandLineArgs puts the program path at index 0, so index 1 is the first real
        /// argument; with only the program path present the result is "".
        /// </summary>
        public static string GetCmdLineFile()
        {
            string[] aCmdLine = Environment.GetCommandLineArgs();
            if (aCmdLine.Length == 0)
                return "";

            try
            {
                string strFile = "";
                if (aCmdLine.Length >= 2)
                    strFile = aCmdLine[1];
                return strFile;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            return "";
        }

        /// <summary>
        /// Index 0 is the program path, so callers pass 1 or more for user arguments; an index at
        /// or past the end gives "".
        /// </summary>
        public static string GetCmdLineArgument(int iArgument)
        {
            string strRet = "";
            string[] aCmdLine = System.Environment.GetCommandLineArgs();
            int nLen = aCmdLine.Length;
            if (nLen <= 0)
                return "";
            if (iArgument >= nLen)
                return "";
            strRet = aCmdLine[iArgument];
            return strRet;
        }
        //---------------------------------------------------------------------
        public static void GetCmdLineSettings(string strCmdLine, ref Hashtable mapCmdSettings)
        //---------------------------------------------------------------------
        {
            string[] strStrs = strCmdLine.Split('~');
            int nLen = strStrs.Length;
            // Starts at -1 so the first increment makes it the index of the current entry, which
            // the SOURCEPATH case uses to reach the next entry.
            int nCount = -1;
            foreach (string strS in strStrs)
            {
                nCount++;
                // Only the piece between the first and second '?' becomes the value; anything
                // after a second '?' is dropped here.
                string[] strFieldValue = strS.Split('?');
                string strField = "";
                string strValue = "";
                if (strFieldValue.Length >= 1)
                    strField = strFieldValue[0];
                if (strFieldValue.Length >= 2)
                    strValue = strFieldValue[1];

                // DATABASE is re-read from the whole entry strS rather than the split piece, and
                // every double quote in it is removed.
                if (strField == "DATABASE")
                {
                    strValue = strS.FindEraseBegin("?");
                    strValue = strValue.Replace("\"", "");
                }
                // A path that itself contains '~' was cut in two by the split. When FINDCODES is
                // already in the table and the value names no existing file, the next entry is
                // appended back with '~', and the joined text is kept only if it names an existing
                // file. Only one following entry is ever tried.
                if (strField == "SOURCEPATH" && mapCmdSettings.IsKeySet("FINDCODES"))
                {

                    if (File.Exists(strValue) == false && nCount + 1 < nLen)
                    {
                        string strAdjust = strValue + "~" + strStrs[nCount + 1];
                        if (File.Exists(strAdjust))
                            strValue = strAdjust;
                    }
                }
                // A value wrapped in double quotes loses them; a value of exactly two quote
                // characters becomes "".
                if (strValue.Left(1) == "\"" && strValue.Right(1) == "\"")
                {
                    if (strValue.Length <= 2)
                        strValue = "";
                    else
                        strValue = strValue.Mid(1, strValue.Length - 2);
                }

                mapCmdSettings[strField] = strValue;
            }
            // Written after the loop, so a field literally named "1" in the input is overwritten
            // by the whole line.
            mapCmdSettings["1"] = strCmdLine;
        }
        //---------------------------------------------------------------------
        public static void GetCmdLineSettings(ref Hashtable mapCmdSettings)
        //---------------------------------------------------------------------
        {
            // Rebuilds one string from arguments 1 onward joined by single spaces, then parses it.
            // The runtime has already split and unquoted the arguments, so their original quoting
            // and spacing are not kept. On an error a message box is shown and the table may be
            // partly filled.
            try
            {
                string strCmdLine = "";
                for (int i = 1; i < Environment.GetCommandLineArgs().Length; i++)
                {
                    if (i != 1)
                        strCmdLine += " ";
                    strCmdLine += Environment.GetCommandLineArgs()[i];
                }
                GetCmdLineSettings(strCmdLine, ref mapCmdSettings);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

    }

    //**************************************************************
    public class ConnectionStringWEBTID
    //**************************************************************
    {
        /// <summary>
        /// Registry value names read under either the company key or the global key.
        /// </summary>
        public const string ODBC = "ODBC";
        public const string ODBC_RES = "ODBC_RES";
        public const string DATA_PATH = "DATA_PATH";

        /// <summary>
        /// Only read and written through RegistryKey.
        /// </summary>
        private static string _strRegKey = "";

        #region ByggsamPath
        private static string _strByggsamPath = "";
        //------------------------------------------------------------
        public static string ByggsamPath
        //------------------------------------------------------------
        {
            get { return _strByggsamPath; }
            set { _strByggsamPath = value; }
        }
        #endregion ByggsamPath

        /// <summary>
        /// Reports which source GetConnectionStringPlace used.
        /// </summary>
        public enum CONN_PLACE { DEFAULT, REGISTRY, COMPANY };

        //---------------------------------------------------------------------------------- 
        public static string GetConnectionString_api(string strCompany)
        //----------------------------------------------------------------------------------
        {
            // Any error is swallowed without logging and no CompanyExc is thrown, so the caller
            // always gets a string, at worst the fixed fallback.
            try
            {
                string strCompanyIn = strCompany;
                string strValue;
                // The company subkey is used only when a company name is given. The UseCompanyReg
                // flag is ignored here. With no name, the global GARLATOR_WWW key is read instead.
                if (strCompany.IsNotEmpty())
                {
                    string strBaseReg = "Software\\BriviRa WEBTID";
                    if (strCompany.IsNotEmpty())
                        strCompany = "\\" + strCompany;
                    if (GARLATORReg.GetCurrConfigVal(strBaseReg + strCompany, ODBC, out strValue) && strValue.Length > 0)
                        return strValue;
                    if (strCompanyIn.IsEmpty())
                        strCompanyIn = "(default)";
                }
                else if (GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", ODBC, out strValue) && strValue.IsNotEmpty())
                    return strValue;
            }
            catch (Exception)
            {
            }
            return "DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\\ByggData\\objekt.bsm";
        }

        //---------------------------------------------------------------------------------- 
        public static string GetConnectionString(string strCompany, bool bCheck = true)
        //----------------------------------------------------------------------------------
        {
            // In company mode, ODBC is read under the base key plus "\\company", or under the base
            // key itself when the company is empty. A missing value throws CompanyExc naming the
            // company, or "(default)", when bCheck is true; with bCheck false, control falls
            // through to the fixed string. In global mode, an empty or missing value also falls
            // through to it.
            try
            {
                string strCompanyIn = strCompany;
                string strValue;
                if (UseCompanyReg())
                {
                    string strBaseReg = "Software\\BriviRa WEBTID";
                    if (strCompany.IsNotEmpty())
                        strCompany = "\\" + strCompany;
                    if (GARLATORReg.GetCurrConfigVal(strBaseReg + strCompany, ODBC, out strValue) && strValue.Length > 0)
                        return strValue;
                    if (strCompanyIn.IsEmpty())
                        strCompanyIn = "(default)";

                    if (strValue.IsEmpty() && bCheck)
                        throw new CompanyExc("Information saknas för angivet företag: '" + strCompanyIn + "'" + StringExt.BR(1) + "(ODBC-nyckel saknas.)");
                }
                else if (GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", ODBC, out strValue) && strValue.IsNotEmpty())
                    return strValue;
            }
            catch (CompanyExc exc)
            {
                // Rethrowing here keeps CompanyExc from reaching the general handler below, which
                // would log it and return the fallback. The new exception carries only the
                // message, not the original stack trace.
                throw new CompanyExc(exc.Message);
            }
            catch (Exception exc)
            {
                // Other errors are logged and the fixed fallback string is returned instead of
                // throwing.
                ExceptionEx.Log(("(ConnectionStringWEBTID.GetConnectionString(string, bool))").br(1) + (exc.Message).br(1), true, true);
            }
            return "DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\\ByggData\\objekt.bsm";
        }
        //---------------------------------------------------------------------------------- 
        public static string GetConnectionString()
        //----------------------------------------------------------------------------------
        {
            // Company mode takes the company from BaseForm.GetCompany and calls the checked
            // overload with bCheck true, so a missing ODBC value reaches the caller as CompanyExc.
            try
            {
                string strValue;
                if (UseCompanyReg())
                {
                    string strComp;
                    BaseForm.GetCompany(out strComp);
                    return GetConnectionString(strComp);
                }
                else if (GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", ODBC, out strValue) && strValue.Length > 0)
                    return strValue;
            }
            catch (CompanyExc exc)
            {
                throw new CompanyExc(exc.Message);
            }
            catch (Exception exc)
            {
                ExceptionEx.Log(("(ConnectionStringWEBTID.GetConnectionString)").br(1) + (exc.Message).br(1), true, true);
            }
            return "DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\\ByggData\\objekt.bsm";
        }
        //----------------------------------------------------------------------------------
        public static string ConnStr => GetConnectionString();
        //----------------------------------------------------------------------------------
        public static string GetConnectionStringRes(string strCompany, bool bCheck = true)
        //----------------------------------------------------------------------------------
        {
            // Works like GetConnectionString(string, bool) but reads ODBC_RES and falls back to
            // the resources file. It has no handler, so CompanyExc and any registry error go
            // straight to the caller.
            string strCompanyIn = strCompany;
            string strValue;
            if (UseCompanyReg())
            {
                string strBaseReg = "Software\\BriviRa WEBTID";
                if (strCompany.IsNotEmpty())
                    strCompany = "\\" + strCompany;
                if (GARLATORReg.GetCurrConfigVal(strBaseReg + strCompany, ODBC_RES, out strValue) && strValue.IsNotEmpty())
                    return strValue;
                if (strCompanyIn.IsEmpty())
                    strCompanyIn = "(default)";

                if (strValue.IsEmpty() && bCheck)
                    throw new CompanyExc("Information saknas för angivet företag: '" + strCompanyIn + "'" + StringExt.BR(1) + "(ODBC_RES-nyckel saknas.)");
            }
            else if (GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", ODBC_RES, out strValue) && strValue.IsNotEmpty())
                return strValue;
            // Outside company mode, a missing GARLATOR_WWW value falls back to this fixed path.
            return "DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\\ByggData\\resurser.bsm";
        }
        //---------------------------------------------------------------------------------- 
        public static string GetConnectionStringRes()
        //----------------------------------------------------------------------------------
        {
            // Same pattern as GetConnectionString() for ODBC_RES; a CompanyExc from the checked
            // overload is not caught here.
            string strValue;
            if (UseCompanyReg())
            {
                string strComp;
                BaseForm.GetCompany(out strComp);
                return GetConnectionStringRes(strComp);
            }
            else if (GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", ODBC_RES, out strValue) && strValue.Length > 0)
                return strValue;
            return "DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\\ByggData\\resurser.bsm";
        }
        //---------------------------------------------------------------------------------- 
        public static string GetConnectionStringUsers()
        //----------------------------------------------------------------------------------
        {
            // strFrom records which source was chosen and only appears in the log message. In
            // company mode, a CompanyExc from GetConnectionString is caught by the general handler
            // below, logged, and the method returns "".
            string strConnection = "";
            string strFrom = ", GARLATOR_WWW";
            try
            {
                if (UseCompanyReg())
                {
                    strFrom = ", company-reg";
                    string strCompany;
                    BaseForm.GetCompany(out strCompany);
                    strConnection = GetConnectionString(strCompany);
                }
                else if (!GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", ODBC, out strConnection))
                {
                    strFrom = ", default";
                    strConnection = "DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\\ByggData\\users.bsm";
                }

                // For a non-SQL database, the file name is taken off the chosen connection string
                // with RemoveFilenameFromConnection and "users.bsm" is appended, so the users file
                // comes from the same connection rather than from a separate setting.
                if (DBBase.IsSQLDb("") == false)
                {
                    strFrom += ", non SQL";
                    strConnection = DBBase.RemoveFilenameFromConnection(strConnection) + "users.bsm";
                }
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DBBase.GetConnectionStringUsers) " + strFrom.bra(1) + exc.Message, true, true);
            }
            return strConnection;

        }
        //----------------------------------------------------------------------------------  
        public static bool UseCompanyReg()
        //----------------------------------------------------------------------------------
        {
            // Company mode is on only when the "Company" value is exactly "1"; any other text, a
            // missing value, or a read error that is logged gives false. Every connection and path
            // lookup calls this, so each one reads the registry again.
            string strValue = "";
            try
            {
                GARLATORReg.GetCurrConfigVal("Software\\BriviRa WEBTID", "Company", out strValue);
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DBBase.UseCompanyReg) " + exc.Message, true, true);
            }
            return "1" == strValue;
        }
        //---------------------------------------------------------------------------------- 
        public static CONN_PLACE GetConnectionStringPlace(out string strConn)
        //----------------------------------------------------------------------------------
        {
            // COMPANY means the company lookup ran; GetConnectionString is called with bCheck true
            // and no handler here, so a missing value throws CompanyExc. REGISTRY means a
            // non-empty global value was found, and DEFAULT means the fixed objekt string was
            // used.
            CONN_PLACE place = CONN_PLACE.DEFAULT;
            strConn = "";
            if (UseCompanyReg())
            {
                string strCompany;
                BaseForm.GetCompany(out strCompany);
                strConn = GetConnectionString(strCompany);
                place = CONN_PLACE.COMPANY;
            }
            else
            {
                string strValue;
                if (GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", ODBC, out strValue) && strValue.Length > 0)
                {
                    strConn = strValue;
                    place = CONN_PLACE.REGISTRY;
                }
                else
                {
                    strConn = "DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\\ByggData\\objekt.bsm";
                    place = CONN_PLACE.DEFAULT;
                }
            }
            return place;
        }
        //---------------------------------------------------------------------------------- 
        public static string DataPath => Get_DATA_PATH();

        //----------------------------------------------------------------------------------  
        public static string Get_DATA_PATH(string strCompany = "")
        //----------------------------------------------------------------------------------
        {

            // Returns "" when DATA_PATH is not set or when an error is logged. In company mode, a
            // found value is passed to Ftp.DetectUseFtp, and only when that returns true does
            // AddTrailingS run on it; values from the global key are returned unchanged.
            string strDataPath = "";

            bool bDebug = false;

            try
            {

                // Read inside the try so a failure here is logged like any other error.
                bDebug = BaseForm.GetDebug;

                if (UseCompanyReg())
                {
                    string strBaseReg = "Software\\BriviRa WEBTID";
                    if (strCompany.IsNotEmpty())
                        strCompany = "\\" + strCompany;
                    GARLATORReg.GetCurrConfigVal(strBaseReg + strCompany, DATA_PATH, out strDataPath);
                    if (strDataPath.IsNotEmpty())
                    {
                        if (Ftp.DetectUseFtp(out string path, strDataPath))
                            StrFunc.AddTrailingS(ref strDataPath);
                    }


                }
                else
                    GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", DATA_PATH, out strDataPath);

                if (bDebug)
                {
                    // strCompany is logged after the "\\" prefix has been added, so it shows as
                    // "\\name" in company mode.
                    ExceptionEx.LogDebug("\n(Get_DATA_PATH) #3.0 strDataPath: " + strDataPath);
                    ExceptionEx.LogDebug("\n(Get_DATA_PATH) #3.1 strCompany: " + strCompany);
                    ExceptionEx.LogDebug("\n(Get_DATA_PATH) #3.2 Sist i Get_DATA_PATH(): " + strCompany);
                }
            }
            catch (Exception exc)
            {
                ExceptionEx.Log(("(DBBase.Get_DATA_PATH)").br(1) + ("Företag: " + strCompany).br(1) + exc.Message.br(1), true, true);
            }
            return strDataPath;
        }

        //----------------------------------------------------------------------------------  
        public static string GetDataPath(string strCompany, bool bCheck = true)
        //----------------------------------------------------------------------------------
        {

            // Steps: read DATA_PATH; for SQL or DSN databases it is required, and otherwise a
            // missing value is derived from the ODBC connection string. Then a trailing backslash
            // is added for non-FTP paths. An ExceptionUser thrown for a missing value is caught by
            // the handler below, logged, and the path returned is "".
            string strDataPath = "";

            try
            {
                // Called with the company as passed in, so an empty company reads the base key
                // even though the company is looked up just after.
                strDataPath = Get_DATA_PATH(strCompany);

                // With no company given, the SQL/DSN checks and the ODBC fallback use the
                // current form's company.
                if (strCompany.IsEmpty()) BaseForm.GetCompany(out strCompany);

                if (DBBase.IsSQLDb_Comp(strCompany, bCheck) ||
                    DBBase.IsDSN_Comp(strCompany, bCheck))
                {
                    if (strDataPath.IsEmpty() && bCheck)
                        throw new ExceptionUser("Inkomplett installation; '" + DATA_PATH + "' är ej angivet i registret.");
                }
                else
                {
                    if (strDataPath.IsEmpty())
                    {
                        // Everything after "DBQ=" is taken as the file path and reduced to its
                        // folder. For example, "DRIVER={...};DBQ=C:\\ByggData\\objekt.bsm" gives
                        // "C:\\ByggData\\objekt.bsm", then "C:\\ByggData". The backslash step
                        // below turns this into "C:\\ByggData\\".
                        strDataPath = GetConnectionString(strCompany, bCheck);
                        int iPos = strDataPath.IndexOf("DBQ=") + 4;
                        strDataPath = strDataPath.Substring(iPos, strDataPath.Length - iPos);
                        strDataPath = Path.GetDirectoryName(strDataPath);
                    }
                    if (strDataPath.IsEmpty() && bCheck)
                        throw new ExceptionUser("Inkomplett installation; '" + "Databas-path" + " går ej att läsa ur " + DATA_PATH + " eller ODBC. " + "Kontrollera ODBC register-värdet.");
                }

                // FTP paths are left as they are; a local, non-empty path gets exactly one
                // trailing backslash, added only if it does not already end with one.
                if (!Ftp.IsFtp(strDataPath))
                {
                    if (!String.IsNullOrEmpty(strDataPath) && !strDataPath.EndsWith("\\"))
                        strDataPath += "\\";
                }

            }
            catch (Exception exc)
            {
                ExceptionEx.Log(("(DBBase.GetDataPath)").br(1) + (exc.Message).BR(1), true, true);
            }
            return strDataPath;
        }

        //----------------------------------------------------------------------------------  
        public static string RegistryKey
        //----------------------------------------------------------------------------------
        {
            get { return _strRegKey; }
            set { _strRegKey = value; }
        }
    }

    //**************************************************************
    public static class DataRowExt
    //**************************************************************
    {
        #region CloneRow
        //------------------------------------------------------------
        public static DataRow CloneRow(this DataRow rowSource, DataTable dt)
        //------------------------------------------------------------
        {
            // NewRow takes dt's schema but does not add the row to dt; the caller must add it. The
            // array copy is shallow, so reference-type cell values are shared with the source row.
            // ItemArray assignment throws if the source has more values than dt has columns.
            var item = dt.NewRow();
            item.ItemArray = rowSource.ItemArray.Clone() as object[];
            return item;
        }
        #endregion CloneRow

        #region GetValue
        //------------------------------------------------------------
        public static string GetValue(this DataRow row, string strKey, int iMaxSz = 0)
        //------------------------------------------------------------
        {
            // Same as GetStr, under another name.
            return GetStr(row, strKey, iMaxSz);
        }
        //------------------------------------------------------------
        public static string GetStr(this DataRow row, string strKey, int iMaxSz = 0)
        //------------------------------------------------------------
        {
            // Conversion rules: null or DBNull gives "", a DateTime is formatted by FormatDate,
            // and anything else uses ToString with optional truncation. A missing column throws
            // inside the try, is logged, and gives "".
            string strValue = "";
            try
            {
                if (row[strKey] == null)
                    return "";

                System.TypeCode typeCode = Type.GetTypeCode(row[strKey].GetType());
                switch (typeCode)
                {
                    case (System.TypeCode.DBNull):
                        return "";

                    case (System.TypeCode.DateTime):
                        DateTime dt = (DateTime)row[strKey];
                        // A value at midnight prints as a date only; any other time, such as
                        // 10:30:00, prints with the time.
                        if (dt.TimeOfDay.TotalSeconds < 1)
                            strValue = dt.FormatDate(Date.DateFormatType.ISODATE);
                        else
                            strValue = dt.FormatDate(Date.DateFormatType.DATETIME);
                        return strValue;

                    default:
                        strValue = (string)row[strKey].ToString();
                        // iMaxSz 0 or below means no limit. Otherwise the result is cut to iMaxSz
                        // characters, so with iMaxSz 5, "abcdefg" gives "abcde".
                        if (iMaxSz > 0 && strValue.Length > iMaxSz)
                            strValue = strValue.Substring(0, iMaxSz);
                        return strValue;

                }
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DataRowExt.GetStr) " + StringExt.BR(1) + exc.Message, false, true);
            }
            return "";
        }
        //------------------------------------------------------------
        public static string GetValue(this DataRow row, int iField, int iMaxSz = 0)
        //------------------------------------------------------------
        {
            // Same as the index-based GetStr, under another name.
            return GetStr(row, iField, iMaxSz);
        }
        //------------------------------------------------------------
        public static string GetStr(this DataRow row, int iField, int iMaxSz = 0)
        //------------------------------------------------------------
        {
            // Same rules as the key-based GetStr; an index outside the columns throws inside the
            // try, is logged, and gives "".
            string strValue = "";
            try
            {
                if (row[iField] == null)
                    return "";

                Object o = row[iField];

                System.TypeCode typeCode = Type.GetTypeCode(o.GetType());
                switch (typeCode)
                {
                    case (System.TypeCode.DBNull):
                        return "";

                    case (System.TypeCode.DateTime):
                        DateTime dt = (DateTime)row[iField];
                        if (dt.TimeOfDay.TotalSeconds < 1)
                            strValue = dt.FormatDate(Date.DateFormatType.ISODATE);
                        else
                            strValue = dt.FormatDate(Date.DateFormatType.DATETIME);
                        return strValue;

                    default:
                        strValue = (string)row[iField].ToString();
                        if (iMaxSz > 0 && strValue.Length > iMaxSz)
                            strValue = strValue.Substring(0, iMaxSz);
                        return strValue;

                }
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DataRowExt.GetStr) " + StringExt.BR(1) + exc.Message, false, true);
            }
            return "";
        }
        #endregion

        #region Set data
        //---------------------------------------------------------------------
        public static bool SetValue(this DataRow row, string strField, string strValue)
        //---------------------------------------------------------------------
        {
            try
            {
                // The DataRow setter converts the string to the column's type; a failed
                // conversion, such as "abc" into an integer column, is logged and the method
                // returns false.
                row[strField] = strValue;
                return true;
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DataRowExt.SetValue) " + StringExt.BR(1) + exc.Message, true, true);
            }
            return false;
        }
        //---------------------------------------------------------------------
        public static bool SetValue(this DataRow row, string strField, double dValue)
        //---------------------------------------------------------------------
        {
            try
            {
                // Stored as a double and converted to the column's type by the setter; a failure
                // is logged and gives false.
                row[strField] = dValue;
                return true;
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DataRowExt.SetValue) " + StringExt.BR(1) + exc.Message, true, true);
            }
            return false;
        }
        //---------------------------------------------------------------------
        public static bool SetDate(this DataRow row, string strField, string strDate)
        //---------------------------------------------------------------------
        {
            try
            {
                // An empty date clears the cell to DBNull instead of storing ""; any other text is
                // left to the column to convert, and a failure is logged and gives false.
                if (strDate.IsEmpty())
                    row[strField] = DBNull.Value;
                else
                    row[strField] = strDate;
                return true;
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DataRowExt.SetValue) " + StringExt.BR(1) + exc.Message, true, true);
            }
            return false;
        }
        #endregion Set data

        #region GetShortDate
        //------------------------------------------------------------
        public static string GetShortDate(this DataRow row, string strKey)
        //------------------------------------------------------------
        {
            // A null or DBNull cell gives today's date, not "", in the current culture's short
            // date pattern. A cell holding anything other than a DateTime fails the cast, is
            // logged, and gives "".
            string strValue = DateTime.Now.ToShortDateString();
            try
            {
                if (row[strKey] != null && Type.GetTypeCode(row[strKey].GetType()) != TypeCode.DBNull)
                {
                    strValue = ((DateTime)row[strKey]).ToShortDateString();
                    return strValue;
                }
                return strValue;
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DataRowExt.GetShortDate) " + StringExt.BR(1) + exc.Message, true, true);
            }
            return "";
        }
        #endregion

        #region GetInt
        //------------------------------------------------------------
        private static int GetInt(object oVal, int iDefault = 0)
        //------------------------------------------------------------
        {
            // iDefault is returned only for null or DBNull. Once parsing starts, int.TryParse
            // writes 0 on failure, so text that never parses gives 0. Spaces are stripped first,
            // so "1 234" gives 1234. A second try runs the text through StringExt.AdjDec with 0
            // decimals and parses that result.
            try
            {
                int iRet = iDefault;
                if (oVal != null && Type.GetTypeCode(oVal.GetType()) != TypeCode.DBNull)
                {
                    string strValue = oVal.ToString();
                    if (strValue.IndexOf(" ") != -1)
                        strValue = strValue.Replace(" ", "");
                    if (!int.TryParse(strValue, out iRet))
                    {
                        strValue = StringExt.AdjDec(strValue, 0, "", false);
                        int.TryParse(strValue, out iRet);
                    }
                }
                return iRet;
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DataRowExt.GetInt) " + StringExt.BR(1) + exc.Message, true, true);
            }
            return iDefault;
        }
        //------------------------------------------------------------
        public static int GetInt(this DataRow row, string strKey, int iDefault = 0)
        //------------------------------------------------------------
        {
            // row[strKey] is read before the helper's try, so a missing column throws to the
            // caller instead of being logged.
            return GetInt(row[strKey], iDefault);
        }
        //------------------------------------------------------------
        public static int GetInt(this DataRow row, int nCol, int iDefault = 0)
        //------------------------------------------------------------
        {
            // As above, an index outside the columns throws to the caller.
            return GetInt(row[nCol], iDefault);
        }

        #endregion GetInt


        #region GetDouble
        //------------------------------------------------------------
        public static double GetDouble(object oVal, double dDefault = 0)
        //------------------------------------------------------------
        {
            // The text goes through StrFunc.FixDoubleDecimal before double.TryParse, which uses
            // the current culture. A failed parse writes 0, so dDefault survives only for null or
            // DBNull.
            double dRet = dDefault;
            try
            {
                if (oVal != null && Type.GetTypeCode(oVal.GetType()) != TypeCode.DBNull)
                {
                    string strValue = oVal.ToString();
                    StrFunc.FixDoubleDecimal(ref strValue);
                    double.TryParse(strValue, out dRet);
                }
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DataRowExt.GetDouble) " + StringExt.BR(1) + exc.Message, true, true);
            }
            return dRet;
        }
        //---------------------------------------------------------------------
        public static bool IsValueEmpty(this DataRow row, string strKey)
        //---------------------------------------------------------------------
        {
            // True for null, DBNull or text of length 0; whitespace counts as a value. A missing
            // column is logged and reported as not empty.
            try
            {
                object oVal = row[strKey];
                if (oVal == null || Type.GetTypeCode(oVal.GetType()) == TypeCode.DBNull)
                    return true;

                string strValue = oVal.ToString();
                if (strValue.Length == 0)
                    return true;
            }
            catch (Exception exc)
            {
                ExceptionEx.Log("(DataRowExt.IsValueEmpty) " + StringExt.BR(1) + exc.Message, false, true);
            }
            return false;
        }

        //------------------------------------------------------------
        public static double GetDouble(this DataRow row, string strKey, double dDefault = 0)
        //------------------------------------------------------------
        {
            // The column lookup happens outside GetDouble's try, so a missing column throws to the
            // caller.
            return GetDouble(row[strKey], dDefault);
        }
        //------------------------------------------------------------
        public static double GetDouble(this DataRow row, int nCol, int dDefault = 0)
        //------------------------------------------------------------
        {
            // The int default is widened to double before it is passed on.
            return GetDouble(row[nCol], dDefault);
        }
        #endregion GetDouble

    }
}
