using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;



namespace GARLATOR
{

    #region DataTableExt        //2016.06.29

    /// <summary>
    /// Class to make Easier to work with DataTable-records (DataRow)
    /// DataTableExt.cs, StringExt.cs, ConvertExt.cs
    /// </summary>
    public static class DataTableExt
    {
    #region SaveToFile

    /// <summary>
    /// Save a DataTable format as CSV (Delimiter can be defined)
    /// </summary>
    public static void SaveToFile(this DataTable dt, string strDelimiter, string strFilePath)
    {
      using (StreamWriter sw = File.CreateText(strFilePath))
      {
        // Read all column names of the DataTable and write to first line.
        bool bFirst = true;               //First time define as true. Later false
        foreach (DataColumn col in dt.Columns)
        {
          // A delimiter is written before every column except the first, so no line ends with a
          // trailing delimiter.
          if (!bFirst) sw.Write(strDelimiter); //Comma almost always
          sw.Write(col.ColumnName);
          bFirst = false;
        }
        // The header line is always written, even when the table has no rows.
        sw.WriteLine();

        // Read all rows of the DataTable and write to CSV file.
        foreach (DataRow dr in dt.Rows)
        {
          bool bFirstRow = true;           //Fill all rows
          foreach (DataColumn col in dt.Columns)
          {
            if (!bFirstRow) sw.Write(strDelimiter);
            // Values are written unquoted, so a value containing the delimiter or a line break
            // will shift columns when the file is read back.
            sw.Write(dr[col].ToString());
            bFirstRow = false;
          }
          sw.WriteLine();
        }
      }
    }

    /// <summary>
    /// Same as SaveToFile, but returns a string
    /// </summary>
    public static string RecordsetToString(this DataTable dt, string strDelimiter)
    {
      StringBuilder strBuilder = new StringBuilder();
      bool bFirstRow = true;    //First time define as true. Later false

      foreach (DataColumn col in dt.Columns)
      {
        if (!bFirstRow) strBuilder.Append(strDelimiter);    //Comma almost always
        strBuilder.Append(col.ColumnName);
        bFirstRow = false;
      }
      // The line break is fixed as CRLF, whatever platform this runs on.
      strBuilder.Append("\r\n");

      foreach (DataRow dr in dt.Rows)
      {
        bool bFirst = true;           //Fill all rows
        foreach (DataColumn col in dt.Columns)
        {
          if (!bFirst) strBuilder.Append(strDelimiter);
          strBuilder.Append(dr[col].ToString());
          bFirst = false;
        }
        strBuilder.Append("\r\n");
      }

      return strBuilder.ToString();
    }
    #endregion

    public static int GetRecordCount(this DataTable dt)
    {
      // -1 marks a null table, which keeps it distinct from an empty table with 0 rows.
      int iCnt=-1;

      try
      {
        if (dt!=null) iCnt = dt.Rows.Count;
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.GetRecordCount) " + StringExt.BR() + Exc.Message);
      }

      return iCnt;
    }

    /// <summary>
    /// Get a single value from a DataTable recordset (row) 
    /// In: DataTable DT, record index and field index
    /// Return actual value as uct-8 string
    /// </summary>
    public static string GetValue(this DataTable dt, int iRecordIndex, int iField)
    {
      string strValue="";
      if (dt == null) return strValue;

      try
      {
        // An index out of range returns "" without logging. A bad field index throws and is
        // logged.
        if (iRecordIndex >= 0 && iRecordIndex < dt.Rows.Count) strValue = ObjectExt.GetSafeString(dt.Rows[iRecordIndex][iField]);
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.GetValue) " + StringExt.BR() + Exc.Message);
      }

      // The result is trimmed here as well.
      return strValue.Trim();
    }

    /// <summary>
    /// Same as GetValue, but also Trims the result
    /// </summary>
    public static string GetValueTrimed(this DataTable dt, int iRecordIndex, int iField)
    {
      string strValue = "";
      if (dt == null) return strValue;

      try
      {
        if (iRecordIndex >= 0 && iRecordIndex < dt.Rows.Count) strValue = ObjectExt.GetSafeString(dt.Rows[iRecordIndex][iField]).Trim();
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.GetValue) " + StringExt.BR() + Exc.Message);
      }

      return strValue.Trim();
    }

    /// <summary>
    /// Same as above, but with field name as string
    /// </summary>
    public static string GetValue(this DataTable dt, int iRecordIndex, string strField)
    {
      string strValue = "";
      if (dt == null) return strValue;

      try
      {
        if (iRecordIndex >= 0 && iRecordIndex < dt.Rows.Count) strValue = ObjectExt.GetSafeString(dt.Rows[iRecordIndex][strField]);
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.GetValue) " + StringExt.BR() + Exc.Message);
      }

      return strValue.Trim();
    }

    /// <summary>
    /// Get upperbound, if there is any rows.
    /// </summary>
    public static int GetUpperBound(this DataTable dt)
    {
      if (dt == null) return -1;
      if (dt.Rows.Count == 0) return -1;
      // This is the index of the last row, so -1 for a null or empty table lets loops up to it run
      // zero times.
      return dt.Rows.Count - 1;
    }
    /// <summary>
    /// Get in parts, from start to nr of records.
    /// Goo if records are sorted, and you want to reduce record count, to prevent time out
    /// </summary>
    public static bool GetValues(this DataTable dt, string strField, string strSeparator, int iSection, int iNrOfRecords, bool bFormatAsString, bool bAddEmptyValues, ref string strValues)
    {
      strValues = "";
      if (dt == null) return false;

      // Sections are zero-based. Example: iSection 2 with iNrOfRecords 50 covers rows 100 to 149.
      int iStart = iSection * iNrOfRecords;
      int iLast = iStart + iNrOfRecords - 1;

      int iUpper = GetUpperBound(dt);
      // Returning false once the start passes the last row tells a caller looping over sections
      // that it can stop.
      if (iStart > iUpper) return false;

      strValues = GetValues(dt, iStart, iLast, strField, strSeparator, bFormatAsString, bAddEmptyValues);

      return true;
    }

    /// <summary>
    /// One field off all (or some) records from one column as string, for example: '2000','2001','2005' or 2000;2025;2005
    /// </summary>
    /// <param name="iStartRecordIndex">First record count</param>
    /// <param name="iLastRecordIndex">Last record count</param>
    /// <param name="strField">Field name in dt</param>
    /// <param name="strSeparator">A ',', ';' or whatever</param>
    /// <param name="bFormatAsString">Formatet with '</param>
    /// <param name="bAddEmptyValues">All records empty or spaces will not be added</param>
    /// <returns></returns>
    public static string GetValues(this DataTable dt, int iStartRecordIndex, int iLastRecordIndex, string strField, string strSeparator, bool bFormatAsString, bool bAddEmptyValues)
    {
      StringBuilder strValues = new StringBuilder();
      if (dt == null) return "";

      if (iStartRecordIndex < 0) iStartRecordIndex = 0;

      try
      {
        int iUpper = dt.Rows.Count - 1;
        for (int i = iStartRecordIndex; i <= iLastRecordIndex; i++)
        {
          // iLastRecordIndex may lie past the table, and the loop then simply ends at the last
          // row.
          if (i > iUpper) break;
          string str = ObjectExt.GetSafeString(dt.Rows[i][strField]);
          // What counts as empty here is decided by StringExt.IsEmpty, not by a plain comparison
          // with "".
          if (StringExt.IsEmpty(str))
          {
            if (!bAddEmptyValues) continue;          //Do not add empty strings
          }
          if (bFormatAsString)
          {
            // The separator goes only between items, so a single value gets no separator. Values
            // are quoted as they are, and quotes inside a value are not escaped.
            if (strValues.Length == 0) strValues.Append("'" + str + "'");
            else strValues.Append(strSeparator + "'" + str + "'");

          }
          else
          {
            if (strValues.Length == 0) strValues.Append(str);
            else strValues.Append(strSeparator + str);
          }
        }
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.GetValues) " + StringExt.BR() + Exc.Message);
      }
            
      return strValues.ToString();
    }





    /// <summary>
    /// Lookup in list (HashTable) and get asigned value in dt.row
    /// Eg: Search in dt, column 5 ant get value in row 3, note that dt must be sorted first
    /// </summary>
    public static string LookupGetValue(this DataTable dt, Hashtable hash, string strToLookup, string strFieldToGet)
    {
      string strVal = "";
      if (hash == null) return strVal;
      // The hash maps a key value to a row position, as built by GetHashlookup. The position is
      // checked against the table size below in case rows were removed after the hash was built.
      int iPos = (int)ObjectExt.GetSafelong(hash[strToLookup]);
      if (iPos <= -1) return strVal;
      if (dt == null) return strVal;

      if (dt.Rows.Count == 0) return strVal;
      if (iPos >= dt.Rows.Count) return strVal;

      try
      {
        strVal = ObjectExt.GetSafeString(dt.Rows[iPos][strFieldToGet]);
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.LookupGetValue) " + StringExt.BR() + Exc.Message);
      }
      return strVal;
    }


    /// <summary>
    /// Get starting value from strStartEndVal, ackumulate to it, and store back to field in dt
    /// Retutnr strStartEndVal as the new start which should be used after last record.
    /// </summary>
    public static bool AckumulateField(this DataTable dt, string strFieldToAckumulate, string strNewFieldToStoreAck, ref double dStartEndVal)
    {
      // The running total starts from the caller's value, so calling this on consecutive tables
      // continues one sum across them.
      double dVal=dStartEndVal ;
      if (StringExt.IsEmpty(strNewFieldToStoreAck)) strNewFieldToStoreAck=strFieldToAckumulate ;

      foreach (DataRow dr in dt.Rows)
      {
        // The 0 passed here is used as the value for that row when the field gives no number.
        double dToAdd = dr.GetDouble(strFieldToAckumulate,0);
        dVal += dToAdd;
        // The target field may be the source field itself, which replaces each value with the
        // running total.
        dr[strNewFieldToStoreAck] = dVal ;
      }

      // Writing the final total back through ref lets the next call pick up where this one ended.
      dStartEndVal = dVal;
      return true;
    }



    /// <summary>
    /// Look up and set values in a DataTable recordset (Row's in column strIndexField)
    /// </summary>
    public static bool LookupSetValue(this DataTable dt, string strIndexField, Hashtable hash, string strToLookup, string strFieldToSet, string strNewVal, SetValueType valType)
    {
      return LookupSetValue(dt, strIndexField, hash, strToLookup, strFieldToSet, strNewVal, valType, true);
    }


    public static bool LookupSetValue(this DataTable dt, string strIndexField, Hashtable hash, string strToLookup, string strFieldToSet, string strNewVal, SetValueType valType, bool bAddNewRows)
    {
      string strVal = "";
      if (hash == null) return false;
      if (dt == null) return false;
      // A key missing from the hash is read as -1 here, which is what sends it to the add-new-row
      // branch below.
      int iPos = (int)ObjectExt.GetSafelong(hash[strToLookup], -1);
      if (iPos <= -1 &bAddNewRows )                      //Not in hash
      {
        DataRow dr = dt.NewRow();
        dr[strIndexField] = strToLookup;
        dr[strFieldToSet] = strNewVal;
        dt.Rows.Add(dr);
        // The hash stores row positions, so the new row's position is recorded right away. Later
        // lookups for the same key in the same run then update this row instead of adding another.
        hash[strToLookup] = dt.Rows.Count - 1;
        return true;                      //New row added
      }
      else if (iPos <= -1 || iPos >= dt.Rows.Count) return false;   //Not in hash, no row added

      try
      {
        strVal = ObjectExt.GetSafeString(dt.Rows[iPos][strFieldToSet]);

        double d1 = 0;
        double d2 = 0;

        switch (valType)
        {
          case SetValueType.OverwriteExisting:
          default:
            {
              dt.Rows[iPos][strFieldToSet] = strNewVal;
              break;
            }
          case SetValueType.AppendWhithComma:
            {
              // Each call adds strNewVal to whatever the field already holds, so calling twice
              // with the same value stores it twice.
              strVal = strVal.Add(strNewVal, ",");
              dt.Rows[iPos][strFieldToSet] = strVal;
              break;
            }
          case SetValueType.AcumulateSum:
            {
              // An empty input leaves the stored sum untouched and still counts as success.
              if (StringExt.IsEmpty(strNewVal)) return true;                      //Skip lookup if no new value
              StrFunc.StringToDouble(strNewVal, out d1);
              if (StringExt.IsNotEmpty(strVal)) StrFunc.StringToDouble(strVal, out d2);
              // Both sides start at 0, so an empty stored value makes the result equal to the new
              // value. Example: stored "2.5" plus new "4" stores 6.5 as a double.
              dt.Rows[iPos][strFieldToSet] = d1 + d2;
              break;
            }
        }
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.LookupSetValue) " + StringExt.BR() + Exc.Message);
      }

      return true;
    }


    /// <summary>
    /// Set all records in a dataTable to this new value for a selected field
    /// </summary>
    public static void SetAllRecordsFieldVal(this DataTable dt, string strFieldName, string strValToSet)
    {
      // A table with no rows returns before any field name is checked.
      if (dt.Rows.Count == 0) return;

      try
      {
        for (int i = 0; i < dt.Rows.Count; i++)
        {
          dt.Rows[i][strFieldName] = strValToSet;
        }
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.SetAllRecordsFieldVal) " + StringExt.BR() + Exc.Message);
      }
    }

    /// <summary>
    /// Find one specific field in all records, and return value from second field in the identified record
    /// </summary>
    public static string FindRecordGetValue(this DataTable dt, string strFieldName, string strToLookFor, string strFieldToGet)
    {
      string strRes = "";
      int iRow = FindRecord(dt, strFieldName, strToLookFor);
      if (iRow >= 0) strRes = GetValue(dt, iRow, strFieldToGet);
      return strRes;
    }

    /// <summary>
    /// Search for first row with specifik value in specific field ("password" in Field "Password"
    /// </summary>
    /// <param name="dt">Recordset to search</param>
    /// <param name="strFieldName">Field to look for string in</param>
    /// <param name="strToLookFor">Value to look for </param>
    /// <returns>Row Index (0- n), if failed -1</returns>
		public static int FindRecord(this DataTable dt, string strFieldName, string strToLookFor)
		{
			int iRet = -1 ;
			// Matching is exact and case-sensitive on the string form of the field, and the first
			// match wins.
			if (dt.Rows.Count == 0) return iRet;

			try
			{
				for (int i=0; i<dt.Rows.Count; i++)
				{
					string s = ObjectExt.GetSafeString(dt.Rows[i][strFieldName]);
					if (s==strToLookFor) return i;
				}
			}
			catch(Exception Exc)
			{
				ExceptionEx.Log("(DataTableExt.FindRecord) " + StringExt.BR() + Exc.Message);
			}
			return -1;
		}

		
		/// <summary>
		/// Add a new column
		/// </summary>
		/// <param name="dt">DataTable to be added to</param>
		/// <param name="strName">Column name</param>
		public static void AddColumn(this DataTable dt, string strName)
		{
			dt.Columns.Add(strName) ;
		}

    /// <summary>
    /// Setup dt for use as custom query
    /// </summary>
    public static void SetupDataTable(this DataTable dt, ArrayList arrFields)
    { 
      for (int i = 0; i < arrFields.Count; i++)
      {
        string strSafeName = ObjectExt.GetSafeString(arrFields[i]);
        dt.Columns.Add(strSafeName);
      }
    }

    /// <summary>
    /// Setup dt for use as custom query
    /// </summary>
    /// <param name="strFieldNames">OK1,OK2,PWD1,PWD2</param>
    public static void SetupDataTable(this DataTable dt, string[] strFieldNames)
    {
      foreach (string str in strFieldNames)
      {
        dt.Columns.Add(str);
      }
    }

    public static void SetupDataTable(this DataTable dt, string strFieldNames)
    {
      // Names are split on commas only, so any spaces around them stay in the column names.
      string[] arrFieldNames = StrFunc.StringToArray(strFieldNames, ',');
      SetupDataTable(dt, arrFieldNames);    
    }



    /// <summary>
    /// Join two datatables and transfere asigned field values into dt
    /// dt.strFieldToUseAsIndex == dtAdditionalData.strFieldToGet => dtAdditionalData.strFieldToGet
    /// </summary>
    public static void JoinTable(this DataTable dt, DataTable dtAdditionalData, string strFieldToUseAsIndexInDT, string strFieldToUseAsIndexInDTAdditionalData, string strFieldToSet, string strFieldToGet)
    {
      // The hash is built once from dt's current rows. It stays valid because no rows are added
      // during the join.
      Hashtable hash = GetHashlookup(dt, strFieldToUseAsIndexInDT);

      try
      {
        for (int i = 0; i < dtAdditionalData.Rows.Count; i++)
        {
          string strValueAsIndex = ObjectExt.GetSafeString(dtAdditionalData.Rows[i][strFieldToUseAsIndexInDTAdditionalData]);
          string strValueOfFieldToGet = ObjectExt.GetSafeString(dtAdditionalData.Rows[i][strFieldToGet]);
          // Passing false means rows of dtAdditionalData whose key is not in dt never create rows
          // in dt.
          bool b = dt.LookupSetValue(strFieldToUseAsIndexInDT, hash, strValueAsIndex, strFieldToSet, strValueOfFieldToGet, DataTableExt.SetValueType.OverwriteExisting, false);         //False == Don't add new!
          if (!b)
          {
            StringExt.Empty(strValueAsIndex);
          }
        }
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.JoinTable) " + StringExt.BR() + Exc.Message);
      }
    }




    /// <summary>
    /// Index by one fieldValue pointing att rows
    /// </summary>
    public static Hashtable GetHashlookup(this DataTable dt, string strFieldAsKey)
    {
      Hashtable hash = new Hashtable();
      if (dt == null) return hash;
      // An empty table gives an empty hash, which means every lookup misses.
      if (dt.Rows.Count == 0) return hash;

      try
      {
        for (int i = 0; i < dt.Rows.Count; i++)
        {
          string strVal = ObjectExt.GetSafeString(dt.Rows[i][strFieldAsKey]);
          // If a key appears more than once, the later row overwrites it, so lookups return the
          // last matching row's position.
          hash[strVal] = i;
        }
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log("(DataTableExt.GetHashlookup) " + StringExt.BR() + Exc.Message);
      }
      return hash ;
    }


    /// <summary>
    /// Type 4 == Checkbox. Get formated as ☒ or ☐ for db and unformated [X] or [ ] for the pdf-writer
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="strTypeField"></param>
    /// <param name="strValueField"></param>
    /// <param name="bPdf">Add [x] or [ ]</param> 
    public static void CreateCheckboxes(this DataTable dt, string strTypeField, string strValueField, bool bPdf)
    {
      try
      {
        int i = 0;
        while (i < dt.Rows.Count)
        {
          // Only rows whose type field reads "4" are converted. Any value other than "1" becomes
          // an unchecked box, including empty.
          if (dt.Rows[i][strTypeField].ToString() != "4") { i++; continue; }       //Not a checkbox
          // The checkbox glyphs are built from their code points so the source file holds no
          // special characters. The bracket forms are for output where those glyphs are unwanted.
          if (dt.Rows[i][strValueField].ToString() == "1") dt.Rows[i][strValueField] = bPdf ? "[X]" : char.ConvertFromUtf32(0x2612);
          else dt.Rows[i][strValueField] = bPdf ? "[ ]" : char.ConvertFromUtf32(0x2610);
          // The value is rewritten in place, so running this twice turns every box unchecked,
          // because "[X]" and the glyph are not "1".
          i += 1;
        }
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log(StringExt.bra("(DataTableExt.CreateCheckboxes)", 1) + Exc.Message);
      }
    }


    /// <summary>
    /// Status value 1 gives "OK", -1 gives "X", anything else an empty string
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="strValueFieldIn"></param>
    /// <param name="strValueFieldOut"></param>
    public static void CreateStatus(this DataTable dt, string strValueFieldIn, string strValueFieldOut)
    {
      try
      {
        for (int i = 0; i < dt.Rows.Count; i++)
                {
          // Values are compared as text, so "1.0" or " 1" fall through to an empty status.
          if (dt.Rows[i][strValueFieldIn].ToString() == "1") dt.Rows[i][strValueFieldOut] = "OK";
          else if (dt.Rows[i][strValueFieldIn].ToString() == "-1") dt.Rows[i][strValueFieldOut] = "X";
          else dt.Rows[i][strValueFieldOut] = "";
        }
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log(StringExt.bra("(DataTableExt.CreateStatus)", 1) + Exc.Message);
      }

    }


    /// <summary>
    /// Remove nr of character
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="strValueFieldIn"></param>
    /// <param name="strValueFieldOut"></param>
    public static void RemoveTime(this DataTable dt, string strValueFieldIn, string strValueFieldOut)
    {
      try
      {
        for (int i = 0; i < dt.Rows.Count; i++)
        {
          // Keeps the first 10 characters, for example "2016-06-29 12:00" becomes "2016-06-29".
          // Values of 10 characters or fewer leave the output field unchanged.
          if (dt.Rows[i][strValueFieldIn].ToString().Length > 10) dt.Rows[i][strValueFieldOut] = dt.Rows[i][strValueFieldIn].ToString().SubString(0, 10);
        }
      }
      catch (Exception Exc)
      {
        ExceptionEx.Log(StringExt.bra("(DataTableExt.CreateStatus)", 1) + Exc.Message);
      }
    }



    /// <summary>
    /// How to set values
    /// </summary>
    public enum SetValueType
    {
      OverwriteExisting,
      AppendWhithComma,
      AcumulateSum
    }
    #endregion
  }
}
