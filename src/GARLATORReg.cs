/*
 * Reads and writes Windows registry values and answers a few machine questions from them: which
 * ODBC drivers are installed, which Office version is newest, how many bits Outlook uses, and
 * whether a reboot is pending. Every method is static and shares no state, so calls can come in
 * any order. Driver checks first gather value names into an ArrayList through
 * Registry_GetValueKeys and then search that list. Most readers and writers catch exceptions, log
 * them through GARLATOR.ExceptionEx.Log, and report the result as a return value or a preset out
 * value.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using GARLATOR;

class GARLATORReg
{
        public GARLATORReg()
        {
        }
    	/// <summary>
    	/// strRet is set to the default before anything else, so a caught exception still leaves a
    	/// usable value. The method returns false only when the key cannot be opened; a missing
    	/// value name yields strDefault through GetValue.
    	/// </summary>
    	public static bool GetCurrConfigVal(string strKey, string strVal, out string strRet, string strDefault="")
	{
            strRet = strDefault;

            try
            {
                RegistryKey regK = Registry.CurrentConfig.OpenSubKey(strKey);
                if (regK == null)
                    return false;

                object obj = regK.GetValue(strVal, strDefault);
                strRet = obj.GetSafeString();
            }
            catch (System.Exception ex)
            {
                GARLATOR.ExceptionEx.Log("(GARLATORReg.GetCurrConfigVal)".bra(1) + ("Key: " + strKey).bra(1) + ("Val: " + strVal).bra(1) + ex.Message.bra(1), true, true);
            }

			return true;
	}

        /// <summary>
        /// Under ODBC Drivers each installed driver is a value name, so the names, not the data,
        /// make up the list. A missing key gives an empty list.
        /// </summary>
        public static ArrayList GetInstalledODBCDrivers()
        {
            ArrayList arrODBC = new ArrayList();

            Registry_GetValueKeys(Registry.LocalMachine, @"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers", arrODBC);

            return arrODBC;
        }

        public static ArrayList GetInstalled32BitODBCDrivers()
        {
            string strKey = @"SOFTWARE\ODBC\ODBCINST.INI\";
            // On a 64-bit OS the 32-bit registry view lives under Wow6432Node, so the path
            // switches there; on a 32-bit OS the normal path already holds the 32-bit drivers.
            if (Environment.Is64BitOperatingSystem)
                strKey = @"SOFTWARE\Wow6432Node\ODBC\ODBCINST.INI\";

            ArrayList arrODBC = new ArrayList();

            Registry_GetValueKeys(Registry.LocalMachine,  strKey + "ODBC Drivers", arrODBC);

            return arrODBC;
        }

        /// <summary>
        /// The match ignores case, so "SQL Server" matches "sql server". A null or empty list is
        /// false. Each item is cast to string by the foreach, so the list must hold only strings.
        /// </summary>
        public static bool IsODBCDriverPresent(ArrayList arrODBC, string strDriver)
        {
            if (arrODBC == null)
                return false;

            if (!(arrODBC.Count > 0))
                return false;

            foreach (string s in arrODBC)
            {
                if (string.Compare(s, strDriver, true) == 0)
                    return true;
            }

            return false;
        }

        public static bool Is32BitODBCDriverPresent(string strDriver)
        {
            ArrayList arrODBC = GetInstalled32BitODBCDrivers();
            return IsODBCDriverPresent(arrODBC, strDriver);
        }

        public static bool IsODBCDriverPresent(string strDriver)
        {
            ArrayList arrODBC = GetInstalledODBCDrivers();
            return IsODBCDriverPresent(arrODBC, strDriver);
        }

        /// <summary>
        /// Each subkey name is parsed as a number, and the original name of the highest one is
        /// returned. For subkeys "14.0", "16.0" and "Common", "Common" fails to parse and is
        /// skipped, 16 beats 14, and "16.0" is returned. The result is empty if the Office key is
        /// missing or no name parses.
        /// </summary>
        public static string GetOfficeVersion()
        {
            string strVersion = "";
            try
            {
                RegistryKey regR = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office");
                if (regR == null)
                    return "";

                double dMaxVersion = 0;
                
                foreach (string subKeyName in regR.GetSubKeyNames())
                {
                    // Both '.' and ',' are turned into the current culture's separator so the name
                    // can parse as a decimal under any locale setting.
                    string strSubKeyName = subKeyName.Replace(",", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
                    strSubKeyName = strSubKeyName.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);

                    double dSubKeyVersion = 0;
                    if (double.TryParse(strSubKeyName, out dSubKeyVersion))
                    {
                        if (dSubKeyVersion > dMaxVersion)
                        {
                            dMaxVersion = dSubKeyVersion;
                            // The unaltered subkey name is kept, because callers build registry
                            // paths from it.
                            strVersion = subKeyName;
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                GARLATOR.ExceptionEx.Log("(GARLATORReg.GetOfficeVersion)"  + ex.Message.BR(1), true, true);
            }

            return strVersion;
        }

        /// <summary>
        /// Returns 64 for Bitness "x64", 32 for "x86", and -1 in every other case: no Office
        /// version, no Outlook key, an empty or unknown Bitness, or a caught exception.
        /// </summary>
        public static int GetOutlookBits()
        {
            int iBits = -1;
            try
            {
                string strOfficeVersion = GetOfficeVersion();
                if (strOfficeVersion.IsEmpty())
                    return iBits;

                RegistryKey regR = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\" + strOfficeVersion + "\\Outlook");
                if (regR == null)
                    return iBits;

                // The value is cast to string, so a non-string Bitness throws, is logged, and
                // leaves -1.
                string strBit = (string)regR.GetValue("Bitness", "");

                if (strBit.IsEmpty())
                    return iBits;

                if ("x64" == strBit)
                    iBits = 64;
                else if ("x86" == strBit)
                    iBits = 32;
            }
            catch (System.Exception ex)
            {
                GARLATOR.ExceptionEx.Log("(GARLATORReg.GetOutlookBits)" + ex.Message.BR(1), true, true);
            }

            return iBits;
        }

        /// <summary>
        /// Two independent markers are checked, and either one is enough to return true. strReasons
        /// names the markers found, for example "RebootPending, RebootRequired" when both keys
        /// exist.
        /// </summary>
        public static bool RebootRequired(out string strReasons)
        {
            strReasons = "";
            
            // 1
            RegistryKey regPending = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\RebootPending");
            if (regPending != null)
                strReasons = "RebootPending";

            // 2
            RegistryKey regRequired = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\WindowsUpdate\\Auto Update\\RebootRequired");
            if (regRequired != null)
                strReasons = strReasons.Add("RebootRequired", ", ");


            return (regPending != null || regRequired != null);
        }

        /// <summary>
        /// The bool is stored as a DWORD, 1 for true and 0 for false, which matches the "1" test in
        /// GetRegistryValAsBool. CreateSubKey opens the subkey or creates it if needed. Any caught
        /// exception is logged by type and gives false.
        /// </summary>
        public static bool SetVal(RegistryKey keyMain, string strSubKey, string strName, bool bVal)
        {
            try
            {
                long l = 0;
                if (bVal)
                    l = 1;

                RegistryKey subKey = keyMain.CreateSubKey(strSubKey);
                if (subKey != null)
                {
                    subKey.SetValue(strName, l, RegistryValueKind.DWord);
                    return true;
                }
            }
            catch (System.ArgumentNullException exception)
            {
                GARLATOR.ExceptionEx.Log("(Reg.SetVal)" + ("<br>Värdet är null." + "<br>" + exception.Message), true, true);
            }
            catch (System.ArgumentException exception2)
            {
                GARLATOR.ExceptionEx.Log("(Reg.SetVal)" + ("<br>Namnet är längre än 255 tecken eller värdetypen matchar inte angiven typ." + "<br>" + exception2.Message), true, true);
            }
            catch (ObjectDisposedException exception3)
            {
                GARLATOR.ExceptionEx.Log("<br>(Reg.SetVal)" + ("<br>Nyckeln är stängd." + exception3.Message), true, true);
            }
            catch (UnauthorizedAccessException exception4)
            {
                GARLATOR.ExceptionEx.Log("(Reg.SetVal)" + ("<br>Nyckeln är 'read-only'." + "<br>" + exception4.Message), true, true);
            }
            catch (System.Exception ex)
            {
                GARLATOR.ExceptionEx.Log("<br>(Reg.SetVal)" + ("<br>" + ex.Message), true, true);
            }
            return false;
        }

    	/// <summary>
    	/// Same flow as the bool overload, but the value is written as a REG_SZ string.
    	/// </summary>
    	public static bool SetVal(RegistryKey keyMain, string strSubKey, string strName, string strVal)
		{
			try
			{
				RegistryKey subKey = keyMain.CreateSubKey(strSubKey);
				if (subKey != null)
				{
					subKey.SetValue(strName, strVal, RegistryValueKind.String);
					return true;
				}
			}
			catch (System.ArgumentNullException exception)
			{
                GARLATOR.ExceptionEx.Log("(Reg.SetVal)" + ("<br>Värdet är null." + "<br>" + exception.Message), true, true);
			}
			catch (System.ArgumentException exception2)
			{
                GARLATOR.ExceptionEx.Log("(Reg.SetVal)" + ("<br>Namnet är längre än 255 tecken eller värdetypen matchar inte angiven typ." + "<br>" + exception2.Message), true, true);
			}
			catch (ObjectDisposedException exception3)
			{
                GARLATOR.ExceptionEx.Log("<br>(Reg.SetVal)" + ("<br>Nyckeln är stängd." + exception3.Message), true, true);
			}
			catch (UnauthorizedAccessException exception4)
			{
                GARLATOR.ExceptionEx.Log("(Reg.SetVal)" + ("<br>Nyckeln är 'read-only'." + "<br>" + exception4.Message), true, true);
			}
			catch (System.Exception ex)
			{
                GARLATOR.ExceptionEx.Log("<br>(Reg.SetVal)" + ("<br>" + ex.Message), true, true);
			}
			return false;
		}
    
	/// <summary>
	/// Writes a string under HKEY_CURRENT_CONFIG. The subkey is created if it is missing, and
	/// failures are logged and give false.
	/// </summary>
	public static bool SetCurrConfigVal(string strKey, string strName, string strVal)
	{
			try
			{
				RegistryKey subKey = Registry.CurrentConfig.CreateSubKey(strKey);
				if (subKey != null)
				{
					subKey.SetValue(strName, strVal, RegistryValueKind.String);
					return true;
				}
			}
			catch (System.ArgumentNullException exception)
			{
                GARLATOR.ExceptionEx.Log("(Reg.SetCurrConfigVal)" + ("<br>Värdet är null." + "<br>" + exception.Message), true, true);
			}
			catch (System.ArgumentException exception2)
			{
                GARLATOR.ExceptionEx.Log("(Reg.SetCurrConfigVal)" + ("<br>Namnet är längre än 255 tecken eller värdetypen matchar inte angiven typ." + "<br>" + exception2.Message), true, true);
			}
			catch (ObjectDisposedException exception3)
			{
                GARLATOR.ExceptionEx.Log("<br>(Reg.SetCurrConfigVal)" + ("<br>Nyckeln är stängd." + exception3.Message), true, true);
			}
			catch (UnauthorizedAccessException exception4)
			{
                GARLATOR.ExceptionEx.Log("(Reg.SetCurrConfigVal)" + ("<br>Nyckeln är 'read-only'." + "<br>" + exception4.Message), true, true);
			}
			catch (System.Exception ex)
			{
                GARLATOR.ExceptionEx.Log("<br>(Reg.SetCurrConfigVal)" + ("<br>" + ex.Message), true, true);
			}
			return false;
    }


    /// <summary>
    /// Because strDefault is passed to GetValue, a missing value name returns the default. With the
    /// usual "" default, a missing value therefore still gives true with an empty result. It gives
    /// false when the key is missing or when a null default meets a missing value.
    /// </summary>
    public static bool GetCurrUserVal(string strKey, string strVal, out string strRet, string strDefault = "")
    {
        strRet = strDefault;
        RegistryKey regK = Registry.CurrentUser.OpenSubKey(strKey);
        if (regK != null && regK.GetValue(strVal, strDefault) != null)
        {
            strRet = regK.GetValue(strVal, strDefault).GetSafeString();
            return true;
        }
        else
            return false;
    }
    public static string[] GetRegistrySubKeys(RegistryKey rootKey, string strSubKey)
    {
        // The subtree is opened read-only. A missing key has no subkeys.
        RegistryKey subKey = rootKey.OpenSubKey(strSubKey, RegistryKeyPermissionCheck.ReadSubTree);
        if (subKey == null) return new string[0];
        String[] strNames = subKey.GetSubKeyNames();
        return strNames;
    }

    /// <summary>
    /// Only the exact string "1" counts as true. "true", "01", an empty string, or a missing key or
    /// value all give false.
    /// </summary>
    public static bool GetRegistryValAsBool(RegistryKey rootKey, string strSubKey, string strKey)
    {
        string strVal = GetRegistryVal(rootKey, strSubKey, strKey);
        if (strVal == "1")
            return true;

        return false;
    }

    /// <summary>
    /// Deletes the subkey and everything below it. Any exception, such as a missing key or denied
    /// access, is swallowed and turned into false.
    /// </summary>
    public static bool RemoveRegKey(RegistryKey rootKey, string strSubKey)
    {
        try
        {
            rootKey.DeleteSubKeyTree(strSubKey);
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// An empty string stands for a missing subkey and for any exception thrown while reading or
    /// converting the value, so callers cannot tell these cases from a value that is stored empty.
    /// </summary>
    public static string GetRegistryVal(RegistryKey rootKey, string strSubKey, string strKey)
    {
        RegistryKey subKey = rootKey.OpenSubKey(strSubKey, RegistryKeyPermissionCheck.ReadSubTree);
        if (subKey == null)
            return "";

        string val = "";
        try
        {
            val = subKey.GetValue(strKey).GetSafeString();
            return val;
        }
        catch
        {
        }

        return "";
    }


    /**
     * Get attribute keys
     * */
    public static bool Registry_GetValueKeys(RegistryKey hStartKey, string strSection, ArrayList arrKeys)
    {
        RegistryKey regKey = hStartKey.OpenSubKey(strSection);
        if (regKey == null)
            return false;

        String[] strNames = regKey.GetValueNames();
        foreach (String s in strNames)
            arrKeys.Add(s);

        return true;
    }

}
