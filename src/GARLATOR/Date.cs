/*
 * Converts, formats and compares calendar dates for the rest of the program, mostly as yyyy-MM-dd
 * strings and with Swedish day and month names. Most string-producing helpers end in
 * FormatDate(DateTime, DateFormatType), which switches on the format value and calls the
 * week-number routines and the Swedish name lookups; the today and now helpers only pick
 * DateTime.Now or DateTime.Today, an offset and a format. Parsing goes two ways: the
 * ParseDateString overloads cut digits from fixed character positions, while the other methods use
 * the culture-dependent DateTime.Parse or TryParse. Besides constants and a static month-offset
 * table, the class holds no fields, so its methods need no call order.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;
using System.Globalization;

namespace GARLATOR
{
	/// <summary>
	/// Every member is static.
	/// </summary>
	internal class Date
	{
		private const int STARTYEAR = 1972;
				
		/// <summary>
		/// 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 367
		/// </summary>
		private static int[] mlen = new int[] {0,0,31,59,90,120,151,181,212,243,273,304,334,367};


		private static bool Date_IsLeapyear(int year)
		{
			return (year % 4 == 0 && (year % 100 != 0 || year % 400 == 0));
		}


		private const int DAYS_YEAR_0 = 1721426;

		private static int DateGetjuliandaynr(int year, int month, int day)
		{
			// mlen is indexed by month number, so index 0 is never read and mlen[1] is 0; the
			// entry is the number of days before that month in a common year, and one day is added
			// from March on in leap years.
			int lLeapAdd = mlen[month];

			if (month > 2)
				if (Date_IsLeapyear(year))
					lLeapAdd++;
			year--;
			// Counts the leap years from year 1 through the already decremented year; for 2024 the
			// year becomes 2023, giving 505 - (20 - 5) = 490.
			int lLeapYear = (year / 4 - (year / 100 - (year / 100) /4));
			// Worked example for 2024-03-01: 2023 * 365 + 490 + 60 + 1 - 1 + 1721426 = 2460371, so
			// consecutive dates give consecutive numbers.
			int datenr = year * 365 + lLeapYear + lLeapAdd + day - 1 + DAYS_YEAR_0;
			return datenr;
		}

		private static int DateGetWeekNr(int lYear, int lMonth, int lDay)
		{
			int datenr = DateGetjuliandaynr(lYear,lMonth,lDay);
			// Subtracting datenr % 7 moves the number down to a multiple of seven before the
			// offset is applied, and the chained moduli leave wndays below 1461.
			int wndays = (datenr + 31741 - (datenr % 7)) % 146097 % 36524 % 1461;
			// Because wndays is at most 1460, wnyears is 0, except exactly at 1460, where it is 1.
			int wnyears = wndays / 1460;
			// At wndays 1460 this gives (1459 % 365) + 1 = 365, so that day gets a day-of-year one
			// past 364; the week is then that value divided by seven, plus one.
			int wnday1 = (wndays - wnyears) % 365 + wnyears;
			return wnday1 / 7 + 1;
		}

		private static int DateGetWeekNr(DateTime dt)
		{
			return Date.DateGetWeekNr(dt.Year, dt.Month, dt.Day);
		}

		public static string TranslateDay(string strDayEng)
		{
			string strRet = "";
			// ToLower makes the comparison case-insensitive; a name that matches no weekday gives
			// an empty string.
			strDayEng = strDayEng.ToLower();
			if ("monday" == strDayEng) strRet = "Måndag";
			else if ("tuesday" == strDayEng) strRet = "Tisdag";
			else if ("wednesday" == strDayEng) strRet = "Onsdag";
			else if ("thursday" == strDayEng) strRet = "Torsdag";
			else if ("friday" == strDayEng) strRet = "Fredag";
			else if ("saturday" == strDayEng) strRet = "Lördag";
			else if ("sunday" == strDayEng) strRet = "Söndag";
			return strRet;

		}

		public static bool IsDateValid(string strDate)
		{
			DateTime dt;
			return DateTime.TryParse(strDate, out dt);
		}

		public static bool ParseDateString(string strDate, out DateTime dt)
		{
			// An empty string yields false with dt set to the current date and time, so callers
			// must check the return value before using dt.
			if (strDate.Length == 0)
			{
				dt = DateTime.Now;
				return false;
			}
			int iLen = strDate.Length;
			// Anything past the tenth character, such as a time part, is dropped, so "2024-03-05
			// 14:22" is read as "2024-03-05".
			if (iLen > 10) strDate = StringExt.Left(strDate, 10);
			iLen = strDate.Length;
			string strY="", strM="", strD="";
			switch (iLen)
			{
				// In the ten-character form the characters at positions 4 and 7 are skipped
				// without being checked, so any separator is accepted.
				case 10:
					strY = strDate.Substring(0,4);
					strM = strDate.Substring(5, 2);
					strD = strDate.Substring(8, 2);
					break;
				case 8:
					strY = strDate.Substring(0,4);
					strM = strDate.Substring(4, 2);
					strD = strDate.Substring(6, 2);
					break;
			}
			if (StringExt.IsEmpty(strY) || StringExt.IsEmpty(strM) || StringExt.IsEmpty(strD))
			{
				dt = DateTime.Now;
				return false;
			}

			// Non-digit parts make Convert.ToInt32 throw, and an impossible month or day makes the
			// DateTime constructor throw, so only the length mismatch is reported through the
			// return value.
			int iY = Convert.ToInt32(strY);
			int im = Convert.ToInt32(strM);
			int id = Convert.ToInt32(strD);
			dt = new DateTime(iY, im, id);
			return true;
		}


		public static DateTime ParseDateString(string strDate)
		{
			// Reads fixed positions 0-3, 5-6 and 8-9 with no length check, so a non-empty string
			// shorter than ten characters throws from Substring; an empty string gives
			// DateTime.Now, including the time of day.
			if (strDate.Length == 0) return DateTime.Now;
			string strY = strDate.Substring(0,4);
			int iY = Convert.ToInt32(strY);
			string strM = strDate.Substring(5, 2);
			int im = Convert.ToInt32(strM);
			string strD = strDate.Substring(8, 2);
			int id = Convert.ToInt32(strD);
			DateTime dt = new DateTime(iY, im, id);
			return dt;
		}

		public static bool IsLastDayInMonth(DateTime dt)
		{
			// The next day falls in another month only on the month's last day; for example,
			// 2024-02-29 plus one day is 2024-03-01, so the method returns true.
			if ((dt.AddDays(1d)).Month != dt.Month) return true;
			return false;
		}

		public static DateTime GetLastDayInMonth(DateTime dt)
		{
			// Starting at day 28, which exists in every month, the loop can step forward at most
			// five times and stops as soon as the next day leaves the month. For February 2023 it
			// stops at once and returns the 28th. The time of day from dt is dropped.
			DateTime dtLast = new DateTime(dt.Year, dt.Month, 28);
			for (int i=1; i<6; i++)
			{
				DateTime dtTmp = dtLast.AddDays(1d);
				if (dtTmp.Month != dtLast.Month) 
				{
					break;
				}
				dtLast = dtTmp;
			}
			return dtLast;
		}

		public static DateTime GetBeginningDayInMonth(DateTime dt)
		{
			DateTime dtRet = new DateTime(dt.Year, dt.Month, 1);
			return dtRet; 
		}
        				
		public static DateTime ParseDateObject(object objDate)
		{
			DateTime dtRet = DateTime.MinValue;

			// A null objDate throws here; strings go through the fixed-position parser, DateTime
			// values are unboxed, and any other type returns DateTime.MinValue.
			Type itemType = objDate.GetType();

			TypeCode tc = System.Type.GetTypeCode(itemType);
			switch(tc)
			{
				case TypeCode.String:
					string strDate = objDate.ToString();
					return ParseDateString(strDate);
				case TypeCode.DateTime:
					return (DateTime)objDate;
			}
			return dtRet;
		}

		public static string GetOnlyDate(string str)
		{
			// Keeps the first ten characters, so "2024-03-05 14:22:00" becomes "2024-03-05";
			// shorter strings are returned unchanged.
			if (str.Length > 10) str = str.Substring(0, 10);
			return str;
		}
        				
		public static int DayNrOfWeek(DateTime dt)
		{
			int iDay = 0;
			// Numbers Monday as 0 through Sunday as 6, unlike DayOfWeek, where Sunday is 0.
			switch (dt.DayOfWeek)
			{
				case System.DayOfWeek.Monday:
					iDay = 0;
					break;
				case System.DayOfWeek.Tuesday:
					iDay = 1;
					break;
				case System.DayOfWeek.Wednesday:
					iDay = 2;
					break;
				case System.DayOfWeek.Thursday:
					iDay = 3;
					break;
				case System.DayOfWeek.Friday:
					iDay = 4;
					break;
				case System.DayOfWeek.Saturday:
					iDay = 5;
					break;
				case System.DayOfWeek.Sunday:
					iDay = 6;
					break;
			}
			return iDay;
		}

		public static int DayNrOfWeek(string strDate)
		{
			// DateTime.Parse follows the current culture and throws on text it cannot read.
			DateTime dt = DateTime.Parse(strDate);
			return DayNrOfWeek(dt);
		}

		public static DateTime GetBeginningOfWeek()
		{
			// Steps back to Monday of the current week at midnight; a Sunday goes back six days,
			// so it belongs to the week that began the Monday before.
			DateTime dtToday = DateTime.Today;
			System.DayOfWeek dw = dtToday.DayOfWeek;
			switch (dw)
			{
				case System.DayOfWeek.Monday:
					break;
				case System.DayOfWeek.Tuesday:
					dtToday = dtToday.AddDays(-1);
					break;
				case System.DayOfWeek.Wednesday:
					dtToday = dtToday.AddDays(-2);
					break;
				case System.DayOfWeek.Thursday:
					dtToday = dtToday.AddDays(-3);
					break;
				case System.DayOfWeek.Friday:
					dtToday = dtToday.AddDays(-4);
					break;
				case System.DayOfWeek.Saturday:
					dtToday = dtToday.AddDays(-5);
					break;
				case System.DayOfWeek.Sunday:
					dtToday = dtToday.AddDays(-6);
					break;
			}
			return dtToday;
		}

		public static DateTime GetEndOfWeek()
		{
			DateTime dtToday = Date.GetBeginningOfWeek();
			// Gives the Sunday of the current week at midnight, not the end of that day.
			dtToday = dtToday.AddDays(6);
			return dtToday;
		}

		public static string PadBeginning(string str, string strPadding)
		{
			if (string.IsNullOrEmpty(str))
				return str;
			// Only one-character strings get the prefix, so "7" becomes "07" while "12" and null
			// or empty input come back unchanged.
			if (str.Length != 1) return str;
			return strPadding + str;
		}

		public static string Pad2(string str)
		{
			return PadBeginning(str, "0");
		}

		/// <summary>
		/// Pad0 and Pad2 both prefix "0" through PadBeginning.
		/// </summary>
		public static string Pad0(string str)
		{
			return PadBeginning(str, "0");
		}

		public static string MakeShortDate(string strDate)
		{
			// Ten characters or fewer is taken as a plain date and returned untouched; longer text
			// is parsed and rebuilt as yyMMdd.
			if (strDate.Length <= 10) return strDate;
			DateTime dt = DateTime.Parse(strDate);
			strDate = dt.Year.ToString().Substring(2, 2) + Pad2(dt.Month.ToString()) + Pad2(dt.Day.ToString());
			// DayOfWeek.ToString gives the English enum name, and its first two letters pick the
			// Swedish abbreviation; for example, "2024-03-05 14:22" becomes "Ti 240305".
			string strDW = dt.DayOfWeek.ToString().Substring(0, 2).ToLower();
			if ("mo"==strDW) strDW = "Må";
			else if ("tu" == strDW) strDW = "Ti";
			else if ("we" == strDW) strDW = "On";
			else if ("th" == strDW) strDW = "To";
			else if ("fr" == strDW) strDW = "Fr";
			else if ("sa" == strDW) strDW = "Lö";
			else if ("su" == strDW) strDW = "Sö";
			return strDW + " " + strDate;
		}

		public static string MakeShortDateTime(string strDate)
		{
			if (strDate.Length <= 10) return strDate;
			DateTime dt = DateTime.Parse(strDate);
			strDate = dt.Year.ToString().Substring(2, 2) + Pad2(dt.Month.ToString()) + Pad2(dt.Day.ToString());
			string strDW = dt.DayOfWeek.ToString().Substring(0, 2).ToLower();
			// Same lookup as MakeShortDate but in lower case, and hours and minutes are appended,
			// giving "ti 240305 14:22".
			if ("mo"==strDW) strDW = "må";
			else if ("tu" == strDW) strDW = "ti";
			else if ("we" == strDW) strDW = "on";
			else if ("th" == strDW) strDW = "to";
			else if ("fr" == strDW) strDW = "fr";
			else if ("sa" == strDW) strDW = "lö";
			else if ("su" == strDW) strDW = "sö";
			string strH = dt.Hour.ToString();
			if (strH.Length < 2) strH = "0" + strH;
			string strM = dt.Minute.ToString();
			if (strM.Length < 2) strM = "0" + strM;

			return strDW + " " + strDate + " " + strH + ":" + strM;
		}

		public static string GetOnlyTimeNoSec(string strDateTime)
		{
			DateTime dt = DateTime.Parse(strDateTime);
			// Gives two-digit HH:mm; for example, 9:05 becomes "09:05".
			return Pad0(dt.Hour.ToString()) + ":" + Pad0(dt.Minute.ToString());
		}

		public static string GetCompactDateTime(string strDateTime, bool bYear = false)
		{
			DateTime dt = DateTime.Parse(strDateTime);

			// Without bYear the result is MMdd followed by the time, such as "0305 14:22"; with
			// bYear the four-digit year passes through Pad0 unchanged and goes in front. The input
			// string is parsed a second time for the time part.
			return (bYear ? Pad0(dt.Year.ToString()) : "") + Pad0(dt.Month.ToString()) + Pad0(dt.Day.ToString()) + " " +
				GetOnlyTimeNoSec(strDateTime); ;
		}

		public static string FormatDate(string strInDate, DateFormatType dtFormat, int iDaysToAdd)
		{
			// Empty input gives an empty string instead of a parse exception; iDaysToAdd may be
			// negative to step back in time.
			if (StringExt.IsEmpty(strInDate)) return "";
			DateTime dt = DateTime.Parse(strInDate);
			dt = dt.AddDays(iDaysToAdd);
			string strOut = Date.FormatDate(dt, dtFormat);
			return strOut;
		}

		public static string MakeDate(string strDate)
		{
			// Longer input is parsed and cut down to yyyy-MM-dd, which drops any time part; ten
			// characters or fewer are assumed to be a date already.
			if (strDate.Length <= 10) return strDate;
			DateTime dt = DateTime.Parse(strDate);
			string m = dt.Month.ToString();
			if (m.Length == 1) m = "0" + m;
			string d = dt.Day.ToString();
			if (d.Length == 1) d = "0" + d;
			strDate = dt.Year.ToString() + '-' + m + '-' + d;
			return strDate;
		}

		/// <summary>
		/// With bResetStart the caller's dtStart is set to now; the elapsed time comes from an
		/// extension method on DateTime.
		/// </summary>
		public static long GetElapsedTimeInMilisec(ref DateTime dtStart, bool bResetStart)
		{
			// The elapsed value is read before any reset, so it covers the interval up to this
			// call, and the next call measures from now.
			long lMiliSec = dtStart.GetElapsedTimeInMilisec();
			if (bResetStart) dtStart = DateTime.Now;
			return lMiliSec;
		}
		public static long GetElapsedTimeInSec(ref DateTime dtStart, bool bResetStart)
		{
			long lMiliSec = Date.GetElapsedTimeInMilisec(ref dtStart, bResetStart);
			// Integer division truncates, so 1999 ms gives 1 second.
			long lSec = lMiliSec/1000;
			return lSec;
		}

		public static string GetElapsedTime(ref DateTime dtStart, bool bResetStart)
		{
			long lMiliSec = Date.GetElapsedTimeInMilisec(ref dtStart, bResetStart);
			// Returns milliseconds, not seconds, as a digit-grouped string.
			string strTime = StrFunc.GroupDigits(lMiliSec.ToString());
			return strTime;
		}
		
		public static int GetDateValue(string strDate)
		{
			// Excel-datum värde där hela dagar bara räknas.
			int iReturn = 0;
			DateTime dt = DateTime.Now;
			// Parse failures leave the value at 0, so such dates compare as earlier than every
			// parsed date.
			if (ParseDateString(strDate, out dt))
			{
				// testat med Excel och datum matchar med att basedatum sätts 31:e dec 1899
				DateTime dtBase = new DateTime(1899, 12, 31);
				TimeSpan tmSpan = dt - dtBase;
				// The dates carry no time, so TotalDays is whole; for example, 1900-01-01 minus
				// 1899-12-31 is 1 day, plus 1 gives 2.
				iReturn = (int)tmSpan.TotalDays + 1;
			}
			return iReturn;
		}

		public static int GetYear(string strDate)
		{
			int iYear = -1;
			if (StringExt.IsEmpty(strDate)) return iYear;

			string strY = StringExt.Left(strDate, 4);
			// Reads only the first four characters, so "2024-03-05" gives 2024; empty or
			// non-numeric input gives -1.
			if (!StrFunc.StringToInt(strY, ref iYear, -1)) return -1;
			return iYear;
		}

		public static int CompareYear(string strDate1, string strDate2)
		{
			int iY1 = Date.GetYear(strDate1);
			int iY2 = Date.GetYear(strDate2);
			// A year that cannot be read becomes -1, so such a string sorts before any positive
			// year.
			if (iY1 < iY2)
				return -1;
			else if (iY1 == iY2)
				return 0;
			else
				return 1;
		}

		public static int CompareDates(string strDate1, string strDate2)
		{
			// Compares by whole day number, so two times on the same day compare as equal, and two
			// unparseable strings both become 0 and compare as equal.
			int i1 = Date.GetDateValue(strDate1);
			int i2 = Date.GetDateValue(strDate2);
			if (i1 < i2)
				return -1;
			else if (i1 == i2)
				return 0;
			else
				return 1;
		}

		public static bool Validate(string strDate)
		{
			DateTime dt = new DateTime();
			return DateTime.TryParse(strDate, out dt);
		}
		
		public static void Validate(string strY, string strM, string strD)
		{
			DateTime dt = new DateTime();
			// The parts are joined with hyphens, so "2023", "2" and "30" are tried as "2023-2-30",
			// which fails and throws ExceptionUser.
			string strDate = strY + "-" + strM + "-" + strD;
			if (!DateTime.TryParse(strDate, out dt)) throw new ExceptionUser("Ej giltligt datum (" + strDate + ")!");
		}

		public static int GetWeekDays(DateTime dtFrom, DateTime dtTo)
		{
			int iRet = 0;

			DateTime dtIt = new DateTime(dtFrom.Ticks);
			TimeSpan tsOneDay = new TimeSpan(1,0,0,0); // Span of one day...

			// Calculate the difference between the dates in days...
			TimeSpan tsDiff = dtTo-dtFrom;

			// Loop for each day...
			for(int i=0; i <= tsDiff.Days; i++)
			{
				// Add to business day tally...
				switch(dtIt.DayOfWeek)
				{
					case DayOfWeek.Monday:
					case DayOfWeek.Tuesday:
					case DayOfWeek.Wednesday:
					case DayOfWeek.Thursday:
					case DayOfWeek.Friday:
						iRet++;
						break;
				}

				// Iterate iterator on to the next day...
				dtIt += tsOneDay;
			}

			return iRet;
		}

		public static string GetShortDay(string strDate)
		{
			DateTime dt = new DateTime();
			// Text that DateTime.TryParse rejects gives an empty string.
			if (!DateTime.TryParse(strDate, out dt)) return "";
			string strRet = "";

			switch (dt.DayOfWeek)
			{
				case DayOfWeek.Monday:
					strRet = "Mån";
					break;
				case DayOfWeek.Tuesday:
					strRet = "Tis";
					break;
				case DayOfWeek.Wednesday:
					strRet = "Ons";
					break;
				case DayOfWeek.Thursday:
					strRet = "Tor";
					break;
				case DayOfWeek.Friday:
					strRet = "Fre";
					break;
				case DayOfWeek.Saturday:
					strRet = "Lör";
					break;
				case DayOfWeek.Sunday:
					strRet = "Sön";
					break;
			}
			return strRet;
		}

		public static void GetShortWeekday(out string strOut, System.DayOfWeek day)
		{
			// strOut is cleared first, so every path assigns the out parameter.
			strOut = "";
			switch (day)
			{
				case System.DayOfWeek.Monday:
					strOut = "må";
					break;
				case System.DayOfWeek.Tuesday:
					strOut = "ti";
					break;
				case System.DayOfWeek.Wednesday:
					strOut = "on";
					break;
				case System.DayOfWeek.Thursday:
					strOut = "to";
					break;
				case System.DayOfWeek.Friday:
					strOut = "fr";
					break;
				case System.DayOfWeek.Saturday:
					strOut = "lö";
					break;
				case System.DayOfWeek.Sunday:
					strOut = "sö";
					break;
			}
		}

		public static void GetWeekday(out string strOut, System.DayOfWeek day)
		{
			strOut = "";
			switch (day)
			{
				case System.DayOfWeek.Monday:
					strOut = "måndag";
					break;
				case System.DayOfWeek.Tuesday:
					strOut = "tisdag";
					break;
				case System.DayOfWeek.Wednesday:
					strOut = "onsdag";
					break;
				case System.DayOfWeek.Thursday:
					strOut = "torsdag";
					break;
				case System.DayOfWeek.Friday:
					strOut = "fredag";
					break;
				case System.DayOfWeek.Saturday:
					strOut = "lördag";
					break;
				case System.DayOfWeek.Sunday:
					strOut = "söndag";
					break;
			}
		}

		public static void GetMonth(out string strOut, int iMonth)
		{
			// A month outside 1-12 leaves strOut empty.
			strOut = "";
			switch (iMonth)
			{
				case 1:
					strOut = "januari";
					break;
				case 2:
					strOut = "februari";
					break;
				case 3:
					strOut = "mars";
					break;
				case 4:
					strOut = "april";
					break;
				case 5:
					strOut = "maj";
					break;
				case 6:
					strOut = "juni";
					break;
				case 7:
					strOut = "juli";
					break;
				case 8:
					strOut = "augusti";
					break;
				case 9:
					strOut = "september";
					break;
				case 10:
					strOut = "oktober";
					break;
				case 11:
					strOut = "november";
					break;
				case 12:
					strOut = "december";
					break;
			}
		}

		/// <summary>
		/// Values run from 1 to 15; anything else, such as a cast 0, reaches the default branch of
		/// FormatDate.
		/// </summary>
		public enum DateFormatType
		{
			ISODATE=1,
			DATETIME=2,
			DAYOFMONTH=3,  // 16
			DATE8=4,
			COM_DATE_TIME=5,
			YEARONLY=6,
			YEARANDWEEKNR=7,
			FILEPATH_DATE_TIME=8,
			YEARANDMONTHNR=9,
			FT_WEEKDAY_NR = 10,
			FT_WEEKDAY = 11,
			FT_WEEKDAY_SHORT = 12,
			FT_MONTHNAME = 13,
			FT_WEEKNR = 14,
			FT_DATETIME_HMS = 15
		}

		public static string FormatDate(string strDate, DateFormatType ftType)
		{
			// Uses the fixed-position parser, so the string must start with a full yyyy-MM-dd
			// date.
			DateTime dt = ParseDateString(strDate);
			string strOut = Date.FormatDate(dt, ftType);
			return strOut; 
		}

		public static string FormatDateForToday(DateFormatType ftType)
		{
			DateTime dt = DateTime.Now;
			return Date.FormatDate(dt, ftType);
		}

		/// <summary>
		/// OBSERVERA DateFormatType 5 ÄR COM_DATETIME formatet yyyy-MM-ddThh:mm:ss
		/// 
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="ftType"></param>
		/// <returns></returns>
		public static string FormatDate(DateTime dt, DateFormatType ftType)
		{
			string strOut = string.Empty;
			switch (ftType)
			{
				// The file-path form uses underscores instead of colons in the time, such as
				// "2024-03-05 14_22_09".
				case DateFormatType.FILEPATH_DATE_TIME:
					strOut = dt.Year.ToString() + '-' + dt.Month.ToString("D2") + '-' + dt.Day.ToString("D2") +
						" " + dt.Hour.ToString("D2") + '_' + dt.Minute.ToString("D2") + '_' + dt.Second.ToString("D2");
					break;
				case DateFormatType.COM_DATE_TIME:
					strOut = dt.Year.ToString() + '-' + dt.Month.ToString("D2") + '-' + dt.Day.ToString("D2") +
						"T" + dt.Hour.ToString("D2") + ':' + dt.Minute.ToString("D2") + ':' + dt.Second.ToString("D2");
					break;
				case DateFormatType.ISODATE:
					strOut = dt.Year.ToString() + '-' + dt.Month.ToString("D2") + '-' + dt.Day.ToString("D2");
					break;
				case DateFormatType.DATETIME:
					strOut = dt.Year.ToString() + '-' + dt.Month.ToString("D2") + '-' + dt.Day.ToString("D2") +
						" " + dt.Hour.ToString("D2") + ':' + dt.Minute.ToString("D2") + ':' + dt.Second.ToString("D2");
					break;
				case DateFormatType.FT_DATETIME_HMS:
					strOut = dt.Hour.ToString("D2") + ':' + dt.Minute.ToString("D2") + ':' + dt.Second.ToString("D2");
					break;
				case DateFormatType.YEARANDMONTHNR:
					int nMonth = dt.Month;
					strOut = dt.Year.ToString() + '-' + nMonth.ToString("D2");
					break;
				case DateFormatType.YEARANDWEEKNR:
					// The week comes from GetWeekNum while the year comes from dt.Year, so
					// 2024-12-30 gives "2024-v01".
					int iWeekNum = Date.GetWeekNum(dt);
					strOut = dt.Year.ToString() + "-v" + iWeekNum.ToString("D2");
					break;
				case DateFormatType.YEARONLY:
					strOut = dt.Year.ToString();
					break;
				case DateFormatType.DAYOFMONTH:
					strOut = dt.Day.ToString("D2");
					break;
				case DateFormatType.DATE8:
					strOut = dt.Year.ToString() + dt.Month.ToString("D2") + dt.Day.ToString("D2");
					break;
				// The weekday and month name branches get their text from the Swedish lookup
				// methods through the out parameter.
				case DateFormatType.FT_WEEKDAY: // (text måndag)
					Date.GetWeekday(out strOut, dt.DayOfWeek);
					break;
				case DateFormatType.FT_WEEKDAY_SHORT: // (text må)
					Date.GetShortWeekday(out strOut, dt.DayOfWeek);
					break;
				case DateFormatType.FT_WEEKDAY_NR:
					// Gives the week number from GetWeekNum, not a weekday number.
					iWeekNum = Date.GetWeekNum(dt);
					strOut = iWeekNum.ToString("D2");
					break;
				case DateFormatType.FT_MONTHNAME:
					Date.GetMonth(out strOut, dt.Month);
					break;
				case DateFormatType.FT_WEEKNR:
					// Only this format uses the day-number-based week routine.
					int iWN = Date.DateGetWeekNr(dt);
					strOut = iWN.ToString("D2");
					break;
				default:
					// An unknown format is logged and shown in a message box, and an empty string
					// is returned.
					ExceptionEx.Log("(Date.FormatDate) " + StringExt.BR("Ogiltigt DateFormatType", 1), false, true);
					MessageBox.Show("Ogiltigt DateFromatType i FormatDate");
					break;
			}

			return strOut;
		}


		public static DateTime GetToday_Date()
		{
			// Formats the current date as an ISO string and parses it back, which gives today at
			// midnight.
			string strToday = Date.GetToday();
			return ParseDateString(strToday);
		}

		public static DateTime GetToday_Date(int iDaysToAddOrSubtract)
		{
			DateTime dtReturn = GetToday_Date();
			// A negative count moves back in time, and zero skips the AddDays call.
			if (iDaysToAddOrSubtract != 0) dtReturn = dtReturn.AddDays(iDaysToAddOrSubtract);
			return dtReturn;
		}


		/// <summary>
		/// Returnerar i iso-format yyyy-MM-dd
		/// </summary>
		/// <returns></returns>
		public static string GetToday()
		{
			DateTime dt = DateTime.Now;
			string strOut = Date.FormatDate(dt, DateFormatType.ISODATE);
			return strOut; 
		}

		public static string GetDate(DateFormatType dtFormat)
		{
			DateTime dt = DateTime.Now;
			string strOut = Date.FormatDate(dt, dtFormat);
			return strOut; 
		}

		public static string GetDate(DateFormatType dtFormat, int iDaysToAdd)
		{
			DateTime dt = DateTime.Now;
			// The offset is added to DateTime.Now, so the time of day is kept for formats that
			// show it.
			dt = dt.AddDays(iDaysToAdd);
			string strOut = Date.FormatDate(dt, dtFormat);
			return strOut; 
		}

		public static string GetToday(int iDaysToAdd)
		{
			return GetDate(DateFormatType.ISODATE, iDaysToAdd);
		}

		public static void ProtectLastDayInMonth(ref int nDay, ref string strDay, 
			int nMonth, int nYear)
		{
			// Clamps the day to the month's length and rewrites strDay only when it changes; for
			// example, day 31 in April 2023 becomes 30. DaysInMonth throws for a month outside
			// 1-12.
			int iLastDayInMonth = DateTime.DaysInMonth(nYear, nMonth);
			if (nDay > iLastDayInMonth)
			{
				nDay = iLastDayInMonth;
				strDay = nDay.ToString();
			}
		}

		public static int GetWeekNum(DateTime dt)
		{
			// The calendar comes from the current culture, so the result depends on the culture
			// the program runs under.
			CultureInfo ci = CultureInfo.CurrentCulture;
			// Swedish (ISO 8601) weeks: week 1 is the first week with four days in the new year,
			// weeks start on Monday. Monday to Wednesday take the week of their Thursday, so
			// 2024-12-30 is in week 1.
			DayOfWeek day = ci.Calendar.GetDayOfWeek(dt);
			if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday) dt = dt.AddDays(3);
			int iW = ci.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
			return iW;

		}

		public static string GetTimeString(DateTime dt, string strSep = ":")
		{
			string h = dt.Hour.ToString();
			if (h.Length == 1) h = "0" + h;
			string m = dt.Minute.ToString();
			if (m.Length == 1) m = "0" + m;
			string s = dt.Second.ToString();
			if (s.Length == 1) s = "0" + s;

			// The separator goes between every part, so strSep "-" gives "14-05-09".
			string strTime = h + strSep + m + strSep + s;
			return strTime;
		}

		public static string GetTodayDate()
		{
			// Uses DateTime.Today, but with ISODATE the result matches GetToday, which uses
			// DateTime.Now.
			return Date.FormatDate(DateTime.Today, DateFormatType.ISODATE);
		}

		public static string GetTodayDate(int iDaysToAdd)
		{
			DateTime dt = DateTime.Today;
			dt = dt.AddDays(iDaysToAdd);
			return Date.FormatDate(dt, DateFormatType.ISODATE);
		}

		public static int GetThisYearAsInt(int iYearsToAdd)
		{
			DateTime dt = DateTime.Today;
			// AddYears shifts 29 February to 28 February when the target year is not a leap year;
			// the year number is the same either way.
			dt = dt.AddYears(iYearsToAdd);
			return dt.Year;
		}

		public static string GetThisYear(int iYearsToAdd)
		{
			DateTime dt = DateTime.Today;
			dt = dt.AddYears(iYearsToAdd);
			return Date.FormatDate(dt, DateFormatType.YEARONLY);
		}

		public static string GetTodayDateTime()
		{
			// DateTime.Today has no time part, so the time portion is always 00:00:00.
			return Date.FormatDate(DateTime.Today, DateFormatType.DATETIME);
		}

		/// <summary>
		/// Ger både dagens datam och tid i formatet yyyy-MM-dd hh:mm:ss
		/// </summary>
		/// <returns></returns>
		public static string GetTodayDateANDTime()
		{
			// GetTodayDateANDTime and GetNowDateTime both format DateTime.Now the same way.
			return Date.FormatDate(DateTime.Now, DateFormatType.DATETIME);
		}

		public static string GetNowDateTime()
		{
			return Date.FormatDate(DateTime.Now, Date.DateFormatType.DATETIME);
		}
	}
}
