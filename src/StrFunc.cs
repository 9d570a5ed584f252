/*
 * Static helpers for strings, paths, numbers and dates, plus INI-file, registry and folder
 * lookups, all public static methods of one class that holds only constants. Many overloads are
 * thin wrappers that fill in defaults and forward to the fullest version, so the behaviour lives
 * there. Folder lookups go from GetDirectory, which maps a Directories value to a DIR_ number, to
 * GetDirectoryEx. GetDirectoryEx reads a setting or falls back to a folder under the data
 * directory, and usually ends the result with a backslash. Document codes, text between markers or
 * angle brackets, are found by GetDocCodes and FindSubstCodesInText and filled into Hashtable maps
 * by DocCodeSetDateCodes, DocCode_GetAllPaths and DocCodeAdjustSpecialsEx. Numeric text passes
 * through FixDoubleDecimal, StringToDouble, DoubleToString and GroupDigits, which
 * MathEvaluateFuncLight chains after evaluating an expression.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Data;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Has no fields besides constants, so methods keep nothing between calls; each result depends only
/// on the arguments and on the files, settings and clock the method reads.
/// </summary>
internal class StrFunc
{
	public const int MAX_PATH = 260;
	public const int _MAX_PATH = 260;

	/// <summary>
	/// Numeric folder IDs taken by GetDirectoryEx; the Directories enum at the bottom uses a
	/// different numbering, and GetDirectory translates between them.
	/// </summary>
	public const int DIR_WINDOWS_DIRECTORY = 1;
	public const int DIR_SYSTEM_DIRECTORY = 2;
	public const int DIR_CURRENT_DIRECTORY = 3;
	public const int DIR_APPLICATION_DIRECTORY = 4;
	public const int DIR_APPLICATION_DRIVE = 5;
	public const int DIR_DATA_DIRECTORY = 6;
	public const int DIR_BSM_MALLAR_DIRECTORY = 7;
	public const int DIR_BSM_MALLAR2_DIRECTORY = 8;
	public const int DIR_BSM_TEMPLATE_DIRECTORY = 9;
	public const int DIR_BSM_TEMPLATE2_DIRECTORY = 10;
	public const int DIR_BCD_DIRECTORY = 12;
	public const int DIR_INSTALLED_FROM_DIRECTORY = 13;
	public const int DIR_FIRST_LCL_APP_SYSTEM = 14;
	public const int DIR_FIRST_LCL_DATA_APP_SYSTEM = 15;
	public const int DIR_GLOBALPROJ_DIRECTORY = 16;
	public const int DIR_BSM_LOGODIRECTORY = 17;
	public const int DIR_WINDOWS_TEMP_DIR = 18;
	public const int DIR_BCD2_DIRECTORY = 19;
	public const int DIR_USER_BCD_DIRECTORY = 20;
	public const int DIR_COMMON_APPLICATIONS = 21;
	public const int DIR_NEW_GARLATOR_APP_FILES = 22;
	public const int DIR_USER_DESKTOP = 23;
	/// <summary>
	/// Shares the value 23 with DIR_USER_DESKTOP, so both names select the same GetDirectoryEx
	/// case.
	/// </summary>
	public const int DIR_DESKTOP_FOLDER = 23;
	public const int DIR_COMMONFILES_FOLDER = 24;
	public const int DIR_LOCAL_APPDATA_FOLDER = 25;
	public const int DIR_PINNED_TASKBAR = 27;
	public const int DIR_PINNED_STARTMENU = 28;
	public const int DIR_PROGRAMS = 29;
	public const int DIR_STARTMENU = 30;
	public const int DIR_COMMON_STARTMENU = 31;
	public const int BS_DIR_APPLICATION_ROOT_DIRECTORY = 32;
	public const int DIR_ALLUSER_DESKTOP_FOLDER = 33;
	public const int DIR_APPDATA_FOLDER = 34;
	public const int DIR_BSM_MALLAR3_DIRECTORY = 35;
	public const int DIR_BSM_MALLAR4_DIRECTORY = 36;
	public const int DIR_BSM_MALLAR5_DIRECTORY = 37;
	public const int DIR_BSM_TEMPLATE3_DIRECTORY = 38;
	public const int DIR_BSM_TEMPLATE4_DIRECTORY = 39;
	public const int DIR_BSM_TEMPLATE5_DIRECTORY = 40;
	public const int BS_DIR_APPLICATION_TALDATO_BIN = 41;
	public const int BS_DIR_LOCAL_TEMP_DIR = 42;
	/// <summary>
	/// Match modes for CompareEx: either string as a prefix of the other, either string as a suffix
	/// of the other, or strToCompare as a prefix of strThis only.
	/// </summary>
	public const int COMPARE_START = 1;
	public const int COMPARE_END = 2;
	public const int COMPARE_START_WHOLESTRING = 3;
	public const bool NOT_TRIM_ZEROS = false;
	/// <summary>
	/// Check types for IsValidString; only VALID_DIGITS is acted on there, and every other value
	/// makes it return false.
	/// </summary>
	public const int VALID_DATE = 1;
	public const int VALID_NR = 2;
	public const int VALID_NR_GROUP = 6;
	public const int VALID_PHONE_NR = 3;
	public const int VALID_FORMULA = 4;
	public const int VALID_DOCCODE = 5;
	public const int VALID_DIGITS_DOT = 7;
	public const int VALID_DIGITS = 8;
	public const int VALID_PATH_PART = 9;

    /// <summary>
    /// Windows API that writes a key to an INI file, creating the file, section or key when it does
    /// not exist yet.
    /// </summary>
    [DllImport("kernel32", CharSet = CharSet.Ansi)]
    static extern long WritePrivateProfileString(string section,
                                                 string key,
                                                 string val,
                                                 string filePath);

    /// <summary>
    /// Windows API that copies a key's value, or def when the key is missing, into retVal,
    /// truncating it to fit size characters including the terminator.
    /// </summary>
    [DllImport("kernel32", CharSet = CharSet.Ansi, EntryPoint = "GetPrivateProfileString")]
    static extern int GetPrivateProfileString(
       string section,
       string key,
       string def,
       StringBuilder retVal,
       int size,
       string filePath);


    [DllImport("kernel32", EntryPoint = "GetProfileString")]
    private static extern int GetProfileString(string strAppName, string strKeyName, string strDefault, StringBuilder strReturnedString, int nSize);

	//Skapa standardsträng för datum
	public static string DateToSQL(DateTime date)
	{
		// Builds year-month-day joined by hyphens. The constant compared against equals 10, so
		// single-digit months and days get a leading zero: month 3 gives 03 and day 12 stays 12.
		string strYear = date.Year.ToString();
		string strMonth = "";
		if (date.Month < DIR_BSM_TEMPLATE2_DIRECTORY)
			strMonth = "0";
		strMonth += date.Month.ToString();
		string strDay = "";
		if (date.Day < DIR_BSM_TEMPLATE2_DIRECTORY)
			strDay = "0";
		strDay += date.Day.ToString();

		//Nu kan vi skapa strängen
		string strRet = strYear + "-" + strMonth + "-" + strDay;

		return strRet;
	}
	//Hitta alla koder i dokument
	public static bool FindSubstCodesInText(ref string docText, ref Hashtable /*Of stringcodes*/ mapFoundCodes)
	{
		// Each match of <\S+> becomes a key with an empty value, so repeated codes collapse into
		// one entry and keys already in the map are reset to empty. \S+ is greedy and stops only
		// at whitespace, so '<a><b>' with no gap is taken as one key. Returns false only for null
		// or empty text; finding no codes still returns true.
		if (string.IsNullOrEmpty(docText))
			return false;
		MatchCollection coll = Regex.Matches(docText, @"<\S+>");
		for (int i = 0; i < coll.Count; i++)
		{
			string code = coll[i].Value;
			mapFoundCodes[code] = ""; //Lägg kvar koden för senare substitution
		}
		return true;
	}

    public static string ReplaceDatecodesInPath(string strPath)
    {
        // Only the lower-case <dagensdatum> token is replaced, with whatever
        // GARLATOR.Date.GetToday returns, because string.Replace is case-sensitive.
        string strToday = GARLATOR.Date.GetToday();
        string strReplaced = strPath.Replace("<dagensdatum>", strToday);
        return strReplaced;
    }

	//Fetch 
	public static string GetCurrentTime() //Returns HH:MM
	{
		// Uses the 24-hour clock with both parts padded to two digits, so five past nine in the
		// morning gives 09:05.
		string strTime = "";
		DateTime dt = DateTime.Now;
		strTime = dt.Hour.ToString("D2") + ":" + dt.Minute.ToString("D2");
		return strTime;
	}

	//Format Seconds
	//Skicka in Seconds och hur resultatet ska formateras

	public static string FormatSeconds(long lSeconds, string strFormatSpec)
	{
		string strDate = string.Empty;
		// Zero returns the bare string 0, with no unit.
		if (lSeconds == 0)
			return "0";
		TimeSpan t = TimeSpan.FromSeconds(lSeconds);
		switch (strFormatSpec)
		{
		}
		// Leading zero units are dropped: 3725 seconds gives '1 h : 2 m : 5 s', 65 gives '1 m : 5
		// s' and 7 gives '7 s'. Only the hours, minutes and seconds components of the TimeSpan are
		// shown, so whole days do not appear.
		strDate = t.Hours.ToString() + " h : " + t.Minutes.ToString() + " m : " + t.Seconds.ToString() + " s";
		if (t.Hours == 0)
			strDate = t.Minutes.ToString() + " m : " + t.Seconds.ToString() + " s";
		if (t.Hours == 0 && t.Minutes == 0)
			strDate = t.Seconds.ToString() + " s";

		return strDate;
	}

	//Format Datetime
	//Skicka in Datetime och hur resultatet ska formateras

	//"SQL DATETIME" returns {ts '2013-12-04 12:14:16'} as an SQL datetime literal
	//"ISODATE H:M:S" returns '2013-12-04 12:14:16'
	//"ISODATE HMS" returns '2013-12-04 121416'
	//"H:M:S" returns '12:14:16'
	//"H:M:S:MS" returns '12:14:16:678'
	//"HMS" returns '121416'

	public static string FormatDate(DateTime dt, string strFormatSpec)
	{
		// A spec not listed below leaves strDate empty, so a misspelt spec returns an empty string
		// rather than throwing. The year is not padded, while the other parts are padded to two
		// digits and milliseconds to three.
		string strDate = string.Empty;
		switch (strFormatSpec)
		{
			case "SQL DATETIME":
				strDate = "{ts '" +
				dt.Year.ToString() + "-" +
				dt.Month.ToString("D2") + "-" +
				dt.Day.ToString("D2") +
				" " +
				dt.Hour.ToString("D2") + ":" +
				dt.Minute.ToString("D2") + ":" +
				dt.Second.ToString("D2") + "'}";
				break;
			case "ISODATE H:M:S":
				strDate =
				dt.Year.ToString() + "-" +
				dt.Month.ToString("D2") + "-" +
				dt.Day.ToString("D2") +
				" " +
				dt.Hour.ToString("D2") +
				":" +
				dt.Minute.ToString("D2") +
				":" +
				dt.Second.ToString("D2");
				break;
			case "ISODATE HMS":
				strDate =
				dt.Year.ToString() + "-" +
				dt.Month.ToString("D2") + "-" +
				dt.Day.ToString("D2") +
				" " +
				dt.Hour.ToString("D2") +
				dt.Minute.ToString("D2") +
				dt.Second.ToString("D2");
				break;
			// The only case that delegates; its layout comes from GARLATOR.Date.FormatDate.
			case "ISODATE":
				strDate = GARLATOR.Date.FormatDate(dt, GARLATOR.Date.DateFormatType.ISODATE);
				break;
			case "H:M:S":
				strDate =
				dt.Hour.ToString("D2") +
				":" +
				dt.Minute.ToString("D2") +
				":" +
				dt.Second.ToString("D2");
				break;
			case "H:M:S:MS":
				strDate =
				dt.Hour.ToString("D2") +
				":" +
				dt.Minute.ToString("D2") +
				":" +
				dt.Second.ToString("D2") + ":" +
				dt.Millisecond.ToString("D3");
				break;
			case "HMS":
				strDate =
				dt.Hour.ToString("D2") +
				dt.Minute.ToString("D2") +
				dt.Second.ToString("D2");
				break;
		}

		return strDate;
	}

	//Format CurrentDate
	//Se konvertering i föregående funktion

	public static string FormatCurrentDateTime(string strFormatSpec)
	{
		// DateTime.Now is read once, so every part of the result comes from the same instant.
		DateTime dt = DateTime.Now;
		return FormatDate(dt, strFormatSpec);
	}

	public static string Date_GetTodayIsoDateTime()
	{
		DateTime dt = DateTime.Now;

		StringBuilder sb = new StringBuilder();
		// Same layout as the 'ISODATE H:M:S' spec of FormatDate, except that the year is padded to
		// four digits.
		return String.Format("{0}-{1}-{2} {3}:{4}:{5}", dt.Year.ToString("D4"), dt.Month.ToString("D2"), dt.Day.ToString("D2"), dt.Hour.ToString("D2"), dt.Minute.ToString("D2"), dt.Second.ToString("D2"));
	}

	public static string GetNumericPartFromEnd(string strString, int iPart)
	{
		// Counts runs of digits from the end, with 0 for the last run, and returns run number
		// iPart. Characters are prepended, so digit order is kept. For 'ab12cd345', iPart 0 gives
		// 345 and iPart 1 gives 12. A run number that does not exist gives an empty string.
		int nPart = 0;
		string strPart = "";
		char ch;
		bool bPrevDigit = false;
		int iTotLen = 0;

		iTotLen = GARLATOR.StringExt.GetLength(strString) - 1; //Börja sista tecknet och gå bakåt

		for (int i = iTotLen; i >= 0; i--)
		{
			ch = strString[i];
			if (Char.IsDigit(ch))
			{
				bPrevDigit = true;
				if (nPart == iPart)
					strPart = ch.ToString() + strPart;
				// The scan stops at the first digit of the run after the wanted one.
				if (nPart > iPart)
					break;
			}
			else
			{
				if (bPrevDigit)
				{
					bPrevDigit = false;
					// nPart moves on only when a non-digit follows a digit run, so any number of
					// separators between two runs counts once.
					nPart++;
				}
			}
		}

		return strPart;
	}

	public static int GetNumericPart(string strString, int iPart, ref long lValue)
	{
		// Forward version of GetNumericPartFromEnd, where run 0 is the first digit run. The return
		// value is the index where scanning stopped. For 'x12y345z', iPart 0 gives 12 and returns
		// 4, the index of the 3 that ended the search. iPart 1 gives 345 and returns 8, the string
		// length.
		lValue = -1;
		int nPart = 0;
		string strPart = "";
		char ch;
		bool bPrevDigit = false;
		int i;
		for (i = 0; i < GARLATOR.StringExt.GetLength(strString); i++)
		{
			ch = strString[i];
			if (Char.IsDigit(ch))
			{
				bPrevDigit = true;
				if (nPart == iPart)
					strPart += ch.ToString();
				if (nPart > iPart)
					break;
			}
			else
			{
				if (bPrevDigit)
				{
					bPrevDigit = false;
					nPart++;
				}
			}
		}

		// If the run does not parse as a long, StringToLong sets lValue to 0, so -1 only means
		// that no run was found.
		if (!GARLATOR.StringExt.IsEmpty(strPart))
			StringToLong(strPart, ref lValue);
		return i;
	}
	//
	//Returnerar den tidigaste av de båda strängarna
	//Samma som MIN i ordning om bAllowReturnEmpty är false 
	//Kolla bägge för tom sträng - returnera den som ger resultat (samma som ordning)
	//

	public static string Min(string strValue1, string strValue2, bool bAllowReturnEmpty)
	{
		// With bAllowReturnEmpty set, an empty argument makes the result empty; otherwise an empty
		// argument is skipped and the other one is returned. Non-empty values are compared with
		// CompareTo, which is culture-sensitive, so the result is the one that sorts first, not
		// the shorter one.
		if (bAllowReturnEmpty)
			if (GARLATOR.StringExt.IsEmpty(strValue1) || GARLATOR.StringExt.IsEmpty(strValue2))
				return "";
		if (GARLATOR.StringExt.IsEmpty(strValue1))
			return strValue2;
		if (GARLATOR.StringExt.IsEmpty(strValue2))
			return strValue1;
		string strMin = strValue1;
		if (strValue2.CompareTo(strValue1) < 0)
			strMin = strValue2;
		return strMin;
	}

	//
	public static bool FindStringBeginsWithInArray(ArrayList arrVals, string strToFind, out string strReturn)
	{
		// The first item whose text starts with strToFind, ignoring case under the current
		// culture, is returned in strReturn. strReturn stays empty when nothing matches.
		strReturn = "";
		for (int i = 0; i < arrVals.Count; i++)
		{
			string str = GARLATOR.ObjectExt.GetSafeString(arrVals[i]);
			if (str.StartsWith(strToFind, true, CultureInfo.CurrentCulture))
			{
				strReturn = str;
				return true;
			}
		}
		return false;
	}
	//
	public static bool FindStringInArray(ArrayList arr, string strToFind)
	{
		// ArrayList.IndexOf compares with Equals, so the match is exact and case-sensitive, and
		// only string items can match.
		int idx = arr.IndexOf(strToFind);
		if (idx <= -1)
			return false;
		return true;
	}
	//
	public static string ArrayToString(string[] arrVals, string strDelimiter)
	{
		StringBuilder sb = new StringBuilder();
		// A delimiter goes before every item after the first, even an empty one, so {"a","","b"}
		// with "," gives "a,,b".
		for (int i = 0; i < arrVals.GetLength(0); i++)
		{
			string str = GARLATOR.ObjectExt.GetSafeString(arrVals[i]);
			if (i >= 1)
				sb.Append(strDelimiter);
			if (GARLATOR.StringExt.IsNotEmpty(str))
				sb.Append(str);
		}
		return sb.ToString();
	}
	//
	public static string ArrayToString(string[] arrVals, char cDelimiter)
	{
		return ArrayToString(arrVals, cDelimiter.ToString());
	}
	//
	public static string ArrayToString(ArrayList arrVals, string strDelimiter, bool bIgnoreEmptyItems, bool bAddEnkelfjuttar)
	{
		// Unlike the string[] version, the delimiter is added only once something has been
		// written. Leading empty items therefore leave no delimiter: {"","a"} gives "a". An empty
		// item after that still gives two delimiters in a row unless bIgnoreEmptyItems skips it.
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < arrVals.Count; i++)
		{
			string str = GARLATOR.ObjectExt.GetSafeString(arrVals[i]);
			if (bIgnoreEmptyItems)
			{
				if (GARLATOR.StringExt.IsEmpty(str))
					continue;
			}
			if (sb.Length > 0)
				sb.Append(strDelimiter);
			// bAddEnkelfjuttar wraps each non-empty item in single quotes, so {"a","b"} gives
			// 'a','b'.
			if (bAddEnkelfjuttar)
			{
				if (GARLATOR.StringExt.IsNotEmpty(str))
					sb.Append("'" + str + "'");
			}
			else
			{
				if (GARLATOR.StringExt.IsNotEmpty(str))
					sb.Append(str);
			}
		}
		return sb.ToString();
	}
	//
	public static string ArrayToString(ArrayList arrVals, string strDelimiter) //Static
	{
		return ArrayToString(arrVals, strDelimiter, false, false); //Static
	}
	//
	public static string ArrayToString(ArrayList arrVals, char cDelimiter) //Static
	{
		return ArrayToString(arrVals, cDelimiter.ToString(), false, false); //Static
	}
	//
	public static void StringToArray(string strItems, ArrayList arrList, char chDel, bool bSkipEmptyRows, bool bTrimStartEnd)
	{
		// The list is always cleared first, so existing items are lost even when strItems is
		// empty. Trimming happens before the empty test, so with both flags set, pieces made only
		// of whitespace are dropped too.
		arrList.Clear();
		if (GARLATOR.StringExt.IsEmpty(strItems))
			return;
		string[] arrVals = strItems.Split(chDel);
		foreach (string strVal_loopVariable in arrVals)
		{
			string strVal = strVal_loopVariable;
			if (bTrimStartEnd)
				strVal = strVal.Trim();
			if (bSkipEmptyRows)
			{
				// A piece that is only a carriage return, as left by blank lines when CRLF text is
				// split on '\n', counts as empty. A piece like 'a\r' is kept with its \r.
				if (strVal == "\r" || GARLATOR.StringExt.IsEmpty(strVal))
					continue;
			}
			arrList.Add(strVal);
		}
	}
	//
	public static void StringToArray(string strItems, ArrayList arrList, char chDel, bool bSkipEmptyRows)
	{
		//Wrapper
		StringToArray(strItems, arrList, chDel, bSkipEmptyRows, false);
	}
	//
	public static void StringToArray(string strItems, ArrayList arrList, char chDel)
	{
		//Wrapper
		StringToArray(strItems, arrList, chDel, false);
	}
	//
	public static string[] StringToArray(string strItems, char chDel, bool bSkipEmptyVals, bool bTrimStartEnd)
	{
		ArrayList arrList = new ArrayList();
		StringToArray(strItems, arrList, chDel, bSkipEmptyVals, bTrimStartEnd);
		// The cast to string[] works because every element added is a string.
		return (String[])arrList.ToArray(typeof(string));
	}
	//
	public static string[] StringToArray(string strItems, char chDel)
	{
		// Plain Split: empty pieces are kept and nothing is trimmed, unlike the four-argument
		// overload.
		string[] arrList = strItems.Split(chDel);

		return arrList;
	}
	//

	public static string FormatDouble(object obj)
	{
		// Strings go to FormatDouble(string) and doubles to the two-decimal FormatDouble(double).
		// Every other type, including float and decimal, is returned through ToString with no
		// formatting.
		if (obj == null)
			return "";
		string str = "";
		Type type = obj.GetType();
		TypeCode objType = Type.GetTypeCode(type);
		switch (objType)
		{
			case TypeCode.String:
				str = obj.ToString();
				return FormatDouble(str);
			case TypeCode.Double:
				double d = (double)obj;
				return FormatDouble(d);
		}
		str = obj.ToString();
		return str;
	}

	public static string FormatDouble(double dVal, int iNrOfDecimals)
	{
		// The culture's format is copied and changed to a '.' decimal point and an empty group
		// separator, so 1234.5 gives 1234.50 whatever the machine culture. Only iNrOfDecimals == 2
		// gives fixed decimals. Any other count falls back to the general format, so 3 gives
		// 1234.5 rather than 1234.500.
		NumberFormatInfo nfi = (NumberFormatInfo)(CultureInfo.CurrentCulture.NumberFormat.Clone());
		nfi.NumberDecimalSeparator = ".";
		nfi.NumberGroupSeparator = "";
		if (iNrOfDecimals == 2)
			return string.Format(nfi, "{0:0,0.00}", dVal);
		else
			return string.Format(nfi, "{0}", dVal);
	}

	public static string FormatDouble(double dVal)
	{
		return FormatDouble(dVal, 2);
	}

	public static string FormatDouble(string strVal)
	{
		if (GARLATOR.StringExt.IsEmpty(strVal))
			return "";
		return string.Format("{0:0,0.00}", Convert.ToDouble(strVal));
	}

	//
	public static string GetExtension(string strFile)
	{
		// Returns the extension without its dot and in upper case: 'a.b.txt' gives TXT, and a name
		// with no extension gives an empty string.
		string strExt = string.Empty;
		if (!string.IsNullOrEmpty(strFile))
		{
			strExt = Path.GetExtension(strFile);
			if (!string.IsNullOrEmpty(strExt))
				strExt = strExt.Substring(1);
			strExt = strExt.ToUpper();
		}
		return strExt;
	}
	//
	public static string GetPathOnly(string strThis)
	{
		// Path.GetDirectoryName drops the last segment and Fixate then adds a backslash, so
		// 'C:\x\a.txt' gives 'C:\x\'. For a root such as 'C:\', GetDirectoryName returns null, and
		// AddTrailingBS leaves null as it is.
		strThis = Path.GetDirectoryName(strThis);
		return Fixate(strThis);
	}
	//
	public static string MakePathOnly(string strThis)
	{
		return GetPathOnly(strThis);
	}
	//
	public static void AddTrailingBS(ref string strThis)
	{
		// Null and empty strings are left unchanged, so an empty path does not become a lone
		// backslash.
		if (string.IsNullOrEmpty(strThis))
			return;
		if (!EndsWith(strThis, "\\"))
			strThis = strThis + "\\";
	}
	//
	public static void AddEndingBackslash(ref string str)
    {
        AddTrailingBS(ref str);
    }
    //
    private static string AddEndingBackSlash(string strThis)
	{
		return Fixate(strThis);
	}
	//

	private static string Fixate(string strThis)
	{
		AddTrailingBS(ref strThis);
		return strThis;
	}
	//

	public static void Fixate(ref string str)
	{
		AddTrailingBS(ref str);
	}
	//

	public static string RemovePWDFromCmdline(string strCmdLine)
	{
		// Each ';'-separated part whose lower-cased text starts with 'pwd=' is replaced by a fixed
		// masked entry. Other parts and the separators are kept, so 'Server=s;Pwd=p;' gives
		// 'Server=s;PWD=XXXXXX;'.
		if (string.IsNullOrEmpty(strCmdLine))
			return "";
		string[] arrStr = strCmdLine.Split(';');
		string strOut = "";
		long nCountVal = 0;
		foreach (string s in arrStr)
		{
			string strIn = s.ToLower();
			if (nCountVal > 0)
				strOut += ";";
			if (strIn.StartsWith("pwd="))
				strOut += "PWD=XXXXXX";
			else
				strOut += s;
			nCountVal++;
		}
		return strOut;
	}
	//
	public static string GetApplicationDirectory()
	{
		// Returns the folder of the assembly running this code, without a trailing backslash.
		Assembly _Assembly = Assembly.GetExecutingAssembly();
		string strPath = Path.GetDirectoryName(_Assembly.Location);
		return strPath;
	}

	//
	public static void WriteToIniFile(string strIniFile, string Section, string Key, string Value)
	{
		// Passed straight to the API: a null Value removes the key, and a null Key removes the
		// whole section.
		WritePrivateProfileString(Section, Key, Value, strIniFile);
	}

	public static void WriteToIniFileBool(string strIniFile, string Section, string Key, bool bValue)
	{
		// Booleans are stored as '1' or '0', the first forms that ReadFromIniFileBool accepts.
		string str = "0";
		if (bValue)
			str = "1";
		WritePrivateProfileString(Section, Key, str, strIniFile);
	}

	public static void WriteToIniFile(string strIniFile, string Section, string Key, bool bVal)
	{
		// Stores the value the same way as WriteToIniFileBool.
		string strVal = "0";
		if (bVal)
			strVal = "1";
		WritePrivateProfileString(Section, Key, strVal, strIniFile);
    }

    //
    public static string GetRegistryVal(Microsoft.Win32.RegistryKey rootKey, string strSubKey, string strKey)
    {
        // Opens the subkey read-only. Returns null when the subkey is missing or the value is
        // missing. It also returns null when the value is not a string, since the cast then throws
        // and is caught. An existing string value is returned as it is.
        RegistryKey subKey = rootKey.OpenSubKey(strSubKey, false);
        string registryValue = "";
        if (subKey == null)
            return null;
        else
        {
            try
            {
                registryValue = (string)subKey.GetValue(strKey);
                return registryValue;
            }
            catch
            {
                return null;
            }
        }
    }

	//
	public static int GetMaxIniValueLength()
	{
		//Contradictory info regarding max length of INI file value
		//MSDN docs say 32 767 (and this buffer size seems to work) and
		//GetPrivateProfileString references on the net claim 'upper limit of 255'
		int iLen = 26200;
		// This count is both the StringBuilder capacity and the size passed to
		// GetPrivateProfileString, which truncates longer values to fit.
		return iLen;
	}
	//
	public static bool IsIniKeyEmpty(string strIniFile, string Section, string Key)
	{
		// A five-character buffer is enough, since only emptiness is tested. With an empty
		// default, a missing key and a key set to an empty value both count as empty.
		int iLen = 5;
		StringBuilder sb = new StringBuilder(iLen);
		GetPrivateProfileString(Section, Key, "", sb, iLen, strIniFile);
		if (sb.Length == 0)
			return true;
		return false;
	}
	//
	public static void AddNotExistingIniEntry(string strIniFile, string Section, string Key, string strVal)
	{
		// Writes only when the key reads as empty, so an existing non-empty value is not
		// overwritten.
		if (IsIniKeyEmpty(strIniFile, Section, Key))
			WritePrivateProfileString(Section, Key, strVal, strIniFile);
	}

	//Wrapper

	public static void AddNotExistingIniEntry(string strIniFile, string Section, string Key)
	{
		AddNotExistingIniEntry(strIniFile, Section, Key, "");
	}
	//
	public static string ReadFromIniFile(string strIniFile, string Section, string Key, string strDefault)
	{
		// An empty file name returns an empty string, not strDefault. Otherwise strDefault comes
		// back when the key is missing.
		if (GARLATOR.StringExt.IsEmpty(strIniFile))
			return "";
		int iLen = GetMaxIniValueLength();
		StringBuilder sb = new StringBuilder(iLen);
		GetPrivateProfileString(Section, Key, strDefault, sb, iLen, strIniFile);
		return sb.ToString();
    }
    //
    public static bool ReadSectionFromInifile(string strIniFile, string strSection, ArrayList arrItems)
    {
        // Reads the file as Latin-1 and turns CRLF into LF before splitting it into lines. Lines
        // are added after the exact line '[strSection]', up to the next line that starts with '['.
        // The header match is case-sensitive and allows no surrounding spaces. Blank lines and
        // comment lines are added as they are, and items are appended without clearing arrItems. A
        // missing section still returns true with nothing added; only a read failure returns
        // false.
        string str = "";
        try
        {
            str = System.IO.File.ReadAllText(strIniFile, System.Text.Encoding.GetEncoding("ISO-8859-1"));
            str = str.Replace("\r\n", "\n");
            string[] arr = str.Split('\n');
            int i = 0;
            bool bFoundSection = false;
            foreach (var s in arr)
            {
                i++;
                if (s == "[" + strSection + "]")
                {
                    bFoundSection = true;
                    continue;
                }
                if (bFoundSection && GARLATOR.StringExt.Left(s, 1) == "[")
                {
                    break;
                }
                if (!bFoundSection)
                    continue;
                arrItems.Add(s);
            }
        }
        catch
        {
            return false;
        }
        return true;
    }
    //
    public static string ReadFromIniFile(string strIniFile, string Section, string Key)
    {
        // A missing key gives an empty string.
        if (GARLATOR.StringExt.IsEmpty(strIniFile))
            return "";
        int iLen = GetMaxIniValueLength();
        StringBuilder sb = new StringBuilder(iLen);
        GetPrivateProfileString(Section, Key, "", sb, iLen, strIniFile);
        return sb.ToString();
    }
    //
    public static string ReadFromIniFileLogIfEmpty(string strIniFile, string strSection, string strKey, string strLogFile, string strErrorTxt)
    {
        // The value is returned either way. When it is empty, a line goes to strLogFile; if
        // strErrorTxt is empty, a message naming the section, key and file is built for it.
        string strVal = ReadFromIniFile(strIniFile, strSection, strKey);
        if (GARLATOR.StringExt.IsEmpty(strVal))
        {
            if (GARLATOR.StringExt.IsEmpty(strErrorTxt))
                strErrorTxt = string.Format("[{0}]/[{1}] finns inte angivet i:\r\n{2} !", strSection, strKey, strIniFile);
            FileFunc.WriteToLogFile(strLogFile, strErrorTxt);
        }
        return strVal;
    }

    //
    public static bool ReadFromIniFile(string strIniFile, string Section, string Key, ref int iValue)
    {
        // iValue is -1 for an empty value and stays -1 when int.Parse throws, since the assignment
        // happens only on success. Only a successful parse returns true.
        iValue = -1;
        string RetVal = ReadFromIniFile(strIniFile, Section, Key);
        if (GARLATOR.StringExt.IsEmpty(RetVal))
            return false;
        try
        {
            iValue = int.Parse(RetVal);
        }
        catch
        {
            return false;
        }
        return true;
    }

    //
    public static int ReadFromIniFileInt(string strIniFile, string Section, string Key, int iDefaultValue, int iMinValue, int iMaxValue)
    {
        // Empty or unparsable values give iDefaultValue. If min and max are both 0, the value is
        // not clamped. Otherwise it is clamped, so with min 1 and max 100 a stored 150 gives 100
        // and -5 gives 1. The default itself is never clamped.
        int iRetVal = iDefaultValue;
        string RetVal = ReadFromIniFile(strIniFile, Section, Key);
        if (GARLATOR.StringExt.IsEmpty(RetVal))
            return iDefaultValue;
        try
        {
            iRetVal = int.Parse(RetVal);
            if (iMaxValue == 0 && iMinValue == 0)
                return iRetVal;
            if (iRetVal > iMaxValue)
                iRetVal = iMaxValue;
            if (iRetVal < iMinValue)
                iRetVal = iMinValue;
        }
        catch
        {
            return iDefaultValue;
        }
        return iRetVal;
    }
    //
    public static bool ReadFromIniFileBool(string strIniFile, string Section, string Key, bool bDefault)
    {
        // Only the exact spellings listed count. 'yes' in lower case, or 'true', falls through to
        // bDefault, as does an empty value.
        string strVal = ReadFromIniFile(strIniFile, Section, Key);
        if (GARLATOR.StringExt.IsEmpty(strVal))
            return bDefault;
        if (strVal == "1" || strVal == "Yes" || strVal == "YES" || strVal == "Ja" || strVal == "JA")
            return true;
        if (strVal == "0" || strVal == "No" || strVal == "NO" || strVal == "Nej" || strVal == "NEJ")
            return false;
        return bDefault;
    }
    //
    public static bool ReadFromIniFileBool(string strIniFile, string Section, string Key)
    {
        // Without a default, anything other than the listed true spellings, including an empty
        // value, reads as false.
        string strVal = ReadFromIniFile(strIniFile, Section, Key);
        if (GARLATOR.StringExt.IsEmpty(strVal))
            return false;
        if (strVal == "1" || strVal == "Yes" || strVal == "YES" || strVal == "Ja" || strVal == "JA")
            return true;
        return false;
    }
    //
    public static string ChangeSuffix(string strFilePath, string strNewSuffix)
	{
		// Path.GetFileNameWithoutExtension drops only the last extension, and a dot is added here,
		// so strNewSuffix is given without a dot: 'a.b.txt' with 'doc' gives the file name
		// 'a.b.doc'.
		string strPath = GARLATOR.StringExt.GetDirectoryName(strFilePath) + Path.GetFileNameWithoutExtension(strFilePath) + "." + strNewSuffix;
		return strPath;
	}
	//
	public static string RemoveSuffix(string strFilePath)
	{
		// Splits the path the same way as ChangeSuffix, with nothing appended.
		string strPath = GARLATOR.StringExt.GetDirectoryName(strFilePath) + Path.GetFileNameWithoutExtension(strFilePath);
		return strPath;
	}
	//
	public static string RemoveFileName(string strFilePath)
	{
		string strPath = GARLATOR.StringExt.GetDirectoryName(strFilePath);
		return strPath;
	}
	//

	public static string ReplaceLastDir(string strInitialDir, string strDir)
	{
		// Swaps the last folder for strDir: the parent is taken first, then AddDirToPath adds a
		// backslash and strDir, so 'C:\a\b' with 'c' gives 'C:\a\c'.
		string strDir_loc = RemoveLastDir(strInitialDir);
		AddDirToPath(ref strDir_loc, strDir);
		return strDir_loc;
	}

	//
	public static string RemoveRevisionDir(string strDir)
	{
		// Returns strDir unchanged unless the last folder name passes every test below, in which
		// case that folder is dropped.
		string strLastDir = GetNLastDir(strDir, 1);
		if (GARLATOR.StringExt.IsEmpty(strLastDir))
			return strDir;
		if (GARLATOR.StringExt.Left(strLastDir, 9) == "GARLATORBin 20" && strLastDir.Length == DIR_NEW_GARLATOR_APP_FILES && GARLATOR.StringExt.IsAllCharDigits(GARLATOR.StringExt.Right(strLastDir, 6)))
		{
			strDir = RemoveLastDir(strDir);
		}
		return strDir;
	}
	//
	public static string GetParentDir(string strDir)
	{
		// Paths ending in ':\' or in a double backslash come back unchanged. The trailing
		// backslash is removed before Directory.GetParent and put back afterwards, so 'C:\a\b\'
		// gives 'C:\a\' and 'C:\a\b' gives 'C:\a'. GetParent resolves relative paths against the
		// current directory, so the result is a full path.
		if (GARLATOR.StringExt.IsEmpty(strDir))
			return "";
		if (strDir.EndsWith(":\\") || strDir.EndsWith("\\\\"))
		{
			return strDir;
		}
		bool bTrailingBS = strDir.EndsWith("\\");
		RemoveFromEnd("\\", ref strDir);
		DirectoryInfo di = Directory.GetParent(strDir);
		string strParentDir = di.FullName;
		if (bTrailingBS)
			AddTrailingBS(ref strParentDir);
		return strParentDir;
	}
	//
	public static string RemoveLastDir(string strDir)
	{
		// Returns the parent's FullName with no trailing backslash added. Paths ending in ':\' or
		// a double backslash are returned unchanged, as in GetParentDir.
		if (strDir.EndsWith(":\\") || strDir.EndsWith("\\\\"))
		{
			return strDir;
		}
		DirectoryInfo di = Directory.GetParent(strDir);
		string strParentDir = di.FullName;
		return strParentDir;
	}

	//
	public static string RemoveLastNrOfDirs(string strDir, int iDirsToRemove)
	{
		// A count of zero or less returns strDir unchanged. Each step goes through RemoveLastDir,
		// so a root stops any further climbing.
		string strL = strDir;
		for (int li = 1; li <= iDirsToRemove; li++)
		{
			strL = RemoveLastDir(strL);
		}
		return strL;
	}
	//
	//Med iNrOfDirs är 1 , så blir resultatet katalogen strPath dvs:
	//"C:/katalog1/katalog2/katalog3" ? =
	//       strPath = katalog3
	//Med iNrOfDirs är 2, så blir resultatet katalogen före strPath* och strPath, dvs:
	//       strPath = katalog2/katalog3
	//       alltså katalog2/katalog3
	//       osv

	public static string GetNLastDir(string strPath, int iNrOfDirs)
	{
		// Paths ending in ':\' or a double backslash give an empty string, as does a count of 0 or
		// less.
		if (strPath.EndsWith(":\\") || strPath.EndsWith("\\\\"))
		{
			return "";
		}
		if (iNrOfDirs <= 0)
			return "";
		// A last segment with an extension is taken as a file and dropped first, so 'C:\a\b\f.txt'
		// with 2 gives 'a\b'. A folder whose name contains a dot is dropped the same way.
		string strExt = GetExtension(strPath);
		if (GARLATOR.StringExt.IsNotEmpty(strExt))
			strPath = GARLATOR.StringExt.GetDirectoryName(strPath);
		StringBuilder sb = new StringBuilder();
		string strC = new DirectoryInfo(strPath).Name;
		sb.Append(strC);

		// Each pass climbs one level with Directory.GetParent and puts that folder's name and a
		// backslash in front, so 'C:\a\b\c' with 3 gives 'a\b\c'.
		for (int li = 1; li < iNrOfDirs; li++)
		{
			DirectoryInfo di = Directory.GetParent(strPath);
			if (sb.Length >= 1)
				sb.Insert(0, "\\");
			sb.Insert(0, di.Name);
			//Katalognamnet
			strPath = di.FullName;
		}
		return sb.ToString();
	}
	//
	public static string AddFile(string strPath, string strFile)
	{
		// Adds a backslash only when strPath lacks one. Unlike AddFilenameToPath2, an empty path
		// is not rejected and gives a backslash followed by strFile.
		string strLocPath = strPath;
		if (!strLocPath.EndsWith("\\"))
			strLocPath += "\\";
		strLocPath += strFile;
		return strLocPath;
	}
	//
	public static void ReplaceFileName(ref string strPath, string strNewFileName)
	{
		// GetDirectoryName gives no trailing separator, so Combine puts one between folder and name.
		strPath = Path.Combine(Path.GetDirectoryName(strPath), strNewFileName);
	}

	//
	public static bool HTML_IsTextHTML(ref string strText)
	{
		// Only the very start of the text is tested, ignoring case, so any whitespace before the
		// tag makes the result false.
		if (string.IsNullOrEmpty(strText))
			return false;
		bool bRet = strText.StartsWith("<html", StringComparison.OrdinalIgnoreCase) || strText.StartsWith("<!DOCTYPE HTML PUBLIC ", StringComparison.OrdinalIgnoreCase);
		return bRet;
	}

	//Skapa standardsträng för datum i databasen
	public static string Date_GetTodayIso()
	{
		// Gives today's date in the hyphenated form built by DateToSQL.
		DateTime dateToday = DateTime.Today;
		return DateToSQL(dateToday);
	}

	// Hittar position av strTextToFind och returnerar sträng från startpositionen + eventuellt
	// med den sökta strängen som standard men kan man ange att den skall inte inkluderas i resultet
	//
	public static string FindGetRest(string strSource, string strTextToFind, bool bIncludeFindTextInResult)
	{
		// Gives an empty result when strTextToFind is absent. Otherwise it returns the text from
		// the first match, with or without the match itself: 'key=value' with '=' gives '=value'
		// or 'value'. IndexOf with a string argument uses the current culture.
		string strRet = "";
		int iPosFind = strSource.IndexOf(strTextToFind);
		if (!(iPosFind > -1))
			return strRet;
		if (bIncludeFindTextInResult)
			strRet = strSource.Substring(iPosFind);
		else
			strRet = strSource.Substring(iPosFind + strTextToFind.Length);

		return strRet;
	}

	public static string Date_GetBeginningOfWeek()
	{
		// Skall returnera måndag, datum för zontidens måndag i isoformat

		DateTime dateBeginningOfWeek = DateTime.Today;
		// Weeks start on Monday. Sunday goes back six days, so the result is never later than
		// today.
		DayOfWeek week = dateBeginningOfWeek.DayOfWeek;
		switch (week)
		{
			case DayOfWeek.Monday:
				// Samma datum
				break;
			case DayOfWeek.Tuesday:
				//Går tillbaka 1 dag
				dateBeginningOfWeek = dateBeginningOfWeek.AddDays(-1);
				break;
			case DayOfWeek.Wednesday:
				//Går tillbaka 2 dagar
				dateBeginningOfWeek = dateBeginningOfWeek.AddDays(-2);
				break;
			case DayOfWeek.Thursday:
				//Går tillbaka 3 dagar
				dateBeginningOfWeek = dateBeginningOfWeek.AddDays(-3);
				break;
			case DayOfWeek.Friday:
				//Går tillbaka 4 dagar
				dateBeginningOfWeek = dateBeginningOfWeek.AddDays(-4);
				break;
			case DayOfWeek.Saturday:
				//Går tillbaka 5 dagar
				dateBeginningOfWeek = dateBeginningOfWeek.AddDays(-5);
				break;
			case DayOfWeek.Sunday:
				//Går tillbaka 6 dagar
				dateBeginningOfWeek = dateBeginningOfWeek.AddDays(-6);
				break;
			default:
				break;
		}
		//Nu kan vi skapa strängen
		return DateToSQL(dateBeginningOfWeek);
	}
	//
	public static string Right(string strIn, int nCount)
	{
		// Null or empty input gives an empty string, and a count longer than the text is clamped:
		// Right('abc', 5) gives 'abc'.
		if (string.IsNullOrEmpty(strIn))
			return "";

		int nStrLen = strIn.Length;
		int nPos = nStrLen - nCount;

		//Kolla att startposition är minst 0
		if (nPos < 0)
			nPos = 0;

		//Kolla att inte nCount är större än tecken kvar för sökning från startposition
		if (nPos + nCount > nStrLen)
			nCount = nStrLen - nPos;

		return strIn.Substring(nPos, nCount);

	}

	//
	//*************************************************
	// LEFT
	//*************************************************
	// Args	 : (string)	String to parse.             
	//			(int)		Characters to fetch.
	// Return: (string)	Left required char.
	//*************************************************

	public static string Left(string str, int iCharsToGet)
	{
		// A count at or past the length returns the string itself.
		if (str.Length <= iCharsToGet)
			return str;
		return str.Substring(0, iCharsToGet);
	}

	//
	//*************************************************
	// MID
	//*************************************************
	// Args	 : (string)	String to parse.             
	//			(int)		Starting position to fetch.
	//			(int)		Characters to fetch.
	// Return: (string)	Mid C#. - C# does not handle
	//           negative number of chars so watch it
	//           esp with jet sql where Mid could be
	//           called from an expression result.
	//*************************************************
	//iCharsToGet if absent pos == 0 indicates the full length from position given

	public static string Mid(string str, int iStPos, int iCharsToGet = 0)
	{
		// iStPos is zero-based. A count of 0, or one longer than what is left, takes the rest:
		// Mid('abcdef', 2, 3) gives 'cde' and Mid('abcdef', 4) gives 'ef'. A start at or past the
		// end gives an empty string. That check runs after the count adjustment and before
		// Substring, so Substring never sees the negative count.
		if (string.IsNullOrEmpty(str))
			return "";
		if ((str.Length - iStPos) < iCharsToGet || iCharsToGet == 0)
			iCharsToGet = str.Length - iStPos;

		if (iStPos >= str.Length)
			return "";
		return str.Substring(iStPos, iCharsToGet);
	}

	public static void RemoveFromEnd(string cWhatToRemove, ref string strThis)
	{
		// Removes one copy of cWhatToRemove from the end. The start index works out to Length -
		// cWhatToRemove.Length, so 'code_ts' with '_ts' gives 'code'. EndsWith with a string
		// argument compares under the current culture.
		if (strThis.EndsWith(cWhatToRemove))
			strThis = strThis.Remove((strThis.Length - 1) - (cWhatToRemove.Length - 1), cWhatToRemove.Length);
	}
	//
	//Remove iNrOfChrs from end of string strIn+

	public static void RemoveFromEnd(ref string strThis, int iNrOfChrs)
	{
		// A count larger than the string empties it instead of throwing.
		int nStrLen = strThis.Length; //Antal tecken i strSource
		int nFrom = nStrLen - iNrOfChrs;
		if (nFrom < 0)
			nFrom = 0;
		strThis = strThis.Remove(nFrom);
	}

	//
	//  SUBSTITUTE
	//*************************************************
	// Args	 : (string)	Text to look-up.
	//			(string)	Text to look-up for.
	//			(string)	Text to change to.
	// Return: (string)	Text changed.
	//*************************************************

	public static void Replace(string strOld, string strNew, ref string strInOut)
	{
		// Repeats until no occurrence is left, so '---' with '--' to '-' ends as '-', where a
		// single Replace would leave '--'. strNew must not contain strOld, or the loop never ends.
		while (strInOut.Contains(strOld))
			strInOut = strInOut.Replace(strOld, strNew);
	}

	public static bool MakeValidDouble(ref string strToTest)
	{
		//Sök igenom varje
		StringBuilder sb = new StringBuilder(strToTest);
		// Keeps digits, '.', ',', signs and 'e' or 'E'; every other character, spaces included, is
		// removed, so '1 234,5 kr' gives '1234,5'. Doubled signs are then collapsed. The result is
		// not checked as a number, and true is returned in every case.
		for (int li = 0; li < sb.Length; li++)
		{
			char ch = sb[li];
			if (Char.IsDigit(ch) || ch == '.' || ch == ',' || ch == '-' || ch == '+' || ch == 'e' || ch == 'E')
				continue;
			sb[li] = ' ';
		}
		//Byt ut det som inte tillåts med ""
		sb.Replace(" ", "");
		//Strängen är nu i rutan sb
		strToTest = sb.ToString();
		Replace("--", "-", ref strToTest);
		Replace("++", "+", ref strToTest);

		return true;
	}
	//
	//Hanterar sträng med enbart tecken som anses giltiga
	//
	public static bool IsAllCharDigits(ref string strToTest)
	{
		return GARLATOR.StringExt.IsAllCharDigits(strToTest);
	}
	//
	//Get GUID:ish string
	//
	public static string GetCLSID()
	{
		Guid clsid = Guid.NewGuid();
		// Guid.ToString gives the 36-character lower-case form with hyphens and no braces.
		string strCLSID = clsid.ToString();
		return strCLSID;
	}
	//
	//Get GUID:ish string
	//
	public static string GetGuid()
	{
		return GetCLSID();
	}

	public static string GetRandomDigitString()
	{
		// A new Random is made on each call. Next(999999999) yields 0 to 999999998 with no
		// padding, so the result has from one to nine digits.
		Random rn = new Random();
		int iN = rn.Next(999999999);
		string strRnd = iN.ToString();
		return strRnd;
	}
	//

	public static bool EndsWith(string strIn, string strEndIn)
	{
		// Ordinal compare through Right. A null strIn reads as empty, and an empty ending always
		// matches.
		return (Right(strIn, strEndIn.Length) == strEndIn);
	}
	//

	public static void AddTrailingDot(ref string strThis)
	{
		if (string.IsNullOrEmpty(strThis))
			return;
		if (!EndsWith(strThis, "."))
			strThis = strThis + ".";
	}

	//
	public static void AddTrailingFS(ref string strThis)
	{
		if (string.IsNullOrEmpty(strThis))
			return;
		if (!EndsWith(strThis, "/"))
			strThis = strThis + "/";
	}
	//

	public static void FixateWEB(ref string str)
	{
		AddTrailingFS(ref str);
	}

	public static void AddTrailingS(ref string strThis)
	{
		// Has no null or empty guard, so unlike AddTrailingFS, an empty or null string becomes
		// '/'.
		if (!EndsWith(strThis, "/"))
			strThis = strThis + "/";
	}

	/// <summary>
	/// Conversion kinds for MakeValidString; each value selects one case there.
	/// </summary>
	public enum CONV
	{
		BSM_STRING_DOCCODE,
		BSM_STRING_RTF_LINEBREAKS,
		BSM_SQL_BOOLEAN,
		BSM_STRING_INTEGER,
		BSM_STRING_PATH,
		BSM_STRING_PATH_PART,
		BSM_STRING_FORMULA,
		BSM_STRING_PORGDOCCODE
	}

	public static void MakeValidString(CONV iConversion, ref string strThis)

	{
		string ch = "";
		StringBuilder sb;
		bool bDotEncountered;
		switch (iConversion)
		{
			// Keeps digits and signs up to the first '.' or ','. That character and everything
			// after it are dropped, while other characters before it are removed without stopping
			// the scan. '12,75 kr' gives '12' and 'a-3.9' gives '-3'. Doubled signs are then
			// collapsed.
			case CONV.BSM_STRING_INTEGER:
				sb = new StringBuilder(strThis);
				bDotEncountered = false;
				int li = 0;
				while (li < sb.Length)
				{
					char ch1 = sb[li];
					if (bDotEncountered)
						sb[li] = ' ';
					else if (!(!Char.IsDigit(ch1) && ch1 != '-') || ch1 == '+')
					{
					}
					else
					{
						if (ch1 == '.' || ch1 == ',')
							bDotEncountered = true;
						sb[li] = ' ';
					}

					li += 1;
				}
				//Byt ut det som inte tillåts med ""
				sb.Replace(" ", "");
				//String now in sb
				strThis = sb.ToString();
				Replace("--", "-", ref strThis);
				Replace("++", "+", ref strThis);
				break;
			case CONV.BSM_STRING_PORGDOCCODE:
				// After lower-casing, å and ä become a, ö becomes o, and spaces become
				// underscores, so 'nytt år' gives 'nytt_ar'.
				sb = new StringBuilder(GARLATOR.StringExt.MakeLower(strThis));
				sb.Replace("å", "a");
				sb.Replace("ä", "a");
				sb.Replace("ö", "o");
				sb.Replace(" ", "_");
				strThis = sb.ToString();
				break;
			case CONV.BSM_STRING_DOCCODE:
				// Each suffix is removed at most once, in this order and before lower-casing. So
				// 'x_kr_ts' loses both suffixes, 'x_ts_kr' keeps '_ts', and an upper-case '_TS'
				// stays. The result is then lower-cased and wrapped in angle brackets: 'Amount_kr'
				// gives '<amount>'.
				RemoveFromEnd("_ts", ref strThis);
				RemoveFromEnd("_kr", ref strThis);
				RemoveFromEnd("_krr", ref strThis);
				RemoveFromEnd("_raw", ref strThis);
				strThis = strThis.ToLower();
				if (!(StrFunc.Left(strThis, 1) == "<"))
					strThis = strThis.Insert(0, "<");
				if (!(StrFunc.Right(strThis, 1) == ">"))
					strThis = strThis + ">";
				break;
			case CONV.BSM_STRING_RTF_LINEBREAKS:
				// Only '\n' is replaced; a '\r' before it stays in the RTF text.
				strThis = strThis.Replace("\n", "{\\par }");
				break;
			case CONV.BSM_SQL_BOOLEAN:
				// '0' and '1' pass through. 'Nej' and 'Ja', in exactly that case, map to them, and
				// anything else, including an empty string, becomes the SQL literal NULL.
				if (strThis == "0")
					return;
				if (strThis == "1")
					return;
				if (strThis == "Nej")
					strThis = "0";
				else if (strThis == "Ja")
					strThis = "1";
				else
					strThis = "NULL";
				break;
			case CONV.BSM_STRING_PATH:
				// Splitting on the invalid characters and joining with '_' leaves one underscore
				// for each invalid character: 'a|b' gives 'a_b'.
				char[] invalidPathChars = Path.GetInvalidPathChars();
				strThis = string.Join("_", strThis.Split(invalidPathChars));
				break;
			case CONV.BSM_STRING_PATH_PART:
				// The file-name set also holds the path separators and ':', so 'a/b:c' gives
				// 'a_b_c'.
				char[] invalidFnChars = Path.GetInvalidFileNameChars();
				strThis = string.Join("_", strThis.Split(invalidFnChars));
				break;
			case CONV.BSM_STRING_FORMULA:
				for (int pos = 0; pos < strThis.Length; pos++)
					ch = GARLATOR.StringExt.GetAt(strThis, pos).ToString();
				break;
		}
	}

	//
	public static void SpanIncluding(string str, out string strRes)
	{
		strRes = str;
	}
	//
	//Rutin som byter ut decimalseparatorn till projektets decimalseparator
	//
	public static void FixDoubleDecimal(ref string str)
	{
		// When both '.' and ',' occur, every '.' is taken as grouping and removed, whichever comes
		// first, so '1.234,5' becomes '1234,5'. Then each ',' and '.' is replaced with the current
		// culture's currency decimal separator.
		if (GARLATOR.StringExt.IsEmpty(str))
			return;
		if (GARLATOR.StringExt.Find(str, '.') >= 0 && GARLATOR.StringExt.Find(str, ',') >= 0)
		{
			str = str.Replace(".", ""); //Removing if both
		}
		str = str.Replace(",", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
		str = str.Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
	}
	//Safe integer conversion
	public static int StringToIntSafe(string strIntVal, int nDefault = 0)
	{
		// nDefault is returned only for null or empty input. TryParse writes 0 into i when it
		// fails, so 'abc' gives 0 whatever nDefault is.
		int i = nDefault;
		if (string.IsNullOrEmpty(strIntVal))
			return i;
		try
		{
			Int32.TryParse(strIntVal, out i);
		}
		catch
		{
		}
		return i;
	}

	public static bool StringToInt(string strIntVal, ref int iValue, int nDefault = 0)
	{
		// Returns false for null, empty or unparsable text. iValue holds nDefault only in the null
		// or empty case, since TryParse sets it to 0 on failure.
		iValue = nDefault;
		if (string.IsNullOrEmpty(strIntVal))
			return false;
		return int.TryParse(strIntVal, out iValue);
	}

	public static bool StringToLong(string strLongVal, ref long lValue)
	{
		// lValue is 0 whenever false is returned.
		lValue = 0;
		if (string.IsNullOrEmpty(strLongVal))
			return false;
		strLongVal = strLongVal.Replace(" ", ""); //Whitespace to int OK but 100000 000 fails
		return Int64.TryParse(strLongVal, out lValue);
	}
	//Försök konvertera till long, returnerar TRUE om kolumn/fält fanns och inte var NULL
	//
	public static bool GetFieldAsInt64(string[] arrstrings, int iField, ref long lValue)
	{
		// true means the field exists and is not empty, not that it parsed: 'abc' returns true
		// with lValue 0.
		lValue = 0;
		if (iField > arrstrings.GetUpperBound(0))
			return false;
		string strVal = arrstrings[iField];
		if (string.IsNullOrEmpty(strVal))
			return false;
		Int64.TryParse(strVal, out lValue);
		return true;
	}

	public static string GetField(string[] arrstrings, int iField)
	{
		// An index past the end gives an empty string instead of throwing.
		if (iField > arrstrings.GetUpperBound(0))
			return "";
		string strRet = arrstrings[iField];
		return strRet;
	}
	//
	public static bool IsValidDate(string strVal)
	{
		// Parsing uses the current culture, so the same text can pass on one machine and fail on
		// another.
		bool blnIsDate = false;
		if (GARLATOR.StringExt.IsEmpty(strVal))
			return blnIsDate;
		try
		{
			DateTime d;
			blnIsDate = DateTime.TryParse(strVal, out d);
		}
		catch (Exception)
		{
		}
		return blnIsDate;
	}
	//
	public static bool IsValidDouble(string strVal)
	{
		// Uses double.TryParse with the current culture and default styles, so group separators
		// and an exponent are accepted.
		bool blnIsDouble = false;
		if (GARLATOR.StringExt.IsEmpty(strVal))
			return blnIsDouble;
		if (strVal.Length == 0)
			return blnIsDouble;
		try
		{
			double d;
			blnIsDouble = double.TryParse(strVal, out d);
		}
		catch (Exception)
		{
		}
		return blnIsDouble;
	}
	//
	//Konvertera sträng innehållande flyttal till double om tom eller felaktigt flyttal
	//retur false

	public static bool StringToDouble(string str, out double d)
	{
		// Separators are first normalised by FixDoubleDecimal, then checked with IsValidDouble
		// before double.Parse, so bad input returns false with d at 0 instead of throwing.
		d = 0;
		try
		{
			if (GARLATOR.StringExt.IsEmpty(str))
				return false;
			FixDoubleDecimal(ref str);
			if (!IsValidDouble(str))
				return false;
			d = double.Parse(str);
		}
		catch (Exception e)
		{
			GARLATOR.ExceptionEx.Log(GARLATOR.StringExt.bra(GARLATOR.StringExt.BR("(StrFunc.StringToDouble) ", 1), 1) + GARLATOR.StringExt.bra(e.Message, 1) + GARLATOR.StringExt.bra(str, 1), true, true);
		}

		return true;
	}
	//
	public static double StringToDouble(string str)
	{
		// Wrapper that returns the value; empty or invalid text gives 0.
		double d = 0;
		//NB: Wrapper
		try
		{
			if (GARLATOR.StringExt.IsEmpty(str))
				return d;
			FixDoubleDecimal(ref str);
			if (!IsValidDouble(str))
				return d;
			d = double.Parse(str);
		}
		catch (Exception e)
		{
			GARLATOR.ExceptionEx.Log(GARLATOR.StringExt.bra(GARLATOR.StringExt.BR("(StrFunc.StringToDouble) ", 1), 1) + GARLATOR.StringExt.bra(e.Message, 1) + GARLATOR.StringExt.bra(str, 1), true, true);
		}

		return d;
	}

	//
	public static string DoubleToString(double dVal, int iDecimals, bool bTrimZeros)
	{
		// Rounding and layout come from GARLATOR.StringExt.AdjDec. With bTrimZeros set, TrimZeros
		// then removes trailing zeros after the '.'.
		string str = "";
		try
		{
			str = GARLATOR.StringExt.AdjDec(str, dVal, iDecimals, true);
			if (bTrimZeros)
				str = TrimZeros(str, -1);
		}
		catch (Exception e)
		{
			GARLATOR.ExceptionEx.Log(GARLATOR.StringExt.bra(GARLATOR.StringExt.BR("(StrFunc.DoubleToString) ", 1), 1) + GARLATOR.StringExt.bra(e.Message, 1) + GARLATOR.StringExt.bra(dVal.ToString(), 1), true, true);
		}
		return str;
	}
	//
	public static string TrimZeros(string str, int iDecimals = -1)
	{
		try
		{
			//Jobbar bakifrån och letar efter tecknet '0' eller '.' mao nollor eller punkt
			int lPntPos = GARLATOR.StringExt.Find(str, ".");

			// Text without a '.' is returned unchanged, so comma decimals are not trimmed.
			if (lPntPos == -1)
				return str;
			char ch;
			StringBuilder sb = new StringBuilder(str);
			int li = GARLATOR.StringExt.GetLength(str) - 1;
			// Walks back from the end, blanking each '0' and '.' until it meets another character;
			// the blanks are then passed to TrimRight. '12.500' gives '12.5', '12.000' gives '12'
			// and '12.050' gives '12.05'. The '.' is reached only when every decimal is zero.
			while (li >= lPntPos)
			{
				ch = sb[li];
				if (ch == '0' || ch == '.')
					sb[li] = ' ';
				else
				{
					break;
				}
				li--;
			}
            str = sb.ToString();
            str = GARLATOR.StringExt.TrimRight(str, new char[0]);
        }
        catch (Exception e)
		{
			GARLATOR.ExceptionEx.Log(GARLATOR.StringExt.bra(GARLATOR.StringExt.BR("(StrFunc.TrimZeros) ", 1), 1) + GARLATOR.StringExt.bra(e.Message, 1) + GARLATOR.StringExt.bra(str, 1), true, true);
		}

		return str;
	}

	//
	public static string GroupDigits(string str)
	{
		// Skall separera med ' ' för varje 3 i talet som skickas in
		str = GARLATOR.StringExt.RemoveAllSpaces(str);
		// All spaces are removed and the text is reversed, so groups can be counted from the
		// decimal point or from the right end.
		try
		{
			//Vi jobbar från höger till vänster
			//Ta först reda på om det finns decimalavgränsare och vilken position den har
			str = GARLATOR.StringExt.MakeReverse(str);
			int lPntPos = GARLATOR.StringExt.Find(str, ".");

			int nInserts = 0;
			// nInserts is (integer digits - 1) / 3. 1234567.89 has 7 integer digits and gets 2
			// spaces, while 999 gets 0 and is returned as it is.
			if (lPntPos != -1)
				nInserts = (GARLATOR.StringExt.GetLength(str) - lPntPos - 1) / 3;
			else
				nInserts = (GARLATOR.StringExt.GetLength(str) - 1) / 3;
			//För 3 digits insert blir resultatet 0, inget mellanslag behöver läggas in
			if (nInserts == 0)
			{
				//Reverse string
				str = GARLATOR.StringExt.MakeReverse(str);
				return str;
			}
			//
			if (lPntPos != -1)
			{
				// In the reversed text each group of three is followed by its space, and each
				// earlier insert shifts the later positions by one, hence the + li.
				for (int li = 1; li <= nInserts; li++)
					str = str.Insert(lPntPos + li * 3 + li, " ");
			}
			else
			{
				// Without a decimal point, '1234567' reversed is '7654321'. Inserts at 3 and 7
				// give '765 432 1', which reversed is '1 234 567'.
				for (int li = 1; li <= nInserts; li++)
					str = str.Insert(li * 3 + li - 1, " ");
			}

			// With a decimal point and a multiple of three integer digits, the last insert lands
			// after the final digit. The reversed result then starts with a space that TrimLeft
			// strips, so '123456.00' gives '123 456.00'.
			str = GARLATOR.StringExt.MakeReverse(str);
			//Reverse string
			str = GARLATOR.StringExt.TrimLeft(str, new char[0]);
		}
		catch (Exception e)
		{
			GARLATOR.ExceptionEx.Log(GARLATOR.StringExt.bra(GARLATOR.StringExt.BR("(StrFunc.GroupDigits) ", 1), 1) + GARLATOR.StringExt.bra(e.Message, 1) + GARLATOR.StringExt.bra(str, 1), true, true);
		}

		return str;
	}
    //
    public static void EvaluateExpression(out string strResult, string strExpression)
    {
        // strResult stays '0' if anything throws. Commas become dots first, so '2*3,5' evaluates
        // to 7. The text is used as a DataColumn expression on a one-row DataTable, so its syntax
        // and functions are those of DataColumn.Expression. The double result is printed with the
        // current culture.
        strResult = "0";
        try
        {
            strExpression = strExpression.Replace(",", ".");
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Eval", typeof(double), strExpression);
            dt.Columns.Add(dc);
            dt.Rows.Add(0);
            strResult = ((double)(dt.Rows[0]["Eval"])).ToString();
        }
        catch (Exception e)
        {
            GARLATOR.ExceptionEx.Log(GARLATOR.StringExt.bra(GARLATOR.StringExt.BR("(StrFunc.EvaluateExpression) ", 1), 1) + GARLATOR.StringExt.bra(e.Message, 1) + GARLATOR.StringExt.bra(strExpression, 1), true, true);
        }
    }
    //
    public static void MathEvaluateFuncLight(string str, out string strResult)
    {
        string strEx = "";
        // With no ';' the whole input is the expression and the raw result is returned.
        strResult = "0";
        try
        {
            strEx += str;
            string strRes = "";
            string strT = "";
            ArrayList arrEx;
            // Input format is "expression;option;option...". Options are the decimal formats
            // listed below. Any other part, such as a unit, is appended as plain text.
            // "2*3;2Decimal; kr" gives "6.00 kr".
            int iFields = StrFunc.GetFieldCount(str, ";");
            if (iFields >= 2)
                strEx = StrFunc.GetField(str, ";", 0);
            MakeValidString(StrFunc.CONV.BSM_STRING_FORMULA, ref strEx);
            if (iFields >= 2)
                arrEx = new ArrayList(str.Split(';'));
            else
                arrEx = new ArrayList();
            EvaluateExpression(out strResult, strEx);
            if (strResult == "Error!")
                strResult = "";
            if (iFields <= 1)
                return;
            strRes = strResult;
            // Options are applied left to right to the running text, and 'Valuta' formats like
            // '2Decimal'. A format option must come before any text: once text such as ' kr' is
            // appended, the value no longer parses, and later format options leave it unchanged.
            for (int i = 1; i <= arrEx.Count - 1; i++)
            {
                strT = arrEx[i].ToString();
                if (strT == "3Decimal")
                    FormatCurrency(ref strRes, 3);
                else if (strT == "0Decimal")
                    FormatCurrency(ref strRes, 0);
                else if (strT == "1Decimal")
                    FormatCurrency(ref strRes, 1);
                else if (strT == "2Decimal")
                    FormatCurrency(ref strRes, 2);
                else if (strT == "Valuta")
                    FormatCurrency(ref strRes, 2);
                else
                    strRes += strT;
            }
            strResult = strRes;
        }
        catch (Exception e)
        {
            GARLATOR.ExceptionEx.Log(GARLATOR.StringExt.bra(GARLATOR.StringExt.BR("(StrFunc.MathEvaluateFuncLight) ", 1), 1) + GARLATOR.StringExt.bra(e.Message, 1) + GARLATOR.StringExt.bra(str, 1), true, true);
        }
    }
    //
    public static void FormatCurrency(ref string str, int iDecimals)
    {
        // Text that does not parse is left unchanged. Otherwise the value is rounded by
        // DoubleToString and grouped by GroupDigits: if DoubleToString gives '1234567.89', the
        // result is '1 234 567.89'.
        try
        {
            if (GARLATOR.StringExt.IsEmpty(str))
                return;
            double d = 0;
            if (!StringToDouble(str, out d))
                return;
            str = DoubleToString(d, iDecimals, false);
            str = GroupDigits(str);
        }
        catch (Exception e)
        {
            GARLATOR.ExceptionEx.Log(GARLATOR.StringExt.bra(GARLATOR.StringExt.BR("(StrFunc.FormatCurrency) ", 1), 1) + GARLATOR.StringExt.bra(e.Message, 1) + GARLATOR.StringExt.bra(str, 1), true, true);
        }
    }

    //
    public static void Add(ref string str, string strAdd, string strSeparator)
	{
		// An empty strAdd leaves str alone, and the separator goes only between two non-empty
		// parts: Add('a', 'b', ', ') gives 'a, b', and an empty str gives 'b'.
		if (string.IsNullOrEmpty(strAdd))
			return;
		if (!string.IsNullOrEmpty(str))
			str = str + strSeparator;
		str = str + strAdd;
	}
	//
	public static void AddToString(ref string str, string strAdd, string strSeparator)
	{
		Add(ref str, strAdd, strSeparator); //Wrapper because of original name
	}
	//
	public static string Add2(string str, string strAdd, string strSeparator)
	{
		// Non-ref form of Add; the caller's str is not changed.
		string strRet = str;
		Add(ref strRet, strAdd, strSeparator);
		return strRet;
	}
	//
	public static void AddDirToPath(ref string strPath, string strDir)
	{
		// One leading backslash on strDir is dropped, so it is not doubled: 'C:\data' with
		// '\Mallar' gives 'C:\data\Mallar'. An empty strPath gets no backslash, so the result is
		// strDir alone.
		if (string.IsNullOrEmpty(strDir))
			return;
		if ('\\' == strDir[0])
			strDir = strDir.Remove(0, 1);

		AddTrailingBS(ref strPath);
		strPath = strPath + strDir;
	}

	//Version med return

	public static string AddFilenameToPath2(string strPath, string strFilename)
	{
		// An empty path or file name gives an empty string rather than a partial path.
		if (string.IsNullOrEmpty(strFilename) || GARLATOR.StringExt.IsEmpty(strPath))
			return "";
		string strRet = strPath;
		AddTrailingBS(ref strRet);
		strRet += strFilename;
		return strRet;
	}
	//
	public static void AddFilenameToPath(ref string strPath, string strFilename)
	{
		// An empty file name leaves strPath untouched, with no trailing backslash added.
		if (string.IsNullOrEmpty(strFilename))
			return;
		AddTrailingBS(ref strPath);
		strPath = strPath + strFilename;
	}
	//
	//Make full path relative to given path
	//
	public static void MakeRelativePath(ref string strThis, string strPath)
	{
		// strPath gets a trailing backslash. The prefix test uses lower-cased copies, while the
		// cut is made on the original text, so 'C:\Data\T\a.rtf' with 'c:\data\t' gives 'a.rtf'. A
		// strThis outside strPath stays as it is. COMPARE_START also matches when strThis is the
		// shorter string, so a strThis that is a leading part of strPath, such as the folder
		// itself without its backslash, becomes empty.
		if (string.IsNullOrEmpty(strThis))
			return;
		StrFunc.Fixate(ref strPath);
		//Denna rutin är ej skiftlägeskänslig
		if (!CompareEx(strThis.ToLower(), strPath.ToLower(), COMPARE_START))
			return;
		int nLen = strPath.Length;
		strThis = Mid(strThis, nLen);
	}
	//
	public static void MakeRelativePath(ref string strThis, string strDataPath, string strProjFolder)
	{
		if (string.IsNullOrEmpty(strThis))
			return;
		// Joins strDataPath and strProjFolder into one base folder, then strips that folder as the
		// two-argument overload does.
		string strPath = strDataPath;
		AddDirToPath(ref strPath, strProjFolder);
		StrFunc.Fixate(ref strPath);
		MakeRelativePath(ref strThis, strPath);
	}
	//
	public static void RTF_MakeCorrectRTFString(ref string strThis)
	{
		// Every backslash becomes an RTF hex escape, so the text can no longer start control
		// words. Other RTF specials, such as braces, are left as they are.
		strThis = strThis.Replace("\\", "\\'5c");
	}

	//
	//Find a substring in the given string

	public static void FindEraseRest(ref string strThis, string cLookfor, bool bEraseLookfor)
	{
		// With bEraseLookfor, the first match and everything after it are removed: 'abc;def' with
		// ';' gives 'abc'. Without it, everything before the match is removed instead, giving
		// ';def'. No match leaves the string unchanged.
		int iRet = strThis.IndexOf(cLookfor);
		if (-1 == iRet)
			return;
		if (bEraseLookfor)
			strThis = strThis.Remove(iRet);
		else
			strThis = strThis.Remove(0, iRet);

	}


	public static bool CompareEx(string strThis, string strToCompare, uint iType)
	{
		// Equal lengths always mean plain equality, whatever iType is. Otherwise COMPARE_START is
		// true when either string starts the other, and COMPARE_END when either ends the other.
		// COMPARE_START_WHOLESTRING is true only when strToCompare starts strThis: 'abc' against
		// 'abcdef' is true for COMPARE_START and false for COMPARE_START_WHOLESTRING. Unknown
		// types give false, and every test is case-sensitive.
		if (strThis.Length == strToCompare.Length)
		{
			if (strThis == strToCompare)
				return true;
			else
				return false;
		}
		else
		{
			string str;
			switch (iType)
			{
				case COMPARE_START_WHOLESTRING:
					str = StrFunc.Left(strThis, strToCompare.Length);
					if (str == strToCompare)
						return true;
					return false;
				case COMPARE_START:
					if (!(strThis.Length < strToCompare.Length))
					{
						str = StrFunc.Left(strThis, strToCompare.Length);
						if (str == strToCompare)
							return true;
						return false;
					}
					else
					{
						str = StrFunc.Left(strToCompare, strThis.Length);
						if (str == strThis)
							return true;
						return false;
					}
				case COMPARE_END:
					if (!(strThis.Length < strToCompare.Length))
					{
						str = StrFunc.Right(strThis, strToCompare.Length);
						if (str == strToCompare)
							return true;
						return false;
					}
					else
					{
						str = StrFunc.Right(strToCompare, strThis.Length);
						if (str == strThis)
							return true;
						return false;
					}
			}
			return false;
		}
	}

	//*********************************************
	// TRIM LEFT/RIGHT
	//*********************************************
	// Args  : (string)	String to process.        
	// Return: (string)	Trimmed string.           
	//*********************************************

	public static void TrimLeftRight(ref string strThis)
	{
		// After trimming both ends, one pair of surrounding double quotes is removed, and the text
		// inside is not trimmed again: '  "a b " ' gives 'a b '.
		strThis = GARLATOR.StringExt.TrimLeft(strThis, new char[0]);
		strThis = GARLATOR.StringExt.TrimRight(strThis, new char[0]);
		if (GARLATOR.StringExt.Left(strThis, 1) == "\"" && GARLATOR.StringExt.Right(strThis, 1) == "\"")
		{
			strThis = strThis.Remove(0, 1);
			strThis = strThis.Remove(strThis.Length - 1, 1);
		}
	}

	public static void ReverseFindEraseRest(ref string strThis, string cLookfor, bool bEraseLookfor)
	{
		// Works from the last match. With bEraseLookfor, the match and what follows it are
		// removed. Without it, the text is kept from one position past the start of the match,
		// which for a one-character cLookfor is what follows the match.
		int iRet = strThis.LastIndexOf(cLookfor);
		if (iRet == -1)
			return;
		string str;
		if (bEraseLookfor)
			str = GARLATOR.StringExt.Left(strThis, iRet);
		else
			str = GARLATOR.StringExt.Mid(strThis, iRet + 1, 0);

		strThis = str;
	}

	//
	//*************************************************
	// ReverseFindEraseBegin
	//*************************************************
	// Purpose: Delete from pos
	// Args	 : (string)	String to search in.      
	//			(string)	String to look for.       
	//			(int)		Nr of times to search.    
	//			(boolean) TRUE: Erase Find value also.
	//*************************************************

	public static void ReverseFindEraseBegin(ref string strThis, string cLookfor, int iInstanceNr, bool bEraseLookfor)
	{
		strThis = GARLATOR.StringExt.ReverseFindEraseBegin(strThis, cLookfor, iInstanceNr, bEraseLookfor);
	}
	//
	//*************************************************
	// ReverseFindEraseBegin
	//*************************************************
	// Purpose: Delete from pos
	// Args	 : (string)	String to search in.
	//			(string)	String to look for.
	//			(boolean) TRUE: Erase Find value also.
	//*************************************************
	//
	public static void ReverseFindEraseBegin(ref string strThis, string cLookfor, bool bEraseLookfor)
	{
		// Works from the last match. The kept text is taken from just past the match when
		// bEraseLookfor is set, or from the match itself otherwise. No match leaves the string
		// unchanged.
		int iRet = strThis.LastIndexOf(cLookfor);

		if (iRet == -1)
			return;

		string str;
		if (bEraseLookfor)
			str = GARLATOR.StringExt.Mid(strThis, iRet + GARLATOR.StringExt.GetLength(cLookfor), 0);
		else
			str = GARLATOR.StringExt.Mid(strThis, iRet, 0);

		strThis = str;
	}

	//
	public static void FindEraseBegin(ref string strThis, string cLookfor, bool bEraseLookfor)
	{
		// Same as the three-argument ReverseFindEraseBegin, but works from the first match.
		int iRet = GARLATOR.StringExt.Find(strThis, cLookfor);
		if (-1 == iRet)
			return;

		string str;
		if (bEraseLookfor)
			str = GARLATOR.StringExt.Mid(strThis, iRet + GARLATOR.StringExt.GetLength(cLookfor), 0);
		else
			str = GARLATOR.StringExt.Mid(strThis, iRet, 0);

		strThis = str;
	}

	//
	//*************************************************
	// GET FIELD				(strThis.GetField)
	//*************************************************
	// Purpose: Delimiter method of extracting
	// Args	 : (string)	Delimited string.
	//			(string)	Delimiter.
	//			(int)		Instance to fetch.
	// Return: (string)	Extracted field.
	//*************************************************
	//
	public static string GetField(string strThis, string delim, int fieldnum)
	{
		// Empty fields are dropped before indexing, so in 'a;;b' field 1 is 'b'. Text made only of
		// delimiters returns strThis itself, and an index past the end gives an empty string.
		string[] parts = new string[] { delim };
		string[] listItems = strThis.Split(parts, StringSplitOptions.RemoveEmptyEntries);
		if (listItems == null || listItems.Length == 0)
			return strThis;
		if (fieldnum < listItems.Length)
			return listItems[fieldnum];
		else
			return "";
	}

	//GetCharCount comp. with old getfieldcount, special needs inbetween

	public static int GetCharCount(string strThis, char delim)
	{
		// Counts the occurrences of delim, so the result is one less than GetFieldCount(char) for
		// the same text.
		int nRet = 0;
		string str = strThis;
		for (int li = 0; li < str.Length; li++)
		{
			char ch = str[li];
			if (ch == delim)
				nRet += 1;
		}
		return nRet;
	}

	/// <summary>
	/// Returns the number of 'fields' or atoms separated by delim in strThis
	/// </summary>
	/// <param name="strThis"></param>
	/// <param name="delim"></param>
	/// <returns></returns>
	public static int GetFieldCount(string strThis, char delim)
	{
		// Empty fields are counted: 'a;;b' gives 3 and an empty string gives 1, unlike the
		// string-delimiter overload.
		string[] parts = strThis.Split(delim);
		return parts.Length;
	}

	//
	public static int GetFieldCount(string strThis, string delim)
	{
		// Empty fields are dropped: 'a;;b' gives 2 and an empty string gives 0.
		string[] parts = new string[] { delim };
		string[] listItems = strThis.Split(parts, StringSplitOptions.RemoveEmptyEntries);

		return listItems.Length;
	}
	//
	public static string GetFNamn(string strThis)
	{
		string strRet = strThis;
		// Returns the text before the first space. With no space, or a space at index 0, the whole
		// string comes back: 'first middle last' gives 'first'.
		int nSpaceIdx = strThis.IndexOf(" ");
		if (nSpaceIdx > 0)
			strRet = strThis.Substring(0, nSpaceIdx);
		return strRet;
	}
	//
	public static string GetLNamn(string strThis)
	{
		string strRet = strThis;
		// Returns the text after the first space, so 'first middle last' gives 'middle last'. No
		// space, a leading space, or a single space only at the end returns the whole string.
		int nSpaceIdx = strThis.IndexOf(" ");
		if (nSpaceIdx > 0 && nSpaceIdx < strThis.Length - 1)
			strRet = strThis.Substring(nSpaceIdx + 1);
		return strRet;
	}
    //
    public static string RemoveSwe(string str)
    {
        // Each of these letters becomes a two-letter ASCII pair in the same case; all other
        // characters are left as they are.
        string strRet = str.Replace("å", "aa");
        strRet = strRet.Replace("Å", "AA");
        strRet = strRet.Replace("ä", "ae");
        strRet = strRet.Replace("Ä", "AE");
        strRet = strRet.Replace("ö", "oe");
        strRet = strRet.Replace("Ö", "OE");
        return strRet;
    }
    //
    public static void CleanString(ref string strClean, string strRemove, char cReplace = '_')
	{
		// Each character of strRemove is replaced by cReplace in turn, so the order of strRemove
		// does not matter.
		for (int li = 0; li < strRemove.Length; li++)
			strClean = strClean.Replace(strRemove[li], cReplace);
	}
	//
	public static void CleanWebString(ref string strClean)
	{
		// '&' is not in the replaced set, so it survives to the second step and becomes 'och'.
		CleanString(ref strClean, @"+~!@#$%^*()[]{}/;'""|\<>., ", '_');
		strClean = strClean.Replace("&", "och");
	}
	//
	public static string CleanWebString(string strClean)
	{
		CleanWebString(ref strClean);
		return strClean;
	}
	//
	public static void CleanUrlString(ref string strClean)
	{
		// Unlike CleanWebString, '/', '\' and '.' are kept and '?' is replaced.
		CleanString(ref strClean, @"+~!@#$%^*()[]{};'""|<>,?% ", '_');
		strClean = strClean.Replace("&", "och");
	}
	//
	public static string CleanUrlString(string strClean)
	{
		CleanUrlString(ref strClean);
		return strClean;
	}
	//Hitta alla dokumentkoder i utskriftsmall
	//

	public static Hashtable GetDocCodes(string strMarkers, string strDok)
	{
		string strDocCode = "";
		Hashtable mapDocCodes = new Hashtable();
		// strMarkers holds the opening and closing marker characters. Any other length, or a
		// document of three characters or fewer, gives an empty map.
		if (strMarkers.Length != 2 || strDok.Length <= 3)
			return mapDocCodes; //Sanity StrFunc
		char cChar1 = strMarkers[0];
		char cChar2 = strMarkers[1];
		int p = 0;
		int v = 0;
		while (p != -1 && v != -1 && v < strDok.Length)
		{
			// Each pass finds the next opening marker from v, then the closing marker from there.
			// The code runs through the closing marker, and v moves past it for the next pass.
			// With markers '[]', 'Hi [name] [date]' maps '<name>' to '[name]' and '<date>' to
			// '[date]'. An opening marker with no closing one after it ends the scan, and a
			// repeated code keeps one entry.
			p = strDok.IndexOf(cChar1, v);
			if (p != -1)
			{
				v = strDok.IndexOf(cChar2, p);
				if (v != -1)
				{
					v++;
					strDocCode = strDok.Substring(p, v - p);
					string strKEY = strDocCode.Replace(cChar1, '<');
					strKEY = strKEY.Replace(cChar2, '>');
					mapDocCodes[strKEY] = strDocCode;

				}
			}
		}
		return mapDocCodes;
	}

	public static List<string> GetDocCodesArr(string strMarkers, string strDok)
	{
		// Same scan as GetDocCodes, but every occurrence is kept in document order, duplicates
		// included, and only the angle-bracket form is stored.
		string strDocCode = "";
		List<string> arrDocCodes = new List<string>();
		if (strMarkers.Length != 2 || strDok.Length <= 3)
			return arrDocCodes; //Sanity StrFunc
		char cChar1 = strMarkers[0];
		char cChar2 = strMarkers[1];
		int p = 0;
		int v = 0;
		while (p != -1 && v != -1 && v < strDok.Length)
		{
			p = strDok.IndexOf(cChar1, v);
			if (p != -1)
			{
				v = strDok.IndexOf(cChar2, p);
				if (v != -1)
				{
					v++;
					strDocCode = strDok.Substring(p, v - p);
					string strKEY = strDocCode.Replace(cChar1, '<');
					strKEY = strKEY.Replace(cChar2, '>');
					arrDocCodes.Add(strKEY);
				}
			}
		}
		return arrDocCodes;
	}

	public static string RemoveDocCodeMarks(string strMarkers, string strDok)
	{
		// Every occurrence of either marker character anywhere in the text is removed, not only
		// those that form a code.
		if (strMarkers.Length != 2 || strDok.Length <= 3)
			return strDok; //Sanity
		string strRetVal = strDok.Replace(strMarkers[0].ToString(), "");
		return strRetVal.Replace(strMarkers[1].ToString(), "");
	}

	public static string[] Split(string strArr, string strDel, bool bRemoveEmpty = true)
	{
		// Splits on a string delimiter; empty pieces are dropped unless bRemoveEmpty is false.
		string[] arrDel = new string[] { strDel };
		string[] aRetVal = strArr.Split(arrDel, bRemoveEmpty ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
		return aRetVal;
	}
	//
	public static byte[] GetStringAsByte(string strValue)
	{
		// Copies the UTF-16 code units as they lie in memory, two bytes per character, with no
		// encoding step and no byte-order mark.
		Byte[] bytes = new byte[strValue.Length * 2];
		Buffer.BlockCopy(strValue.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}

	//
	public static byte[] StringToAnsiBytes(string strValue)
	{
		// Uses the Windows-1252 code page; characters it cannot hold are handled by the encoding's
		// fallback.
		Encoding encAnsi = Encoding.GetEncoding(1252);
		return encAnsi.GetBytes(strValue);
	}
	//
	public static string AnsiBytesToString(byte[] bytes1252)
	{
		Encoding encAnsi = Encoding.GetEncoding(1252);
		return encAnsi.GetString(bytes1252);
	}

	//UTF8 -> ISO-8859-1
	public static string UTF8_to_ISO(string value)
	{
		// Encoding to UTF-8 and converting those bytes to Latin-1 keeps the characters Latin-1 can
		// hold and hands the rest to the encoding's fallback; decoding then gives a string again.
		Encoding ISO = Encoding.GetEncoding("ISO-8859-1");
		Encoding UTF8 = Encoding.UTF8;

		byte[] utfBytes = UTF8.GetBytes(value);
		byte[] isoBytes = Encoding.Convert(UTF8, ISO, utfBytes);
		return ISO.GetString(isoBytes);
	}
	//
	//  Konvertering från UTF-8 till ISO 8859
	//

	public static string UTF8ToISO8859(string strText)
	{
		// Same conversion as UTF8_to_ISO, decoded into a char array of exactly the needed size.
		Encoding utf8 = Encoding.UTF8;
		Encoding iso8859 = Encoding.GetEncoding("ISO-8859-1");
		var utfBytes = utf8.GetBytes(strText);
		var isoBytes = Encoding.Convert(utf8, iso8859, utfBytes);
		var isoChars = new char[iso8859.GetCharCount(isoBytes, 0, isoBytes.Length)];
		iso8859.GetChars(isoBytes, 0, isoBytes.Length, isoChars, 0);
		return new string(isoChars);
	}
	//
	//
	public static string ConvStr(string strText)
	{
		// The UTF-8 bytes of the text are read as if they were UTF-7 and decoded again as UTF-8.
		// ASCII text without '+' passes through unchanged, because in UTF-7 a '+' starts an
		// encoded run.
		Encoding utf7 = Encoding.UTF7;
		Encoding utf8 = Encoding.UTF8;

		var utfBytes = utf8.GetBytes(strText);
		var utfBytes7 = Encoding.Convert(utf7, utf8, utfBytes);
		var isoChars = new char[utf8.GetCharCount(utfBytes7, 0, utfBytes7.Length)];
		utf8.GetChars(utfBytes7, 0, utfBytes7.Length, isoChars, 0);
		return new string(isoChars);
	}
	//

	public static bool BeginsWith(string strThis, string strCompareWith)
	{
		// Returns false when either string is empty; otherwise it is an exact, case-sensitive
		// prefix test.
		if (GARLATOR.StringExt.IsEmpty(strThis) || GARLATOR.StringExt.IsEmpty(strCompareWith))
			return false;
		int nLen = GARLATOR.StringExt.GetLength(strCompareWith);
		string str = GARLATOR.StringExt.Left(strThis, nLen);
		if (str == strCompareWith)
			return true;
		return false;
	}
	//

	public static int Delete(ref string strThis, int iIndex, int nCount = 1)
	{
		// A negative index or count is raised to 0; a range past the end still throws from Remove.
		// Returns the new length.
		if (iIndex < 0)
			iIndex = 0;
		if (nCount < 0)
			nCount = 0;
		strThis = strThis.Remove(iIndex, nCount);
		return GARLATOR.StringExt.GetLength(strThis);
	}

	public static bool DocCodeFormatStrings(ref string strThis, string strFormat)
	{
		//Return true if Format OK.
		//Format: left<NN>tkn, right<NN>tkn, trimleft<NN>tkn, trimright<NN>tkn
		if (GARLATOR.StringExt.IsEmpty(strThis))
			return false;
		// The format must end in 'tkn' in any case, and each keyword has a fixed total length, so
		// the number is always exactly two characters: 'left05tkn' keeps the first 5 characters,
		// while 'left5tkn' is rejected. An empty strThis or an unknown format returns false and
		// leaves strThis as it was.
		int nLen = GARLATOR.StringExt.GetLength(strFormat);
		string strFTkn = GARLATOR.StringExt.Right(strFormat, 3);
		strFTkn = GARLATOR.StringExt.MakeUpper(strFTkn);
		if (strFTkn != "TKN")
			return false;
		if (nLen == 9 && BeginsWith(strFormat, "left"))
		{
			//Take left chars
			string strInt = GARLATOR.StringExt.Mid(strFormat, 4, 2);
			int i;
			if (!int.TryParse(strInt, out i))
				return false;
			if (i < 0)
				return false;
			if (i > 99)
				i = 99;
			strThis = GARLATOR.StringExt.Left(strThis, i);
			return true;
		}
		else if (nLen == 10 && BeginsWith(strFormat, "right"))
		{
			//Take right chars
			string strInt = GARLATOR.StringExt.Mid(strFormat, 5, 2);
			int i;
			if (!int.TryParse(strInt, out i))
				return false;
			if (i < 0)
				return false;
			if (i > 99)
				i = 99;
			strThis = GARLATOR.StringExt.Right(strThis, i);
			return true;
		}
		else if (nLen == 13 && BeginsWith(strFormat, "trimleft"))
		{
			//Delete left chars

			string strprm = strFormat;
			// Removing the 8-letter keyword and then 'tkn' leaves the number: 'trimleft02tkn'
			// gives '02', so 'abcdef' becomes 'cdef'.
			Delete(ref strprm, 0, 8);
			StrFunc.FindEraseRest(ref strprm, "tkn", true);
			int i;
			if (!int.TryParse(strprm, out i))
				return false;
			if (i < 0)
				return false;
			if (i > 99)
				i = 99;
			// A count larger than the text empties the text.
			Delete(ref strThis, 0, Math.Min(i, GARLATOR.StringExt.GetLength(strThis)));
			return true;
		}
		else if (nLen == 14 && BeginsWith(strFormat, "trimright"))
		{
			//Delete right chars
			string strprm = strFormat;
			Delete(ref strprm, 0, 9);
			StrFunc.FindEraseRest(ref strprm, "tkn", true);
			int i;
			if (!int.TryParse(strprm, out i))
				return false;
			if (i < 0)
				return false;
			if (i > 99)
				i = 99;
			// The tail from idx on is removed. idx is clamped at 0, so 'trimright02tkn' turns
			// 'abcdef' into 'abcd', and a count above the length empties the text.
			int idx = GARLATOR.StringExt.GetLength(strThis) - i;
			if (idx < 0)
				idx = 0;
			Delete(ref strThis, idx, GARLATOR.StringExt.GetLength(strThis) - idx);
			return true;
		}
		//Not left or right or trim left or righ skip this
		return false;
	}

	public static void AdditionToString(string strToAdd, int iDecimals, ref string str_This)
	{
		// strToAdd is cleaned by MakeValidDouble first, so '2 kr' adds 2; if nothing numeric is
		// left, str_This is untouched. A str_This that does not parse counts as 0, and the sum is
		// written back through DoubleToString.
		string strAdd = strToAdd;
		MakeValidDouble(ref strAdd);
		if (GARLATOR.StringExt.IsEmpty(strAdd))
			return;
		string strProjLiveLog = str_This;
		double dLiveLog = 0;
		double dAdd = 0;
		StringToDouble(strProjLiveLog, out dLiveLog);
		StringToDouble(strAdd, out dAdd);
		str_This = DoubleToString(dLiveLog + dAdd, iDecimals, false);
	}
	//
	public static void Dokument_MakeMallPathRelativ(ref string strMallPath)
	{
		// Tries each template and report folder in turn. MakeRelativePath changes the path only
		// when it starts with that folder, so the first folder that matches strips its prefix, and
		// later checks see the shortened path.
		string strBSMALLDIR = GetDirectory(Directories.GET_BSM_MALLAR_DIRECTORY);
		StrFunc.MakeRelativePath(ref strMallPath, strBSMALLDIR);
		strBSMALLDIR = GetDirectory(Directories.GET_BSM_MALLAR2_DIRECTORY);
		if (!GARLATOR.StringExt.IsEmpty(strBSMALLDIR))
			MakeRelativePath(ref strMallPath, strBSMALLDIR);
		// Template folders 3 to 5 have no value in the Directories enum, so their DIR_ constants
		// are used.
		strBSMALLDIR = GetDirectoryEx(DIR_BSM_MALLAR3_DIRECTORY);
		if (!GARLATOR.StringExt.IsEmpty(strBSMALLDIR))
			MakeRelativePath(ref strMallPath, strBSMALLDIR);
		//
		strBSMALLDIR = GetDirectoryEx(DIR_BSM_MALLAR4_DIRECTORY);
		if (!GARLATOR.StringExt.IsEmpty(strBSMALLDIR))
			MakeRelativePath(ref strMallPath, strBSMALLDIR);
		//
		strBSMALLDIR = GetDirectoryEx(DIR_BSM_MALLAR5_DIRECTORY);
		if (!GARLATOR.StringExt.IsEmpty(strBSMALLDIR))
			MakeRelativePath(ref strMallPath, strBSMALLDIR);
		//Templ
		strBSMALLDIR = GetDirectory(Directories.GET_BSM_TEMPLATE_DIRECTORY);
		StrFunc.MakeRelativePath(ref strMallPath, strBSMALLDIR);
		strBSMALLDIR = GetDirectory(Directories.GET_BSM_TEMPLATE2_DIRECTORY);
		if (!GARLATOR.StringExt.IsEmpty(strBSMALLDIR))
			StrFunc.MakeRelativePath(ref strMallPath, strBSMALLDIR);
		strBSMALLDIR = GetDirectoryEx(DIR_BSM_TEMPLATE3_DIRECTORY);
		if (!GARLATOR.StringExt.IsEmpty(strBSMALLDIR))
			StrFunc.MakeRelativePath(ref strMallPath, strBSMALLDIR);
		//
		strBSMALLDIR = GetDirectoryEx(DIR_BSM_TEMPLATE4_DIRECTORY);
		if (!GARLATOR.StringExt.IsEmpty(strBSMALLDIR))
			StrFunc.MakeRelativePath(ref strMallPath, strBSMALLDIR);
		//
		strBSMALLDIR = GetDirectoryEx(DIR_BSM_TEMPLATE5_DIRECTORY);
		if (!GARLATOR.StringExt.IsEmpty(strBSMALLDIR))
			StrFunc.MakeRelativePath(ref strMallPath, strBSMALLDIR);
	}
	//

	public static void GetDirectoryEx(out string strOut, uint iDirToGet)
	{
		// strOut starts empty. Cases that end with break pass through Fixate at the end, which
		// adds a trailing backslash to a non-empty result; cases that return early skip that step.
		strOut = "";
		switch (iDirToGet)
		{
			// These IDs, and the group of IDs below, resolve to an empty string.
			case DIR_WINDOWS_TEMP_DIR:
				strOut = "";
				break;
			case DIR_FIRST_LCL_APP_SYSTEM:
			case DIR_FIRST_LCL_DATA_APP_SYSTEM:
			case DIR_COMMON_APPLICATIONS:
			case DIR_WINDOWS_DIRECTORY:
			case DIR_SYSTEM_DIRECTORY:
			case DIR_CURRENT_DIRECTORY:
			case DIR_INSTALLED_FROM_DIRECTORY:
				strOut = "";
				break;
			case DIR_BCD_DIRECTORY:
				// Fallback order: the 'BCDPath' setting, then a BCDData folder under the
				// install-from folder, then BCDData at the root of drives D to G, then BCDData
				// under the data folder. The first one that exists wins, else the result is empty.
				// The drive candidates return at once, so they come back without a trailing
				// backslash.
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "BCDPath");

				if (Directory.Exists(strOut))
					break;
				GetDirectoryEx(out strOut, DIR_INSTALLED_FROM_DIRECTORY);
				AddDirToPath(ref strOut, "BCDData");
				if (Directory.Exists(strOut))
					break;
				strOut = "D:\\BCDData";
				if (Directory.Exists(strOut))
					return;
				strOut = "E:\\BCDData";
				if (Directory.Exists(strOut))
					return;
				strOut = "F:\\BCDData";
				if (Directory.Exists(strOut))
					return;
				strOut = "G:\\BCDData";
				if (Directory.Exists(strOut))
					return;
				GetDirectoryEx(out strOut, DIR_DATA_DIRECTORY);
				AddDirToPath(ref strOut, "BCDData");
				if (Directory.Exists(strOut))
					break;
				strOut = "";
				return;

			case DIR_BCD2_DIRECTORY:
				// An empty 'BCDPath2' setting returns at once. Unlike the BCD case, no folder is
				// checked for existence.
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "BCDPath2");
				if (GARLATOR.StringExt.IsEmpty(strOut))
					return;

				break;
			case DIR_USER_BCD_DIRECTORY:
				// Falls back to 'Eget bibliotek' under the data folder when the setting is empty.
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "UserBCDPath");
				if (GARLATOR.StringExt.IsEmpty(strOut))
				{
					GetDirectoryEx(out strOut, DIR_DATA_DIRECTORY);
					AddDirToPath(ref strOut, "Eget bibliotek");
				}

				break;
			case DIR_NEW_GARLATOR_APP_FILES:
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "Installationsfiler");
				break;
			case DIR_APPLICATION_DIRECTORY:
				strOut = GARLATOR.DBBase.GetPrgPath();

				break;
			case DIR_DATA_DIRECTORY:
				strOut = GARLATOR.ConnectionStringWEBTID.DataPath;
				break;
			case DIR_APPLICATION_DRIVE: //Drive: C,D,E..
				string strDir;
				// Root of the application folder with its backslash removed, so 'C:\Prog' gives
				// 'C:'. This case returns early, so Fixate does not add the backslash back.
				GetDirectoryEx(out strDir, DIR_APPLICATION_DIRECTORY);
				strOut = Path.GetPathRoot(strDir);
				//Strip "\\"
				if (EndsWith(strOut, "\\"))
					StrFunc.RemoveFromEnd(ref strOut, 1);
				return;

			// Listed here so these IDs end with an empty result instead of reaching the default
			// message box.
			case DIR_ALLUSER_DESKTOP_FOLDER:
			case DIR_APPDATA_FOLDER:
			case DIR_LOCAL_APPDATA_FOLDER:
			case DIR_COMMONFILES_FOLDER:
			case DIR_DESKTOP_FOLDER:
			case DIR_PINNED_TASKBAR:
			case DIR_PINNED_STARTMENU:
			case DIR_PROGRAMS:
			case DIR_STARTMENU:
			case DIR_COMMON_STARTMENU:
			case DIR_GLOBALPROJ_DIRECTORY:
			case BS_DIR_LOCAL_TEMP_DIR:
			case BS_DIR_APPLICATION_TALDATO_BIN:
			case BS_DIR_APPLICATION_ROOT_DIRECTORY:
				// Not implemented
				break;

			// Mallar and Mallar2 fall back to folders under the data folder when their setting is
			// empty. Mallar3 to Mallar5 have no fallback and stay empty when unset.
			case DIR_BSM_MALLAR_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "Mallar");
				if (GARLATOR.StringExt.IsEmpty(strOut))
				{
					GetDirectoryEx(out strOut, DIR_DATA_DIRECTORY);
					AddDirToPath(ref strOut, "Mallar");
				}
				break;
			case DIR_BSM_MALLAR2_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "Mallar2");
				if (GARLATOR.StringExt.IsEmpty(strOut))
				{
					GetDirectoryEx(out strOut, DIR_DATA_DIRECTORY);
					AddDirToPath(ref strOut, "Egna mallar");
				}
				break;
			case DIR_BSM_MALLAR3_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "Mallar3");
				break;
			case DIR_BSM_MALLAR4_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "Mallar4");
				break;
			case DIR_BSM_MALLAR5_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "Mallar5");
				break;
			// TemplPath and TemplPath2 fall back to folders under the data folder when empty;
			// TemplPath3 to TemplPath5 do not.
			case DIR_BSM_TEMPLATE_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "TemplPath");
				if (GARLATOR.StringExt.IsEmpty(strOut))
				{
					GetDirectoryEx(out strOut, DIR_DATA_DIRECTORY);
					AddDirToPath(ref strOut, "Templ");
				}
				break;
			case DIR_BSM_TEMPLATE3_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "TemplPath3");
				break;
			case DIR_BSM_TEMPLATE4_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "TemplPath4");
				break;
			case DIR_BSM_TEMPLATE5_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "TemplPath5");
				break;
			case DIR_BSM_TEMPLATE2_DIRECTORY:
				GARLATOR.StringExt.Empty(strOut);
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "TemplPath2");
				if (GARLATOR.StringExt.IsEmpty(strOut))
				{
					GetDirectoryEx(out strOut, DIR_DATA_DIRECTORY);
					AddDirToPath(ref strOut, "Egna rapporter");
				}
				break;
			case DIR_BSM_LOGODIRECTORY:
				GARLATOR.DBBase.WinApp_GetProfileString(out strOut, "Settings", "LogoPath");
				if (GARLATOR.StringExt.IsEmpty(strOut))
				{
					GetDirectoryEx(out strOut, DIR_DATA_DIRECTORY);
					AddDirToPath(ref strOut, "Logotype");
				}
				break;
			default:
				// An ID with no case shows a message box naming it and returns an empty string.
				string strMsg = string.Format("GetDirectoryEx stödjer inte ID= {0}", iDirToGet);
				MessageBox.Show(strMsg);
				return;
		}
		Fixate(ref strOut);
	}
    public static string GetDirectoryEx(uint iDirToGet)
    {
        string strOut;
        GetDirectoryEx(out strOut, iDirToGet);
        return strOut;
    }
    //
    public static string GetDirectory(Directories DirToGet)
	{
		// Enum values are not the DIR_ numbers: GET_DATA_DIRECTORY is 5 while DIR_DATA_DIRECTORY
		// is 6. An enum value must therefore go through this switch, not a cast. Values without a
		// case give an empty string.
		switch (DirToGet)
		{
			case StrFunc.Directories.GET_WINDOWS_TEMP_DIR:
				return GetDirectoryEx(DIR_WINDOWS_TEMP_DIR);
			case StrFunc.Directories.GET_FIRST_LCL_APP_SYSTEM:
				return GetDirectoryEx(DIR_FIRST_LCL_APP_SYSTEM);
			case StrFunc.Directories.GET_FIRST_LCL_DATA_APP_SYSTEM:
				return GetDirectoryEx(DIR_FIRST_LCL_DATA_APP_SYSTEM);
			case StrFunc.Directories.GET_WINDOWS_DIRECTORY:
				return GetDirectoryEx(DIR_WINDOWS_DIRECTORY);
			case StrFunc.Directories.GET_SYSTEM_DIRECTORY:
				return GetDirectoryEx(DIR_SYSTEM_DIRECTORY);
			case StrFunc.Directories.GET_CURRENT_DIRECTORY:
				return GetDirectoryEx(DIR_CURRENT_DIRECTORY);
			case StrFunc.Directories.GET_INSTALLED_FROM_DIRECTORY:
				return GetDirectoryEx(DIR_INSTALLED_FROM_DIRECTORY);
			case StrFunc.Directories.GET_BCD2_DIRECTORY:
				return GetDirectoryEx(DIR_BCD2_DIRECTORY);
			case StrFunc.Directories.GET_BCD_DIRECTORY:
				return GetDirectoryEx(DIR_BCD_DIRECTORY);
			case StrFunc.Directories.GET_APPLICATION_DRIVE:
				return GetDirectoryEx(DIR_APPLICATION_DRIVE);
			case StrFunc.Directories.GET_APPLICATION_DIRECTORY:
				return GetDirectoryEx(DIR_APPLICATION_DIRECTORY);
			case StrFunc.Directories.GET_GLOBALPROJ_DIRECTORY:
				return GetDirectoryEx(DIR_GLOBALPROJ_DIRECTORY);
			case StrFunc.Directories.GET_DATA_DIRECTORY:
				return GetDirectoryEx(DIR_DATA_DIRECTORY);
			case StrFunc.Directories.GET_BSM_MALLAR_DIRECTORY:
				return GetDirectoryEx(DIR_BSM_MALLAR_DIRECTORY);
			case StrFunc.Directories.GET_BSM_MALLAR2_DIRECTORY:
				return GetDirectoryEx(DIR_BSM_MALLAR2_DIRECTORY);
			case StrFunc.Directories.GET_BSM_TEMPLATE_DIRECTORY:
				return GetDirectoryEx(DIR_BSM_TEMPLATE_DIRECTORY);
			case StrFunc.Directories.GET_BSM_LOGODIRECTORY:
				return GetDirectoryEx(DIR_BSM_LOGODIRECTORY);
			case StrFunc.Directories.GET_BSM_TEMPLATE2_DIRECTORY:
				return GetDirectoryEx(DIR_BSM_TEMPLATE2_DIRECTORY);

		}
		return "";
	}

	public static void DocCodeSetDateCodes(Hashtable map, string cDate)
	{
		// An empty cDate means today. <dagensdatum> and <upprattad> get the ISODATE form, and the
		// weekday, month name and week number all come from the parsed date. <aktuelltid> and
		// <aktuelltidhhmmss> always use the current clock, whatever cDate is.
		if (GARLATOR.StringExt.IsEmpty(cDate))
			cDate = GARLATOR.Date.GetTodayDate();
		string strTmp = cDate;
		DateTime dateUse;
		GARLATOR.Date.ParseDateString(cDate, out dateUse);
		strTmp = FormatDate(dateUse, "ISODATE");
		GARLATOR.HashExt.SetAt(map, "<dagensdatum>", strTmp);
		GARLATOR.HashExt.SetAt(map, "<upprattad>", strTmp);
		strTmp = GARLATOR.Date.FormatDate(dateUse, GARLATOR.Date.DateFormatType.FT_WEEKDAY);
		GARLATOR.HashExt.SetAt(map, "<veckodag>", strTmp);
		strTmp = GARLATOR.Date.FormatDate(dateUse, GARLATOR.Date.DateFormatType.FT_MONTHNAME);
		GARLATOR.HashExt.SetAt(map, "<manad>", strTmp);

		strTmp = GARLATOR.Date.FormatDate(dateUse, GARLATOR.Date.DateFormatType.FT_WEEKNR);
		GARLATOR.HashExt.SetAt(map, "<veckonr>", strTmp);
		strTmp = GetCurrentTime();
		GARLATOR.HashExt.SetAt(map, "<aktuelltid>", strTmp);

		strTmp = GARLATOR.Date.FormatDate(dateUse,
				GARLATOR.Date.DateFormatType.ISODATE);

		DateTime dt = System.DateTime.Now;
		strTmp = GARLATOR.Date.FormatDate(dt, GARLATOR.Date.DateFormatType.FT_DATETIME_HMS);
		GARLATOR.HashExt.SetAt(map, "<aktuelltidhhmmss>", strTmp);
	}
	//
	//
	public static void DocCode_GetAllPaths(Hashtable map)
	{
		// Each folder comes from GetDirectoryEx, so most configured folders end in a backslash and
		// unset ones may be empty. The nine keys are set with the indexer, replacing any earlier
		// value.
		string strBcdPath = GetDirectoryEx(DIR_BCD_DIRECTORY);
		string strBcd2Path = GetDirectoryEx(DIR_BCD2_DIRECTORY);
		string strMallPath = GetDirectoryEx(DIR_BSM_MALLAR_DIRECTORY);
		string strMall2Path = GetDirectoryEx(DIR_BSM_MALLAR2_DIRECTORY);
		string strTemplPath = GetDirectoryEx(DIR_BSM_TEMPLATE_DIRECTORY);
		string strTempl2Path = GetDirectoryEx(DIR_BSM_TEMPLATE2_DIRECTORY);
		string strDataPath = GetDirectoryEx(DIR_DATA_DIRECTORY);
		string strAppletPath = GetDirectoryEx(DIR_APPLICATION_DIRECTORY);
		string strLogotypePath = GetDirectoryEx(DIR_BSM_LOGODIRECTORY);
		map["<datakatalog>"] = strDataPath;
		map["<bcdkatalog>"] = strBcdPath;
		map["<bcd2katalog>"] = strBcd2Path;
		map["<mallkatalog>"] = strMallPath;
		map["<mall2katalog>"] = strMall2Path;
		map["<templkatalog>"] = strTemplPath;
		map["<templ2katalog>"] = strTempl2Path;
		map["<applikationskatalog>"] = strAppletPath;
		map["<logotypekatalog>"] = strLogotypePath;

	}
	//
	// Ta fram ursprungsformat för special DocCodes

	public static bool DocCodeGetOriginal(string strThis, out string strResult)
	{
		// The part before the first ';' gets a closing '>', so '<rubrik;Report>' gives '<rubrik>'.
		// Returns false when the first field is empty or there is no second non-empty field.
		strResult = "";
		strResult = GetField(strThis, ";", 0);
		long nFields = GetFieldCount(strThis, ";");
		if (GARLATOR.StringExt.IsEmpty(strResult) || nFields == 1)
			return false;
		strResult = strResult + ">";
		return true;
	}

	public static bool DocCodeIsSpecialDocCode(string strCode)
	{
		// A code counts as special only when it holds a ';' and its original part is one of the
		// six listed below.
		if (GARLATOR.StringExt.Find(strCode, ";") == -1)
			return false;
		string strDocCode;
		if (!DocCodeGetOriginal(strCode, out strDocCode))
			return false;
		if (strDocCode == "<dokumenttyp>")
			return true;
		if (strDocCode == "<dokumentgrupp_ex>")
			return true;
		if (strDocCode == "<dokumentgrupp>")
			return true;
		if (strDocCode == "<rubrik>")
			return true;
		if (strDocCode == "<dokumentnamn>")
			return true;
		if (strDocCode == "<skrivare>")
			return true;
		return false;
	}
	//Dokumentformat
	//
	//originalnamn;<dokumentnamn>
	public static void DocCodeAdjustSpecialsEx(Hashtable map)
	{
		string strKey, strVal, strOrigCode;

		// A copy is walked, since the map itself gets new values below.
		foreach (DictionaryEntry item in new Hashtable(map))
		{
			// For a key such as '<rubrik;Quarterly report>', everything up to the first ';' and
			// the final '>' are cut away. RTF control words and hex escapes are then turned into
			// text, and the result is stored under '<rubrik>'.
			strKey = item.Key.ToString();
			strVal = item.Value.ToString();
			//Snabb sanitycheck
			if (!DocCodeIsSpecialDocCode(strKey))
				continue;
			//Ta fram rubriken som skall bytas ut utan eventuella prefix med ;
			strVal = strKey;
			if (!DocCodeGetOriginal(strKey, out strOrigCode))
				continue;
			FindEraseBegin(ref strVal, ";", true);
			RemoveFromEnd(">", ref strVal);
			RTF_ConvertToASCII(ref strVal);
			GARLATOR.HashExt.SetAt(map, strOrigCode, strVal);
			// The group code is also written to its _ex variant with the same text.
			if (strOrigCode == "<dokumentgrupp>")
				GARLATOR.HashExt.SetAt(map, "<dokumentgrupp_ex>", strVal);
		}
	}

	//Tar bort RTF-kontrollord och ersätter \'hex-koder med motsvarande tecken

	public static void RTF_ConvertToASCII(ref string strThis)
	{
		// The \endash control word is replaced by a dash before the general removal below would
		// delete it.
		strThis = strThis.Replace("\\endash", "–");
		int iPosSpace;
		int iPosNext;
		int iRemove = -1;
		for (int li = 0; li < strThis.Length; li++)
		{
			// A backslash followed by a letter starts a control word. The word is removed up to
			// and including the next space, or up to the next backslash if that comes first, or to
			// the end: '\b Bold\b0 x' gives 'Boldx'. The index then steps back one, so the
			// character shifted into this position is examined next.
			if (li + 1 <= strThis.Length - 1)
				if (strThis[li] == '\\' && char.IsLetter(strThis[li + 1]))
				{
					iPosSpace = GARLATOR.StringExt.Find(strThis, " ", li);
					iPosNext = GARLATOR.StringExt.Find(strThis, "\\", li + 1);
					iRemove = iPosSpace - li + 1; //+1 space, character to remove
					if (iPosNext >= 0 && (iPosNext < iPosSpace || iPosSpace < 0))
					{
						iPosSpace = iPosNext;
						iRemove = iPosSpace - li;
					}
					if (iPosSpace != -1)
						strThis = Delete(strThis, li, iRemove);
					else
						strThis = Delete(strThis, li, strThis.Length - li);
					if (li > 0)
					{
						li -= 1;
					}
				}
		}
		for (int code = 0x20; code <= 0xFF; code++)
		{
			// Hex escapes from \'20 to \'FF, upper or lower case, are turned into the matching
			// Latin-1 character, for example \'E5 or \'e5 gives å.
			string strTmp = string.Format(@"\'{0:X}", code);
			string strTmp2 = Convert.ToChar(code).ToString();
			strThis = strThis.Replace(strTmp, strTmp2);
			strThis = strThis.Replace(string.Format(@"\'{0:x}", code), strTmp2);
		}

		// Runs last because the hex loop covers only codes 20 to FF, so an escaped CR LF pair is
		// left for this literal replacement.
		strThis = strThis.Replace(@"\'0d\'0a", "\r\n");
	}

	public static string Delete(string strThis, int pos, int len)
	{
		// A start at or past the end returns the text unchanged, and a negative or too-long length
		// removes everything from pos on.
		int strLen = strThis.Length;
		if (pos >= strLen)
			return strThis;
		if (len < 0 || len > (strLen - pos))
			len = strLen - pos;
		string strHead = GARLATOR.StringExt.Mid(strThis, 0, pos);
		string strTail = GARLATOR.StringExt.Mid(strThis, pos + len, 0);
		return strHead + strTail;
	}

	public static bool IsValidString(string strThis, int iTypeToCheck)
	{
		// The digit check passes when the leading run of ASCII digits covers the whole string, so
		// an empty string passes and '12a' fails.
		string str;
		switch (iTypeToCheck)
		{
			case VALID_DIGITS:
				str = SpanIncluding(strThis, "1234567890");
				if (!(str.Length == strThis.Length))
					return false;
				return true;
		}
		return false;
	}
	//
	public static string SpanIncluding(string strThis, string strCompare)
	{
		string strReturn;
		// Returns the leading run of characters found in strCompare: '123abc' with the digits
		// gives '123'.
		strReturn = (new String(strThis.ToCharArray().TakeWhile(c => strCompare.Contains(c)).ToArray()));
		return strReturn;
	}

	/// <summary>
	/// Numbered apart from the DIR_ constants; GetDirectory maps each value to its DIR_
	/// counterpart.
	/// </summary>
	public enum Directories
	{
		GET_WINDOWS_DIRECTORY = 0,
		GET_SYSTEM_DIRECTORY = 1,
		GET_CURRENT_DIRECTORY = 2,
		GET_APPLICATION_DIRECTORY = 3,
		GET_APPLICATION_DRIVE = 4,
		GET_DATA_DIRECTORY = 5,
		GET_BSM_MALLAR_DIRECTORY = 6,
		GET_BSM_MALLAR2_DIRECTORY = 7,
		GET_BSM_TEMPLATE_DIRECTORY = 8,
		GET_BSM_TEMPLATE2_DIRECTORY = 9,
		GET_BCD_DIRECTORY = 10,
		GET_INSTALLED_FROM_DIRECTORY = 11,
		GET_FIRST_LCL_APP_SYSTEM = 12,
		GET_FIRST_LCL_DATA_APP_SYSTEM = 13,
		GET_GLOBALPROJ_DIRECTORY = 14,
		GET_BSM_LOGODIRECTORY = 15,
		GET_WINDOWS_TEMP_DIR = 16,
		GET_BCD2_DIRECTORY = 17
	}
}
