/*
 * Extension helpers for DateTime: formatting is handed to Date.FormatDate, and the elapsed-time
 * helpers measure from a start value to the current local time.
 */
using System;

namespace GARLATOR
{
    #region DateTimeExt        //2016.06.29
    /// <summary>
    /// Class to make Easier to work with DateTime
    /// DateTimeExt.cs, StringExt.cs, Date.cs
    /// </summary>
    static class DateTimeExt
    {
    #region FormatDate
    public static string FormatDate(this DateTime dt, Date.DateFormatType ftType)
    {
      return Date.FormatDate(dt, ftType);
    } 
    #endregion

    #region GetElapsedTimeInSec and GetElapsedTimeInMilisec

    /// <summary>
    /// Get elapsed time in Miliseconds
    /// </summary>
    public static long GetElapsedTimeInMilisec(this DateTime dtStart)
    {
      DateTime dtNow = System.DateTime.Now;
      // The cast to long drops fractional milliseconds.
      long lTime = (long)(dtNow - dtStart).TotalMilliseconds;
      return lTime;
    }

    public static long GetElapsedTimeInSec(this DateTime dtStart)
    {
      long lTimeInMilisec = GetElapsedTimeInMilisec(dtStart);
      // Integer division truncates, so 1999 ms gives 1 second.
      long lTimeInSec = lTimeInMilisec / 1000;
      return lTimeInSec;
    }
    #endregion

    public static string GetNowDateTime()
    {
      // Formats the current local time with the DATETIME format type.
      return FormatDate(System.DateTime.Now, Date.DateFormatType.DATETIME);
    }


    #endregion

    }
}
