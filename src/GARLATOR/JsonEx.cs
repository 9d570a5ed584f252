/*
 * Builds JSON text from a Hashtable of extra pairs, from a DataTable, or from an open
 * OdbcDataReader. For tabular input the extra pairs come first, followed by "colnames" and "rows"
 * arrays. Each key and value in these serializers passes through DoProperVal, so every value comes
 * out as a JSON string, never as a number or null. Extra writes the pairs and reports whether it
 * wrote any, and the callers use that to decide whether the next member needs a separating comma.
 * A separate helper reads named keys from a dynamic list of objects and turns each object into a
 * Hashtable row in a MultiStore.
 */
using System.Text;
using System.Collections;
using System;
using System.Data;
using System.Data.Odbc;

namespace GARLATOR
{
    /// <summary>
    /// Serialiserar data till JSON.
    /// </summary>
    class JsonEx
    {
        #region Helpers
        /// <summary>
        /// Put quotes and escape.
        /// </summary>
        /// <param name="strVal">String to quote</param>
        public static string DoProperVal(string strVal)
        {
            // Backslashes are doubled first; escaping quotes first would have their added
            // backslash doubled again. Control characters such as newlines become \u00XX.
            strVal = strVal.Replace("\\", "\\\\").Replace("\"", "\\\"");
            StringBuilder sb = new StringBuilder();
            foreach (char c in strVal)
                sb.Append(c < ' ' ? String.Format("\\u{0:x4}", (int)c) : c.ToString());
            // A null strVal throws at the Replace call above; the Serialize methods catch that,
            // but DoProperObject lets it reach its caller.
            string str = String.Format("\"{0}\"", sb);

            return str;
        }

        /// <summary>
        /// Formats one member without braces or a trailing comma, with both sides quoted and
        /// escaped, e.g. ("a", "b") gives "a":"b".
        /// </summary>
        public static string DoProperObject(string strKey, string strVal)
        {
            string str = String.Format("{0}:{1}", DoProperVal(strKey), DoProperVal(strVal));

            return str;
        }

        /// <summary>
        /// Appends each pair of hashExtra as comma-separated members, in the Hashtable's
        /// enumeration order, which is not sorted. It returns true when at least one pair was
        /// written, so the caller knows a comma is needed before the next member. A null hashExtra
        /// or a null value throws.
        /// </summary>
        protected static bool Extra(Hashtable hashExtra, StringBuilder json)
        {
            bool first = true;

            foreach(DictionaryEntry entry in hashExtra)
            {
                if (first) first = false;
                else json.Append(",");

                string str = String.Format("{0}:{1}", DoProperVal(entry.Key.ToString()), DoProperVal(entry.Value.ToString()));
                json.Append(str);
            }

            return hashExtra.Count > 0;
        }
        #endregion

        /// <summary>
        /// Serialize key-value pair list.
        /// </summary>
        public static void Serialize(
            Hashtable hashExtra,
            out string strJson)
        {
            // Stays empty if anything throws, for example when hashExtra is null; partial output
            // is discarded because strJson is only set after the closing brace.
            strJson = "";

            try
            {
                StringBuilder json = new StringBuilder("{");

                // Example: a table holding a=1 gives {"a":"1"}, and an empty table gives {}.
                Extra(hashExtra, json);
                
                json.Append("}");

                strJson = json.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Serialize data table.
        /// </summary>
        public static void Serialize(
            DataTable dt,
            Hashtable hashExtra,
            out string strJson)
        {
            strJson = "";

            try
            {
                StringBuilder json = new StringBuilder("{");

                // The comma is written only when extra pairs exist, so an empty hashExtra makes
                // the object start directly with "colnames".
                if (Extra(hashExtra, json))
                    json.Append(",");
                
                string strName,strVal;
                int ncols = dt.Columns.Count;

                if (ncols > 0)
                {
                    json.Append("\"colnames\":[");

                    for (int col = 0; col < ncols; col++)
                    {
                        if (col > 0) json.Append(", ");

                        strName = DoProperVal(dt.Columns[col].ColumnName);
                        json.Append(strName);
                    }
                }

                json.Append("],\"rows\":[");

                for (int row = 0; row < dt.Rows.Count; row++)
                {
                    DataRow dr = dt.Rows[row];

                    if (row > 0)
                        json.Append(", ");

                    json.Append("[");
                    
                    for (int col = 0; col < ncols; col++)
                    {
                        // Each cell is trimmed before escaping, so leading and trailing spaces in
                        // the data are lost; cells within a row are separated by ", ".
                        strVal = ObjectExt.GetSafeString(dr[col]);
                        strVal = DoProperVal(strVal.Trim());

                        if (col >= 1)
                            json.Append(", ");

                        json.Append(strVal);
                    }

                    json.Append("]");
                }

                json.Append("]}");

                // Any exception leaves strJson empty; output such as {"colnames":["A",
                // "B"],"rows":[["1", "x"]]} is produced only when every step succeeds.
                strJson = json.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Serialize reader.
        /// </summary>
        /// <param name="reader">Reader to read the rows from</param>
        public static bool Serialize(
            System.Data.Odbc.OdbcDataReader reader,
            Hashtable hashExtra,
            StringBuilder strJson)
        {
            string strVal = "";
            string strName = "";
            
            try
            {
                // Writes into the caller's builder as it goes, so after a caught exception the
                // partial text stays in strJson and only a log entry marks the failure; the method
                // returns true in both cases.
                strJson.Append("{");

                // encomma records whether a member has already been written, so that each
                // following member is preceded by a comma.
                bool encomma = Extra(hashExtra, strJson);
                
                int ncols = reader.VisibleFieldCount;

                if (ncols > 0)
                {
                    if (encomma) strJson.Append(",");

                    strJson.Append("\"colnames\":[");

                    for (int col = 0; col < ncols; col++)
                    {
                        if (col > 0) strJson.Append(", ");

                        strName = DoProperVal(reader.GetName(col));
                        strJson.Append(strName);
                    }

                    strJson.Append("]");

                    encomma = true;
                }
                
                // The rows array is left out entirely when the reader has no rows. With extra a=1,
                // one column X and one row v, the output is
                // {"a":"1","colnames":["X"],"rows":[["v"]]}.
                if (reader.HasRows)
                {
                    if (encomma) strJson.Append(",");

                    strJson.Append("\"rows\":[");

                    bool nofirst = true;

                    while (reader.Read())
                    {
                        if (nofirst) nofirst = false; else strJson.Append(",");
                        
                        strJson.Append("[");

                        for (int col = 0; col != ncols; col++)
                        {
                            // Values come through OdbcEx.GetFieldVal and are trimmed and escaped;
                            // separators here have no space, unlike the DataTable version.
                            strVal = OdbcEx.GetFieldVal(reader, col);
                            strVal = DoProperVal(strVal.Trim());

                            if (col >= 1)
                                strJson.Append(",");

                            strJson.Append(strVal);
                        }

                        strJson.Append("]");
                        encomma = true;
                    }
                    
                    strJson.Append("]");
                }

                strJson.Append("}");
            }
            catch (Exception e)
            {
                ExceptionEx.Log(StringExt.bra("(JsonEx.Serialize)", 1) + e.Message, true, true);
            }

            return true;
        }

        /// <summary>
        /// Copy dyn to store.
        /// </summary>
        public static void CopyFromObjectArrayToMultiStore(
            dynamic dObjectArray,
            MultiStore ms, string strKeynames)
        {
            // A null list adds nothing to ms.
            if (dObjectArray == null) return;

            string strVal = "";

            try
            {
                string[] astrKeynames = StrFunc.StringToArray(strKeynames, ',', true, true);

                int nrOfObjects = dObjectArray.Count;

                for (int i = 0; i < nrOfObjects; i++)
                {
                    Hashtable hash = new Hashtable();

                    dynamic aobject = dObjectArray[i];

                    foreach (string s in astrKeynames)
                    {
                        strVal = s;//Key name

                        object oVal = null;//Fetch value

                        string strColVal = "1";

                        // A key maps to "1" when the object is non-null and indexing it by that
                        // key did not throw, and to "" when the object itself is null.
                        if (aobject == null)
                            strColVal = "";
                        else
                            oVal = aobject[s];//just fetch.
                        
                        hash[s] = strColVal;
                    }

                    ms.Add(hash);
                }
            }
            catch (Exception e)
            {
                // An exception stops the whole copy: hashes already added stay in ms, the current
                // one is dropped, and the log names the key being read.
                ExceptionEx.Log(StringExt.bra("(JsonEx.CopyFromObjectArrayToMultiStore)", 1) + StringExt.bra(strVal, 1) + e.Message, true, true);
            }
        }
    }
}
