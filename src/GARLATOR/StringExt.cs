/*
 * String extension helpers used across the program: splitting delimited lists, trimming paths,
 * cutting text around a search match, padding with line breaks, and formatting numbers and time
 * spans. Several methods are chained. StringCommaOrSemicolonToSQLString feeds
 * StringCommaOrSemicolonToArray, which feeds StringToArray. ReverseFindEraseBegin relies on
 * LastNrXIndexOf, every AdjDec overload ends in the one taking a group separator, and
 * ParseTimeSpan normalizes through MakeValidTimeIntervall before counting colons. The class holds
 * no fields, so no state is shared between calls. Left, Right and Mid only forward to StrFunc.
 */
#region using directives

using System;
using System.Runtime.CompilerServices;

#endregion

using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace GARLATOR
{
    internal static class StringExt
	{
       /// <summary>
       /// Path.GetFileName is used only when the path contains a backslash. A path with only
       /// forward slashes is returned unchanged.
       /// </summary>
       public static string GetFileName(this string strPath)
       {
           string strRet = strPath;
           if (strPath.IndexOf("\\") != -1)
               strRet = Path.GetFileName(strPath);
           return strRet;
       }

       /// <summary>
       /// An empty string yields true because the loop never runs. char.IsDigit also accepts
       /// non-ASCII Unicode decimal digits.
       /// </summary>
       public static bool IsAllCharDigits(this string strToTest)
       {
           foreach (char ch in strToTest)
           {
               if (!char.IsDigit(ch))
                   return false;
           }
           return true;
       }

       /// <summary>
       /// A sign is accepted only as the first character and only when more characters follow, so
       /// "-" alone is false and "-12" is true. There is no range check, so a twenty-digit string
       /// passes. An empty string returns true.
       /// </summary>
       public static bool IsValidInteger(this string strToTest)
       {
           long iPos = 0;
           foreach (char ch in strToTest)
           {
               iPos++;
               if ((ch == '-' || ch == '+') && iPos == 1 && strToTest.Length > 1)
               {
                   continue;
               }
               if (!char.IsDigit(ch))
                   return false;
           }
           return true;
       }

       /// <summary>
       /// Both branches require the last dot to be at index 1 or later, so a name like ".config"
       /// keeps its leading dot. That index is passed to Left as the character count.
       /// </summary>
       public static string GetFileNameWithoutSuffix(this string strPath)
       {
           string strFile = strPath;
           if (strPath.IndexOf("\\") != -1)
           {
               strFile = Path.GetFileName(strPath);

               int iLast = strFile.LastIndexOf(".");
               if (iLast >= 1)
                   strFile = Left(strFile, iLast);
           }
           else
           {
               int i = strPath.LastIndexOf(".");
               if (i >= 1)
                   strFile = Left(strPath, i);
           }



           return strFile;
       }

       /// <summary>
       /// Single quotes are removed before splitting. The parts, with empty entries skipped and
       /// spaces trimmed, are then joined by StrFunc.ArrayToString with a comma separator and the
       /// two flags set here.
       /// </summary>
       public static string StringCommaOrSemicolonToSQLString(this string str)
       {
           string strRet = "";
           ArrayList arrList = new ArrayList();
           bool bSkipEmptyRows = true;
           bool bTrimSpaces = true;

           str = str.Replace("'", "");
           str.StringCommaOrSemicolonToArray(arrList, bSkipEmptyRows, bTrimSpaces);

           bool bInclQuote = true;
           bool bSplitDash = true;
           strRet = StrFunc.ArrayToString(arrList, ",", bInclQuote, bSplitDash);
           return strRet;
       }

       public static string RemoveEnkelFnuttar(this string str)
       {
           string strRet = str;
           if (Left(str, 1) == "'")
               strRet = Mid(str, 1, 0);
           int iLen = strRet.Length;
           if (Right(strRet, 1) == "'")
           {
               if (iLen == 1)
                   return "";
               strRet = Mid(strRet, 0, (iLen - 1));
           }
           return strRet;

       }

       /// <summary>
       /// Semicolons are turned into commas first, so both characters act as one delimiter set.
       /// </summary>
       public static void StringCommaOrSemicolonToArray(this string str, ArrayList arrList, bool bSkipEmptyRows, bool bTrimSpaces, int nMax = -1)
       {
           string strSplit = str.Replace(';', ',');
           strSplit.StringToArray(arrList, ',', bSkipEmptyRows, bTrimSpaces, nMax);

       }

       /// <summary>
       /// The list is cleared even when the input is null or empty, so the caller never sees stale
       /// entries.
       /// </summary>
       public static void StringToArray(this string str, ArrayList arrList, char chDel, bool bSkipEmptyRows, bool bTrimSpaces, int nMax = -1)
       {
           arrList.Clear();
           if (str.IsEmpty())
               return;

           string[] arrStr = str.Split(chDel);

           // -1 means no cap. nMax counts items actually added, not raw parts. A value of 0 or any
           // other negative value never equals Count after an Add, so it also leaves the list
           // uncapped.
           if (nMax == -1)
               nMax = arrStr.Length;

           foreach (string strTest in arrStr)
           {
               string sTmp = strTest;

               if (bTrimSpaces)
                   sTmp = sTmp.Trim();

               if (bSkipEmptyRows)
               {
                   // The "\r" test only matters when trimming is off, since Trim already removes a
                   // lone carriage return.
                   if (sTmp == "\r" || sTmp.IsEmpty())
                   {
                       continue;
                   }
               }
               arrList.Add(sTmp);
               if (arrList.Count == nMax)
                   return;
           }
       }

       /// <summary>
       /// Works like the ArrayList overload, but each kept part must also parse as Int32. Parts
       /// that are non-numeric or out of range are skipped silently and do not count toward nMax.
       /// </summary>
       public static void StringToArray(this string str, List<int> arrList, char chDel, bool bSkipEmptyRows, bool bTrimSpaces, int nMax = -1)
       {
           arrList.Clear();
           if (str.IsEmpty())
               return;

           string[] arrStr = str.Split(chDel);

           if (nMax == -1)
               nMax = arrStr.Length;

           foreach (string strTest in arrStr)
           {
               string sTmp = strTest;

               if (bTrimSpaces)
                   sTmp = sTmp.Trim();

               if (bSkipEmptyRows)
               {
                   if (sTmp == "\r" || sTmp.IsEmpty())
                   {
                       continue;
                   }
               }

               Int32 iVal;
               // The untrimmed part is parsed here. Int32.TryParse's default style allows
               // surrounding whitespace, so " 7 " still gives 7.
               if (!Int32.TryParse(strTest, out iVal))
               {
                   continue;
               }

               arrList.Add(iVal);
               if (arrList.Count == nMax)
                   return;
           }
       }


       /// <summary>
       /// Steps backward one character at a time, so matches may overlap. For "a.b.c", "." and 2, a
       /// match is found at 3, then at 1, and 1 is returned. If fewer than iRepeatCount matches
       /// exist, the leftmost match found is returned. The result is -1 only when there is no match
       /// or iRepeatCount is 0 or less.
       /// </summary>
       public static int LastNrXIndexOf(this string str, string strToSearch, int iRepeatCount)
       {
           int iFound = -1;
           for (int i = 0, j = str.Length - 1; j >= 0 && i < iRepeatCount; j--)
           {
               string strTmp = Mid(str, j, strToSearch.Length);
               if (strTmp == strToSearch)
               {
                   iFound = j;
                   i++;
               }
           }
           return iFound;
       }

       // Path/File
       public static string GetDirectoryName(this string strPath)
       {
           // The directory part is passed to StrFunc.AddTrailingBS by reference before it is
           // returned.
           string strFileFilter = Path.GetDirectoryName(strPath);
           StrFunc.AddTrailingBS(ref strFileFilter);
           return strFileFilter;
       }

       /// <summary>
       /// For "C:\dir\f.txt" the root "C:\" has length 3, so the text from index 3 on is returned.
       /// Relative paths have an empty root and come back unchanged.
       /// </summary>
       public static string GetFullPathWithoutRoot(this string strPath)
       {
           string strRoot = Path.GetPathRoot(strPath);
           if (strRoot.IsEmpty())
               return strPath;
           else
           {
               string strRetVal = Mid(strPath, strRoot.Length, 0);
               return strRetVal;
           }
       }


       public static bool FindStringInArray(this string strText, ArrayList arr)
       {
           // ArrayList.IndexOf compares with Equals, so the match is by string value and
           // case-sensitive.
           if (arr.IndexOf(strText) >= 0)
               return true;
           return false;
       }

       /// <summary>
       /// Counts non-overlapping matches: "aaaa" with "aa" gives 2. An empty search string returns
       /// 0. Otherwise IndexOf would keep returning startIndex and the loop would never advance.
       /// InvariantCulture comparison is culture-aware, not ordinal.
       /// </summary>
       public static int CountStringOccasions(this string strText, string strToFind)
       {
           int iFindCounter = 0;
           int startIndex = 0;


           if (strToFind.IsEmpty())
               return iFindCounter;

           while ((startIndex = strText.IndexOf(strToFind, startIndex, StringComparison.InvariantCulture)) != -1)
           {
               startIndex += strToFind.Length;
               iFindCounter++;
           }
           return iFindCounter;
       }


       /// <summary>
       /// The text is encoded with encFrom, converted, and decoded with encTo. Characters encTo
       /// cannot represent are substituted by that encoding's fallback.
       /// </summary>
       public static string ConvertEncoding(this string strText, Encoding encFrom, Encoding encTo)
       {
           Byte[] encodedBytes = encFrom.GetBytes(strText);
           Byte[] convertedBytes = Encoding.Convert(encFrom, encTo,
                                      encodedBytes);

           return encTo.GetString(convertedBytes);

       }


        /// <summary>
        /// Repeats "\r\n" iRows times. Zero or negative yields "".
        /// </summary>
        public static string BR(int iRows=1)
        {
            string strRetVal="";
            for(int i=0; i< iRows; i++)
            {
                strRetVal+="\r\n";
            }
            return strRetVal;
        }

        /// <summary>
        /// Appends the breaks after the text, while br prepends them.
        /// </summary>
        public static string bra(this string str, int iRows=1)
        {
            return BRA(str, iRows);
        }

        public static string BRA(string strMsg, int iRows=1)
        {
            return strMsg + BR(iRows); 
        }

        public static string br(this string str, int iRows=1)
        {
            // The call resolves to the BR(string, int) overload below, which puts the breaks in
            // front.
            return BR(str, iRows);
        }

        public static string BR(this string strMsg,int iRows=1) 
        {
            return BR(iRows) + strMsg;
        }

        /// <summary>
        /// Adds iRows breaks on each side, for example "x".brba(1) gives "\r\nx\r\n".
        /// </summary>
        public static string brba(this string str, int iRows=1)
        {
            string strRetVal = br(str, iRows);
            strRetVal = bra(strRetVal, iRows);
            return strRetVal;
        }

        /// <summary>
        /// Uses Environment.NewLine rather than BR's fixed "\r\n", so the result differs by
        /// platform.
        /// </summary>
        public static string braML(this string str, int iRows=1)
        {
            string strRetVal = "";
            for (int i = 0; i < iRows; i++)
            {
                strRetVal += Environment.NewLine;
            }
            return str + strRetVal;
        }

        /// <summary>
        /// A null or empty addition leaves str as is. The separator is added only when str already
        /// has content: "a".Add("b", ",") gives "a,b" and "".Add("b", ",") gives "b".
        /// </summary>
        public static string Add(this string str, string strAdd, string strSeparator)
        {
            if (string.IsNullOrEmpty(strAdd))
                return str;
            if (!string.IsNullOrEmpty(str))
                str += strSeparator;
            str += strAdd;
            return str;
        }


        /// <summary>
        /// Only exact spellings listed here count as true. "ja", "y" or " 1" return false.
        /// </summary>
        public static Boolean GetBoolVal(this string str)
        {
            if (str.IsEmpty())
                return false;
            else if (str == "1")
                return true;
            else if (str == "yes" || str == "Yes" || str == "YES")
                return true;
            else if (str == "Ja" || str == "JA")
                return true;
            else if (str == "true" || str == "TRUE" || str == "True")
                return true;
            return false;
        }



        public static Boolean IsEmpty(this string strThis)
        {
            return string.IsNullOrEmpty(strThis);
        }


        /// <summary>
        /// Clamps instead of throwing. -1 as the length means to the end. For "hello", 3, 10 the
        /// length is cut to 2, giving "lo". A start outside the string, or any other non-positive
        /// length, gives "".
        /// </summary>
        public static String SubString(this string strThis, int iStart, int iLength)
        {
            if (string.IsNullOrEmpty(strThis))
                return String.Empty;

            if (iStart < 0 || iStart >= strThis.Length)
                return String.Empty;

            if (-1 == iLength)
                iLength = strThis.Length - iStart;

            if ((iStart + iLength) > strThis.Length)
                iLength = strThis.Length - iStart;

            if (iLength <= 0)
                return String.Empty;


            return strThis.Substring(iStart, iLength);
        }

        /// <summary>
        /// The trail is counted inside iLength: "abcdefgh".Crop(5, "..") gives "abc..". A trail
        /// longer than iLength makes len negative and Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public static String Crop(this string strThis, int iLength, string strTrail = "") {
            if (strThis.Length <= iLength)
                return strThis;
            int len = iLength - strTrail.Length;
            strThis = strThis.Substring(0, len) + strTrail;
            return strThis;
        }

        public static Boolean IsHigherThan(this string strThis, string strComparedTo)
        {


            if (string.IsNullOrEmpty(strThis))
                return false;
            if (string.IsNullOrEmpty(strComparedTo))
                return false;
            // CompareTo uses the current culture's ordering. A null or empty value on either side
            // returns false.
            if (strThis.CompareTo(strComparedTo) > 0)
                return true;

            return false;
        }

        public static Boolean IsNotEmpty(this string strThis)
        {
            return !string.IsNullOrEmpty(strThis);
        }

        public static Int32 Find(this string strThis, string strFind)
        {
            // IndexOf(string) is culture-sensitive here, while FindNoCase compares ordinally
            // ignoring case.
            return strThis.IndexOf(strFind);
        }

        public static Int32 FindNoCase(this string strThis, string strFind)
        {
            return strThis.IndexOf(strFind, 0, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Locates the iInstanceNr-th match from the end with LastNrXIndexOf and keeps the text
        /// from that match onward. With bEraseLookfor, the start moves past the match. Because
        /// LastNrXIndexOf falls back to the leftmost match, too few matches still cut there.
        /// </summary>
        public static string ReverseFindEraseBegin(this string strThis,string cLookfor,int iInstanceNr,bool bEraseLookfor)
        {
            string strRetVal=strThis;
            string strLookfor=cLookfor;

            int iindexFound= LastNrXIndexOf(strThis,cLookfor,iInstanceNr);
            if(iindexFound==-1)
                return strRetVal;
            if (bEraseLookfor)
                strRetVal = Mid(strThis, iindexFound+GetLength(strLookfor), 0);
            else
                strRetVal = Mid(strThis, iindexFound, 0);

            return strRetVal;
        }

        public static string FindEraseRest(this string strThis, string strFind)
        {
            if (strThis.IsEmpty())
                return "";
            
            int iindexFound = strThis.IndexOf(strFind);

            if (iindexFound < 0)
                return strThis;

            // Remove(index) drops the match and everything after it.
            string strRetVal = strThis.Remove(iindexFound);
            return strRetVal;
        }

        public static string FindEraseBegin(this string strThis, string strFind)
        {
            int iindexFound = strThis.IndexOf(strFind);

            if (iindexFound < 0)
                return strThis;   // Return Same if not found

            // A match starting at the last character returns "". For "key=value" and "=" the index
            // is 3, and the text after the match, "value", is returned.
            if (strThis.Length <= iindexFound + 1)
                return "";        // Return Empty if find is at the end of string
            
            string strRetVal = strThis.Substring(iindexFound + strFind.Length);

            return strRetVal;
        }

        public static int Find(this string strThis, char cFind)
        {
            return strThis.IndexOf(cFind);
        }

        public static int Find(this string strThis, string strFind, int startIndex)
        {
            return strThis.IndexOf(strFind, startIndex);
        }


        public static String Left(this string strThis, int iCharsToGet)
        {
            return StrFunc.Left(strThis, iCharsToGet);
        }

        public static String Right(this string strThis, int iCharsToGet)
        {
            return StrFunc.Right(strThis, iCharsToGet);
        }

        public static String Mid(this string strThis, int iStPos, int iCharsToGet = 0)
        {
            return StrFunc.Mid(strThis, iStPos, iCharsToGet); 
        }

        public static String TrimLeft(this string strThis, params char[] trimChars)
        {
            return strThis.TrimStart(trimChars);
        }

        public static String TrimRight(this string strThis, params char[] trimChars)
        {
            return strThis.TrimEnd(trimChars);
        }

        public static Int32 GetLength(this string strThis)
        {
            return strThis.Length;
        }

        public static char GetAt(this string strThis, int i)
        {
            // Throws IndexOutOfRangeException when i is outside the string.
            return strThis[i]; // index operator
        }

        public static string MakeUpper(this string strThis)
        {
            // ToUpper and ToLower below use the current culture.
            return strThis.ToUpper();
        }

        public static string MakeLower(this string strThis)
        {
            return strThis.ToLower();
        }

        /// <summary>
        /// Ignores its input and always returns an empty string.
        /// </summary>
        public static string Empty(this string strThis)
        {
            return "";
        }

        /// <summary>
        /// Replacements run one after another in Hashtable enumeration order. A later entry can
        /// therefore rewrite text produced by an earlier one. Empty keys are skipped because
        /// StringBuilder.Replace rejects an empty old value.
        /// </summary>
        public static string Replace(this string str, Hashtable map)
        {
            StringBuilder b = new StringBuilder();
            b.Append(str);
            foreach (DictionaryEntry entry in map)
            {
                string strFrom = ObjectExt.GetSafeString(entry.Key);
                string strTo = ObjectExt.GetSafeString(entry.Value);
                if (strFrom.IsEmpty())
                    continue;
                else
                    b.Replace(strFrom, strTo);
            }
            return b.ToString();
        }

        /// <summary>
        /// Removes only the ASCII space. Tabs and other whitespace stay.
        /// </summary>
        public static string RemoveAllSpaces(this string str)
        {
            StringBuilder strRet = new StringBuilder();
            strRet.Append(str);
            strRet.Replace(" ", "");
            return strRet.ToString();
        }

        public static string RemoveLinePageBreaks(this string str)
        {
            StringBuilder strRet = new StringBuilder();
            strRet.Append(str);
            strRet.Replace("\r", "");
            strRet.Replace("\n", "");
            return strRet.ToString();
        }

        /// <summary>
        /// from is a regular expression and to a replacement pattern, so "." matches any character
        /// and "$1" refers to a group.
        /// </summary>
        public static string ReplaceInsensitive(this string str, string from, string to)
        {
            str = Regex.Replace(str, from, to, RegexOptions.IgnoreCase);
            return str;
        }
        public static string MakeReverse(this string str)
        {
            // Reverses UTF-16 code units, so a surrogate pair ends up in swapped order.
            char[] charArray = str.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
        /// <summary>
        /// Formats dVal, not str. str is only the value returned when it is empty (and bKeepZero is
        /// false) or when formatting fails. Decimals below 0 become 6 and are then capped as the
        /// value grows. For example, 1234567890.123 with -1 gets 5 decimals and a space separator,
        /// giving "1 234 567 890.12300". Negative values never reach the caps.
        /// </summary>
        public static string AdjDec(this string str, double dVal, Int32 iDecimals, string strNumberGroupSeparator, bool bKeepZero = false)
    {
        try
        {
            if (!bKeepZero)
            {
                if (str.IsEmpty())
                    return str;
            }

            if (iDecimals <= -1)
            {
                iDecimals = 6;
            }
            if (dVal > 999000000 && iDecimals > 5)
                iDecimals = 5;
            if (dVal > 9990000000 && iDecimals > 4)
                iDecimals = 4;
            if (dVal > 99900000000 && iDecimals > 3)
                iDecimals = 3;
            if (dVal > 999000000000 && iDecimals > 2)
                iDecimals = 2;
            if (dVal > 9990000000000 && iDecimals > 1)
                iDecimals = 1;
            if (dVal > 99900000000000 && iDecimals > 0)
                iDecimals = 0;

            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberGroupSeparator = strNumberGroupSeparator;
            nfi.NumberDecimalDigits = iDecimals;
            int[] iGroupSizes = { 3 };
            nfi.NumberGroupSizes = iGroupSizes;
            // "n" uses the custom info, so the decimal point is always "." and groups are three
            // digits wide whatever the current culture.
            str = dVal.ToString("n", nfi);
        }
        catch (Exception ex)
        {
            // The exception is logged via ExceptionEx.Log and the unchanged str is returned.
            ExceptionEx.Log(BR("(StrFunc.AdjDec) ", 1) + ex.Message, true,  true);
        }
            return str;
    }
        public static string AdjDec(this string str, double dVal, Int32 iDecimals, bool bKeepZero = false)
        {
            // Uses a single space as the group separator.
            return AdjDec(str, dVal, iDecimals, " ", bKeepZero);
        }

        public static string AdjDec(this string str, Int32 iDecimals, bool bKeepZero = false)
        {
            double dVal = 0;
            string strSafe = str;
            // CorrectDecimal is applied to a copy before double.TryParse, which uses the current
            // culture. If parsing fails, the original text is returned untouched.
            CorrectDecimal(ref strSafe);
            if (!double.TryParse(strSafe, out dVal))
                return str;

            return AdjDec(str, dVal, iDecimals, bKeepZero);
        }

        public static string AdjDec(this string str, Int32 iDecimals,  string strNumberGroupSeparator, bool bKeepZero = false)
        {
            double dVal = 0;
            string strSafe = str;
            CorrectDecimal(ref strSafe);
            if (!double.TryParse(strSafe, out dVal))
                return str;

            return AdjDec(str, dVal, iDecimals, strNumberGroupSeparator, bKeepZero);
        }


        /// <summary>
        /// Emits "&amp;lt" and "&amp;gt" as written here. Ampersands and quotes are left as they
        /// are.
        /// </summary>
        public static string AdjustForHtml(this string strHtml)
        {
            if (strHtml.IsEmpty())
                return "";
            strHtml = strHtml.Replace("<", "&lt");
            strHtml = strHtml.Replace(">", "&gt");
            return strHtml;
        }

        public static string MakeValidTimeIntervall(this string strTimeSpan)
        {
            if (IsEmpty(strTimeSpan))
                return "";
            // Dots, semicolons, commas and spaces are all treated as field separators, so "8.5"
            // becomes "8:5".
            strTimeSpan = strTimeSpan.Replace('.', ':');
            strTimeSpan = strTimeSpan.Replace(';', ':');
            strTimeSpan = strTimeSpan.Replace(',', ':');
            strTimeSpan = strTimeSpan.Replace(' ', ':');
            long h = 0, m = 0, s = 0;

            // Only the first three fields are read, and missing ones stay 0. D2 pads to at least
            // two digits, so "8:5" gives "08:05:00".
            string[] sa = strTimeSpan.Split(':');
            if (sa.GetLength(0) >= 1)
                h = ObjectExt.GetSafelong(sa[0]);
            if (sa.GetLength(0) >= 2)
                m = ObjectExt.GetSafelong(sa[1]);
            if (sa.GetLength(0) >= 3)
                s = ObjectExt.GetSafelong(sa[2]);

            strTimeSpan = String.Format("{0}:{1}:{2}", h.ToString("D2"), m.ToString("D2"), s.ToString("D2"));
            return strTimeSpan;
        }

        public static bool ParseTimeSpan(this string strTimeSpan, out TimeSpan tSpan)
        {
            tSpan = TimeSpan.Zero;
            if (strTimeSpan.IsEmpty())
                return false;

            strTimeSpan = MakeValidTimeIntervall(strTimeSpan);

            // The normalized text must contain exactly two colons before TimeSpan.Parse is tried.
            int iCount = CountStringOccasions(strTimeSpan, ":");
            if (!(iCount == 2))
                return false;
            try
            {
                // An hour above 23, or a minute or second above 59, makes Parse throw. The catch
                // below turns that into false with tSpan left at zero.
                tSpan = TimeSpan.Parse(strTimeSpan);
            }
            catch
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Used by both text-parsing AdjDec overloads before TryParse, through
        /// StrFunc.FixDoubleDecimal.
        /// </summary>
        private static void CorrectDecimal(ref string strVal)
        {
            StrFunc.FixDoubleDecimal(ref strVal);
        }

    }
}
