/*
 * Static helpers that find the program's databases and settings and read or write values in them.
 * Connection strings from the base class are searched for substrings to tell SQL-server, DSN and
 * file-based (DBQ=) setups apart, and that choice decides how folder and file paths are built.
 * Per-company settings are kept under HKEY_CURRENT_CONFIG, either in a company subkey of a shared
 * root key or in the fallback key "GARLATOR_WWW", depending on UseCompanyReg. Each database helper
 * opens its own OdbcConnection from a connection string, runs one statement through the OdbcEx
 * helpers and closes it, while the overloads that take an OdbcConnection work on the caller's open
 * connection instead. Nearly every method catches all exceptions, logs them through
 * ExceptionEx.Log and returns a default, so callers see empty strings, -1 or true instead of an
 * error.
 */
using System;
using System.Collections;
using System.IO;
using System.Data.Odbc;
using System.Diagnostics;		// Debug.
using Microsoft.Win32;			// Registry
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;

namespace GARLATOR 
{ 
  /// <summary>
  /// Derives from ConnectionStringWEBTID so that its connection-string getters, registry value
  /// names (ODBC, ODBC_RES, DATA_PATH) and settings can be used without qualification. Every member
  /// here is static.
  /// </summary>
  public class DBBase : ConnectionStringWEBTID 
  { 

    /// <summary>
    /// The TYP_ values are the pt argument of Prop_GetValue and Prop_SaveValue and choose which
    /// Properties column is read or written. Their numbering differs from PROP_TYP at the end of
    /// the class, so values from the two sets cannot be swapped.
    /// </summary>
    public const int		TYP_STRING		= 1;
    public const int		TYP_DOUBLE		= 2;
    public const int		TYP_LONG		  = 3;
    public const int		TYP_DATETIME	= 4;
    public const int		TYP_DATE		  = 5;
    /// <summary>
    /// Selects the mMemoValue column, which Prop_SaveValue writes with no length limit.
    /// </summary>
    public const int    TYP_LONGSTRING      = 6;	// Memo.

    // Värden för funktionsfältet i Properties-tabellen.
    public const int		FUNC_WEBTID		        = 2000;		
    public const int		FUNC_INVENTARIE	      = 3000;	
    /// <summary>
    /// Registry value name read by Get_ScanLevFaktPath and written by SetScanLev. Renaming it would
    /// leave values that are already stored unread.
    /// </summary>
    public const string ScanLevFaktPath         = "ScanLevFaktPath";

    /// <summary>
    /// These folder names end in a backslash so they can be added straight onto a data path that
    /// already ends in one, as GetTemplPath and GetEgnaRapporterPath do.
    /// </summary>
    public const string EgnaRapporter           = @"Egna rapporter\";
    public const string Templ                   = @"Templ\";
    public const string AVS_GRUNDLAYOUT         = @"Avstam\Grundlayout\";
    public const string ALL_PRJS                = "Alla Projekt";



/******************************************************************************
 * OpenDB
 * 
 * Öppnar uppkopplad databas.
/******************************************************************************/
   private static bool OpenDB(ref OdbcConnection conn)
   {
      // Hands the full connection string to ChangeDatabase. Any exception is logged and swallowed,
      // and the method returns true either way, so the result does not show whether the switch
      // worked.
      try
      {
         string strConn = GetConnectionString();
         conn.ChangeDatabase(strConn);
      }
      catch (System.Exception e)
      {
        ExceptionEx.Log("(DBBase.OpenDB) " + e.Message);
      }
      
      return true;
    }


    // 160705 För SQL-server.
    public static bool IsSQLDb(string strConn = "")
    {
      // An empty argument means the current connection string from the base class is tested.
      if (strConn.IsEmpty())
        strConn = GetConnectionString();

      // The test is a case-insensitive search for "SQL" anywhere in the string, so "DRIVER={SQL
      // Server};SERVER=s" gives true. A match inside a path or a database name counts as well.
      return strConn.IndexOf("SQL", StringComparison.OrdinalIgnoreCase) > -1;
    }

    // 220705 För SQL-server.
    public static bool IsSQLDb_Comp(string strCompany = "", bool bCheck = true)
    {
      // Runs the same test on a given company's connection string, passing strCompany and bCheck
      // to the base-class getter unchanged.
      return IsSQLDb(GetConnectionString(strCompany, bCheck));
    }

    // 160705 För SQL-server.
    public static bool IsDSN()
    {
      // True when "DSN" appears anywhere in the string, ignoring case, e.g. "DSN=Tid;UID=u". A
      // SQL-server string can also hold "DSN=", which is why GetDbFullPath tests IsSQLDb first.
      string conn = GetConnectionString();
      return conn.IndexOf("DSN", StringComparison.OrdinalIgnoreCase) > -1;
    }

    public static bool IsDSN_Comp(string strCompany = "", bool bCheck = true)
    {
      // Same DSN substring test, run on the connection string of the named company.
      string conn = GetConnectionString(strCompany, bCheck);
      return conn.IndexOf("DSN", StringComparison.OrdinalIgnoreCase) > -1;
    }

    public static ArrayList GetCompanies()
    {
      ArrayList list = new ArrayList();
      // Each subkey under the company root in HKEY_CURRENT_CONFIG counts as one company name.
      // CreateSubKey opens the key or creates it empty, so when no company is set up the result is
      // an empty list and the call does not fail.
      RegistryKey CompKey = Registry.CurrentConfig.CreateSubKey(@"Software\BriviRa WEBTID");

      string[] strCompanys = CompKey.GetSubKeyNames();
      foreach (string str in strCompanys)
        list.Add(str);
      return list;
    }

    /******************************************************************************
    * @brief    Returnera registernyckeln till ConnectionString
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    ******************************************************************************/
    public static string GetConnectionStringKey(string strCompany)
    {
      // Three cases. With the company registry on and a name given, the result is the root plus
      // "\name", e.g. "Norr" gives root + "\Norr". With it on and no name, the root alone is
      // returned. With it off, the fixed fallback key is returned whatever the name.
      if (UseCompanyReg() && strCompany.IsNotEmpty())
      {
        if (strCompany.Length > 0)
          strCompany = @"\" + strCompany;

        return @"Software\BriviRa WEBTID" + strCompany;
      } else if (UseCompanyReg() && strCompany.IsEmpty())
      {
        return @"Software\BriviRa WEBTID";

      } else // For fallback.
      {
        // With company keys off, every company shares this single key, which
        // SafeSave_GARLATOR_WWW, Test and Debug_reg also use.
        return "GARLATOR_WWW";
      }
    }

    /******************************************************************************
     * @brief    Extraherar databas-namnet från en anslutningssträng.
     * 
     * @locale
     * @param    strConn 
     * @return    
     * @retval   
    /******************************************************************************/
    public static string GetDatabaseNameFromConnectionString(string strConn)
    {
      // Keeps the text after "DATABASE=" and cuts it at the following semicolon using the
      // StringExt helpers. GetConnectionDatabase reaches the same part through GetConnectionPart,
      // which matches the name case-insensitively.
      string str = strConn.FindEraseBegin("DATABASE=");
      str = str.FindEraseRest(";");
      return str;
    }


    /********************************************************************
      * GetConnectionPart
      * 
      * Hämta del av connection string.
      *
      * In: Connection string.
      *      Delens namn.
      *
      * Ret: Delens värde.
     ********************************************************************/
    public static string GetConnectionPart(string strConnection, string strPartName)
    {
      // Node har "=" på slutet.
      if (strPartName.Right(1) != "=")
        strPartName += "=";

      // Stays empty when the part is absent or when parsing throws, so callers cannot tell
      // "missing" from "present but empty".
      string strRet = "";

      try
      {
        // Sök positionen numera.
        int pos = strConnection.IndexOf(strPartName, StringComparison.OrdinalIgnoreCase);

        // Example: in "DSN=Tid;DATABASE=Proj;UID=x" with part "database", the name becomes
        // "database=" and is found at 8. pos moves to 17, the next ';' is at 21, and Substring(17,
        // 4) returns "Proj".
        if (pos <= -1)	// Hittades inte.
          return strRet;

        // Moves past "name=" so only the value is taken.
        pos += strPartName.Length;

        // Nu hurvudet. Vi vet ju inte alltid var "DSN=.." slutar.
        // I FTP (5.38) så slutar DSN= med "windows-1252" utan semikolon, vilket förstörde resten av 
        // connection-string så databasen hamnade under c:\WINDOWS!
        // 

        int posSemi = strConnection.IndexOf(";", pos);
        // With no semicolon after the value, posSemi is -1 and the rest of the string is returned,
        // so a last part without a trailing ';' still reads right. If the semicolon comes directly
        // after "=", posSemi equals pos and the else branch returns the remainder starting at that
        // semicolon, e.g. "DATABASE=;UID=x" gives ";UID=x".
        if (posSemi > pos)
          strRet = strConnection.Substring(pos, posSemi - pos);
        else
          strRet = strConnection.Substring(pos);
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.GetConnectionPart) " + e.Message); }

      return strRet;
    }


    /// <summary>
    /// Thin wrapper over GetConnectionPart that adds its own catch-and-log.
    /// </summary>
    public static string GetConnectionDatabase(string strConnection)
    {
      string strRet = "";

      try
      {
        strRet = GetConnectionPart(strConnection, "DATABASE");
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.GetConnectionDatabase) " + e.Message); }

      return strRet;
    }


    // 160629 Returnera enbart odbc-drivern om angiven.
    // 210205 Strängen börjar med DSN= eller DRIVER=.
    public static string GetConnectionDriver(string strDriverName)
    {
      // The argument is a full connection string, not a driver name. It is narrowed down to the
      // driver part when that part can be found.
      try
      {
        int iStart = 0;
        int iEnd = 0;

        // Non-SQL strings are expected as "DRIVER={name};", and the text between the braces is
        // returned, e.g. "DRIVER={X Driver};DBQ=c:\a.mdb" gives "X Driver". SQL strings are cut
        // after "DRIVER=" up to the next ';', so "DRIVER={SQL Server};SERVER=s" gives "{SQL
        // Server}" with the braces kept.
        if (!IsSQLDb(strDriverName))
        {
          iStart = strDriverName.IndexOf("DRIVER={", StringComparison.OrdinalIgnoreCase) + ("DRIVER={").Length;
          iEnd = strDriverName.IndexOf("};", iStart);
        }
        else
        {// SQL-servern
          iStart = strDriverName.IndexOf("DRIVER=", StringComparison.OrdinalIgnoreCase) + ("DRIVER=").Length;
          iEnd = strDriverName.IndexOf(";", iStart);
        }

        // The input is replaced by the slice only when a closing marker lies after the start
        // position. Otherwise the whole connection string comes back as given.
        if (iStart != -1 && iEnd != -1 && iEnd > iStart)
          strDriverName = strDriverName.Substring(iStart, iEnd - iStart);
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.GetConnectionDriver) " + e.Message); }

      return strDriverName;
    }
    /// <summary>
    /// Uses the current connection string. CheckDBDriver relies on this overload.
    /// </summary>
    public static string GetConnectionDriver()
    {
      return GetConnectionDriver(GetConnectionString());
    }


    /// <summary>
    /// Reads and writes the debug flag kept on SysInst. This is separate from Debug_reg, which
    /// reads a registry value.
    /// </summary>
    public static bool IsDebug
    {
      get
      {
        return SysInst.Debug;
      }

      set
      {
        SysInst.Debug = value;
      }
    }
    /******************************************************************************
     * GetPathNameFromConnection
     * 
     *
     * @brief     Returnera pathname för Byggsam.mdb innehållande en connection String.
     * 
     * @locale
     * @param     
     * @return    string
     * @retval    
    /******************************************************************************/
    public static string GetPathNameFromConnection(string strConn)
    {
      // Example: "DRIVER={d};DBQ=C:\Data\Db.mdb" gives "C:\Data\", ending in a backslash. The iPos
      // > 0 test means "DBQ=" at the very start of the string is treated as not found, and the
      // input is returned unchanged.
      int iPos = strConn.IndexOf("DBQ=", StringComparison.CurrentCultureIgnoreCase);

      if (iPos > 0)
        iPos += 4;

      // Despite its name, iLen is the position of the last backslash. The length iLen - iPos + 1
      // keeps that backslash in the result.
      int iLen = strConn.LastIndexOf("\\");

      string strRetPathName = strConn;
      if (iPos > 0 && iLen > iPos)
        strRetPathName = strConn.Substring(iPos, iLen - iPos + 1);

      return strRetPathName;
    }


    /******************************************************************************
     * RemoveFilenameFromConnection
     * 
     * @brief     Returnera pathname från given connection string.
     * 
     * @locale
     * @param     
     * @return    string
     * @retval    
    /******************************************************************************/
    public static string RemoveFilenameFromConnection(string strConn)
    {
      // Works on the whole string, not only the DBQ part. "C:\Data\x.mdb" gives "C:\Data\",
      // everything after the last backslash is dropped.
      int iLastPos = strConn.LastIndexOf("\\");

      string strRetPathName = strConn;
      // A backslash at index 2 or earlier leaves the string unchanged, so a bare root like "c:\"
      // is returned as it is.
      if (iLastPos > 2)   // "@c:\"
        strRetPathName = strConn.Substring(0, iLastPos + 1);

      return strRetPathName;
    }


    // Ex: @"C:\Source\Farm\Database\". Varje database har sin power!
    public static string GetDbPath()
    {
      string strDB = "";

      // SQL and DSN connection strings hold no file path, so the folder must come from the
      // DATA_PATH registry value. When it is missing, ExceptionUser is thrown and is not caught
      // here.
      if (IsSQLDb("") || IsDSN())
      {
        strDB = Get_DATA_PATH("");
        if (strDB.IsEmpty())
          throw new ExceptionUser("Inkomplett installation; 'DATA_PATH' är ej angivet i registret.");
      }
      else
      {
        // Hämta connection-strängen.
        strDB = GetConnectionString(); 	// Byggsam.mdb innehåller sökvägen.

        // File-based setup: everything after "DBQ=" is taken as the file path, so any parts after
        // DBQ in the string would become part of the path.
        int x = strDB.IndexOf("DBQ=") + 4;

        strDB = strDB.Substring(x, strDB.Length - x);

        // GetDirectoryName drops the file name and its separator, e.g. "C:\Data\Db.mdb" gives
        // "C:\Data".
        strDB = Path.GetDirectoryName(strDB);

        if (strDB.IsEmpty())
          throw new ExceptionUser("Inkomplett installation; 'Databas-path går ej att läsa ur ODBC. Kontrollera ODBC register-värdet.");
      }

      // FTP paths get no backslash added. Every other non-empty path ends with exactly one, e.g.
      // "C:\Data" becomes "C:\Data\".
      if (!Ftp.IsFtp(strDB)) // Not ends with "@".
      {
        if (!string.IsNullOrEmpty(strDB) && !strDB.EndsWith(@"\"))
          strDB += @"\";
      }

      return strDB;
    }

    // Filplats för templat-filer - placerade i "DbPath\Templ".
    public static string GetTemplPath(string strCompany)
    {
      string strPath = "";
      try
      {
        // With FTP on, the data path is skipped and only the relative "Templ\" is returned. If
        // GetDataPath throws, the result is "", because the folder name is added after that call.
        if (!BaseForm.UseFtp)
          strPath = ConnectionStringWEBTID.GetDataPath(strCompany);
        strPath += Templ;  // @"Templ\";
      }
      catch (System.Exception e)
      {
        ExceptionEx.Log("(DBBase.GetTemplPath)".br(1) + e.Message.BR(1));
      }
      return strPath;
    }

    // Filplats för egna rapporter - placerade i "DbPath\Egna rapporter".
    public static string GetEgnaRapporterPath(string strCompany)
    {
      string strPath = "";
      try
      {
        // Same pattern as GetTemplPath: the company data path plus "Egna rapporter\", or only the
        // relative folder when FTP is used.
        if (!BaseForm.UseFtp)
          strPath = ConnectionStringWEBTID.GetDataPath(strCompany);
        strPath += EgnaRapporter; // @"Egna rapporter";
      }
      catch (System.Exception e)
      {
        ExceptionEx.Log("(DBBase.GetEgnaRapporterPath)".br(1) + e.Message.BR(1));
      }
      return strPath;
    }

    // Kan använda registern. ny switch.
    public static bool Test()
    {
      // Stays empty if the lookup throws, which makes the result false.
      string str = "";
      try
      {
        string company;
        BaseForm.GetCompany(out company);

        // Builds the same key as GetDataPathKey, the root plus "\company" or the fallback key. If
        // the key layout changes, this copy must be changed to match.
        if (ConnectionStringWEBTID.UseCompanyReg())
        {
          string strKey = @"Software\BriviRa WEBTID";

          if (company.IsNotEmpty())
            company = @"\" + company;

          GARLATORReg.GetCurrConfigVal(strKey + company, "test", out str);
        }
        else
          GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", "test", out str);

      } catch (System.Exception e) { ExceptionEx.Log(StringExt.br("(DBBase.Test)",1) + e.Message); }

      // True only when the stored value is exactly "1". A missing value, any other text or a
      // logged error gives false.
      return (str == "1");

    }

    // Se om loggning (debug) ska göras.
    public static bool Debug_reg()
    {
      // Same registry lookup as Test, but for the "debug" value. Only "1" turns logging on.
      string str = "";
      try
      {
        string company;
        BaseForm.GetCompany(out company);

        if (ConnectionStringWEBTID.UseCompanyReg())
        {
          string strKey = @"Software\BriviRa WEBTID";

          if (company.IsNotEmpty())
            company = @"\" + company;

          GARLATORReg.GetCurrConfigVal(strKey + company, "debug", out str);
        }
        else
          GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", "debug", out str);

      } catch (System.Exception e) { ExceptionEx.Log(StringExt.bra("(DBBase.Debug_reg)", 1) + e.Message); }

      return (str == "1");
    }

    /******************************************************************************
    * @brief   Hämta DbRegKey. Tidigare GetProfileKey.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    ******************************************************************************/
    public static string GetDataPathKey(string strCompany = "")
    {
      // An empty company is replaced by the current company from BaseForm. So, unlike
      // GetConnectionStringKey, an empty argument does not lead to the root key alone: with
      // current company "Syd" and company keys on, the result is root + "\Syd".
      if (strCompany.IsEmpty()) BaseForm.GetCompany(out strCompany);
      if (ConnectionStringWEBTID.UseCompanyReg())
      {
        string strKey = @"Software\BriviRa WEBTID";

        if (strCompany.IsNotEmpty())
          strCompany = @"\" + strCompany;

        return strKey + strCompany;
      }
      else
        return "GARLATOR_WWW";
    }

    /******************************************************************************
    * @Brief    Returnera sökvägen till mapp för att leta efter fakturor.
    * 
    *******************************************************************************/
    public static string Get_ScanLevFaktPath(string strCompany, bool bDbAlso = false)
    {
      string strPath = "";
      // The registry value under the company's key comes first.
      GARLATORReg.GetCurrConfigVal(GetDataPathKey(strCompany), ScanLevFaktPath, out strPath);

      // The database's GlobalReg setting is the fallback only when bDbAlso is set. The single &
      // evaluates both sides, but both are plain bools, so the result matches &&.
      if (strPath.IsEmpty() & bDbAlso)
        ReadGlobalReg("FAKTURA_SÖKVÄG", out strPath, ""); // Den absoluta grunden.

      return strPath;
    }

    /// <summary>
    /// The overload without arguments uses the current company and always includes the database
    /// fallback.
    /// </summary>
    public static string Get_ScanLevFaktPath()
    {
      string company;
      BaseForm.GetCompany(out company);
      return Get_ScanLevFaktPath(company, true);
    }

    public static bool GetGarlatorUser(Hashtable hash, int nId)
    {
      // The hash is cleared first, so values from an earlier call never survive a failed lookup.
      hash.Clear();
      bool bRet = false;
      try
      {
        // Reads from the users database (GetConnectionStringUsers), not the main database.
        using (OdbcConnection CONN = new OdbcConnection(GetConnectionStringUsers()))
        {
          CONN.Open();

          // DoProperSQLWhere formats the nId condition for the dialect of the connected database.
          string strWhere = OdbcEx.DoProperSQLWhere("nId", nId.ToString(), OdbcEx.SQL_FIELD.NUMERIC, CONN);
          string strSQL = string.Format("SELECT * FROM Users WHERE {0}", strWhere);
          bRet = OdbcEx.ReadRecord(strSQL, hash, CONN);

          CONN.Close();
        }
      }
      catch (System.Exception e) { ExceptionEx.Log("(DB.GetAnstalld) " + e.Message); }

      // The result of ReadRecord, or false after a logged exception.
      return bRet;
    }


    // Spara standard-parametrar i sökvägs i registret.
    public static void SafeSave_GARLATOR_WWW(string strOdbc, string strOdbcRes, string strDataPath)
    {
      try
      {
        // Kontrollera först om finns redan.
        string strVal = "";
        // Defaults are written only when neither ODBC_RES nor DATA_PATH already holds a non-empty
        // value, so an existing installation is never overwritten. The ODBC value itself is not
        // checked.
        if (GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", ODBC_RES, out strVal) && strVal.Length > 0)
          return;

        if (GARLATORReg.GetCurrConfigVal("GARLATOR_WWW", DATA_PATH, out strVal) && strVal.Length > 0)
          return;


        RegistryKey agKey;

        // Always writes to the fallback key, whatever the company setting.
        agKey = Registry.CurrentConfig.CreateSubKey("GARLATOR_WWW");

        agKey.SetValue(ODBC, strOdbc);
        agKey.SetValue(ODBC_RES, strOdbcRes);
        // The @ in front of strDataPath only marks a verbatim identifier and has no effect on the
        // value.
        agKey.SetValue(DATA_PATH, @strDataPath);
      }
      catch (System.Exception e) { ExceptionEx.Log("(DB.SafeSave_GARLATOR_WWW) " + e.Message); }
    }


    /******************************************************************************
    * Company
    * 
    * Sätt om företagsnyckel ska användas och skapa företagets nyckel i registret.
    ******************************************************************************/
    public static void SetCompany(string strCompany, bool bCompany)
    {
      try
      {
        string keyStr = @"Software\BriviRa WEBTID";
        RegistryKey rkey = Registry.CurrentConfig.CreateSubKey(keyStr);

        // Stores the switch as the text "1" or "0" under the company root.
        rkey.SetValue("Company", bCompany ? "1" : "0");

        // The company's subkey is created empty, and only when company keys are turned on and a
        // name is given. SetDataPath, SetODBCKey and the other setters fill it later.
        if (bCompany && strCompany.IsNotEmpty())
        {
          keyStr = @"Software\BriviRa WEBTID\" + strCompany;

          rkey = Registry.CurrentConfig.CreateSubKey(keyStr);
        }
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.SetCompany) " + e.Message); }
    }
    /******************************************************************************
     * SetDataPath
     * 
     * @brief     Sätt sökväg till databasen i registret för aktuellt företag.
     * 
     * @locale
     * @param     kolla
     * @return    true/false
     * @retval   
    /******************************************************************************/
    public static bool SetDataPath(string strDataPath, string strCompany)
    {
      try
      {
        // The key comes from GetDataPathKey, so an empty company means the current company. The
        // method returns true even when the write failed and was only logged.
        string strKeyDataPath = GetDataPathKey(strCompany);
        RegistryKey rkey = Registry.CurrentConfig.CreateSubKey(strKeyDataPath);
        rkey.SetValue(DATA_PATH, strDataPath);
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.SetDataPath) " + e.Message); }

      return true;
    }

    /******************************************************************************
     * Set_ScanLevFaktPath
     * 
     * @brief     Sätt sökväg till avskannad fakturor registret för aktuellt företag. 
     * 
     * @locale
     * @param     kolla
     * @return    true/false
     * @retval   
    /******************************************************************************/
    public static bool SetScanLev(string strVal, string strCompany)
    {
      try
      {
        // Same key choice as SetDataPath. It writes the value that Get_ScanLevFaktPath reads
        // first.
        string strKeyPath = GetDataPathKey(strCompany);
        RegistryKey rkey = Registry.CurrentConfig.CreateSubKey(strKeyPath);
        rkey.SetValue(ScanLevFaktPath, strVal);
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.SetScanLev) " + e.Message); }

      return true;
    }

    /******************************************************************************
    * @Brief    Spara ODBC nyckel i registret.
    * 
    * @locale
    * @param    strCompany är företaget
    * @return    
    * @retval   
    *******************************************************************************/
    public static void SetODBCKey(string strConnStr, string strCompany)
    {
      try
      {
        // The key comes from GetConnectionStringKey, where an empty company means the root key
        // itself. This differs from SetDataPath, which substitutes the current company.
        string strKey = GetConnectionStringKey(strCompany);
        RegistryKey Key = Registry.CurrentConfig.CreateSubKey(strKey);
        Key.SetValue(ODBC, strConnStr);
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.SetODBCKey) " + e.Message); }
    }


    /******************************************************************************
    * @Brief    Spara ODBC_RES nyckel i registret.
    *******************************************************************************/
    public static void SetODBCResKey(string strConnStr, string strCompany)
    {
      try
      {
        // Same key choice as SetODBCKey, but stores the resource connection string under ODBC_RES.
        string strKey = GetConnectionStringKey(strCompany);
        RegistryKey Key = Registry.CurrentConfig.CreateSubKey(strKey);
        Key.SetValue(ODBC_RES, strConnStr);
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.SetODBCResKey) " + e.Message); }
    }


    /******************************************************************************
    * @Brief    Hämta en profilsträng ur användarens register.
    *******************************************************************************/

    public static void WinApp_GetProfileString(out string strOut, string strSection, string strKey)
    {
      strOut = "";

      // With no base-class RegistryKey set, the result is an empty string and the registry is not
      // read.
      if (ConnectionStringWEBTID.RegistryKey.IsEmpty())
        return; 

      string REG_Software = @"Software\" + ConnectionStringWEBTID.RegistryKey;
      // Path pattern: Software\<RegistryKey>\BYGGsamordnaren\<section>. This prefix ends in a
      // backslash so the section can be added directly, and strKey names the value read through
      // GetCurrUserVal.
      string REG_GARLATOR = REG_Software + "\\BYGGsamordnaren\\";
      string REG_Key = REG_GARLATOR + strSection;

      GARLATORReg.GetCurrUserVal(REG_Key, strKey, out strOut, "");
    }

    public static long GetFieldLength(string strField, string strRecord, string strConn)
    {
      // -1 means the connection or the lookup failed.
      long fieldLen = -1;

      try
      {
        using (OdbcConnection CONN = new OdbcConnection (strConn))
        {
          CONN.Open();
          fieldLen = OdbcEx.GetFieldLength(strField, strRecord, CONN);
          CONN.Close();
        }

      } catch (System.Exception e) { ExceptionEx.Log("(DBBase.GetFieldLength) " + e.Message); }

      return fieldLen;
    }
    /// <summary>
    /// Uses the current main connection string.
    /// </summary>
    public static long GetFieldLength(string strField, string strRecord)
    {
      return GetFieldLength(strField, strRecord, GetConnectionString());
    }


    // Ex: @"C:\Source\Farm\Database\Byggsam.mdb"
    public static string GetDbFullPath() 
    {
      string strDBFile = "";

      // SQL is tested before DSN because a SQL-server string may also contain "DSN". For SQL, the
      // result is only the DATA_PATH folder with a trailing backslash and no file name.
      if (IsSQLDb(""))
      {
        strDBFile = Get_DATA_PATH("");
        if (string.IsNullOrEmpty(strDBFile))
          throw new ExceptionUser("Inkomplett installation; 'DATA_PATH' är ej angivet i registret. Krävs vid SQL-server.");

        if (!string.IsNullOrEmpty(strDBFile) && !strDBFile.EndsWith(@"\"))
          strDBFile += @"\";
      }
      else if (IsDSN())
      {
        // DSN setups use the DATA_PATH folder plus the fixed file "objekt.bsm", e.g. "C:\Data"
        // gives "C:\Data\objekt.bsm".
        strDBFile = Get_DATA_PATH("");
        if (string.IsNullOrEmpty(strDBFile))
          throw new ExceptionUser("Inkomplett installation; 'DATA_PATH' är ej angivet i registret. Krävs vid DSN.");

        if (!string.IsNullOrEmpty(strDBFile) && !strDBFile.EndsWith(@"\"))
          strDBFile += @"\";

        strDBFile += "objekt.bsm";
      }
      else
      {
        // Hämta connection-strängen.
        strDBFile = GetConnectionString(); 	// Byggsam.mdb innehåller sökvägen.

        // File-based setup: the full file path after "DBQ=", e.g. "C:\Data\Db.mdb". Unlike
        // GetDbPath, the file name is kept.
        int x = strDBFile.IndexOf("DBQ=") + 4;

        strDBFile = strDBFile.Substring(x, strDBFile.Length - x);
      }


      return strDBFile;
    }

    /******************************************************************************
    * @Brief    Hämta sökvägen till GARLATORInst.lay, returnerar "\\BYGGsamordnaren_DB\\" på 5.27.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    *******************************************************************************/
    public static string GetDbResPath()
    {
      string strDbPath = "";

      // SQL setups return "", because the trailing backslash is added only to a non-empty path.
      if (!IsSQLDb(""))
      {
        // Hämta sökvägen från connection.
        strDbPath = GetConnectionStringRes();

        // Uses the resource connection string (GetConnectionStringRes), not the main one, and
        // keeps its DBQ directory.
        int x = strDbPath.IndexOf("DBQ=") + 4;
        strDbPath = strDbPath.Substring(x, strDbPath.Length - x);

        strDbPath = Path.GetDirectoryName(strDbPath);  // Extrahera sträng i funktionsanrop.
      }

      if (!string.IsNullOrEmpty(strDbPath) && !strDbPath.EndsWith(@"\"))
        strDbPath += @"\";

      return strDbPath;
    }
    /******************************************************************************
    * @Brief    Hämta sökvägen till GARLATORInst.lay, returnerar "\\BYGGsamordnaren_DB\\" på 5.27.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    *******************************************************************************/
    public static string GetDbResFullPath()
    {
      string strDbPath = "";

      // SQL setups have no resource file, so "" is returned.
      if (IsSQLDb(""))
        return (strDbPath);

      // Hämta sökvägen från connection.
      strDbPath = GetConnectionStringRes();

      // Returns the whole text after "DBQ=" from the resource connection string, file name
      // included.
      int x = strDbPath.IndexOf("DBQ=") + 4;
      strDbPath = strDbPath.Substring(x, strDbPath.Length - x);

      // Ex: "E:\\BYGGSamordnaren\\BS_DB\\"
      return strDbPath;
    }

    /******************************************************************************
    * @Brief    Hämta sökvägen till programmet
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    *******************************************************************************/
    public static string GetPrgPath()
    {
      string strPrgPath = "";
      // A ByggsamPath set in the base class takes priority. Otherwise the folder of the running
      // executable is used.
      if (ConnectionStringWEBTID.ByggsamPath.IsEmpty())
        strPrgPath = Path.GetDirectoryName(Application.ExecutablePath);
      else
        strPrgPath = ConnectionStringWEBTID.ByggsamPath;

      StrFunc.AddTrailingBS(ref strPrgPath);
      return strPrgPath;

    }


    public static string GetProjPath(int iProjID, string strConn)
    {
      string strPathProj = "";
      try
      {
        // Negative ids return "" straight away and skip AddTrailingBS. A missing row or a logged
        // failure still passes the empty string through AddTrailingBS.
        if (iProjID < 0)
          return "";

        using (OdbcConnection CONN = new OdbcConnection(strConn))
        {
          CONN.Open();
          string strWhere = OdbcEx.DoProperSQLWhere("Objektindex", iProjID.ToString(), OdbcEx.SQL_FIELD.NUMERIC, CONN);

          string strSQL = "SELECT Directory FROM objekt WHERE " + strWhere;
          // The SQL is rewritten for the connected database's dialect before it runs. Every reader
          // in this class keeps that order.
          OdbcEx.SQLFixSQLDialect(CONN, ref strSQL);

          using (OdbcCommand cmdLocal = new OdbcCommand(strSQL, CONN))
          {
            // ExecuteScalar returns the first column of the first row, or null when no project
            // matches. A database NULL becomes "" through ToString.
            object ob = cmdLocal.ExecuteScalar();
            if (ob != null)
              strPathProj = ob.ToString();
          }

          CONN.Close();
        }
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.GetProjPath) " + e.Message); }

      StrFunc.AddTrailingBS(ref strPathProj);

      return strPathProj;
    }
    /// <summary>
    /// Looks the project up in the main database.
    /// </summary>
    public static string GetProjPath(int iProjID)
    {
      return GetProjPath(iProjID, GetConnectionString());
    }

    public static void PORG_GetProjPath(int iProjID, out string strPath)
    {
      strPath = "";
      try
      {
        // GetProjPath already catches its own errors, so strPath normally ends up holding its
        // result.
        strPath = GetProjPath(iProjID);
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.PORG_GetProjPath) " + e.Message); }
    }

    public static string GetProjNameNr(int iProjID)
    {
      string strProjName = "";
      try
      {
        // Same lookup as GetProjPath, but reads the Objekt column. It returns "" when the project
        // is missing or the query fails.
        using (OdbcConnection CONN = new OdbcConnection(GetConnectionString()))
        {
          CONN.Open();
          string strWhere = OdbcEx.DoProperSQLWhere("Objektindex", iProjID.ToString(), OdbcEx.SQL_FIELD.NUMERIC, CONN);
          string strSQL = "SELECT Objekt FROM objekt WHERE " + strWhere;
          OdbcEx.SQLFixSQLDialect(CONN, ref strSQL);
          using (OdbcCommand cmdLocal = new OdbcCommand(strSQL, CONN))
          {
            object ob = cmdLocal.ExecuteScalar();
            if (ob != null)
              strProjName = ob.ToString();
          }
          CONN.Close();
        }
      } catch (System.Exception e) { ExceptionEx.Log("(DBBase.GetProjName) " + e.Message); }

      return strProjName;
    }

    public static bool CheckOBDC_Reg()
    {
      bool bRet = false;

      // Calls both connection-string getters and returns true once they return. An exception from
      // either one reaches the caller, because there is no try block.
      string strConnection = GetConnectionString();
      string strConnectionRes = GetConnectionStringRes();

      bRet = true;

      return bRet;
    }
    public static bool CheckOpenDB(string strConn)
    {
      string strSQL = "";
      string strMess = StringExt.BR(1);

      try
      {                
        // strMess is moved forward before each risky step, so the catch block knows which stage
        // failed. The constructor stage points to a bad string, the Open stage to an unreachable
        // database, and the message is cleared once Open succeeds.
        strMess = StringExt.BR(1) + "Troligen fel på anslutningssträngen/connection-string.".bra(1);
        using (OdbcConnection conn = new OdbcConnection(strConn))
        {
          strMess = StringExt.BR(1) + "Kan inte öppna databasen.".bra(1);
          conn.Open();
          strMess = "";
          conn.Close();	// Kan inte göra det, den kör Execute efter Dispose ???
        }
      }
      catch (System.Exception e)
      {
        // The old-database case is recognised from the driver's message text, checked in both
        // English and Swedish wording.
        if (e.Message.IndexOf("previous version", StringComparison.OrdinalIgnoreCase) > -1 || e.Message.IndexOf("tidigare version", StringComparison.OrdinalIgnoreCase) > -1)
          strMess += "Troligen är databasversionen för gammal för installerad databasdrivrutin.".bra(1);
        else
        {
          // Driver checks are done only for non-SQL connections. They report either a driver
          // missing from the ODBC driver list or, when it is present, a file-permission hint that
          // names the full database path.
          if (!IsSQLDb(""))
          {
            string drv = "";
            if (!CheckDBDriver(out drv))
              strMess += ("Angiven ODBC-drivrutin är inte installerad: " +
                          drv).BR(1);
            else
              strMess += StringExt.BR(1) + "Tips: Kontrollera att IIS:en (ffa IIS_IUSRS) har fullständiga rättigheter för '" +
                        GetDbFullPath() + "' (inte bara för dess katalog).".bra(1);
          }
        }

        // Everything from "PWD=" on is replaced by a fixed masked value before logging, e.g.
        // "DSN=x;PWD=p;X=1" becomes "DSN=x;PWD='...'". The search ignores case.
        string strLogConn = strConn;
        if (strLogConn != null && strLogConn.IndexOf("PWD=", StringComparison.OrdinalIgnoreCase) > -1)
          strLogConn = strLogConn.Left(strLogConn.IndexOf("PWD=", StringComparison.OrdinalIgnoreCase)) + "PWD='hemligt'";

        string strRMsg =  strMess.bra(1) + "Anslutningssträng: " + strLogConn;
        if (!string.IsNullOrEmpty(strSQL))
            strRMsg += StringExt.BR(1) + "SQL: " + strSQL;

        strRMsg += StringExt.BR(2) + "(DBBase.CheckOpenDB)".bra(1) + e.Message;

        ExceptionEx.Log(strRMsg);
      }
      // Returns true in every path. Failures only produce a log entry, so callers such as
      // CheckDBRes always go on to count records.
      return true;
    }
    public static bool CheckDBDriver(out string strODBC_driv)
    {
      bool bFound = false;
      strODBC_driv = "";

      try
      {
        // Callers use this only for non-SQL connections, where GetConnectionDriver returns the
        // name without braces.
        strODBC_driv = GetConnectionDriver();

        ArrayList driverList = new ArrayList();
        // Installed drivers are the value names under HKLM\SOFTWARE\ODBC\ODBCINST.INI\ODBC
        // Drivers. The name match ignores case.
        if (GARLATORReg.Registry_GetValueKeys(Registry.LocalMachine, @"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers", driverList))
        {
          foreach (string driverStr in driverList)
          {
            if (string.Compare(driverStr, strODBC_driv, true) == 0)
            {
              bFound = true;
              break;
            }
          }
        }
      } catch (System.Exception e) { ExceptionEx.Log("(DBBase.CheckDBDriver) " + e.Message); }
      finally
      {
      }
      return bFound;
    }

    /******************************************************************************
     * @brief    Kolla databasen.
     * 
     * @locale
     * @param    
     * @return    
     * @retval   
    /******************************************************************************/
    public static bool CheckDB(out int iAntal)
    {
      iAntal = -1;
      try
      {
        // Order: an open test (log only), then writing a marker value to GlobalReg, reading it
        // back, and finally counting the objekt rows.
        string strConn = GetConnectionString();
        CheckOpenDB(strConn);

        // Writes "1" under the WEBTID_TEST key in GlobalReg so the next step can check that it can
        // be read back.
        if (!WriteGlobalReg("WEBTID_TEST", "1"))
        {
          BaseForm.SetErrorMsg("Fel vid skrivning till databasen!");
          return false;
        }

        string sResult;
        // The read-back checks that "1" is actually stored and readable. A missing row or any
        // other value fails the check with a user-visible error.
        if (!ReadGlobalReg("WEBTID_TEST", out sResult, "") || sResult != "1")
        {
          BaseForm.SetErrorMsg("Fel vid läsning ur databasen!");
          return false;
        }

        // iAntal stays -1 unless every earlier step succeeded.
        iAntal = OdbcEx.CountRecords(strConn, "objekt", "");

      } catch (System.Exception e)
      {
        string strDrvMess = "";
        // Driver diagnosis is added only for non-SQL connections and only when the message does
        // not already come from CheckOpenDB.
        if (e.Message.IndexOf("CheckOpenDB") == -1 && !IsSQLDb(""))
        {
          string drv = "";
          if (!CheckDBDriver(out drv))
            strDrvMess = ("Angiven ODBC-drivrutin är inte installerad: " +
                        drv).BR(1);
          else
            strDrvMess = StringExt.BR(1) + "Tips: Kontrollera att IIS:en (ffa IIS_IUSRS) har fullständiga rättigheter för '" +
                      GetDbFullPath() + "' (inte bara för dess katalog).";
        }

        string strRMsg = e.Message + StringExt.BR(1) + "(DBBase.CheckDB)".bra(1) + strDrvMess;
        // The password is masked in the combined message before logging. This search is
        // case-sensitive, unlike the one in CheckOpenDB.
        if(strRMsg.IndexOf("PWD=") > -1)
          strRMsg = strRMsg.Left(strRMsg.IndexOf("PWD=")) + "PWD='hemligt'";

        ExceptionEx.Log(strRMsg);
      }

      // Returns false only for a failed write or read-back test. Exceptions are logged and still
      // give true.
      return true;
    }

    public static bool CheckDBRes(out int iAntal)
    {
      iAntal = -1;
      // Checks the resource database and counts rows in its Resurser table.
      string strConn = GetConnectionStringRes();

      // CheckOpenDB always returns true, so the count below is always attempted.
      bool bRet = CheckOpenDB(strConn);
      if (!bRet)
        return bRet;

      iAntal = OdbcEx.CountRecords(strConn, "Resurser", "");

      return bRet;
    }

    public static bool CheckDbUsers(out int iAntal)
    {
      iAntal = -1;
      // Checks the users database and counts rows in its Users table.
      string strConn = GetConnectionStringUsers();

      bool bRet = CheckOpenDB(strConn);
      if (!bRet)
        return bRet;

      iAntal = OdbcEx.CountRecords(strConn, "Users", "");

      return bRet;
    }

    /******************************************************************************
    * @Brief    Hämta eget företag från databasen.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    *******************************************************************************/
    public static bool GetEgetForetag(out string strForetag, string strConn)
    {
      // Always returns true. strForetag is "" when the row is missing or the query fails.
      bool bRet = true;
      string strSQL = "";
      strForetag = "";
      try
      {
        using (OdbcConnection CONN_eget = new OdbcConnection(strConn))
        {
          CONN_eget.Open();

          // The company name is the cValue of the EgetForetag row with the fixed substitution code
          // "<egetforetag>".
          strSQL = "SELECT cValue FROM EgetForetag WHERE cSubstCode = '<egetforetag>'";
          strForetag = OdbcEx.GetRecordValue(CONN_eget, strSQL);

          CONN_eget.Close();
        }
      } catch (System.Exception e) { ExceptionEx.Log("(DB.GetEgetForetag) " + e.Message); }
      finally
      {

      }

      return bRet;
    }
    public static bool GetEgetForetag(out string strForetag)
    {
      // Uses the main connection string.
      return GetEgetForetag(out strForetag, GetConnectionString());
    }


    /******************************************************************************
     * 
     * Samma som db_CheckEdData + db_CheckStartData i 5.26 
     * 
     * 
     * @brief    Hämta globalinställningar från databasen.
     * 
     * @locale
     * @param    
     * @return    
     * @retval   
    /******************************************************************************/
    public static bool ReadGlobalReg(string strKey, out string strVal, string strDefault, string strConn)
    {
      // The default is set first, so the out value is defined on every path, including early
      // returns and exceptions.
      strVal = strDefault;

      try
      {
        using (OdbcConnection CONN = new OdbcConnection(strConn))
        {
          CONN.Open();

          string strWhere = OdbcEx.DoProperSQLWhere("cKey", strKey, OdbcEx.SQL_FIELD.STRING, CONN);
          string strSQL = "SELECT cValue FROM GlobalReg WHERE " + strWhere; 
          OdbcEx.SQLFixSQLDialect(CONN, ref strSQL);

          using (OdbcCommand cmdLocal = new OdbcCommand(strSQL, CONN))
          {
            object ob = cmdLocal.ExecuteScalar();
            // False only when no GlobalReg row matches. Returning inside the using block still
            // closes the connection. Example: a missing key gives (false, default), while a
            // database error is logged and gives (true, default), so true does not promise the
            // value was read.
            if (ob == null)
              return false;

            strVal = ob.ToString();
          }

          CONN.Close();
        }
      } catch (System.Exception e) { ExceptionEx.Log("(DBBase.ReadGlobalReg) " + e.Message); }

      return true;
    }

    public static string ReadGlobalReg(string strKey, string strDefault)
    {
      string strRet;
      // Drops the found flag, so callers get either the stored value or the default.
      ReadGlobalReg(strKey, out strRet, strDefault, GetConnectionString());
      return strRet;
    }

    public static bool ReadGlobalReg(string strKey, out string strVal, string strDefault)
    {
      // Uses the main connection string.
      return ReadGlobalReg(strKey, out strVal, strDefault, GetConnectionString());
    }

    public static bool ReadGlobalReg(string strKey, out bool bValue, bool bDefault)
    {
      bValue = bDefault;
      string strVal;
      if (!ReadGlobalReg(strKey, out strVal, ""))
        return false;

      // "1" gives true and "0" gives false. Any other stored text keeps the default but still
      // returns true, e.g. "ja" keeps bDefault.
      if (strVal == "1")
        bValue = true;
      else if (strVal == "0")
        bValue = false;

      return true;
    }
    public static bool ReadGlobalReg(string strKey, bool bDefault)
    {
      bool bValue;
      // Returns only the value; the found flag is dropped.
      ReadGlobalReg(strKey, out bValue, bDefault);
      return bValue;
    }
    public static bool ReadGlobalReg(string strKey, out int iValue, int iDefault)
    {
      iValue = iDefault;
      try
      {
        string strVal;
        if (!ReadGlobalReg(strKey, out strVal, ""))
          return false;

        // An empty stored value keeps the default. Non-numeric text makes int.Parse throw, which
        // is logged, and the default is kept with true returned.
        if (strVal.Length > 0)
          iValue = int.Parse(strVal);
      } catch (System.Exception e) { ExceptionEx.Log("(DBBase.ReadGlobalReg) " + e.Message); }

      return true;
    }
    public static bool GetDBRegStrToList(string strRegKey, out string[] arr)
    {
      arr = null;
      try
      {
        string strEmail;
        // A missing or empty setting gives false with arr left null.
        if (!ReadGlobalReg(strRegKey, out strEmail, "") || strEmail == "")
        {
          return false;
        }

        char[] cArr = { ';' };
        // Splits on ';' and drops empty parts, e.g. "a;;b;" gives ["a", "b"].
        arr = strEmail.Split(cArr, StringSplitOptions.RemoveEmptyEntries);

      }
      catch (System.Exception e) { throw new System.Exception("(DB.GetDBRegStrToList) " + e.Message); }


      return true;
    }


    // Dubblera apostrofer i textvärden som sätts in i SQL.
    private static string EscapeSQLString(string str)
    {
      // Doubles single quotes so the text can sit inside a '...' SQL literal, e.g. it's becomes
      // it''s. Null stays null, and in string concatenation that adds nothing.
      return str == null ? null : str.Replace("'", "''");
    }


    /******************************************************************************
    * @Brief    Spara GlobalReg i databasen.
    * 
    * Obs!! Den tar bort alla blanka tecken vid början och slut av en textsträng.
    * Strängar med citationstecken " orsakar också problem. Tas bort?
    * 
    * Hanteras i Func ReadRow
    * @locale
    * @param    
    * @return    
    * @retval   
    *******************************************************************************/
    public static bool WriteGlobalReg(string strKey, string strValue)
    {
      string strWhere = "";
      string strSQL = "";
      try
      {
        // The value is cut to at most 255 characters. A null strValue throws here and is logged.
        strValue = strValue.Substring(0, strValue.Length > 255 ? 255 : strValue.Length);

        // Always writes to the main database. There is no overload that takes a connection string,
        // unlike ReadGlobalReg.
        using (OdbcConnection CONN = new OdbcConnection(DBBase.GetConnectionString()))
        {
          CONN.Open();

          strWhere = OdbcEx.DoProperSQLWhere("cKey", strKey, OdbcEx.SQL_FIELD.STRING, CONN);

          // Updates when the key already exists and inserts otherwise, so each key keeps one row.
          // The WHERE clause comes from DoProperSQLWhere, while the INSERT quotes the key itself.
          if (OdbcEx.RecordExist(CONN, "GlobalReg", "cKey", strKey))
            strSQL = "UPDATE GlobalReg SET cValue = '" + EscapeSQLString(strValue) + "' WHERE " + strWhere;
          else
            strSQL = "INSERT INTO GlobalReg (cKey, cValue) VALUES ('" + EscapeSQLString(strKey) + "', '" + EscapeSQLString(strValue) + "')";

          OdbcEx.ExecuteSQL(CONN, strSQL, true);

          CONN.Close();
        }
      } catch (System.Exception e) { ExceptionEx.Log(StringExt.bra("(DBBase.WriteGlobalReg)",1) + e.Message.bra(2) + "SQL: " + strSQL.br(1) + "key: " + strKey + ", value: " + strValue); }


      // Returns true even after a logged failure.
      return true;
    }

    public static bool WriteGlobalReg(string strKey, bool bValue)
    {
      // Booleans are stored as "1" or "0", the only two texts the bool ReadGlobalReg overload
      // parses.
      string strValue = (bValue == true ? "1" : "0");
      if (!WriteGlobalReg(strKey, strValue))
        return false;

      return true;
    }

    public static bool WriteGlobalReg(string strKey, int iValue)
    {
      // Stored as plain decimal text, which the int ReadGlobalReg overload reads back with
      // int.Parse.
      string strValue = iValue.ToString();
      if (!WriteGlobalReg(strKey, strValue))
        return false;

      return true;
    }

    /******************************************************************************
    * @Brief    Hämta UserReg i databasen.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    *******************************************************************************/
    public static bool ReadUserReg(int nUserID, string strKey, out string strVal, string strDefault, string strConn)
    {
      // Same contract as ReadGlobalReg: false only when no row exists, and true with the default
      // after a logged error.
      strVal = strDefault;

      try
      {
        using (OdbcConnection CONN = new OdbcConnection(strConn))
        {
          CONN.Open();

          // strKey is reused to hold the formatted key condition, which is combined with the user
          // condition using AND.
          strKey = OdbcEx.DoProperSQLWhere("cKey", strKey, OdbcEx.SQL_FIELD.STRING, CONN);
          string strUser = OdbcEx.DoProperSQLWhere("nUserID", nUserID.ToString(), OdbcEx.SQL_FIELD.NUMERIC, CONN);

          string strSQL = "SELECT cValue FROM UserReg WHERE " + strKey + " AND " + strUser;
          OdbcEx.SQLFixSQLDialect(CONN, ref strSQL);

          using (OdbcCommand cmdLocal = new OdbcCommand(strSQL, CONN))
          {
            object ob = cmdLocal.ExecuteScalar();
            if (ob == null)
              return false;

            strVal = ob.ToString();
          }

          CONN.Close();
        }
      } catch (System.Exception e) { ExceptionEx.Log("(DBBase.ReadUserReg) " + e.Message, false); }

      return true;
    }

    /******************************************************************************
    * @Brief    Spara UserReg i databasen.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    *******************************************************************************/
    public static bool WriteUserReg(int nUserID, string strKey, string strValue, string strConn)
    {
      try
      {
        using (OdbcConnection CONN = new OdbcConnection(strConn))
        {
          CONN.Open();

          // The value is prepared by DoProperSQLVal with a 255 limit, and the key with no limit
          // (-1).
          string strDBValue = OdbcEx.DoProperSQLVal(strValue, "cValue", CONN, 255);
          string strDBKey = OdbcEx.DoProperSQLVal(strKey, "cKey", CONN, -1);
          string strDBUserID = OdbcEx.DoProperSQLWhere("nUserID", nUserID.ToString(), OdbcEx.SQL_FIELD.NUMERIC, CONN);

          string strRecord = string.Format(" WHERE cKey={0} AND {1}", strDBKey, strDBUserID);

          string strSQL = "";
          string strName;
          // Whether the row exists is tested with the same WHERE text that the UPDATE then uses.
          if (OdbcEx.ExistRecord(CONN, "SELECT cValue FROM UserReg" + strRecord, out strName))
          {
            strKey = OdbcEx.DoProperSQLWhere("cKey", strKey, OdbcEx.SQL_FIELD.STRING, CONN);
            strSQL = "UPDATE UserReg SET cValue = " + strDBValue + strRecord;
          }
          else
          {
            // The INSERT quotes and escapes the raw key itself, while the value is already
            // formatted by DoProperSQLVal.
            strSQL = "INSERT INTO UserReg (nUserID, cKey, cValue) VALUES (" + nUserID.ToString() + ", '" + EscapeSQLString(strKey) + "', " + strDBValue + ")";
          }

          OdbcEx.ExecuteSQL(CONN, strSQL, true);

          CONN.Close();
        }
      } catch (System.Exception e) { ExceptionEx.Log("(DBBase.WriteUserReg) " + e.Message); }

      return true;
    }


    /******************************************************************************
    * @Brief    Hämta en post i databasen.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   kolla
    *******************************************************************************/

    public static bool ReadRecords(string strSQL, MultiStore ms)
    {
      // Thin wrappers over OdbcEx, all on the main connection string.
      return OdbcEx.ReadRecords(strSQL, ms, GetConnectionString());
    }

    public static void ReadRecords(string strTable, string strField, string strWhere, ArrayList arr)
    {
      OdbcEx.ReadRecords(GetConnectionString(), strTable, strField, strWhere, arr);
    }

    public static bool ReadRecord(string strSQL, Hashtable hash)
    {
      return OdbcEx.ReadRecord(strSQL, hash, GetConnectionString());
    }

    /******************************************************************************
    * @Brief    Get a Property value from the Properties-table in the connected database.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    *******************************************************************************/
    public static bool Prop_GetValue(OdbcConnection conn, long lFunktion, long lProjID, long lUserID, long lIndex, long lIndex2, int pt, string strKey, out string strValue)
    {
      string strSQL;
      string strValueField;
      string strSelectDate = "";
      string strValTmp;
      strValue = "";

      bool bRet = false;
      try
      {
        string strKeyWhere = OdbcEx.DoProperSQLWhere("cKey", strKey, OdbcEx.SQL_FIELD.STRING, conn);
        // Chooses the value column by type. An unknown pt falls back to cValue, just as TYP_STRING
        // does.
        switch (pt)
        {
          case TYP_LONGSTRING:
            strValueField = "mMemoValue";
            break;
          case TYP_DOUBLE:
            strValueField = "nDoubleVal";
            break;
          case TYP_LONG:
            strValueField = "nLongValue";
            break;
          case TYP_DATE:
            strValueField = "dtDate";
            break;
          case TYP_DATETIME:
            // Both date types read the dtDate column. The datetime case selects it under the alias
            // dDate.
            strSelectDate = "dtDate AS dDate";
            strValueField = "dDate";
            break;
          case TYP_STRING:
          default:
            strValueField = "cValue";
            break;
        }

        // For every type except datetime, the column is selected under its own name.
        if (strSelectDate.Length == 0)
          strSelectDate = strValueField;

        // Hämta från DB.
        strSQL = string.Format("SELECT {0} FROM Properties WHERE nFunktion= {1} AND nProjID= {2} AND nUserID= {3} AND nIndex= {4} AND nIndex2= {5} AND {6}",
                        strSelectDate, lFunktion, lProjID, lUserID, lIndex, lIndex2, strKeyWhere);

        OdbcEx.SQLFixSQLDialect(conn, ref strSQL);

        using (OdbcCommand CMD = new OdbcCommand(strSQL, conn))
        {
          OdbcDataReader dr = CMD.ExecuteReader();
          // Only the first matching row is read, and bRet is true only when a row exists. The
          // connection belongs to the caller and is neither opened nor closed here.
          if (dr.Read())
          {
            strValTmp = OdbcEx.GetFieldVal(dr, 0);
            strValue = strValTmp;

            bRet = true;
          }

          dr.Close();
        }


      } catch (System.Exception e) { ExceptionEx.Log("(DBase.Prop_GetValue) " + e.Message); }

      return bRet;      
    }


    /******************************************************************************
   * @Brief    Get project owner from db table
   * 
   * @locale
   * @param    
   * @return    
   * @retval   
   *******************************************************************************/    
    public static long PrjMembGetBestallare(string strConnection, long lProjID)
    {
      long lIndex = -1;

      string strRes = "";
      // Reads a TYP_LONG property with fixed function, user and index arguments and the key
      // "nokey".
      Prop_GetValue(1000, lProjID, -1, 2, 201, 3, "nokey", out strRes, strConnection);
      // The result stays -1 when no property is stored or when StringToLong does not convert the
      // text.
      if (strRes.IsNotEmpty())
        StrFunc.StringToLong(strRes, ref lIndex);

      return lIndex;
    }

    public static bool GetProjOrgInMS(MultiStore ms, int iMSIndex, string strConnectionString, long lProjID)
    {
      MultiStore msTmp = new MultiStore();
      // First all project members are loaded into a temporary store, and the id of the ordering
      // member is looked up.
      GetProjOrgInMS(msTmp, strConnectionString, lProjID);
      long lBestallare = PrjMembGetBestallare(strConnectionString, lProjID);

      #region get values from old squares
      for (int i = 0; i <= msTmp.GetUpperBound(); i++)
      {
        long nIndex = msTmp.GetLong(i, "<prjmembid>");
        string sKategori = msTmp.GetValue(i, "<porgkategori>");
        string sPorgRoll = msTmp.GetValue(i, "<porgroll>");

        // Category and role are normalised with MakeValidString before they are compared and used
        // in keys.
        StrFunc.MakeValidString(StrFunc.CONV.BSM_STRING_PORGDOCCODE, ref sKategori);
        StrFunc.MakeValidString(StrFunc.CONV.BSM_STRING_PORGDOCCODE, ref sPorgRoll);

        Hashtable htTmp = msTmp.Get(i);
        // The member whose id equals the stored ordering member has its codes copied into the
        // target entry's ordering-party codes.
        if (nIndex == lBestallare) // Byggherrens kontaktperson
        {
          DocCodeConst.ProjMembCodesToBestallarCodes(htTmp, ms.Get(iMSIndex));
        }
        // As long as the target entry has no "<projektbestallare>" key, a member with category
        // "byggherre" and role "kontaktperson" also supplies those codes.
        if (!ms.ContainsKey(iMSIndex, "<projektbestallare>")
            && sKategori == "byggherre" && sPorgRoll == "kontaktperson")
        {
          DocCodeConst.ProjMembCodesToBestallarCodes(htTmp, ms.Get(iMSIndex));
        }

        // Members with neither category nor role are not copied under prefixed keys.
        if (sKategori.IsEmpty() && sPorgRoll.IsEmpty())
          continue;

        // Each key loses its leading "<" and gets a category and role prefix. For example,
        // "byggherre", "kontaktperson" and "<porgtel>" give "<byggherre*kontaktperson*porgtel>",
        // so a later member with the same category and role writes to the same keys.
        string key = "<" + sKategori + "*" + sPorgRoll + "*";
        foreach (DictionaryEntry entry in htTmp)
        {
          string sKey = entry.Key.ToString();
          string sValue = entry.Value.ToString();
          if (sKey.IsEmpty())
            continue;

          sKey = sKey.Remove(0, 1);

          string newKey = key + sKey;
          ms.SetValue(iMSIndex, newKey, sValue);
        }
      }
      #endregion
      // Always returns true. Any failure in the member read has already been logged by the
      // overload below.
      return true;
    }

    public static bool GetProjOrgInMS(MultiStore ms, string strConnectionString, long lProjID)
    {
      // Joins members to their categories by category id and project, filters on the project and
      // the fixed function and contact-type numbers, and orders by category then member order.
      string strSQL = String.Format("SELECT PrjCat.cCatName, PrjMemb.cRoll, PrjMemb.cNamn, PrjMemb.cLNamn, PrjMemb.cForetag, PrjMemb.cPostadr, PrjMemb.cPostnr, PrjMemb.cOrt, PrjMemb.cTel, PrjMemb.cTel2, PrjMemb.cMobil, PrjMemb.cFax, PrjMemb.cOrgnr, PrjMemb.cLevnr, PrjMemb.cMail, PrjMemb.mAnt, PrjMemb.nIndex FROM PrjMemb INNER JOIN PrjCat  ON PrjMemb.nIdCat = PrjCat.nIdCat AND PrjMemb.nProjid = PrjCat.nProjid WHERE (PrjMemb.nProjid = {0} AND prjmemb.nFunction = {1} AND prjmemb.nKonttyp = {2}) ORDER BY PrjCat.nOrder, PrjMemb.nOrder",
        lProjID, 1000, 100);

      try
      {
        using (OdbcConnection CONN = new OdbcConnection(strConnectionString))
        {
          CONN.Open();
          OdbcEx.SQLFixSQLDialect(CONN, ref strSQL);

          using (OdbcCommand cmdPOrg = new OdbcCommand(strSQL, CONN))
          {
            // Each row becomes one Hashtable that is appended to ms. The columns are read by
            // position, so changing the SELECT list means changing these indexes.
            OdbcDataReader dr = cmdPOrg.ExecuteReader();

            while (dr.Read())
            {
              string nKategori = OdbcEx.GetFieldVal(dr, 0);
              string nRoll = OdbcEx.GetFieldVal(dr, 1);
              string nNamn = OdbcEx.GetFieldVal(dr, 2);
              string nEfNamn = OdbcEx.GetFieldVal(dr, 3);
              string nForetag = OdbcEx.GetFieldVal(dr, 4);
              string nAdress = OdbcEx.GetFieldVal(dr, 5);
              string nPostnr = OdbcEx.GetFieldVal(dr, 6);
              string nOrt = OdbcEx.GetFieldVal(dr, 7);
              string nTel = OdbcEx.GetFieldVal(dr, 8);
              string nTel2 = OdbcEx.GetFieldVal(dr, 9);
              string nMobil = OdbcEx.GetFieldVal(dr, 10);
              string nFax = OdbcEx.GetFieldVal(dr, 11);
              string nRegnr = OdbcEx.GetFieldVal(dr, 12);
              string nVardnr = OdbcEx.GetFieldVal(dr, 13);
              string nEpost = OdbcEx.GetFieldVal(dr, 14);
              string nAnteckning = OdbcEx.GetFieldVal(dr, 15);
              string nIndex = OdbcEx.GetFieldVal(dr, 16);

              Hashtable hash = new Hashtable();

              // The member id is stored under two keys, so code using either key name finds it.
              hash.SetAt("<porgmembid>", nIndex);
              hash.SetAt("<prjmembid>", nIndex);

              hash.SetAt("<porgkategori>",     nKategori);
              hash.SetAt("<porgroll>",         nRoll);
              hash.SetAt("<porgforetag>",      nForetag);
              hash.SetAt("<porgfornamn>",      nNamn);
              hash.SetAt("<porgefternamn>",    nEfNamn);
              // The contact is first name + " " + last name, so an empty first name leaves a
              // leading space.
              hash.SetAt("<porgkontakt>",      nNamn + " " + nEfNamn);
              hash.SetAt("<porgpostadress>",   nAdress);
              hash.SetAt("<porgpostnr>",       nPostnr);
              hash.SetAt("<porgort>",          nOrt);
              hash.SetAt("<porgtel>",          nTel);
              hash.SetAt("<porgtel2>",         nTel2);
              hash.SetAt("<porgmobil>",        nMobil);
              hash.SetAt("<porgfax>",          nFax);
              hash.SetAt("<porgepost>",        nEpost);
              hash.SetAt("<porgorgnr>",        nRegnr);
              hash.SetAt("<porglevnr>",        nVardnr);
              hash.SetAt("<porganteckningar>", nAnteckning);

              ms.Add(hash);
            }

            dr.Close();
          }

          CONN.Close();
        }
      }
      catch (System.Exception e) { ExceptionEx.Log("(GetProjOrgInMS)".bra(1) + e.Message); }

      // Returns true even after a logged failure, and ms may then hold only some of the rows.
      return true;
    }


    /******************************************************************************
    * @Brief    Get a Property value from the Properties-table in the connected database.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   true if property was available else false.
    *******************************************************************************/
    public static bool Prop_GetValue(long lFunktion, long lProjID, long lUserID, long lIndex, long lIndex2, int pt, string strKey, out string strValue, string strConn)
    {
      strValue = "";
      bool bRet = false;

      try
      {
        using (OdbcConnection conn = new OdbcConnection(strConn))
        {
          conn.Open();

          // Opens its own connection and hands off to the overload that takes a connection.
          bRet = Prop_GetValue(conn, lFunktion, lProjID, lUserID, lIndex, lIndex2, pt, strKey, out strValue);

          conn.Close();
        }
      } catch (System.Exception e) { ExceptionEx.Log("(DBase.Prop_GetValue) " + e.Message); }

      return bRet;
    }


    /******************************************************************************
       * @Brief    Save a Property value to the Properties-table in the connected database.
       * 
       * @locale
       * @param    
       * @return    
       * @retval   true if the property was saved else false.
       *******************************************************************************/
    public static bool Prop_SaveValue(OdbcConnection conn, long lFunktion, long lProjID, long lUserID, long lIndex, long lIndex2, int pt, string strKey, string strValue)
    {
      bool bRet = false;
      try
      {
        string strSQL;

        string strKeyWhere = OdbcEx.DoProperSQLWhere("cKey", strKey, OdbcEx.SQL_FIELD.STRING, conn);
        string strValueField, strSaveValue;
        // The value is formatted for the column type by DoProperSQLVal. Strings in cValue are
        // limited to 150 characters, memo text has no limit, and both date types write dtDate.
        // This mapping must stay in line with Prop_GetValue.
        switch (pt)
        {
          case TYP_DOUBLE:
            strValueField = "nDoubleVal";
            strSaveValue = OdbcEx.DoProperSQLVal(conn, strValue, OdbcEx.SQL_FIELD.NUMERIC, -1);
            break;
          case TYP_LONG:
            strValueField = "nLongValue";
            strSaveValue = OdbcEx.DoProperSQLVal(conn, strValue, OdbcEx.SQL_FIELD.NUMERIC, -1);
            break;
          case TYP_DATETIME:
            strValueField = "dtDate";
            strSaveValue = OdbcEx.DoProperSQLVal(conn, strValue, OdbcEx.SQL_FIELD.DATE, -1);
            break;
          case TYP_DATE:
            strValueField = "dtDate";
            strSaveValue = OdbcEx.DoProperSQLVal(conn, strValue, OdbcEx.SQL_FIELD.DATE, -1);
            break;
          case TYP_LONGSTRING:
            strValueField = "mMemoValue";
            strSaveValue = OdbcEx.DoProperSQLVal(conn, strValue, OdbcEx.SQL_FIELD.STRING, -1);
            break;
          case TYP_STRING:
          default:
            strValueField = "cValue";
            strSaveValue = OdbcEx.DoProperSQLVal(conn, strValue, OdbcEx.SQL_FIELD.STRING, 150);
            break;
        }

        string strWhereRecord;
        long lNoOfRecs = -1;
        strWhereRecord = string.Format("nFunktion= {0} AND nProjID= {1} AND nUserID= {2} AND nIndex= {3} AND nIndex2= {4} AND {5}",
                                   lFunktion, lProjID, lUserID, lIndex, lIndex2, strKeyWhere);
        // Any count of 1 or more leads to an UPDATE with the same WHERE, which changes every
        // matching row. A count of 0 leads to an INSERT.
        lNoOfRecs = OdbcEx.CountRecords(conn, "Properties", strWhereRecord);

        if (lNoOfRecs >= 1)
        {
          strSQL = string.Format("UPDATE Properties SET {0}= {1} WHERE {2}",
              strValueField, strSaveValue, strWhereRecord);
        }
        else
        {
          // The INSERT escapes the key itself and places the already formatted value as is.
          strSQL = string.Format("INSERT INTO Properties (nFunktion, nProjID, nUserID, nIndex, nIndex2, cKey, {0}) VALUES ({1}, {2}, {3}, {4}, {5}, '{6}', {7})",
              strValueField, lFunktion, lProjID, lUserID, lIndex, lIndex2, EscapeSQLString(strKey), strSaveValue);
        }

        // The result comes from ExecuteSQL, so here, unlike most writers in this class, false does
        // signal a failed statement.
        bRet = OdbcEx.ExecuteSQL(conn, strSQL, true);
      } catch (System.Exception e) { ExceptionEx.Log("(DBase.Prop_SaveValue) " + e.Message); }

      return bRet;
    }


    public static bool Prop_SaveValue(long lFunktion, long lProjID, long lUserID, long lIndex, long lIndex2, int pt, string strKey, string strValue, string strConn)
    {
      bool bRet = false;

      try
      {
        // Wraps the connection-based Prop_SaveValue with its own connection.
        using (OdbcConnection conn = new OdbcConnection(strConn))
        {
          conn.Open();

          bRet = Prop_SaveValue(conn, lFunktion, lProjID, lUserID, lIndex, lIndex2, pt, strKey, strValue);

          conn.Close();
        }
      } catch (System.Exception e) { ExceptionEx.Log("(DBase.Prop_SaveValue) " + e.Message); }

      return bRet;
    }

    /******************************************************************************
    * @Brief    Use function to do combo's on your own.
    * 
    * @locale
    * @param    
    * @return    
    * @retval   
    *******************************************************************************/
    public static bool SetChoiceList(string cList, string cEntry, string strConn)
    {
      try
      {
        using (OdbcConnection conn = new OdbcConnection(strConn))
        {
          conn.Open();

          string strSQL;

          // An entry is added only when that exact list and entry pair is absent, so repeated
          // calls create no duplicates.
          strSQL = string.Format("SELECT cList FROM Choicelists WHERE cList='{0}' AND cEntry='{1}'", EscapeSQLString(cList), EscapeSQLString(cEntry));
          if (!OdbcEx.ExistRecord(conn, strSQL))
          {

            string strWhere = string.Format("WHERE cList='{0}'", EscapeSQLString(cList));
            // nOrder is the next number within the same list, so new entries go at the end of the
            // order GetChoiceListSQL sorts by.
            int nOrder = OdbcEx.GetNextNrInt("nOrder", "Choicelists", strWhere, conn);

            strSQL = string.Format("INSERT INTO Choicelists (nOrder, cList, cEntry) VALUES ({0}, '{1}', '{2}')", nOrder, EscapeSQLString(cList), EscapeSQLString(cEntry));
            OdbcEx.ExecuteSQL(conn, strSQL, true);
          }

          conn.Close();
        }
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.SetChoiceList) " + e.Message); }

      // Returns true whether or not an entry was added or an error was logged.
      return true;
    }

    private static string GetChoiceListSQL(string cList)
    {
      // Sorted by nOrder, the order in which SetChoiceList adds entries.
      string strSQL = string.Format("SELECT cEntry FROM Choicelists WHERE cList = '{0}' ORDER BY nOrder", EscapeSQLString(cList));
      return strSQL;
    }

    public static bool ExistChoiceList(string cList, OdbcConnection conn)
    {
      string strSQL;
      bool bRet = false;

      try
      {
        // True when the list has at least one entry.
        strSQL = string.Format("SELECT cList FROM Choicelists WHERE cList='{0}'", EscapeSQLString(cList));
        bRet = OdbcEx.ExistRecord(conn, strSQL);
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.ExistChoiceList)".bra(1) + e.Message); }

      return bRet;
    }

    public static bool ExistChoiceList(string cList, string strConn)
    {
      bool bRet = false;

      try
      {
        using (OdbcConnection conn = new OdbcConnection(strConn))
        {
          conn.Open();

          // Opens its own connection and hands off to the overload that takes a connection.
          bRet = ExistChoiceList(cList, conn);

          conn.Close();
        }
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.ExistChoiceList)".bra(1) + e.Message); }

      return bRet;
    }

    public static bool GetChoiceList(string cList, ArrayList list, string strConn)
    {

      try
      {
        using (OdbcConnection conn = new OdbcConnection(strConn))
        {
          conn.Open();
          string strSQL = GetChoiceListSQL(cList);
          OdbcEx.SQLFixSQLDialect(conn, ref strSQL);

          using (OdbcCommand cmdData = new OdbcCommand(strSQL, conn))
          {
            // Entries are appended to the caller's list, which is not cleared first.
            OdbcDataReader dr = cmdData.ExecuteReader();
            while (dr.Read())
            {
              list.Add(OdbcEx.GetFieldVal(dr, 0));
            }
            dr.Close();
          }
          conn.Close();
        }
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.GetChoiceList)".bra(1) + e.Message); }

      return true;
    }

    public static bool GetList(string strSQL, ArrayList list, string strConn)
    {

      try
      {
        using (OdbcConnection conn = new OdbcConnection(strConn))
        {
          conn.Open();
          // The dialect fix changes only the local copy of strSQL, so the caller's string is left
          // unchanged.
          OdbcEx.SQLFixSQLDialect(conn, ref strSQL);

          using (OdbcCommand cmdData = new OdbcCommand(strSQL, conn))
          {
            OdbcDataReader dr = cmdData.ExecuteReader();
            while (dr.Read())
              list.Add(OdbcEx.GetFieldVal(dr, 0));
            dr.Close();

          }
          conn.Close();
        }
      }
      catch (System.Exception e) { ExceptionEx.Log("(DBBase.GetList) " + e.Message); }

      return true;
    }

    public static bool GetChoiceList(string cList, ArrayList list)
    {
      // Uses the main connection string.
      string strConn = GetConnectionString();

      return GetChoiceList(cList, list, strConn);
    }

    public static void MakeUnique(ref string pStrTarget)
    {
      // Hands the path to FileFunc.MakeFilenameUnique, which may change it in place.
      FileFunc.MakeFilenameUnique(ref pStrTarget);
    }

    // BD-typer (144-145, ev. 192)
    public enum PROP_TYP
    {
      /// <summary>
      /// This numbering starts at 0 and differs from the TYP_ constants, so these values cannot be
      /// passed as pt to the Properties helpers.
      /// </summary>
      PT_LONGSTRING = 0, // NVarChar
      PT_DOUBLE = 1,  // Float
      PT_LONG = 2,    // Integer
      PT_DATETIME = 3,  // Datetime
      PT_DATE = 4,    // Datetime
      PT_STRING = 5   // Varchar
    }

  } // Klass
} // namespace
