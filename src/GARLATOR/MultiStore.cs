/*
 * Keeps an ordered list of rows, each a Hashtable of field names to values, together with a key
 * index that maps a row's search-key value to its position in the list. The search key names one
 * field, or several joined by "~". Add, Remove, RemoveAll and both sorts keep the index in step
 * with m_v. SetValue, SetAll, SetAllMembers and Join change rows without touching the index.
 * Lookups either go through the index (Find(string), FindBySearchVal and the Find*Val helpers) or
 * scan the rows in order (Find(key, val), FindBeginsWith). ObjectExt turns the loose values held
 * in the Hashtables into strings and numbers for these methods.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;

using System.Data;

namespace GARLATOR
{
	// Alternative: MultiStore song = new MultiStore(msStore);

	public class MultiStore
	{

		/// <summary>
		/// Chooses how GetAllUniqueValues shapes each value before it removes duplicates.
		/// PlainString keeps the value as it is, and YearMonthFromDate keeps only its first seven
		/// characters.
		/// </summary>
		public enum FormatValuesAs 
		{
			PlainString = 0,
			YearMonthFromDate = 1,
		}
		

		/// <summary>
		/// Field names joined by "~" whose trimmed values, joined the same way, form a row's index
		/// key. It is null until SetSearchKey or the first Add, and Add turns an empty key into
		/// "&lt;autoid&gt;".
		/// </summary>
		protected string m_strSearchKey;
		/// <summary>
		/// Public, so rows added or replaced directly in this list get no index entry. CopyTo fills
		/// its target this way.
		/// </summary>
		public List<Hashtable> m_v = new List<Hashtable>();
    /// <summary>
    /// Maps each row's search-key value to its position in m_v. An entry is only right while
    /// positions stay unchanged, which is why Remove and both sorts rebuild the whole map.
    /// </summary>
    Hashtable m_mapKeyToIndex = new Hashtable();

		public MultiStore( MultiStore msIn )
		{
			// Field initializers have already created m_v and the index before this runs, so
			// CopyTo can clear this instance and fill it.
			msIn.CopyTo( this );
		}

		public MultiStore(  )
		{
		}

		public MultiStore(int iCapacity)
		{
			// Presizes the row list without adding rows. A negative value makes the List setter
			// throw.
			Capacity = iCapacity;
		}

    ~MultiStore()
    {
      // Drops the rows and the index when the collector finalizes the instance.
      RemoveAll();
    }

    public bool IsIndexInRange(int iMSIndex)
    {
      // With an empty store GetUpperBound is -1, so every index fails this check.
      if (iMSIndex < 0 || iMSIndex > GetUpperBound()) return false;
      return true;
    }

    public bool ContainsKey(int iMSIndex, string strKey)
    {
      // An out-of-range row gives false instead of throwing from the list indexer.
      if (IsIndexInRange(iMSIndex) == false) return false;
      return Get(iMSIndex).ContainsKey(strKey);
    }

    public void CopyTo(MultiStore msOut)
    {
      // The target loses its old rows and index entries first, so the copy replaces its contents
      // rather than adding to them.
      msOut.RemoveAll();
      msOut.Capacity = Capacity;
      for (int i = 0; i != GetSize(); i++)
      {
        Hashtable map;
        GetCopy(i, out map);
        // Rows go straight into m_v rather than through Add, so the copy gets neither this store's
        // search key nor any entries in its key index.
        msOut.m_v.Add(map);
      }
    }

    public DataTable CreateDataTable()
    {
      DataTable dt = null;

      try
      {
        // An empty store returns null rather than a table with no columns.
        if (IsEmpty()) return dt;

        dt = new DataTable();

        Hashtable mapInfo = m_v[0];

        // Columns come only from the first row's keys, in the Hashtable's own enumeration order,
        // which need not be the order the keys were added in.
        foreach( DictionaryEntry de in mapInfo )
          dt.Columns.Add(de.Key.GetSafeString());

        for( int i = 0; i != m_v.Count; i++ )
        {
          Hashtable map = m_v[i];
          DataRow dr = dt.NewRow();

          // A later row with a key that the first row lacks makes the DataRow indexer throw. The
          // catch logs it and the table built so far is returned.
          foreach (System.Collections.DictionaryEntry de in map)
            dr[de.Key.GetSafeString()] = de.Value;

          dt.Rows.Add(dr);
        }

      }
      catch (System.Exception ex)
      {
        ExceptionEx.Log("(MultiStore.CreateDataTable) ".br(1).bra(1) + ex.Message, true, true);
      }

      return dt;
    }

    public Hashtable GetAllUniqueValues(string strKey, FormatValuesAs ftSpec)
    { 
        // Each value is stored as a key with "" as its value, so the result's keys are the
        // distinct values. Empty values are skipped, and so are rows that lack the field.
        Hashtable mapAll = new Hashtable();

        for (int i=0; i <= GetUpperBound(); i++)
        {
            string strVal = GetValue(i, strKey);

            if (strVal.IsEmpty())
                continue;

            switch (ftSpec)
            {
                case FormatValuesAs.YearMonthFromDate:
                    // Only the first seven characters are kept, so values that share that prefix
                    // fold into one key.
                    strVal = strVal.Left(7);
                    break;
                case FormatValuesAs.PlainString:
                default:
                    break;
            }
            mapAll[strVal] = "";
        }

        return mapAll;
    }

    // return fx: customer1~customer44~customer66
    public string GetAllUniqueValues(string strKey, string strDelimiter, bool bAddEnkelfnutt)
    { 
        // Removes duplicate non-empty values through Hashtable keys, then passes the keys to
        // MapKeysToString with the delimiter and flag. The output order follows the Hashtable, not
        // the row order.
        Hashtable mapAll = new Hashtable();
        string strOut;

        for( int i = 0; i != GetSize(); i++ ) 
        {
          string strVal = GetValue(i, strKey);
          if (strVal.IsEmpty())
              continue;

          mapAll[strVal] = "";
        }

        strOut = HashExt.MapKeysToString(mapAll, strDelimiter, bAddEnkelfnutt);
       
        return strOut;
    }


        /// <summary>
        /// Sets the allocated memory CAPACITY 
		/// not COUNT or LENGTH
		///
		/// Example: shrink space!
		/// 
        ///  if( msAllocData.Capacity - msAllocData.Count > 500 )
        ///     msAllocData.Setsize(msAllocData.GetSize());
        /// </summary>
		public int Capacity
		{
			get 
			{
				return m_v.Capacity;
			}

			// List<T>.Capacity throws ArgumentOutOfRangeException when set below the current
			// Count, so shrinking can only go down to GetSize().
			set
			{
				m_v.Capacity = value;
			}
		}

        /// <summary>
        /// Returns one more than the number of "~" found, so "A" gives 1 and "A~B~C" gives 3. It
        /// relies on Find returning a negative number once no further separator exists.
        /// </summary>
        static int GetSearchKeyCount( string strSearchKey )
        {
            int iCount = 1, iPos = 0;
            while( (iPos = strSearchKey.Find("~", iPos) ) >= 0 )
            {
              iPos++;
              iCount++;
            }
            return iCount;
        }

        public void SetSearchKey( string strKey )
        {
            // Only stores the names. Rows already indexed keep their old key values until Remove
            // or a sort calls ReIndexAll.
            m_strSearchKey = strKey;
        }

        public string GetSearchKey()
        {
            return m_strSearchKey;
        }

        static string GetSearchKey( int fieldnum, string strSearchKey )
        {
            string strOut = "";
            // Field fieldnum of the "~" list, or "" past its end. For "Cust~Id", field 1 is "Id"
            // and field 2 is "".
            string[] asKeys = strSearchKey.Split( new char[] {'~'} );

            if( fieldnum < asKeys.Length )
                strOut = asKeys[fieldnum];

            return strOut;
        }

        public string GetSearchKeyValue(int iArrayIndex)
        {
            // Builds the index key of row iArrayIndex. With search key "Cust~Id" and a row
            // {Cust:"A", Id:" 7"}, the result is "A~7".
            string strOut = "";
            string strKey, strVal;

            for (int i = 0; i < GetSearchKeyCount(m_strSearchKey); i++)
            {
                strKey = GetSearchKey(i, m_strSearchKey);
                GetValue(iArrayIndex, strKey, out strVal);
                // Trimming lets values with stray spaces still index and match without them.
                strVal = strVal.Trim();
                if( i == 0 )
                  strOut = strVal;
                else
                  strOut = strOut + "~" + strVal;
            }

            return strOut;
        }

        public string GetSearchKeyValue( Hashtable mapValues, string strSearchKey )
        {
            // Builds a key from a loose map in the same "~" format. Values are not trimmed here,
            // unlike in the row overload above.
            string strOut = "";
            string strKey, strVal;

            for (int i = 0; i < GetSearchKeyCount(strSearchKey); i++)
            {
              strKey = GetSearchKey(i, strSearchKey);
              strVal = ""; HashExt.Lookup(mapValues, strKey, out strVal);
              if (i == 0)
                strOut = strVal;
              else
                strOut = strOut + "~" + strVal;
            }

            return strOut;
        }

        public int Add( Hashtable map )
        {
          // A store with no search key numbers its rows itself, so each added row stays findable
          // by its position.
          if (m_strSearchKey.IsEmpty())
              this.SetSearchKey("<autoid>");

					int iMSIndex;
					if (m_strSearchKey == "<autoid>")
					{
						// The size before the append is the position the row is about to take, so
						// the third row added gets "<autoid>" = "2", which Find("2") then locates.
						iMSIndex = GetSize();
						string str = string.Format("{0}", iMSIndex);
						map.SetAt("<autoid>", str);
					}

			    // The caller's Hashtable itself is stored, so later changes to it change this row,
			    // though not its index entry.
			    m_v.Add( map );

          // Insert index
          iMSIndex = GetSize()-1;
          // The key must be read after the append because GetSearchKeyValue reads the row by its
          // position.
          string strSearchKeyValue = GetSearchKeyValue( iMSIndex );

          m_mapKeyToIndex.SetAt(strSearchKeyValue, iMSIndex);
          
          // Returns the new row's position, which is always Count - 1.
          return iMSIndex;

        }


        /// <summary>
        /// Rebuilds the index from scratch, pairing every row's current key value with its current
        /// position.
        /// </summary>
        void ReIndexAll()
        {
            // index RemoveAll
            m_mapKeyToIndex.RemoveAll();
		        string strSearchKeyValue;
		        for( int i = 0; i < GetSize(); i++ )
		        {
                strSearchKeyValue = GetSearchKeyValue(i);
                m_mapKeyToIndex.SetAt(strSearchKeyValue, i);
		        }
        }

        		
				public bool Remove(int iFromIndex, int iCount)
				{
					// Removing at the same position each time works because later rows shift down
					// into it. For iFromIndex = 2 and iCount = 3, the rows first at 2, 3 and 4 are
					// removed. The loop stops with false at the first position out of range, and
					// rows already removed stay removed.
					for (int i = 0; i < iCount; i++)
					{
						if (Remove(iFromIndex) == false)
							return false;
					}
					return true;
				}

        public bool Remove(int i)
        {
            if (i < 0 || i >= m_v.Count)
                return false;

            // The key is read before RemoveAt, because afterwards position i holds a different
            // row.
            string strSearchKeyValue = GetSearchKeyValue(i);

            // remove index
            m_mapKeyToIndex.RemoveKey(strSearchKeyValue);

            // remove data
            m_v.RemoveAt(i);

            // The later rows moved down one place, so the index is rebuilt.
            ReIndexAll();

            return true;
        }

        /// <summary>
        /// RemoveAll
        /// </summary>
        public void RemoveAll()
        {
            // Clears rows and index together so that no index entry points past the end.
            m_v.Clear();
            m_mapKeyToIndex.RemoveAll();
        }

        public void Clear()
        {
            RemoveAll();
        }


        public int GetUpperBound()
        { 
            // Gives -1 for an empty store, so loops of the form i <= GetUpperBound() run zero
            // times.
            return m_v.Count - 1; 
        }

        public int GetSize()
        { 
            return m_v.Count;
        }

		public int Size()
		{ 
			return m_v.Count;
		}

		public int Count
		{ 
			get { return m_v.Count; }
		}

		public int Length
		{ 
			get { return m_v.Count; }
  }

    public bool IsEmpty()
    { 
        return m_v.Count == 0;
    }

    /// <summary>
    ///  m_v.ElementAt(i);
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public Hashtable Get(int i)
        {
            // Returns the stored row, not a copy, so edits made through it bypass the key index.
            // An out-of-range index throws.
            return (Hashtable) m_v[i];
        }

        /// <summary>
        /// same as Get 
        /// </summary>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public Hashtable this[int iIndex]
        {
            get
            {
                return (Hashtable) m_v[iIndex];
            }
        }
		
		public Hashtable GetPtr( int i )
		{
		  // Same live row as Get.
		  return Get(i);
		}

    public string DumpToString(string strFieldDelimiter, string strRowDelimiter)
    {
      // Writes a header line built from the first row's keys, then each row's values in that
      // column order. With ";" and "\n" and rows {A:1,B:2} and {A:3,B:4}, the output is
      // "A;B\n1;2\n3;4", assuming the Hashtable enumerates A before B. An empty store gives "".
      StringBuilder sb = new StringBuilder();
      bool bFirstRow = true;
      ArrayList asKeys = new ArrayList();
      for (int i = 0; i < m_v.Count; i++)
      {
        Hashtable map = (Hashtable)m_v[i];
        bool bFirstCol = true;
        // Only the first row fixes the columns. Keys that appear only in later rows are never
        // written.
        if (bFirstRow == true)
        {
          // loop thorough Keys of Hashtable
          foreach (DictionaryEntry kvp in map)
          {
            string strKey = kvp.Key.GetSafeString();
            asKeys.Add(strKey);
            if (!bFirstCol)
              sb.Append(strFieldDelimiter);
            sb.Append(strKey);
            bFirstCol = false;
          }
        }
        // Written before each row's values, so it also ends the header and leaves no trailing
        // delimiter.
        sb.Append(strRowDelimiter);

        bFirstCol = true;
        for (int j = 0; j < asKeys.Count; j++)
        {
          string strKey = asKeys[j].ToString();
          string strVal = map.GetStr(strKey, 0);
          if (!bFirstCol)
            sb.Append(strFieldDelimiter);
          sb.Append(strVal);
          bFirstCol = false;
        }

        bFirstRow = false;
      }
      return sb.ToString();
    }
		
		

		public string GetMaxValue(string strKey)
		{
			// Returns the greatest non-empty value of the field, or "" when every row lacks it or
			// has it empty.
			string strOutVal = "";

			for( int i = 0; i < m_v.Count; i++ )
			{
				Hashtable map = (Hashtable) m_v[i];
        string strVal = map[strKey].GetSafeString();
       
				if (strVal.IsEmpty() )
					continue;

				// String.CompareTo compares text by culture rules, not as numbers, so between "9"
				// and "10" the result is "9".
				if( strVal.CompareTo( strOutVal ) > 0 )
					strOutVal = strVal;
			}

			return strOutVal;
		}
		
		/// <summary>
		/// 
		/// Ex: "ABC~DEF~GHI" 
		/// Ex: "<ABC><DEF><GHI>" 
		///  
		/// Will skip empty string
		/// 
		/// </summary>
		/// <param name="strKey"></param>
		/// <returns></returns>
		public string GetValues( string strKey, string strDelimiter, bool bGetEmptyVals )
		{
			// Joins the field's values in row order. A delimiter is only written once some text
			// has been output, so with bGetEmptyVals true the values "", "", "A" give "A", while
			// "A", "", "B" give "A~~B" with "~".
			StringBuilder sbOut = new StringBuilder();

			for( int i = 0; i < m_v.Count; i++ )
			{
				Hashtable map = (Hashtable) m_v[i];
        string strVal = map[strKey].GetSafeString();
				if (strVal.IsEmpty() && bGetEmptyVals == false)
					continue;

				// The check uses the length of the output, not the row number, which is why empty
				// values at the start leave no delimiter.
				if (sbOut.Length > 0)
					sbOut.Append(strDelimiter);

				sbOut.Append(strVal);
			}

			return sbOut.ToString();
		}
		
		public bool IsValueEqualTo( int i, string strKey, string strVal )
		{
			string strOut;

			// An out-of-range row reads as "", so comparing it with "" gives true.
			strOut = GetValue(i, strKey);

			if (strOut == strVal)
				return true;

			return false;
		}		
		
		public bool IsValueNullOrNoll(int i, string strKey)
		{
			string strOut;

			// True for an empty value, a missing field, an out-of-range row or exactly "0". Text
			// such as "0.0" or " 0" gives false.
			strOut = GetValue(i, strKey);

			if (strOut.IsEmpty() || strOut == "0" )
				return true;

			return false;
		}
		

		//  ex fx: strVal = theMultiStore.GetValue(lLovedag, 'lopnummer');
		public void GetValue( int i, string strKey, out string strVal )
		{
			// Out-of-range rows leave strVal as "" rather than throwing.
			strVal = "";

			if ( i < 0 || i >= m_v.Count)
				return;

			Hashtable map   = (Hashtable) m_v[i];
			strVal = map.GetStr( strKey, 0 );			
		}
		public string GetValue(int i, string strKey)
		{
			string strVal = "";

			if (i < 0 || i >= m_v.Count)
				return strVal;

			Hashtable map = (Hashtable)m_v[i];
			strVal = map.GetStr(strKey, 0);

			return strVal;
		}

		// Is mutable -> will set value
		public bool SetValue(int i, string strKey, string strValue)
		{
			// Changes the row only. If strKey is one of the search-key fields, the index keeps the
			// old key until Remove or a sort rebuilds it.
			if (i >= 0 && i < m_v.Count)
			{
				Hashtable map = (Hashtable)m_v[i];
				map.SetAt(strKey, strValue);

				return true;
			}

			return false;
		}

				/// <summary>
		/// Got an overflow-error when lPrice4443 became higher than int.MaxValue.
		/// So we need to return a long from this method.
		/// </summary>
		/// <param name="i"></param>
		/// <param name="strKey"></param>
		/// <returns></returns>
		public long GetLong( int i, string strKey) 
		{
			// Returns 0 for an out-of-range row. Otherwise the field text goes through
			// StrFunc.StringToLong, starting from 0.
			string str       = "";
			long lState = 0;

			if( i < 0 || i >= m_v.Count )
				return lState;

			Hashtable map   = (Hashtable) m_v[i];
			str = map.GetStr( strKey, 0 ); 
			StrFunc.StringToLong(str, ref lState);

			return lState;
		}
		/// <summary>
		/// Same as GetLong but parses to int, passing 0 to StringToInt as the fallback.
		/// </summary>
		public int GetInt( int i, string strKey) 
		{
			string str       = "";
			int lState = 0;

			if( i < 0 || i >= m_v.Count )
				return lState;

			Hashtable map   = (Hashtable) m_v[i];
			str = map.GetStr(strKey, 0);
			StrFunc.StringToInt( str, ref lState, 0);

			return lState;
		}

		public double GetDouble( int i, string strKey) 
		{		  
			// Returns 0 for an out-of-range row and passes 0 as the default to the Hashtable
			// GetDouble extension.
			double dState = 0;

			if( i < 0 || i >= m_v.Count )
				return dState;

			Hashtable map   = (Hashtable) m_v[i];
			dState = map.GetDouble( strKey, dState ); 
		
			return dState;
		}

		public long GetLongValue( int nIndex, string strKey, long nDefault) 
		{
			// Unlike GetLong, the caller chooses the value returned for an out-of-range row and
			// passes it on as the lookup's default.
			long nOut = nDefault; 
       
         if( nIndex < 0 || nIndex >= m_v.Count )
            return nOut;

		  Hashtable map   = (Hashtable) m_v[nIndex];
		  nOut = map.GetLong( strKey, nOut );	

		  return nOut;
		}

		// Deep copy
		public void GetCopy(int i, out Hashtable mapOut )
		{					
			// No range check, so an out-of-range i throws from the list indexer.
			Hashtable mapIn = (Hashtable)m_v[i];

			// Hashtable.Clone copies only the key/value slots. The loop below then replaces each
			// ICloneable value with its own clone, while other reference values stay shared with
			// the source row.
			mapOut = (Hashtable)mapIn.Clone();
			foreach (DictionaryEntry de in mapIn)
			{
				ICloneable cloneable = de.Value as ICloneable;
				if (cloneable != null)
					mapOut[de.Key] = cloneable.Clone();
			}
		}


		/// <summary>
		///  set all element to a value
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void SetAllMembers(object key, object value)
		{
			// Writes straight into every row's Hashtable. The key index is not updated, even when
			// key is a search-key field.
			for (int i = 0; i != m_v.Count; i++)
			{
				m_v[i][key] = value;
			}
		}

		/// <summary>
		/// int lLovedag = theMultiStore.Find( "Loppnummer", "62" );
		/// 
		/// </summary>
		/// <param name="key"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		public int Find( object key, object val )
		{ 
			// Linear scan that returns the first row whose value under key has the same ToString()
			// text as val. Rows lacking the key are skipped, and any exception, such as one caused
			// by a null key or a null val, gives -1.
			try
			{  
				object o = null;
				for (int i = 0; i != m_v.Count; i++)
				{
					o = m_v[i][key];

					if ( o == null )
						continue;

					if ( o.ToString() == val.ToString() )
						return i;
				}
			}
			catch (System.Exception)
			{
				return -1;
			}

			return -1;
		}



		/// <summary>
		/// int lIAOppid = theMultiStore.Find(psBilprisId);
		/// </summary>
		/// <param name="strKey"></param>
		/// <returns></returns>
		public int Find(string strKey)
		{
            // Looks up the full search-key value, so with search key "Cust~Id" the caller passes
            // "A~7", not "A" or "7".
            int iMSIndex = -1;
            m_mapKeyToIndex.Lookup(strKey, out iMSIndex);

            return iMSIndex;
		}

    public int FindBySearchVal(string szKeyValue)
    {
      int iMSIndex = -1;
      // Both branches return what the index lookup put in iMSIndex, so this gives the same result
      // as Find(string).
      if (m_mapKeyToIndex.Lookup(szKeyValue, out iMSIndex) == false)
          return iMSIndex;

      return iMSIndex;
  }

    public bool AckumulateVal(string szKeyValue, string strKeyToAckumulate, double dValToAdd, int iDecimals)
    {
        bool bFound = false;

        // When the row exists, its field is read as a double, dValToAdd is added and the sum is
        // formatted with iDecimals decimals. For example, 2.5 plus 1.25 with 2 decimals is
        // formatted from 3.75.
        int iMSArrayIndex = FindBySearchVal(szKeyValue);
        double dCurrVal = 0;
        if (iMSArrayIndex >= 0)
        {
            dCurrVal = this.GetDouble(iMSArrayIndex, strKeyToAckumulate);
            bFound = true;
        }
        dCurrVal += dValToAdd;
        string strNewVal = StrFunc.DoubleToString(dCurrVal, iDecimals, false);

        if (iMSArrayIndex >= 0)
            SetValue(iMSArrayIndex, strKeyToAckumulate, strNewVal);
        else
        {
            // A missing row is created with the search-key value stored under the field named by
            // m_strSearchKey, followed by the new total. The return value of false tells the
            // caller that a row was added.
            Hashtable mapTemp = new Hashtable();
            mapTemp.SetAt(m_strSearchKey, szKeyValue);
            mapTemp.SetAt(strKeyToAckumulate, strNewVal);
            this.Add(mapTemp);
        }

        return bFound;
    }

    public string FindGetVal(string szKeyValue, string szKeyToGet)
    {
      // Returns "" when no row has that search-key value, and also when the row lacks the field.
      string strOut = "";

      int iMSArrayIndex = FindBySearchVal(szKeyValue);
      if (iMSArrayIndex < 0)
        return strOut;

      this.GetValue(iMSArrayIndex, szKeyToGet, out strOut);
      return strOut;
    }

    // Ex: string to tortype
    public bool FindOrAdd_AckumulateVal(string szKeyValue, string strKeyToSet, string strDelimiter, string strValueToSet)
    {
        // Finds or creates the row for szKeyValue, then appends strValueToSet to the field's
        // current text through the string Add extension, with strDelimiter.
        int iMSArrayIndex = FindBySearchVal(szKeyValue);

        if (iMSArrayIndex < 0)
        {
            Hashtable aoTemp = new Hashtable();
            aoTemp.SetAt(m_strSearchKey, szKeyValue);
            iMSArrayIndex = this.Add(aoTemp);
        }

        if (iMSArrayIndex < 0)
            return false;

        string strOut = "";
        GetValue(iMSArrayIndex, strKeyToSet, out strOut);
        // The field text is read, extended and written back with SetValue, so the key index is not
        // affected.
        strOut = strOut.Add(strValueToSet, strDelimiter);
        SetValue(iMSArrayIndex, strKeyToSet, strOut);

        return true;
    }

    public bool FindSetVal(string szKeyValue, string strKeyToSet, string strValueToSet)
    {
      // Unlike the accumulate methods, this never adds a row and returns false when the key is
      // unknown.
      int iMSArrayIndex = FindBySearchVal(szKeyValue);

      if (iMSArrayIndex < 0)
        return false;

      this.SetValue(iMSArrayIndex, strKeyToSet, strValueToSet);
      return true;
    }

    public string FindGetVal(long lKeyValue, string szKeyToGet)
		{
	    // Formats the number with "{0}", as Add does for "<autoid>", so numeric row ids can be
	    // looked up directly.
	    string strKeyValue = string.Format("{0}", lKeyValue);
      return FindGetVal(strKeyValue, szKeyToGet);
	  }

    /// <summary>
    /// theMyStore.FindBeginsWith("EventClassID", "LP")
    /// </summary>
    /// <param name="key"></param>
    /// <param name="strSearchVal"></param>
    /// <returns></returns>
    public int FindBeginsWith(string key, string strSearchVal)
		{
			// Returns the first row whose value under key starts with strSearchVal, using
			// String.StartsWith with culture rules. A missing value reads as "", so an empty
			// strSearchVal matches row 0. Any exception gives -1.
			try 
			{  
				string str = "";

				for (int i = 0; i < m_v.Count; i++)
				{
						str = m_v[i][key].GetSafeString();
				
						if ( str.StartsWith( strSearchVal ) )
							return i;
				}
			}
			catch (System.Exception)
			{
				return -1;
			}

			return -1;
		}

    /// <summary>
    /// SortUniqueValues
    /// </summary>
    /// <param name="strKey"></param>
    public void SortUniqueValues(string strKey, bool bReverse = false)
    {
      // Make a List<string> list from TermValues
      List<string> list = new List<string>();

      // Each value maps to its rows in order, ex="Multi~Time~Data~Time~Type"; rows with the
      // same value keep their order.
      Dictionary<string, Queue<int>> mapIndex = new Dictionary<string, Queue<int>>();

      // Every row is kept, not only one per value. Each value's queue records the row positions
      // holding it, in their original order.
      for (int i = 0; i != m_v.Count; i++)
      {
          string strOut;
          strOut = HashExt.GetStr(m_v[i], strKey, 0);

          list.Add(strOut);
          if (!mapIndex.ContainsKey(strOut)) mapIndex.Add(strOut, new Queue<int>());
          mapIndex[strOut].Enqueue(i);
      }

      // The comparer is disposable, so it is only kept for the duration of the sort.
      using (NaturalComparer comparer = new NaturalComparer())
      {
          list.Sort(comparer);
      }
      // Reversing the sorted values does not reverse the order within equal values, because each
      // queue still hands out its rows in their original order.
      if (bReverse)
          list.Reverse();


			List<Hashtable> v2 = new List<Hashtable>();

      for (int i = 0; i != list.Count; i++)
      {
          string strOut = list[i];
          // Each occurrence of a value in the sorted list takes the next row that holds it. For
          // values "b","a","b","a" at rows 0 to 3, the new order is rows 1,3,0,2, and with
          // bReverse it is 0,2,1,3.
          int iMultistoreIndex = mapIndex[strOut].Dequeue();
          v2.Add(m_v[iMultistoreIndex]);
      }

			// Replaces the row list with the same row objects in the new order, and rebuilds the
			// index for it.
			m_v = v2;
			// Positions have changed, so every index entry must be rebuilt.
			ReIndexAll();

		}

		/// <summary>
		/// Sorts the elements by the given keys
		/// </summary>
		/// <param name="strKeyArray"></param>
		public void SortValues( string[] strKeyArray )
		{
			// Uses a DataView to sort on several fields at once. Columns created by name hold
			// strings, so the sort is by text and "10" comes before "9". Each name may appear only
			// once and must not be "MultiStoreIndex", or adding the column throws.
			System.Data.DataTable dt = new System.Data.DataTable(); 

			// Adding Columns 
			foreach( string strKey in strKeyArray )
				 dt.Columns.Add(strKey); 

			// To find a record query using columns 
			dt.Columns.Add("MultiStoreIndex"); 
        
			for( int i = 0; i != m_v.Count; i++ )
			{
				System.Data.DataRow dr=dt.NewRow(); 

				foreach( string strKey in strKeyArray )
				{
					string strVal = GetValue(i, strKey);
					dr[strKey] = strVal;
				}

				// Records each row's position so that the sorted table can be mapped back to the
				// rows.
				dr["MultiStoreIndex"] = i;
				
				dt.Rows.Add(dr);
			}

			System.Data.DataView dv = dt.DefaultView; 

		  string strSort = "";
		  foreach (string strKey in strKeyArray)
		  {
		    strSort = strSort.Add(strKey, ",");
		  }

		  // The key names joined by "," sort on the first field, then on each following field
		  // among equal values.
		  dv.Sort = strSort;
			 System.Data.DataTable dt2 = dv.ToTable();

			dt = dt2;

			List<Hashtable> v2 = new List<Hashtable>();

			for( int i = 0; i < dt.Rows.Count; i++ )
			{
				// The stored position comes back as text and is parsed before the original row is
				// taken into the new order.
				string strDataRow = dt.Rows[i]["MultiStoreIndex"].GetSafeString();
				int lMSStoreIndex = StrFunc.StringToIntSafe(strDataRow, 0);
				v2.Add( m_v[lMSStoreIndex] );
			}

			m_v = v2;
			ReIndexAll();
		}

    /// <summary>
    /// Copies the values of the matching element in multiStoreToJoin
    /// into each element of this multilist.
    /// </summary>
    /// <param name="multiStoreToJoin"></param>
    /// <param name="strJoinKey"></param>
    /// <param name="strPrefixToJoinedKeys"></param>
    public void Join(MultiStore multiStoreToJoin, string strJoinKey, string strPrefixToJoinedKeys)
    {
      // For each row, builds the join value from the field or fields in strJoinKey, joined by "~",
      // and looks it up in the other store's key index. The other store's search key must
      // therefore name the same fields in the same order.
      string strJoinKeyVal;
      string strKeys = strJoinKey;
      int iNrOfKeys = StrFunc.GetFieldCount(strKeys, "~");
      for (int i = 0; i != m_v.Count; i++)
      {
        strJoinKeyVal = "";
        if( iNrOfKeys <= 1 )
          HashExt.Lookup(m_v[i], strJoinKey, out strJoinKeyVal);
        else
        {
          for (int j = 0; j < iNrOfKeys; j++)
          {
            string strKeyVal;
            HashExt.Lookup(m_v[i], StrFunc.GetField(strKeys, "~", j), out strKeyVal);
            if (j > 0)
              strJoinKeyVal += "~";
            strJoinKeyVal += strKeyVal;
          }
        }
        // Rows without a match are left unchanged.
        int iMSStoreIndex = multiStoreToJoin.Find(strJoinKeyVal);

        if (iMSStoreIndex < 0)
          continue;

        string strKey;
        Hashtable map = multiStoreToJoin.Get(iMSStoreIndex);
        foreach (DictionaryEntry kvp in map)
        {
          strKey = kvp.Key.ToString();

          // Every field of the matched row is copied as text. Without a prefix, fields with the
          // same name overwrite this row's values.
          if (strPrefixToJoinedKeys.IsEmpty())
            HashExt.SetAt(m_v[i], strKey, kvp.Value.ToString());
          else
          {
            // The prefix goes in after the first character of the key, so with prefix "J_" the key
            // "<Name>" becomes "<J_Name>".
            strKey = strKey.Insert(1, strPrefixToJoinedKeys);
            HashExt.SetAt(m_v[i], strKey, kvp.Value.ToString());
          }
        }
      }
    }
    
    /// <summary>
    /// Added to this multilist„_
    /// if element not exists (multistoreSource not added in Join)
    /// </summary>
    /// <param name="multiStoreSource"></param>
    /// <param name="strJoinKey"></param>
    /// <param name="strPrefixToJoinedKeys"></param>
    public void AddNotExistingEntrys(MultiStore multiStoreSource, string strJoinKey, string strPrefixToJoinedKeys)
    {
      // Records which field names form the join key, taken from the first source row, so that the
      // prefix step below leaves those fields unrenamed.
      Hashtable mapKeysExist = new Hashtable();
      string strVal, strKey, _dummyStrVal;
      string strKeys = strJoinKey;
      int iNrOfKeys = StrFunc.GetFieldCount(strKeys, "~");
      int iSizeSource = multiStoreSource.GetSize();
      for (int i = 0; i < iSizeSource; i++)
      {
        strVal = "";
        if( iNrOfKeys <= 1 )
        {
          strVal = multiStoreSource.GetValue(i, strJoinKey);
          // The join field names are gathered only once, at i == 0, since they are the same for
          // every row.
          if (i == 0)
            HashExt.SetAt(mapKeysExist, strJoinKey, "");
        }
        else
        {
          for (int j = 0; j < iNrOfKeys; j++)
          {
            string strKeyVal;
            string _strKey = StrFunc.GetField(strKeys, "~", j);

            strKeyVal = multiStoreSource.GetValue(i, _strKey);

            if (i == 0)
              HashExt.SetAt(mapKeysExist, _strKey, "");

            if (j > 0)
              strVal += "~";
            strVal += strKeyVal;
          }
        }
        // Looks the join value up in this store's key index. That only detects existing rows when
        // this store's search key is the join key. In that case a new row is indexed by Add, so a
        // later source row with the same value is skipped too.
        long lMSStoreIndex = this.Find(strVal);

        // Already exists, skip
        if (lMSStoreIndex >= 0)
          continue;

        // The source's own Hashtable is added when there is no prefix, so both stores then share
        // that row. If this store uses "<autoid>", Add also writes that field into it.
        Hashtable map = multiStoreSource.Get(i);
        if (StringExt.IsEmpty(strPrefixToJoinedKeys) == false)
        {
          // Add with prefix
          Hashtable mapCopy = new Hashtable();
          foreach (DictionaryEntry kvp in map)
          {
            strKey = kvp.Key.ToString();
            // Fields that are not join fields get the prefix after their first character, while
            // join fields keep their names so that the copied row still yields the same key value.
            if (HashExt.Lookup(mapKeysExist, strKey, out _dummyStrVal) == false)
              strKey = strKey.Insert(1, strPrefixToJoinedKeys);
            HashExt.SetAt(mapCopy, strKey, kvp.Value.ToString());
          }

          this.Add(mapCopy);
        }
        else
        {
          // Add without prefix
          this.Add(map);
        }
      }
    }


        /// <summary>
        /// SetValue (if element not exists)
        /// </summary>
        /// <param name="strSubstCode"></param>
        /// <param name="strNewVal"></param>
    public void SetAllIfEmpty(string strSubstCode, string strNewVal)
    {
      string strVal;
      for (int i = 0; i != m_v.Count; i++)
      {
        // A field counts as empty when it is absent or holds "". Rows that already have a value
        // keep it.
        if( HashExt.Lookup(m_v[i], strSubstCode, out strVal) == false || strVal.IsEmpty())
          HashExt.SetAt(m_v[i], strSubstCode, strNewVal);
      }
    }

    /// <summary>
    /// SetValue
    /// </summary>
    /// <param name="strSubstCode"></param>
    /// <param name="strNewVal"></param>
    public void SetAll(string strSubstCode, string strNewVal)
    {
      // Overwrites the field in every row, adding it where it is missing.
      for (int i = 0; i != m_v.Count; i++)
      {
          HashExt.SetAt(m_v[i], strSubstCode, strNewVal);
      }
    }

        
        /// <summary>
        /// Adds strSumToAdd to the row's current value of the field and stores the total as text.
        /// It returns true in every case that does not throw.
        /// </summary>
        public static bool SumItems(MultiStore mStore, int lMSStoreIndex, string strSubstcode, string strSumToAdd)
        {
            string strCurrency = mStore.GetValue(lMSStoreIndex, strSubstcode);
            string strNewSum = strSumToAdd;

            // When both texts are empty the row is left untouched, so a field that was never set
            // is not turned into a zero.
            if (StringExt.IsEmpty(strCurrency) && StringExt.IsEmpty(strNewSum))
                return true;

            string strTotalSumm;
            double dOldSum = 0;
            double dNewSum = 0;
            StrFunc.StringToDouble(strCurrency, out dOldSum);
            StrFunc.StringToDouble(strNewSum, out dNewSum);
            // For example, "1.5" plus "2" gives 3.5, formatted with 5 decimals. A text that does
            // not parse counts as whatever StringToDouble puts in its out value.
            strTotalSumm = StrFunc.DoubleToString(dOldSum + dNewSum, 5, true);

            // Indexing the store throws for an out-of-range row, although the read above quietly
            // gave "".
            HashExt.SetAt(mStore[lMSStoreIndex], strSubstcode, strTotalSumm);

            return true;
        }

         public static bool SumItems(MultiStore mStore,
            int lMSStoreIndex,
            Hashtable mapNewItem,
            string strSubstcode) // = "SumInkBtw"
        {
            // Reads the amount from the new item's map, then adds it through the text overload.
            string strCurrency = HashExt.DocCodeGet(mapNewItem, strSubstcode);

            return SumItems(mStore, lMSStoreIndex, strSubstcode, strCurrency);
        }

    };

    /// <summary>
    /// Extension methods that turn the untyped values held in the Hashtables into a string, double,
    /// long or int according to their TypeCode.
    /// </summary>
    static class ObjectExt
    {
      public static string GetSafeString(this object objThis)
      {
        string strOut = "";

        // A null reference gives "".
        if (objThis == null)
          return strOut;

        double dVal = 0;

        System.Type t = objThis.GetType();
        TypeCode tc = Type.GetTypeCode(t);

        switch(tc)
        {
          case TypeCode.Boolean:
            {
              // Booleans become "1" and "0", so they compare and parse as numbers elsewhere.
              if ((bool)objThis)
                strOut = "1";
              else
                strOut = "0";

              break;
            }
          case TypeCode.Byte: // We treat bytes as strings
            {
              strOut = objThis.ToString();
              break;
            }
          case TypeCode.Double:
            {
              dVal = (double)objThis;
              // Doubles and decimals both go through FormatDouble with -1 as its second argument.
              // Decimals are converted to double first.
              strOut = StrFunc.FormatDouble(dVal, -1);
              break;
            }
          case TypeCode.Decimal:
            {
              dVal = decimal.ToDouble((decimal)objThis);
              strOut = StrFunc.FormatDouble(dVal, -1);
              break;
            }
          case TypeCode.Int16:
            {
              strOut = objThis.ToString();
              break;
            }
          case TypeCode.Int32:
            {
              strOut = objThis.ToString();
              break;
            }
          case TypeCode.Int64:
            {
              strOut = objThis.ToString();
              break;
            }
          case TypeCode.String:
            {
             strOut = objThis.ToString();
              break;
            }
          case TypeCode.DateTime:
            {
              DateTime dt = (DateTime)objThis;
              // Midnight prints as a date alone; any other time, such as 10:30:00, adds the time.
              if (dt.TimeOfDay.TotalSeconds < 1)
                  strOut = StrFunc.FormatDate(dt, "ISODATE");
              else
                  strOut = StrFunc.FormatDate(dt, "ISODATE H:M:S");
              break;
            }
          case TypeCode.DBNull:
            {
              strOut = "";
              break;
            }
          case TypeCode.Empty:
            {
              strOut = "";
              break;
            }
          case TypeCode.Single:
            {
              strOut = objThis.ToString();
              break;
            }
          case TypeCode.UInt16:
            {
              strOut = objThis.ToString();
              break;
            }
          case TypeCode.UInt32:
            {
              strOut = objThis.ToString();
              break;
            }
          case TypeCode.Object:
            {
              // Values of TypeCode.Object, and types with no case here such as Char, SByte and
              // UInt64, give "".
              strOut = "";
              break;
            }
          default:
            strOut = "";
            break;
        }
        return strOut;
      }

      public static double GetSafeDouble(this object objThis)
      {
        // Null, DBNull, Empty and any type without a case here, including Byte and Object, give 0.
        double dVal = 0;

        if (objThis == null)
          return dVal;


        System.Type t = objThis.GetType();
        TypeCode tc = Type.GetTypeCode(t);

        switch (tc)
        {
          case TypeCode.Boolean:
            {
              if ((bool)objThis)
                dVal = 1;
              break;
            }
          case TypeCode.Double:
            {
              dVal = (double)objThis;
              break;
            }
          case TypeCode.Decimal:
            {
              dVal = decimal.ToDouble((decimal)objThis);
              break;
            }
          case TypeCode.Int16:
            {
              dVal = (short)objThis;
              break;
            }
          case TypeCode.Int32:
            {
              Int32 k = (Int32)objThis;
              dVal = (double)k;
              break;
            }
          case TypeCode.Int64:
            {
              dVal = (long)objThis;
              break;
            }
          case TypeCode.String:
            {
              // Strings are parsed through StrFunc.StringToDouble.
              StrFunc.StringToDouble(objThis.GetSafeString(), out dVal);
              break;
            }
          case TypeCode.DateTime:
            {
              // Excel serial day, as Date.GetDateValue counts it.
              dVal = ((DateTime)objThis).ToOADate();
              break;
            }
          case TypeCode.DBNull:
            {
              dVal = 0;
              break;
            }
          case TypeCode.Empty:
            {
              dVal = 0;
              break;
            }
          case TypeCode.Single:
            {
              dVal = (float)objThis;
              break;
            }
          case TypeCode.UInt16:
            {
              dVal = (ushort)objThis;
              break;
            }
          case TypeCode.UInt32:
            {
              dVal = (uint)objThis;
              break;
            }
          default:
            dVal = 0;
            break;
        }
        return dVal;
      }

      /// <summary>
      /// Got an overflow-error when dVal became higher than int.MaxValue.
      /// So we need to return a long from this method.
      /// </summary>
      /// <returns></returns>
      public static long GetSafelong(this object objThis, long lDefault)
      {
        // Only a null reference returns lDefault. Every other value without a case here gives 0,
        // not the default.
        long dVal = 0;

        if (objThis == null)
          return lDefault;

        System.Type t = objThis.GetType();
        TypeCode tc = Type.GetTypeCode(t);

        //https://msdn.microsoft.com/en-us/library/system.typecode(v=vs.110).aspx
        // Specifies an Object.
        // Object , 

        // Specifies two possible values: true or false.
        // Boolean , System.Boolean

        // An unsigned, 8-bit integer that can have values that range from 0 through 255.
        // Byte, System.Byte

        // Specifies a double-precision floating-point type.
        // Double , System.Double

        // Specifies a 96-bit signed integer data type.
        // Decimal , System.Decimal

        // An integral type representing signed integers with values ranging from negative 32,768 through positive 32,767.
        // Int16 

        // An integral type representing signed integers with values ranging from negative 2,147,483,648 through positive 2,147,483,647
        // Int32 , System.Int32

        // An integral type representing signed integers with values ranging from negative 9,223,372,036,854,775,808 through positive 9,223,372,036,854,775,807.
        // Int64 , System.Int64 

        // Specifies a character string.
        // String , System.String 

        // Specifies a type that represents a date and time value.
        // DateTime 

        // Specifies a database null value.
        // DBNull 

        // Specifies a null reference.
        // Empty 



        switch (tc)
        {
          case TypeCode.Boolean:
            {
              if ((bool)objThis)
                dVal = 1;
              break;
            }
          case TypeCode.Double:
            {
              // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2. The same holds
              // for the decimal and float cases.
              dVal = (long)(double)objThis;
              break;
            }
          case TypeCode.Decimal:
            {
              dVal = (long)(decimal)objThis;
              break;
            }
          case TypeCode.Int16:
            {
              dVal = (short)objThis;
              break;
            }
          case TypeCode.Int32:
            {
              Int32 k = (Int32)objThis;
              dVal = k;
              break;
            }
          case TypeCode.Int64:
            {
              dVal = (long)objThis;
              break;
            }
          case TypeCode.String:
            {
              // Strings are parsed through StrFunc.StringToLong, which starts from 0.
              StrFunc.StringToLong(objThis.ToString(), ref dVal);
              break;
            }
          case TypeCode.DateTime:
            {
              // A DateTime gives the whole-day part of its OLE Automation date.
              dVal = (long)((DateTime)objThis).ToOADate();
              break;
            }
          case TypeCode.DBNull:
            {
              dVal = 0;
              break;
            }
          case TypeCode.Empty:
            {
              dVal = 0;
              break;
            }
          case TypeCode.Single:
            {
              dVal = (long)(float)objThis;
              break;
            }
          case TypeCode.UInt16:
            {
              dVal = (ushort)objThis;
              break;
            }
          case TypeCode.UInt32:
            {
              dVal = (uint)objThis;
              break;
            }
          default:
            dVal = 0;
            break;
        }
        return dVal;
      }
      public static long GetSafelong(this object objThis)
      {
        // Same conversion, with 0 returned for a null reference.
        return objThis.GetSafelong(0);
      }

      /// <summary>
      /// 
      /// </summary>
      /// <param name="objThis"></param>
      /// <param name="nDefault"></param>
      /// <returns></returns>
		  public static int GetSafeInt(this object objThis, int nDefault = 0)
		  {
			  // nVal starts at nDefault and there is no default branch, so null, DBNull, Empty and
			  // any type without a case here, such as Byte or Object, return nDefault.
			  int nVal = nDefault;

			  if (objThis == null)
				  return nVal;

			  System.Type t = objThis.GetType();
			  TypeCode tc = Type.GetTypeCode(t);

			  //https://msdn.microsoft.com/en-us/library/system.typecode(v=vs.110).aspx
			  // Specifies an Object.
			  // Object , 

			  // Specifies two possible values: true or false.
			  // Boolean , System.Boolean

			  // An unsigned, 8-bit integer that can have values that range from 0 through 255.
			  // Byte, System.Byte

			  // Specifies a double-precision floating-point type.
			  // Double , System.Double

			  // Specifies a 96-bit signed integer data type.
			  // Decimal , System.Decimal

			  // An integral type representing signed integers with values ranging from negative 32,768 through positive 32,767.
			  // Int16 

			  // An integral type representing signed integers with values ranging from negative 2,147,483,648 through positive 2,147,483,647
			  // Int32 , System.Int32

			  // An integral type representing signed integers with values ranging from negative 9,223,372,036,854,775,808 through positive 9,223,372,036,854,775,807.
			  // Int64 , System.Int64 

			  // Specifies a character string.
			  // String , System.String 

			  // Specifies a type that represents a date and time value.
			  // DateTime 

			  // Specifies a database null value.
			  // DBNull 

			  // Specifies a null reference.
			  // Empty 



			  switch (tc)
			  {
				  // Specifies two possible values: true or false.
				  // Boolean , System.Boolean
				  case TypeCode.Boolean:
					  {
						  if ((bool)objThis)
							  nVal = 1;
						  break;
					  }
				  // Specifies a double-precision floating-point type.
				  // Double , System.Double
				  case TypeCode.Double:
					  {
						  // Doubles, decimals and floats are truncated toward zero, so 7.8 gives
						  // 7.
						  nVal = (int)(double)objThis;
						  break;
					  }
				  // Specifies a 96-bit signed integer data type.
				  // Decimal , System.Decimal
				  case TypeCode.Decimal:
					  {
						  nVal = (int)(decimal)objThis;
						  break;
					  }
				  // An integral type representing signed integers with values ranging from negative 32,768 through positive 32,767.
				  // Int16 
				  case TypeCode.Int16:
					  {
						  nVal = (short)objThis;
						  break;
					  }
				  // An integral type representing signed integers with values ranging from negative 2,147,483,648 through positive 2,147,483,647
				  // Int32 , System.Int32
				  case TypeCode.Int32:
					  {
						  Int32 k = (Int32)objThis;
						  nVal = k;
						  break;
					  }
				  // An integral type representing signed integers with values ranging from negative 9,223,372,036,854,775,808 through positive 9,223,372,036,854,775,807.
				  // Int64 , System.Int64 
				  case TypeCode.Int64:
					  {
						  nVal = (int)(long)objThis;
						  break;
					  }
				  // Specifies a character string.
				  // String , System.String 
				  case TypeCode.String:
					  {
							// Strings are parsed through StrFunc.StringToInt, with nDefault passed
							// on as its fallback.
							StrFunc.StringToInt(objThis.ToString(), ref nVal, nDefault);
						  break;
					  }
				  // Specifies a type that represents a date and time value.
				  // DateTime 
				  case TypeCode.DateTime:
					  {
						  nVal = (int)((DateTime)objThis).ToOADate();
						  break;
					  }
				  // Specifies a database null value.
				  // DBNull 
				  case TypeCode.DBNull:
					  {
						  // DBNull leaves nVal at nDefault.
						  break;
					  }
				  // Specifies a null reference.
				  // Empty 
				  case TypeCode.Empty:
					  {
						  break;
					  }
				  case TypeCode.Single:
					  {
						  nVal = (int)(float)objThis;
						  break;
					  }
				  case TypeCode.UInt16:
					  {
						  nVal = (ushort)objThis;
						  break;
					  }
				  case TypeCode.UInt32:
					  {
						  nVal = (int)(uint)objThis;
						  break;
					  }
			  }
			  return nVal;
		  }
		
	}

}
