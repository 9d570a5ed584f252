/*
 * Wraps System.Data.Odbc for the rest of the program with static helpers that detect the connected
 * database engine, rewrite SQL text into its dialect, run it, and turn results into strings,
 * numbers, DataTables, hashtables, lists and MultiStore rows. Most operations come in pairs: an
 * overload taking a connection string opens and closes its own OdbcConnection and delegates to an
 * overload taking an already open connection, which the caller owns. That inner overload usually
 * passes the statement through SQLFixSQLDialect, which asks GetDBaseType for the engine through a
 * DataSourceInformation schema query, executes the command and reports failures through
 * ExceptionEx.Log inside a catch. The literal-building helpers (DoProperSQLVal, DoProperSQLString,
 * DoProperSQLUpdate, DoProperSQLWhere) pick a quoting and formatting rule from the engine and from
 * a field type derived from the first letters of a field name. The class keeps no state between
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data;
using System.Data.Odbc;
using System.Runtime.InteropServices;
using System.Text;

namespace GARLATOR
{
	internal class OdbcEx
	{
		/// <summary>
		/// Engine identifier that drives dialect rewriting, literal formatting and escaping;
		/// DBT_UNKNOWN is what the detection methods return when no known product name or
		/// connection-string text matches, and it selects the generic branches.
		/// </summary>
		public enum DB_TYPE
		{
			DBT_UNKNOWN = 0,
			DBT_NOT_SET = 1,
			DBT_ERROR = 2,
			DBT_MS_ACCESS = 3,
			DBT_MYSQL = 4,
			DBT_SQLSERVER = 5,
			DBT_SQLITE = 6
		};

		/// <summary>
		/// Request codes for SQLConfigDataSourceW; the values follow the ODBC installer API and the
		/// ushort base matches that function's WORD parameter.
		/// </summary>
		private enum RequestFlags : ushort
		{
			ODBC_ADD_DSN = 1,		// Add data source
			ODBC_CONFIG_DSN = 2,	// Configure (edit) data source
			ODBC_REMOVE_DSN = 3,	// Remove data source
			ODBC_ADD_SYS_DSN = 4,	// add a system DSN
			ODBC_CONFIG_SYS_DSN = 5,	// Configure (edit) a system DSN
			ODBC_REMOVE_SYS_DSN = 6,	// remove a system Dns
			ODBC_REMOVE_DEFAULT_DSN = 7	// remove the default dsn [for odbc 3.0 one and above configuration functions]
		}

		/// <summary>
		/// Selects how RecordToDocCodes converts a value: RTF doubles backslashes and runs the RTF
		/// line-break conversion, while the other members leave the value as GetFieldVal returned
		/// it.
		/// </summary>
		public enum DOC_TYPE
		{
			NONE = 0,
			RTF = 1,
			DOCCODE = 2
		};

		/// <summary>
		/// Kind of literal DoProperSQLVal builds; GetFieldType derives it from a field-name prefix
		/// and GetSQL_FIELDFromFieldtype from a column type text such as "VARCHAR(50)".
		/// </summary>
		public enum SQL_FIELD
		{
			STRING = 1,
			NUMERIC = 2,
			DATE = 3,
			BOOLEAN = 4,
			DATE_TIME = 5,
			INTEGER = 6
		};

		/// <summary>
		/// Key-type values compared for equality against iKeyType in GetDataTableReadOnly,
		/// ReadRecords(MultiStore) and ReadRecord; value 1 turns column names into lower-case names
		/// wrapped in angle brackets.
		/// </summary>
		public const int TO_KEYS_AS_DOCCODE = 1;
		public const int TO_KEYS_AS_FIELDNAMES = 2;
		public const int TO_ADDEMPTYVALS_IFRECISEMPTY = 4;
		public const int TO_VALS_AS_RTFTEXT = 8;

		/// <summary>
		/// Bit tested with a mask on iOptions in ReadRecords(MultiStore), so it can be combined
		/// with other option bits.
		/// </summary>
		public const int TRIM_VALUES_LEFTRIGHT = 1;

		/// <summary>
		/// Wide-character entry point of the ODBC installer library; SetLastError keeps the Win32
		/// error code available to Marshal.GetLastWin32Error after a false return.
		/// </summary>
		[DllImport("ODBCCP32.DLL", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool SQLConfigDataSourceW(IntPtr hwndParent, RequestFlags fRequest, string lpszDriver, string lpszAttributes);

		/// <summary>
		/// Decides existence from result metadata, not data: a one-row query is run and the
		/// reader's schema table lists the result columns, so the answer is right even for an empty
		/// table; a missing table or failing query ends in the catch and yields false.
		/// </summary>
		public static bool FieldExist(OdbcConnection conn, string strTable, string strField)
		{
			string strSQL = "";
			OdbcDataReader reader = null;
			bool bReturn = false;
			try
			{
				DB_TYPE iType = GetDBaseType(conn);
				// Row-limiting syntax differs per engine; MySQL gets LIMIT here, so the later "
				// TOP 1" rewrite in SQLFixSQLDialect finds nothing to change, and an unrecognised
				// engine gets the TOP form.
				switch(iType)
				{
					case (DB_TYPE.DBT_MS_ACCESS):
						strSQL = "SELECT TOP 1 * FROM " + strTable;
						break;
					case (DB_TYPE.DBT_MYSQL):
						strSQL = "SELECT * FROM " + strTable + " LIMIT 1";
						break;
					case (DB_TYPE.DBT_SQLSERVER):
					default:
						strSQL = "SELECT TOP 1 * FROM " + strTable;
						break;
				}

				// Runs after the engine-specific text is chosen; for DBT_UNKNOWN SQLFixSQLDialect
				// changes nothing.
				SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					reader = cmd.ExecuteReader();
					DataTable schemaTable = reader.GetSchemaTable();
					string strColumn = "";
					foreach (DataRow drColumn in schemaTable.Rows)
					{
						// The ColumnName column of the schema table holds each result column's
						// name; the ignore-case compare lets "cName" match a requested "CNAME".
						strColumn = (string)drColumn[schemaTable.Columns["ColumnName"]];
						if (String.Compare(strColumn, strField, true) == 0)
						{
							bReturn = true;
							break;
						}
					}

					// Closing the reader inside the using block frees the caller's connection for
					// further commands; the connection itself stays open because the caller owns
					// it.
					if (reader != null)
						reader.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.FieldExist)  (" + strSQL + ") : " + e.Message, true, true);
			}

			return bReturn;
		}

		/// <summary>
		/// Opens a connection for this single check; a failure to connect is logged and returns
		/// false, the same result as a missing column.
		/// </summary>
		public static bool FieldExist(string strConn, string strTable, string strField)
		{
			bool bReturn = false;
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();
					bReturn = FieldExist(conn, strTable, strField);
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.FieldExist - strConn)" + StringExt.BR(e.Message), true, true);
			}

			return bReturn;
		}

		/// <summary>
		/// The field type text is inserted unchanged, e.g. ("Person", "cName", "VARCHAR(50)") gives
		/// "ALTER TABLE Person ADD cName VARCHAR(50)"; dialect rewriting is on, so a " COUNTER"
		/// type becomes "INTEGER AUTO_INCREMENT PRIMARY KEY" on MySQL and "INTEGER" on SQL Server.
		/// </summary>
		public static bool AddField(OdbcConnection conn, string strTable, string strField, string strType)
		{
			string strSQL = "";
			try
			{
				strSQL = "ALTER TABLE " + strTable + " ADD " + strField + " " + strType;

				ExecuteSQL(conn, strSQL, true);
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.AddField)  (" + strSQL + ") : " + e.Message, true, true);
			}
			// Returns true on every path that returns normally, so the result does not report
			// whether the ALTER succeeded.
			return true;
		}

		/// <summary>
		/// Builds SQL Server's schema-transfer statement with the new schema first, e.g. old "dbo",
		/// new "sales", table "Orders" gives "ALTER SCHEMA sales TRANSFER dbo.Orders"; a failure to
		/// open the connection is outside the try and reaches the caller, while a failing statement
		/// returns false.
		/// </summary>
		public static bool ChangeSchemaOnTable(string strConnString, string strTableName, string strOldSchema, string strNewSchema)
		{
			using (OdbcConnection conn = new OdbcConnection(strConnString))
			{
				conn.Open();

				try
				{
					// can not set the scheme to be the same schema
					String strSQL = String.Format("ALTER SCHEMA {0} TRANSFER {1}.{2}", strNewSchema, strOldSchema, strTableName);

					// Passing false sends the statement as built, without the dialect rewriting
					// pass.
					OdbcEx.ExecuteSQL(conn, strSQL, false);
				}
				catch
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// FieldExist reports false both for a missing column and for a failed query, so an
		/// unreadable or missing table also leads to an ALTER attempt.
		/// </summary>
		public static bool CheckAndAddField(OdbcConnection conn, string strTable, string strField, string strType)
		{
			string strMsg = "";
			try
			{
				if (FieldExist(conn, strTable, strField))
					return true;

				return AddField(conn, strTable, strField, strType);
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.CheckAndAddField)  (" + strMsg + ") : " + e.Message, true, true);
			}
			return true;
		}

		/// <summary>
		/// Only the length decides whether to alter: iFieldSz is compared with GetFieldLength, and
		/// strType carries the complete new type. Example: current length 50, iFieldSz 80, strType
		/// "VARCHAR(80)" gives "ALTER TABLE T ALTER COLUMN f VARCHAR(80)" on Access or SQL Server
		/// and "ALTER TABLE T MODIFY f VARCHAR(80)" on MySQL. For DBT_UNKNOWN no case matches and
		/// an empty statement reaches ExecuteSQL.
		/// </summary>
		public static bool CheckAndModifyFieldSz(OdbcConnection conn, string strTable, string strField, string strType, int iFieldSz)
		{
			string strMsg = "";
			try
			{
				int iFieldLen = GetFieldLength(strField, strTable, conn);
				if (iFieldLen == iFieldSz)
					return true;

				DB_TYPE iType = GetDBaseType(conn);
				switch(iType)
				{
					case (DB_TYPE.DBT_MS_ACCESS):
					case (DB_TYPE.DBT_SQLSERVER):
						strMsg = "ALTER TABLE " + strTable + " ALTER COLUMN " + strField + " " + strType;
						break;

					case (DB_TYPE.DBT_MYSQL):
						strMsg = "ALTER TABLE " + strTable + " MODIFY " + strField + " " + strType;
						break;
				}

				// Rewriting is off on purpose: the SQL Server rule in SQLFixSQLDialect replaces "
				// COLUMN " with a space and would turn "ALTER COLUMN" into "ALTER".
				ExecuteSQL(conn, strMsg, false);
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.CheckAndModifyFieldSz):<br />" + e.Message, true, true);
			}
			return true;
		}

		/// <summary>
		/// Restriction order for the COLUMNS collection is catalog, schema, table; the two nulls
		/// leave catalog and schema unrestricted, so columns of same-named tables in other schemas
		/// can also appear.
		/// </summary>
		public static DataTable GetTableFields(string strConnString, string strTable)
		{
			DataTable dt = null;
			ArrayList arrRestrictions = new ArrayList();

			arrRestrictions.Add(null);
			arrRestrictions.Add(null);
			arrRestrictions.Add(strTable);

			using (OdbcConnection conn = new OdbcConnection(strConnString))
			{
				conn.Open();
				dt = new DataTable();

				try
				{
					// ArrayList.ToArray with typeof(string) yields a string[] whose null entries
					// mean "no restriction".
					dt = conn.GetSchema("COLUMNS", (string[])arrRestrictions.ToArray(typeof(string)));
					return dt;
				}
				catch
				{
				}
			}
			// If GetSchema fails the caller gets the empty DataTable created before the try; a
			// failure in Open is not caught and reaches the caller.
			return dt;
		}

		/// <summary>
		/// Same fallback as GetTableFields: an empty DataTable when GetSchema fails, and an
		/// exception from Open goes to the caller.
		/// </summary>
		public static DataTable GetTables(string strConnString)
		{
			DataTable dt = null;

			using (OdbcConnection conn = new OdbcConnection(strConnString))
			{
				conn.Open();
				dt = new DataTable();

				try
				{
					dt = conn.GetSchema("TABLES");
					return dt;
				}
				catch
				{
				}
			}
			return dt;
		}

		/// <summary>
		/// Adds an Int32 column "# Records" and fills it with one COUNT(*) query per table on this
		/// connection, while the table list itself comes from GetTables, which opens a second
		/// connection. If a count fails, the empty catch returns the table with the counts filled
		/// so far.
		/// </summary>
		public static DataTable GetTables(string strConnString, bool bAddNrOfRecords)
		{
			DataTable dt = null;

			using (OdbcConnection conn = new OdbcConnection(strConnString))
			{
				conn.Open();
				dt = new DataTable();

				try
				{
					dt = GetTables(strConnString);
					if (bAddNrOfRecords)
					{
						dt.Columns.Add("# Records", System.Type.GetType("System.Int32"));
						for (int i = 0; i < dt.Rows.Count; i++)
						{
							string strTableName = dt.Rows[i]["TABLE_NAME"].ToString();
							// Square brackets quote the table name in the Access and SQL Server
							// style so names with spaces still count.
							String strExec = String.Format("SELECT COUNT(*) FROM [{0}]", strTableName);

							OdbcCommand myCommand = new OdbcCommand(strExec, conn);
							object oCount = myCommand.ExecuteScalar();
							
							// The scalar comes back as an object; assigning it to the Int32 column
							// lets the DataRow convert it.
							dt.Rows[i]["# Records"] = oCount;
						}
					}
					return dt;
				}
				catch
				{
				}
			}
			return dt;
		}

		/// <summary>
		/// Matches case-insensitively by lower-casing both sides, e.g. "ORDERS" finds "Orders"; an
		/// upper bound below zero from DataTableExt.GetUpperBound is taken as an empty list, and
		/// any exception yields false.
		/// </summary>
		public static bool DoesTableExist(string strConnString, string strTableName)
		{
			try
			{
				DataTable tables = GetTables(strConnString);
				if (tables == null || DataTableExt.GetUpperBound(tables) < 0)
					return false;

				for (int i = 0; i < tables.Rows.Count; i++)
				{
					string strTableFound = tables.Rows[i]["TABLE_NAME"].ToString();
					if (strTableFound.ToLower() == strTableName.ToLower())
						return true;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Returns the first column of the first row: null when there is no row or the query fails,
		/// DBNull.Value when the field is NULL.
		/// </summary>
		public static object GetFieldObj(string strConn, string strTable, string strField, string strWhere)
		{
			string strSQL = "";
			object oReturn = null;

			// A non-empty condition without "where " gets the keyword added, e.g. "id = 5" becomes
			// " WHERE id = 5" and the query "SELECT cName FROM Person WHERE id = 5".
			if (StringExt.FindNoCase(strWhere, "where ") <= -1 && StringExt.IsNotEmpty(strWhere))
				strWhere = " WHERE " + strWhere;

			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();
					strSQL = String.Format("SELECT {0} FROM {1}{2}", strField, strTable, strWhere);
					OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
					using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
					{
						oReturn = cmd.ExecuteScalar();
					}
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.GetFieldObj)" + StringExt.BR(strSQL) + StringExt.BR(e.Message), true, true);
			}
			return oReturn;
		}

		/// <summary>
		/// Because DBNull.Value.ToString() is empty, a NULL field and a missing row both give "".
		/// </summary>
		public static string GetField(string strConn, string strTable, string strField, string strWhere)
		{
			string strReturn = "";
			try
			{
				object oVal = GetFieldObj(strConn, strTable, strField, strWhere);
				if (oVal != null)
					strReturn = oVal.ToString();
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.GetField)" + StringExt.BR(e.Message), true, true);
			}
			return strReturn;
		}
	
		/// <summary>
		/// Differs from GetField in the logging call made if GetField throws, which passes false as
		/// the second argument to ExceptionEx.Log.
		/// </summary>
		public static string GetFieldNoException(string strConn, string strTable, string strField, string strWhere)
		{
			string strReturn = "";
			try
			{
				strReturn = GetField(strConn, strTable, strField, strWhere);
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.GetField)" + StringExt.BR(e.Message), false, true);
			}
			return strReturn;
		}
	
		/// <summary>
		/// The unboxing cast needs the value to be exactly an Int32: DBNull is a reference type and
		/// keeps nDefault, while a boxed Int64 or Decimal makes the cast throw, the catch logs, and
		/// nDefault is returned.
		/// </summary>
		public static int GetFieldInt(string strConn, string strTable, string strField, string strWhere, int nDefault = -1)
		{
			int nReturn = nDefault;
			try
			{
				object oVal = GetFieldObj(strConn, strTable, strField, strWhere);
				if (oVal != null && oVal.GetType().IsValueType)
					nReturn = (int)oVal;
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.GetFieldInt)" + StringExt.BR(e.Message), true, true);
			}
			return nReturn;
		}

		/// <summary>
		/// The caller's open connection is used and left open; the command timeout is 240 seconds.
		/// </summary>
		public static object GetRecordValueObj(OdbcConnection conn, string strSQL)
		{
			object oReturn = null;
			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					cmd.CommandTimeout = 240;
					oReturn = cmd.ExecuteScalar();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(StringExt.bra("(OdbcEx.GetRecordValueObj)") + "(" + strSQL + StringExt.bra(")") + e.Message, true, true);
			}
			return oReturn;
		}

		/// <summary>
		/// Opens a connection for one scalar query; an open failure is logged and null returned.
		/// </summary>
		public static object GetRecordValueObj(string strConn, string strSQL)
		{
			object oReturn = null;
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();
					oReturn = GetRecordValueObj(conn, strSQL);
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(StringExt.bra("(OdbcEx.GetRecordValueObj)") + "(" + strSQL + StringExt.bra(")") + e.Message, true, true);
			}
			return oReturn;
		}

		/// <summary>
		/// Returns true on every path, so success shows only in strFieldValue, which keeps its old
		/// value when an exception happens before the assignment. Bytes are decoded with
		/// Encoding.Default, the process's default code page. Example: a 250-byte value is read as
		/// 100, 100 and 50 bytes, so the loop runs twice and the last 50 bytes are appended after
		/// it; a 200-byte value ends with a 0-byte read and appends nothing more.
		/// </summary>
		public static bool FieldValueToStringAsBytes(string strConnString, string strSQL, int iFieldIndex, ref string strFieldValue)
		{
			StringBuilder sb = new StringBuilder();
			long lIndex = 0;
			int iBufSz = 100;
			byte[] outByte = new byte[iBufSz];
			
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConnString))
				{
					// ConnectionTimeout must be set before Open to affect the login wait; here
					// both it and the command timeout are 300 seconds.
					conn.ConnectionTimeout = 300;
					conn.Open();

					OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
					using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
					{
						cmd.CommandTimeout = 300;
						OdbcDataReader reader = cmd.ExecuteReader();
						// The result of Read is not checked; with no rows GetBytes throws and the
						// exception goes to the catch.
						reader.Read();
						// The column of the first row is read in chunks of 100 bytes. A read
						// shorter than the buffer marks the last chunk; only the bytes read are
						// turned into text.
						long lBytesRead = reader.GetBytes(iFieldIndex, lIndex, outByte, 0, iBufSz);

						while (lBytesRead == iBufSz)
						{
							sb.Append(Encoding.Default.GetString(outByte));
							lIndex += iBufSz;

							lBytesRead = reader.GetBytes(iFieldIndex, lIndex, outByte, 0, iBufSz);
						}

						sb.Append(Encoding.Default.GetString(outByte, 0, (int)lBytesRead));
						strFieldValue = sb.ToString();
						reader.Close();
					}
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.FieldValueToStringAsBytes - string) : " + e.Message, true, true);
			}

			return true;
		}
	
		/// <summary>
		/// The column must hold Base64 text; File.WriteAllBytes replaces an existing file. On
		/// failure a message box shows the error and the first 100 characters of the text, blocking
		/// until dismissed, and false is returned.
		/// </summary>
		public static bool Base64ByteFieldToFile(OdbcDataReader myreader, int iFieldIndex, string strDestFile)
		{
			string strField_b64 = "";
			try
			{
				 strField_b64 = myreader.GetString(iFieldIndex);
				byte[] buffer = Convert.FromBase64String(strField_b64);
				System.IO.File.WriteAllBytes(strDestFile, buffer);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message + "\n\n" + StringExt.SubString(strField_b64, 0, 100));
				return false;
			}
			return true;
		}
	
		/// <summary>
		/// The reader must already be positioned on a row by the caller. Nothing is caught here, so
		/// errors in opening the file or reading reach the caller; the file is written in 100-byte
		/// chunks with the same end test as FieldValueToStringAsBytes.
		/// </summary>
		public static bool ByteFieldToFile(OdbcDataReader myreader, int iFieldIndex, string strDestFile)
		{
			System.IO.FileStream stream = new System.IO.FileStream(strDestFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

			long lIndex = 0;
			int iBufSz = 100;
			byte[] outByte = new byte[iBufSz];

			// The file is opened with Create, which empties an existing file first.
			long lBytesRead = myreader.GetBytes(iFieldIndex, lIndex, outByte, 0, iBufSz);

			while (lBytesRead == iBufSz)
			{
				// A full read fills the whole buffer, so the entire array is written.
				writer.Write(outByte);
				writer.Flush();

				lIndex += iBufSz;
				lBytesRead = myreader.GetBytes(iFieldIndex, lIndex, outByte, 0, iBufSz);
			}

			// The final read returns at most 100 bytes, so the cast to int cannot overflow.
			writer.Write(outByte, 0, (int)lBytesRead);
			writer.Flush();
			writer.Close();
			stream.Close();

			return true;
		}

		/// <summary>
		/// Empty string for no row, failed query or NULL field, since DBNull.Value converts to "".
		/// </summary>
		public static string GetRecordValue(OdbcConnection conn, string strSelect)
		{
			string strReturn = "";

			object oReturn = GetRecordValueObj(conn, strSelect);
			if (oReturn != null)
				strReturn = oReturn.ToString();

			return strReturn;
		}
	
		/// <summary>
		/// The select comes first and the connection string second, the reverse of
		/// GetRecordValueObj(string, string); both are strings, so swapped arguments still compile.
		/// </summary>
		public static string GetRecordValue(string strSelect, string strConn)
		{
			string strReturn = "";
			object oReturn = GetRecordValueObj(strConn, strSelect);
			if (oReturn != null)
				strReturn = oReturn.ToString();

			return strReturn;
		}

		/// <summary>
		/// int.TryParse writes 0 to its out argument when parsing fails, so a NULL field ("") or a
		/// value such as "12.5" returns 0; iDefault survives only when no row is found or the query
		/// fails. Parsing follows the current culture.
		/// </summary>
		public static int GetRecordValueInt(OdbcConnection conn, string strSelect, int iDefault = -1)
		{
			int iReturn = iDefault;
			
			object oReturn = GetRecordValueObj(conn, strSelect);
			if (oReturn != null)
				int.TryParse(oReturn.ToString(), out iReturn);

			return iReturn;
		}

		/// <summary>
		/// Same rule as GetRecordValueInt: an unparseable or NULL value gives 0, and lDefault
		/// remains only for no row or a failed query.
		/// </summary>
		public static long GetRecordValueLong(OdbcConnection conn, string strSelect, long lDefault = -1)
		{
			long lReturn = lDefault;
			
			object oReturn = GetRecordValueObj(conn, strSelect);
			if (oReturn != null)
				long.TryParse(oReturn.ToString(), out lReturn);

			return lReturn;
		}

		/// <summary>
		/// Opens its own connection with a 300-second login timeout; a failure to connect is logged
		/// and lDefault returned.
		/// </summary>
		public static long GetRecordValueLong(string strConnection, string strSelect, long lDefault = -1)
		{
			long lReturn = lDefault;
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConnection))
				{
					conn.ConnectionTimeout = 300;
					conn.Open();
					lReturn = GetRecordValueLong(conn, strSelect, lDefault);
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetRecordValueLong) : " + e.Message, true, true);
			}

			return lReturn;
		}
	
		/// <summary>
		/// Parsed with the current culture, so the decimal separator must match it; a failed parse
		/// gives 0.0 because TryParse overwrites dDefault.
		/// </summary>
		public static double GetRecordValueDouble(OdbcConnection conn, string strSelect, double dDefault = 0.00)
		{
			double dReturn = dDefault;
			
			object oReturn = GetRecordValueObj(conn, strSelect);
			if (oReturn != null)
				double.TryParse(oReturn.ToString(), out dReturn);

			return dReturn;
		}

		/// <summary>
		/// Same conversion on a connection opened by GetRecordValueObj(string, string).
		/// </summary>
		public static double GetRecordValueDouble(string strConn, string strSelect, double dDefault = 0.00)
		{
			double dReturn = dDefault;
			
			object oReturn = GetRecordValueObj(strConn, strSelect);
			if (oReturn != null)
				double.TryParse(oReturn.ToString(), out dReturn);

			return dReturn;
		}

		/// <summary>
		/// The returned connection is open and owned by the caller, who must close or dispose it;
		/// on failure the error goes to ExceptionEx.Log2 and null is returned.
		/// </summary>
		public static OdbcConnection OpenNewOdbcConnection(string strConnection)
		{
			OdbcConnection conn = null;
			try
			{
				conn = new OdbcConnection();
				conn.ConnectionString = strConnection;
				conn.Open();
				return conn;
			}
			catch (Exception e)
			{
				ExceptionEx.Log2(e.Message);
			}
			return null;
		}

		/// <summary>
		/// Loads the whole result into memory through DataTable.Load, so the table stays usable
		/// after the connection closes. With TO_KEYS_AS_DOCCODE every column is renamed, e.g.
		/// "DocDate" becomes "&lt;docdate&gt;". A non-empty _strErrorLogFile sends errors to that
		/// file instead of ExceptionEx.Log; the result is null when the failure comes before the
		/// table is created.
		/// </summary>
		public static DataTable GetDataTableReadOnly(string strSQL, string _strErrorLogFile, int iKeyType, OdbcConnection conn)
		{
			DataTable dt = null;

			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					cmd.CommandTimeout = 300;
					OdbcDataReader reader = cmd.ExecuteReader();
					dt = new DataTable();
					dt.Load(reader);
					reader.Close();
				}

				switch(iKeyType)
				{
					// The whole lower-cased name is wrapped here, whereas ReadRecords and
					// ReadRecord first pass it through StringExt.FindEraseRest with "_".
					case TO_KEYS_AS_DOCCODE:
						for (int i = 0; i < dt.Columns.Count; i++)
							dt.Columns[i].ColumnName = "<" + dt.Columns[i].ColumnName.ToLower() + ">";
						break;
				}
			}
			catch (Exception e)
			{
				if (StringExt.IsNotEmpty(_strErrorLogFile))
					FileFunc.WriteToLogFile(_strErrorLogFile, StringExt.bra("GetDataTableReadOnly: ") + StringExt.bra(e.Message) + "(" + strSQL + ")", true);
				else
					ExceptionEx.Log(StringExt.bra(" (OdbcEx.GetDataTableReadOnly - string):") + StringExt.bra(e.Message) + "(" + strSQL + ")", true, true);
			}

			return dt;
		}
	
		public static DataTable GetDataTableReadOnly(string strSQL, string _strErrorLogFile, OdbcConnection conn)
		{
			// Key type 0 leaves column names as the database returns them.
			return GetDataTableReadOnly(strSQL, _strErrorLogFile, 0, conn);
		}
	
		/// <summary>
		/// Opens a connection with a 300-second login timeout and delegates; errors follow the same
		/// file-or-log choice.
		/// </summary>
		public static DataTable GetDataTableReadOnly(string strConnString, string strSQL, string _strErrorLogFile, int iKeyType)
		{
			DataTable dt = null;
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConnString))
				{
					conn.ConnectionTimeout = 300;
					conn.Open();
					dt = GetDataTableReadOnly(strSQL, _strErrorLogFile, iKeyType, conn);
					conn.Close();
				}
			}
			catch (Exception e)
			{
				if (StringExt.IsNotEmpty(_strErrorLogFile))
					FileFunc.WriteToLogFile(_strErrorLogFile, "GetDataTableReadOnly: " + e.Message + "(" + strSQL + ")", true);
				else
					ExceptionEx.Log(" (OdbcEx.GetDataTableReadOnly - string) : " + e.Message, true, true);
			}

			return dt;
		}
	
		public static DataTable GetDataTableReadOnly(string strConnString, string strSQL, string _strErrorLogFile)
		{
			return GetDataTableReadOnly(strConnString, strSQL, _strErrorLogFile, 0);
		}
	
		/// <summary>
		/// Fills through an OdbcDataAdapter into a DataSet and returns its first table, or null
		/// when the fill produced none or failed. Unlike GetDataTableReadOnly, the SQL is sent
		/// without dialect rewriting and the command timeout is 240 seconds.
		/// </summary>
		public static DataTable GetDataTable(string strConnString, string strSQL, string _strErrorLogFile)
		{
			DataTable dt = null;

			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConnString))
				{
					conn.ConnectionTimeout = 300;
					conn.Open();
					DataSet dsMyData = new DataSet();
					OdbcCommand myCommand = new OdbcCommand(strSQL, conn);
					myCommand.CommandTimeout = 240;
					OdbcDataAdapter myAdapter = new OdbcDataAdapter(myCommand);
					myAdapter.Fill(dsMyData);

					if (dsMyData.Tables.Count >= 1)
						dt = dsMyData.Tables[0];

					conn.Close();
				}
			}
			catch (Exception e)
			{
				if (StringExt.IsNotEmpty(_strErrorLogFile))
					FileFunc.WriteToLogFile(_strErrorLogFile, "GetDataTable: " + e.Message + " \r\n(" + strSQL + ")", true);
				else
					ExceptionEx.Log(" (OdbcEx.GetDataTable - string) : " + e.Message, true, true);
			}

			return dt;
		}

		/// <summary>
		/// Reads the column width from schema only: FillSchema builds the column definitions
		/// without fetching rows, and DataColumn.MaxLength supplies the length. Any failure,
		/// including an empty table name or a column not found, is logged and 0 returned;
		/// DBT_UNKNOWN also gives 0.
		/// </summary>
		public static int GetFieldLength(string strField, string strTable, OdbcConnection conn)
		{
			int Size = 0;
			try
			{
				if (StringExt.IsEmpty(strTable))
					throw new Exception("strTable är tom.");

				// create data adapter
				OdbcDataAdapter da = new OdbcDataAdapter("SELECT " + strField + " FROM " + strTable, conn);
				// fill dataset schema
				DataSet ds = new DataSet();
				da.FillSchema(ds, SchemaType.Source, strTable);
				// get size form table schema
				DataTable table = ds.Tables[strTable];
				if (null == table)
					throw new Exception("dtTable är null.");

				// The DataColumnCollection indexer falls back to a case-insensitive match, so
				// "CNAME" finds "cName".
				DataColumn column = table.Columns[strField];
				if (null == column)
					throw new Exception("dcColumn är null.");

				DB_TYPE iType = GetDBaseType(conn);
				switch(iType)
				{
					case (DB_TYPE.DBT_MS_ACCESS):
						Size = column.MaxLength;
						// A culture-sensitive string comparison of the server version: when it
						// sorts before "04.00.0000" the length is halved, so a MaxLength of 100
						// becomes 50.
						int iCmp = String.Compare(conn.ServerVersion, "04.00.0000", false);
						if (iCmp < 0)
							Size = Size / 2;		// dcolumn.MaxLength gives twice as long as acually, it counts bytes and Unicode...

						break;
					case (DB_TYPE.DBT_SQLSERVER):
						Size = column.MaxLength;
						break;
					case (DB_TYPE.DBT_MYSQL):
						Size = column.MaxLength;
						break;
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetFieldLength) : " + e.Message, true, true);
			}
			return(Size);
		}

		/// <summary>
		/// Works on the text alone, without connecting; the substring tests are case-sensitive and
		/// checked in order, so a string containing both "MySQL" and "SQL Server" gives DBT_MYSQL.
		/// A null string throws inside the try and yields DBT_UNKNOWN.
		/// </summary>
		public static DB_TYPE GetDBaseTypeFromConnectionString(string strConnection)
		{
			try 
			{
				if (strConnection.Contains("Microsoft Access"))
					return DB_TYPE.DBT_MS_ACCESS;
				else if (strConnection.Contains("MySQL"))
					return DB_TYPE.DBT_MYSQL;
				else if (strConnection.Contains("SQL Server"))
					return DB_TYPE.DBT_SQLSERVER;
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetDBaseType - conn) : " + e.Message, true, true);
			}

			return DB_TYPE.DBT_UNKNOWN; // Kan inte lista ut den 
		}
	
		/// <summary>
		/// Needs an open connection. The DataSourceProductName value from the DataSourceInformation
		/// schema must equal one of three exact, case-sensitive names; anything else gives
		/// DBT_UNKNOWN. Nearly every method here reaches this through SQLFixSQLDialect, so each
		/// statement costs one extra schema lookup.
		/// </summary>
		public static DB_TYPE GetDBaseType(OdbcConnection conn)
		{
			try 
			{
				DataTable dt = conn.GetSchema("DataSourceInformation");
				string s_dbType = dt.Rows[0]["DataSourceProductName"].ToString(); // DataSourceProductVersion
						
				if ("ACCESS" == s_dbType ) // Access, ACCESS2007
					return DB_TYPE.DBT_MS_ACCESS;
				else if ( "MySQL" == s_dbType )
					return DB_TYPE.DBT_MYSQL;
				else if( "Microsoft SQL Server" == s_dbType )
					return DB_TYPE.DBT_SQLSERVER;
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetDBaseType - conn) : " + e.Message, true, true);
			}

			return DB_TYPE.DBT_UNKNOWN; // Kan inte lista ut den 
		}

		/// <summary>
		/// ServerVersion throws on a closed connection; that case is logged and "" returned.
		/// </summary>
		public static string GetDBaseVersion(OdbcConnection conn)
		{
			try 
			{
				return conn.ServerVersion.ToString(); // DataSourceProductVersion
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetDBaseVersion - conn) : " + e.Message, true, true);
			}

			return ""; 
		}

		/// <summary>
		/// Opens a connection just to detect the engine, then closes it; a failed open gives
		/// DBT_UNKNOWN.
		/// </summary>
		public static DB_TYPE GetDBaseType(string strConnectionstring)
		{
			DB_TYPE iReturn = DB_TYPE.DBT_UNKNOWN;
			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConnectionstring))
				{
					conn.Open();
					iReturn = GetDBaseType(conn);
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetDBaseType - string) : " + e.Message, true, true);
			}

			return iReturn;
		}

		/// <summary>
		/// Plain, case-sensitive String.Replace calls applied in order to the whole text, including
		/// quoted literals, so a matching substring inside a string value is changed too.
		/// DBT_UNKNOWN leaves the text unchanged. Exceptions are logged and the text keeps whatever
		/// replacements were already applied.
		/// </summary>
		public static void SQLFixSQLDialect(OdbcConnection conn, ref string strSQL)
		{
			try 
			{
				switch (GetDBaseType(conn))
				{
					case DB_TYPE.DBT_MS_ACCESS:
						// Removes the CONCAT name and keeps its parentheses, e.g. "CONCAT(a, b)"
						// becomes " (a, b)"; the spaced aggregate forms are written with a space
						// before the parenthesis.
						strSQL = strSQL.Replace("CONCAT(", " (");
						strSQL = strSQL.Replace("CONCAT (", " (");
						strSQL = strSQL.Replace(" DOUBLE PRECISION", " DOUBLE");
						strSQL = strSQL.Replace(" SUM(", " SUM (");
						strSQL = strSQL.Replace(" MAX(", " MAX (");
						strSQL = strSQL.Replace(" COUNT(", " COUNT (");
						break;
					case DB_TYPE.DBT_MYSQL:
						// Undoes the other dialects: "IIf" becomes MySQL's "IF", " & " becomes a
						// comma inside CONCAT, and a space before an aggregate's parenthesis is
						// removed, e.g. " SUM (x)" becomes " SUM(x)".
						strSQL = strSQL.Replace(" STR(", " (");
						strSQL = strSQL.Replace("CONCAT (", " CONCAT(");
						strSQL = strSQL.Replace("IIf", "IF");
						strSQL = strSQL.Replace(" & ", " , ");
						strSQL = strSQL.Replace(" SUM (", " SUM(");
						strSQL = strSQL.Replace(" MAX (", " MAX(");
						strSQL = strSQL.Replace(" COUNT (", " COUNT(");
						strSQL = strSQL.Replace(" COUNTER", " INTEGER AUTO_INCREMENT PRIMARY KEY");
						strSQL = strSQL.Replace(" ALTER COLUMN ", " MODIFY ");
						// TOP is removed and LIMIT appended at the very end, e.g. "SELECT TOP 1 a
						// FROM t ORDER BY a" becomes "SELECT a FROM t ORDER BY a LIMIT 1", which
						// is the clause order MySQL requires.
						if (strSQL.Contains(" TOP 1"))
						{
							strSQL = strSQL.Replace(" TOP 1", "");
							strSQL = strSQL + " LIMIT 1";
						}
						break;
					case DB_TYPE.DBT_SQLSERVER:
						// " & " becomes SQL Server's "+" string concatenation, e.g. "a & b"
						// becomes "a + b", and the Access types COUNTER and LONGTEXT become
						// INTEGER and TEXT.
						strSQL = strSQL.Replace(" COUNTER", " INTEGER");
						strSQL = strSQL.Replace("CONCAT (", " (");
						strSQL = strSQL.Replace("CONCAT(", " (");
						strSQL = strSQL.Replace(" & ", " + ");
						strSQL = strSQL.Replace(" LONGTEXT", " TEXT");
						strSQL = strSQL.Replace(" COLUMN ", " "); // remove column in plain column name...
						break;
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.SQLFixSQLDialect)  (" + strSQL + ") : " + e.Message, true, true);
			}
		}

		/// <summary>
		/// Opens a connection only to learn the engine; the SQL is rewritten but not executed.
		/// </summary>
		public static void SQLFixSQLDialect(string strConn, ref string strSQL)
		{
			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();
					SQLFixSQLDialect(conn, ref strSQL);
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(StringExt.bra("(OdbcEx.SQLFixSQLDialect)") + StringExt.bra(strSQL) + e.Message, true, true);
			}
		}

		/// <summary>
		/// Dialect rewriting is on by default; the statement gets a 300-second timeout and the
		/// affected-row count is discarded.
		/// </summary>
		public static bool ExecuteSQL(OdbcConnection conn, string strSQL, bool bFixSQL = true)
		{
			try
			{
				if (bFixSQL)
					SQLFixSQLDialect(conn, ref strSQL);

				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					cmd.CommandTimeout = 300;
					// An error is logged and thrown on by ExceptionEx.Log below, so true means
					// the statement ran.
					cmd.ExecuteNonQuery();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(StringExt.bra("(OdbcEx.ExecuteSQL )") + StringExt.bra(strSQL) + e.Message, true, true);
			}
			return true;
		}

		/// <summary>
		/// False when the connection cannot be opened or an exception escapes the inner call;
		/// otherwise the inner result.
		/// </summary>
		public static bool ExecuteSQL(string strConn, string strSQL, bool bFixSQL = true)
		{
			bool bReturn = false;
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();
					bReturn = ExecuteSQL(conn, strSQL, bFixSQL);
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(StringExt.bra("(OdbcEx.ExecuteSQL)") + StringExt.bra(strSQL) + e.Message, true, true);
			}
			return bReturn;
		}

		/// <summary>
		/// DELETE without a WHERE clause removes every row of the table.
		/// </summary>
		public static bool EmptyTable(string strTable, OdbcConnection connSQL)
		{
			string strSQL = "DELETE FROM " + strTable;
			return ExecuteSQL(connSQL, strSQL, true);
		}
		
		/// <summary>
		/// The table name is inserted unquoted; dialect rewriting runs through ExecuteSQL's
		/// default.
		/// </summary>
		public static bool RemoveTable(string strTable, OdbcConnection connSQL)
		{
			string strSQL = "DROP TABLE " + strTable;
			return ExecuteSQL(connSQL, strSQL);
		}

		/// <summary>
		/// strWhere is a condition without the WHERE keyword and must not be null, because its
		/// Length is read outside the try. Everything from the first "order by", in any case, is
		/// cut off, e.g. "x = 1 ORDER BY y" gives "SELECT COUNT(*) FROM t WHERE x = 1 ".
		/// Convert.ToInt32 accepts whichever numeric type the driver returns for COUNT; -1 means
		/// the query failed.
		/// </summary>
		public static int CountRecords(OdbcConnection conn, string strTable, string strWhere)
		{
			int iReturn = -1;
			string strSQL = "SELECT COUNT(*) FROM " + strTable;
			if (strWhere.Length >= 1)
				strSQL = strSQL + " WHERE " + strWhere;

			int iPos = strSQL.IndexOf("order by", StringComparison.CurrentCultureIgnoreCase);		// Just kill the end!
			if (iPos != -1)
				strSQL = strSQL.Remove(iPos, strSQL.Length - iPos);							// Just kill the end!

			OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
			using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
			{
				object oResult = null;

				try
				{
					oResult = cmd.ExecuteScalar();

					if (oResult != null)
						iReturn = Convert.ToInt32(oResult);
				}
				catch (Exception e)
				{
					// Puts the .NET type of the scalar in the log message, to show why the
					// conversion failed.
					string strType = "Typen är: ";
					if (oResult != null)
					{
						Type challengeQuestionType = oResult.GetType();
						strType += challengeQuestionType.ToString();
					}
					else
						strType = "null";

					ExceptionEx.Log(" (OdbcEx.CountRecords) " + e.Message + ", " + strType, true, true);
				}
				finally
				{
				} 
			}
			return iReturn;
		}

		/// <summary>
		/// Opens a connection for one count; -1 when the open or the count fails.
		/// </summary>
		public static int CountRecords(string strConnectionstring, string strTable, string strWhere)
		{
			int iReturn = -1;
			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConnectionstring))
				{
					conn.Open();
					iReturn = CountRecords(conn, strTable, strWhere);
					conn.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.CountRecords) " + strTable + " " + strWhere + ": " + e.Message, true, true);
			}
			return iReturn;
		}

		/// <summary>
		/// Existence is tested by running COUNT(*) on the table, and any failure of that query,
		/// such as a missing table, missing permission or a bad name, returns false.
		/// </summary>
		public static bool TableExist(OdbcConnection conn, string strTable)
		{
			try
			{
				string strSQL = "SELECT COUNT(*) FROM ";
				strSQL += strTable;

				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);

				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					try
					{
						// returns number of records in table.
						cmd.ExecuteScalar();
					}
					catch(Exception)
					{
						return false;
					}
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.TableExist) " + e.Message, true, true);
			}

			return true;
		}

		/// <summary>
		/// Opens its own connection; a failed open is logged and returns false.
		/// </summary>
		public static bool TableExist(string strConnectionString, string strTable)
		{
			bool bReturn = false;
			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConnectionString))
				{
					conn.Open();
					bReturn = TableExist(conn, strTable);
					conn.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.TableExist strConn) " + StringExt.BR() + e.Message, true, true);
			}

			return bReturn;
		}

		/// <summary>
		/// True when the first column of the first row has non-empty text, which it also puts in
		/// strVal; no row, NULL and an empty string give false. A COUNT query returns a row even
		/// when nothing matches, so "SELECT COUNT(*) ..." reports true with strVal "0". The finally
		/// block disposes the command on every path.
		/// </summary>
		public static bool ExistRecord(OdbcConnection conn, string strSQL, out string strVal)
		{
			strVal = "";
			OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
			OdbcCommand cmd = new OdbcCommand(strSQL, conn);
			object oResult;
			try 
			{
				oResult = cmd.ExecuteScalar();

				if (oResult != null && oResult.ToString() != "")
				{
					strVal = oResult.ToString();
					return true;
				}
				else
					return false;
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.ExistRecord) Ett fel uppstod vid kontroll av om posten finns:" + StringExt.BR() + e.Message + StringExt.BR() + strSQL, true, true);
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}

			// Not reached: every path above returns, and ExceptionEx.Log throws the error on.
			return true;
		}

		/// <summary>
		/// Convenience overload that discards the found value.
		/// </summary>
		public static bool ExistRecord(OdbcConnection conn, string strSelectQuery)
		{
			string strVal;
			return OdbcEx.ExistRecord(conn, strSelectQuery, out strVal);
		}
		
		/// <summary>
		/// Opens a connection for one existence test; a failed open is logged and returns false.
		/// </summary>
		public static bool ExistRecord(string strConn, string strSelectQuery)
		{
			bool bReturn = false;
			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();

					string strVal;
					bReturn = OdbcEx.ExistRecord(conn, strSelectQuery, out strVal);

					conn.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.ExistRecord strConn) " + StringExt.BR() + e.Message, true, true);
			}
			
			return bReturn;
		}

		/// <summary>
		/// Selects the field itself where it equals the number, e.g. ("Person", "id", 5) gives
		/// "SELECT id FROM Person WHERE id = 5"; a match returns "5", which is non-empty, so true.
		/// </summary>
		public static bool RecordExist(OdbcConnection connSQL, string strTable, string strField, int nValue)
		{
			string strSQL = String.Format("SELECT {0} FROM {1} WHERE {0} = {2}", strField, strTable, nValue);
			return OdbcEx.ExistRecord(connSQL, strSQL);
		}

		/// <summary>
		/// The value is escaped for the detected engine and null becomes "" before quoting. A row
		/// whose field holds an empty string is reported as missing because ExistRecord needs
		/// non-empty text.
		/// </summary>
		public static bool RecordExist(OdbcConnection connSQL, string strTable, string strField, string strVal)
		{
			string strSQL = String.Format("SELECT {0} FROM {1} WHERE {0} = '{2}'", strField, strTable, OdbcEx.DoProperSQLString(connSQL, strVal ?? string.Empty));
			return OdbcEx.ExistRecord(connSQL, strSQL);
		}

		/// <summary>
		/// The value is quoted as a string literal after engine-specific escaping, so numeric
		/// columns rely on the database converting the text.
		/// </summary>
		public static bool DeleteRecords(OdbcConnection connSQL, string strTable, string strField, string strValue)
		{
			string strExec ="";
			strExec = String.Format("DELETE FROM {0} WHERE {1} = '{2}'", strTable, strField, OdbcEx.DoProperSQLString(connSQL, strValue ?? string.Empty));
			return ExecuteSQL(connSQL, strExec, true);
		}

		/// <summary>
		/// strWhere is inserted as written and must contain the WHERE keyword, e.g. "WHERE id = 3";
		/// an empty strWhere deletes every row.
		/// </summary>
		public static bool DeleteRecords(OdbcConnection connSQL, string strTable, string strWhere)
		{
			string strExec ="";
			strExec = String.Format("DELETE FROM {0} {1}", strTable, strWhere);
			return ExecuteSQL(connSQL, strExec);
		}

		/// <summary>
		/// Returns "" for NULL, for unmatched types such as Guid or byte[] (TypeCode.Object) and
		/// after a logged error. Numbers are formatted with the current culture, so 1.5 prints as
		/// "1,5" under a comma culture. Date columns whose name ends in "_d" are formatted as a
		/// date only, others with the time.
		/// </summary>
		public static string GetFieldVal(OdbcDataReader reader, int iField)
		{
			string strReturn = "";
			TypeCode iType = TypeCode.Empty;
			try
			{

				if (reader.IsDBNull(iField))
					return "";

				iType = Type.GetTypeCode(reader.GetFieldType(iField));
				switch (iType)
				{
					case TypeCode.Boolean:
						strReturn = reader.GetBoolean(iField).ToString();
						break;
					case TypeCode.Double:
						strReturn = reader.GetDouble(iField).ToString();
						break;
					case TypeCode.Decimal:
						strReturn = reader.GetDecimal(iField).ToString();
						break;
					case TypeCode.Int16:
						strReturn = reader.GetInt16(iField).ToString();
						break;
					case TypeCode.Int32:
						strReturn = reader.GetInt32(iField).ToString();
						break;
					case TypeCode.Int64:
						strReturn = reader.GetInt64(iField).ToString();
						break;
					case TypeCode.String:
						strReturn = reader.GetString(iField).ToString();
						break;
					case TypeCode.DateTime:
						string strFieldName = reader.GetName(iField);
						DateTime dt = reader.GetDateTime(iField);
						if (strFieldName.EndsWith("_d"))
							strReturn = StrFunc.FormatDate(dt, "ISODATE");
						else
							strReturn = StrFunc.FormatDate(dt, "ISODATE H:M:S");
						break;
					case TypeCode.DBNull:
						strReturn = "";
						break;
					case TypeCode.Empty:
						strReturn = "";
						break;
					case TypeCode.Single:
						strReturn = reader.GetFloat(iField).ToString();
						break;
					case TypeCode.UInt16:
						strReturn = reader.GetInt16(iField).ToString();
						break;
					case TypeCode.UInt32:
						strReturn = reader.GetInt32(iField).ToString();
						break;
					default:
						strReturn = "";
						break;
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetFieldVal - " + iType.ToString() + ") : " + e.Message, true, true);
			}
			return strReturn;
		}

		/// <summary>
		/// Only Double columns return their value; NULL and other types, including Decimal and
		/// Single, give 0.0.
		/// </summary>
		public static double GetFieldValDouble(OdbcDataReader reader, int iField)
		{
			double dReturn = 0.00;
			TypeCode iType = TypeCode.Empty;
			try
			{
				if (reader.IsDBNull(iField))
					return dReturn;

				iType = Type.GetTypeCode(reader.GetFieldType(iField));
				switch (iType)
				{
					case TypeCode.Double:
						return reader.GetDouble(iField);
					default:
						dReturn = 0.00;
						break;
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetFieldValDouble - " + iType.ToString() + ") : " + e.Message, true, true);
			}
			return dReturn;
		}

		/// <summary>
		/// dtReturn is left unchanged and false returned for NULL or a non-DateTime column; no
		/// exceptions are caught here.
		/// </summary>
		public static bool GetFieldValDateTime(OdbcDataReader reader, int iField, ref DateTime dtReturn)
		{
			if (reader.IsDBNull(iField))
				return false;

			TypeCode iType = Type.GetTypeCode(reader.GetFieldType(iField));
			switch (iType)
			{
				case TypeCode.DateTime:
					dtReturn = reader.GetDateTime(iField);
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true for 16- and 32-bit columns. NULL gives false with iVal = iDefault. Other
		/// types are converted with Convert.ToInt32 but still return false, e.g. a Decimal 12.6
		/// sets iVal to 13 and returns false. If the conversion throws, the catch logs and the
		/// method falls through to true.
		/// </summary>
		public static bool GetFieldValInt(int iField, int iDefault, out int iVal, OdbcDataReader reader)
		{
			iVal = iDefault;
			try
			{
				if (reader.IsDBNull(iField))
				{
					return false;
				}

				TypeCode iType = Type.GetTypeCode(reader.GetFieldType(iField));
				switch (iType)
				{
					case TypeCode.Int16:
					case TypeCode.UInt16:
						iVal = reader.GetInt16(iField);
						break;
					case TypeCode.Int32:
					case TypeCode.UInt32:
						iVal = reader.GetInt32(iField);
						break;
					default:
						object o = reader.GetValue(iField);
						iVal = Convert.ToInt32(o);
						return false;
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(StringExt.bra("(OdbcEx.GetFieldValInt)") + StringExt.bra(e.Message), true, true);
			}
			return true;
		}

		/// <summary>
		/// Like GetFieldValInt with 64-bit columns added. The default branch uses Convert.ToInt32,
		/// so a Decimal above Int32.MaxValue throws OverflowException, which the catch logs.
		/// </summary>
		public static bool GetFieldValLong(int iField, int iDefault, out long nVal, OdbcDataReader reader)
		{
			nVal = iDefault;
			try
			{
				if (reader.IsDBNull(iField))
				{
					return false;
				}

				TypeCode iType = Type.GetTypeCode(reader.GetFieldType(iField));
				switch (iType)
				{
					case TypeCode.Int16:
					case TypeCode.UInt16:
						nVal = reader.GetInt16(iField);
						break;
					case TypeCode.Int32:
					case TypeCode.UInt32:
						nVal = reader.GetInt32(iField);
						break;
					case TypeCode.Int64:
					case TypeCode.UInt64:
						nVal = reader.GetInt64(iField);
						break;
					case TypeCode.DBNull:
						return false;
					case TypeCode.Empty:
						return false;
					default:
						object o = reader.GetValue(iField);
						nVal = Convert.ToInt32(o);
						return false;
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.GetFieldValLong).bra()" + StringExt.bra(e.Message), true, true);
			}
			return true;
		}

		/// <summary>
		/// Three-way result: 1 with bVal read from a Boolean column, -1 for NULL, -2 for any other
		/// column type; bVal keeps bDefault in the last two cases.
		/// </summary>
		public static int GetFieldValBool(int iField, bool bDefault, out bool bVal, OdbcDataReader reader)
		{
			bVal = bDefault;
			try
			{
				if (reader.IsDBNull(iField))
					return -1;

				TypeCode iType = Type.GetTypeCode(reader.GetFieldType(iField));
				switch (iType)
				{
					case TypeCode.Boolean:
						bVal = reader.GetBoolean(iField);
						break;
					case TypeCode.DBNull:
						return -2;
					case TypeCode.Empty:
						return -2;
					default:
						return -2;
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(StringExt.bra("(OdbcEx.GetFieldValBool)") + StringExt.bra(e.Message), true, true);
			}
			return 1;
		}

		/// <summary>
		/// The indexer assignment overwrites a value already stored under strKey.
		/// </summary>
		public static bool HashFieldVal(string strKey, int iField, OdbcDataReader reader, Hashtable hash)
		{
			try
			{
				string strVal = GetFieldVal(reader, iField);
				hash[strKey] = strVal;
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.HashFieldVal) : " + e.Message, true, true);
			}
			return true;
		}

		/// <summary>
		/// ListItem receives the text first and the value second, taken from the two given column
		/// indexes.
		/// </summary>
		public static bool FieldValToItem(int iFieldValue, int iFieldText, OdbcDataReader reader, IList items)
		{
			try
			{
				string strFieldValue = GetFieldVal(reader, iFieldValue);
				string strFieldText = GetFieldVal(reader, iFieldText);
				items.Add(new ListItem(strFieldText, strFieldValue));
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.FieldValToItem) : " + e.Message, true, true);
			}
			return true;
		}
		
		/// <summary>
		/// The two text columns are joined with a space through StringExt.Add before the item is
		/// built.
		/// </summary>
		public static bool FieldValToItem(int iFieldValue, int iFieldText, int iFieldText2, OdbcDataReader reader, IList items)
		{
			try
			{
				string strFieldValue = GetFieldVal(reader, iFieldValue);
				string strFieldText = GetFieldVal(reader, iFieldText);
				string strFieldText2 = GetFieldVal(reader, iFieldText2);
				strFieldText = StringExt.Add(strFieldText, strFieldText2, " ");
				items.Add(new ListItem(strFieldText, strFieldValue));
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.FieldValToItem) : " + e.Message, true, true);
			}
			return true;
		}
		
		/// <summary>
		/// Column 0 becomes the item text and column 1 its value; rows are appended to items, which
		/// is not cleared first.
		/// </summary>
		public static bool ReadRecords(string strSQL, IList items, OdbcConnection conn)
		{
			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();

					while(reader.Read())
					{
						items.Add(new ListItem(GetFieldVal(reader, 0), GetFieldVal(reader, 1)));
					}
					reader.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) IList<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}
			return true;
		}

		/// <summary>
		/// Opens a connection for the read; false when the open fails.
		/// </summary>
		public static bool ReadRecords(string strSQL, IList items, string strConn)
		{
			bool bReturn = false;
			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();

					bReturn = OdbcEx.ReadRecords(strSQL, items, conn);

					conn.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) IList<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}

			return bReturn;
		}

		/// <summary>
		/// Column 0 is the key and column 1 the value of each entry; the list is appended to, not
		/// cleared, and duplicate keys are kept as separate entries.
		/// </summary>
		public static bool ReadRecords(string strSQL, List<DictionaryEntry> arr, OdbcConnection conn)
		{
			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();

					while(reader.Read())
					{
						arr.Add(new DictionaryEntry(GetFieldVal(reader, 0), GetFieldVal(reader, 1)));
					}
					reader.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) List<DictionaryEntry><br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}
			return true;
		}

		/// <summary>
		/// Opens a connection for the read; false when the open fails.
		/// </summary>
		public static bool ReadRecords(string strSQL, List<DictionaryEntry> arr, string strConn)
		{
			bool bReturn = false;
			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();

					bReturn = OdbcEx.ReadRecords(strSQL, arr, conn);

					conn.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) List<DictionaryEntry><br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}

			return bReturn;
		}

		/// <summary>
		/// Collects column 0 of every row as text, appending to items.
		/// </summary>
		public static bool ReadRecords(string strSQL, ArrayList items, OdbcConnection conn)
		{
			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();

					while(reader.Read())
					{
						items.Add(GetFieldVal(reader, 0));
					}
					reader.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) ArrayList<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}
			return true;
		}

		/// <summary>
		/// The hashtable is cleared first; column 0 is the key and column 1 the value, so a
		/// repeated key keeps the value from its last row.
		/// </summary>
		public static bool ReadRecords(string strSQL, Hashtable hashInfo, OdbcConnection conn)
		{
			try
			{
				hashInfo.Clear();

				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();

					while (reader.Read())
					{
						hashInfo[GetFieldVal(reader, 0)] = GetFieldVal(reader, 1);
					}
					reader.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) Hashtable<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}
			return true;
		}

		/// <summary>
		/// Takes the connection string first, unlike the IList and List overloads, which take it
		/// last.
		/// </summary>
		public static bool ReadRecords(string strConnectionstring, string strSQL, Hashtable hashInfo)
		{
			bool bReturn = false;
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConnectionstring))
				{
					conn.Open();

					bReturn = OdbcEx.ReadRecords(strSQL, hashInfo, conn);

					conn.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) hashInfo<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}

			return bReturn;
		}

		/// <summary>
		/// Each row becomes one new Hashtable added to ms. VisibleFieldCount leaves out hidden key
		/// columns that some providers append. Columns that map to the same key, such as two names
		/// that differ only before "_" with TO_KEYS_AS_DOCCODE, overwrite each other within a row.
		/// </summary>
		public static bool ReadRecords(string strSQL, MultiStore ms, OdbcConnection conn, int iKeyType, int iOptions)
		{
			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();
					while(reader.Read())
					{
						Hashtable hash = new Hashtable();
						for (int i = 0; i != reader.VisibleFieldCount; i++)
						{
							string strKey = reader.GetName(i);

							switch(iKeyType)
							{
								case TO_KEYS_AS_DOCCODE:
									// doccodes always lower-case in webtid database, so reading
									// this we must do them lower case to..
									strKey = "<" + StringExt.FindEraseRest(strKey.ToLower(), "_") + ">";
									break;
							}
							string strVal = GetFieldVal(reader, i);
							// Trimming is a bit test, so iOptions 1 or any combination containing
							// that bit trims leading and trailing white space.
							if ((iOptions & TRIM_VALUES_LEFTRIGHT) == TRIM_VALUES_LEFTRIGHT)
								strVal = strVal.Trim();

							hash[strKey] = strVal;
						}
						ms.Add(hash);
					}
					reader.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) MultiStore<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}
			return true;
		}

		public static bool ReadRecords(string strSQL, MultiStore ms, OdbcConnection conn, int iKeyType)
		{
			// Options 0: values are stored untrimmed.
			return ReadRecords(strSQL, ms, conn, iKeyType, 0);
		}
	
		public static bool ReadRecords(string strSQL, MultiStore ms, OdbcConnection conn)
		{
			// Key type 0: column names are used as keys unchanged.
			return ReadRecords(strSQL, ms, conn, 0);
		}
	
		/// <summary>
		/// Opens a connection for the read; false when the open fails.
		/// </summary>
		public static bool ReadRecords(string strSQL, MultiStore ms, string strConn)
		{
			bool bReturn = false;
			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();

					bReturn = OdbcEx.ReadRecords(strSQL, ms, conn);

					conn.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) MultiStore<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}

			return bReturn;
		}

		public static bool ReadRecords(string strConn, string strSQL, MultiStore ms)
		{
			// Argument-order adapter onto the overload that takes the connection string last.
			return ReadRecords(strSQL, ms, strConn);
		}

		public static bool ReadRecords(string strSQL, MultiStore ms)
		{
			return ReadRecords(strSQL, ms, ConnectionStringWEBTID.GetConnectionString());
		}

		/// <summary>
		/// Paging is done on the client: rows before nStart (0-based) are read and skipped, and
		/// reading stops at index nStart + nCnt. Example: nStart 20, nCnt 10 adds rows 20 to 29.
		/// With nCnt -1 and nStart 5 the stop index 4 falls in the skipped range, where continue
		/// runs first, so every row from 5 on is added; nCnt 0 adds nothing. Keys are the raw
		/// column names.
		/// </summary>
		public static bool ReadRecords(string strSQL, long nStart, long nCnt, MultiStore ms, OdbcConnection conn)
		{
			if (nStart == -1 && nCnt == -1)
				return ReadRecords(strSQL, ms, conn);

			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();
					int iCounter = -1;
					while(reader.Read())
					{
						iCounter++;
						if (iCounter < nStart)
							continue;
						else if (iCounter == (nStart + nCnt))
							break;

						Hashtable hash = new Hashtable();
						for (int i = 0; i != reader.VisibleFieldCount; i++)
						{
							hash[reader.GetName(i)] = GetFieldVal(reader, i);
						}
						ms.Add(hash);
					}
					reader.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords) MultiStore<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}
			return true;
		}

		/// <summary>
		/// sbJSON is cleared before the query runs, so after a failure it stays empty or holds what
		/// JsonEx.Serialize wrote before the error.
		/// </summary>
		public static bool ReadRecordsJSON(string strSQL, Hashtable hashExtra, StringBuilder sbJSON, OdbcConnection conn)
		{
			string strSubSQL = "";
			sbJSON.Clear();
			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();
					JsonEx.Serialize(reader, hashExtra, sbJSON);
					reader.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecordsJSON - " + strSubSQL + ")<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}
			return true;
		}

		/// <summary>
		/// The WHERE keyword is written here, so strWhere must be a non-empty condition; arr is
		/// cleared first and receives column 0 of each row as text.
		/// </summary>
		public static void ReadRecords(string strConnectionstring, string strTable, string strField, string strWhere, ArrayList arr)
		{
			string strSQL = "";
			arr.Clear();
			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConnectionstring))
				{
					conn.Open();
					strSQL = String.Format("SELECT {0} FROM {1} WHERE {2}", strField, strTable, strWhere);
					OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
					using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
					{
						OdbcDataReader reader = cmd.ExecuteReader();
						while(reader.Read())
						{
							arr.Add(GetFieldVal(reader, 0));
						}
						reader.Close();
					}
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.ReadRecords)<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}
		}

		/// <summary>
		/// Reads at most one row, adds its fields to hashInfo without clearing it, and closes the
		/// reader whether or not a row was found; false means no row or an error.
		/// </summary>
		public static bool ReadRecord(OdbcDataReader reader, Hashtable hashInfo, int iKeyType = 0, int iOptions = 0)
		{
			bool bReturn = false;
			try
			{
				if (reader.Read())
				{
					bReturn = true;
					for (int i = 0; i != reader.VisibleFieldCount; i++)
					{
						string strKey = reader.GetName(i);

						switch(iKeyType)
						{
							case TO_KEYS_AS_DOCCODE:
								strKey = "<" + StringExt.FindEraseRest(strKey.ToLower(), "_") + ">";
								break;
						}

						hashInfo[strKey] = GetFieldVal(reader, i);
					}
				}
				reader.Close();
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.ReadRecord) : " + e.Message, true, true);
			}
			return bReturn;
		}

		/// <summary>
		/// The reader is closed by the overload it is passed to, so the command's using block only
		/// disposes the command.
		/// </summary>
		public static bool ReadRecord(string strSQL, Hashtable hashInfo, OdbcConnection conn, int iKeyType = 0, int iOptions = 0)
		{
			bool bReturn = false;
			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();
					bReturn = ReadRecord(reader, hashInfo, iKeyType, iOptions);
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.ReadRecord) : " + StringExt.BR() + e.Message + StringExt.BR() + " : " + strSQL + StringExt.BR(), true, true);
			}
			return bReturn;
		}

		/// <summary>
		/// Opens a connection for one record; false when the open fails.
		/// </summary>
		public static bool ReadRecord(string strSQL, Hashtable hashInfo, string strConn)
		{
			bool bReturn = false;
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();
					bReturn = ReadRecord(strSQL, hashInfo, conn);
					conn.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.ReadRecord) : " + StringExt.BR() + e.Message + StringExt.BR() + " : " + strSQL + StringExt.BR(), true, true);
			}
			return bReturn;
		}

		public static bool RecordsetToMultistore(MultiStore ms, OdbcConnection conn, string strSQL, string strProgressDummy)
		{
			// Delegates with DOC_TYPE.NONE, so values are stored as GetFieldVal returns them.
			return RecordsToDocCodes(strSQL, ms, OdbcEx.DOC_TYPE.NONE, conn);
		}

		/// <summary>
		/// Columns whose name starts with a capital "X" are skipped. The value is converted first,
		/// then the column name goes through StrFunc.MakeValidString with BSM_STRING_DOCCODE and
		/// becomes the key, so the "X" test sees the raw name.
		/// </summary>
		protected static void RecordToDocCodes(OdbcDataReader reader, Hashtable hash, OdbcEx.DOC_TYPE iDocType)
		{
			try
			{
				for (int i = 0; i != reader.VisibleFieldCount; i++)
				{
					string strCol = reader.GetName(i);
					if (StrFunc.Left(strCol, 1) == "X")
						continue;

					string strVal = OdbcEx.GetFieldVal(reader, i);
					switch(iDocType)
					{
						case OdbcEx.DOC_TYPE.RTF:
							{
								// Fält med rtf-innehåll ska konverteras till doccode-ordningen
								strVal = strVal.Replace("\\", "\\\\");
								// Backslashes are doubled before the line-break conversion, e.g.
								// "a\b" becomes "a\\b".
								StrFunc.MakeValidString(StrFunc.CONV.BSM_STRING_RTF_LINEBREAKS, ref strVal);
							}
							break;
					}
					StrFunc.MakeValidString(StrFunc.CONV.BSM_STRING_DOCCODE, ref strCol);
					hash[strCol] = strVal; 
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.RecordToDocCodes - OdbcDataReader) : " + e.Message, true, true);
			}
		}

		/// <summary>
		/// Reads only the first row; the result is true even when no row matched, in which case
		/// hash is left as it was.
		/// </summary>
		public static bool RecordToDocCodes(string strSQL, OdbcEx.DOC_TYPE iDocType, Hashtable hash, OdbcConnection conn)
		{
			bool bReturn = true;
			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();
					if (reader.Read())
						RecordToDocCodes(reader, hash, iDocType);

					reader.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.RecordToDocCodes - OdbcConnection) : " + e.Message + " : " + strSQL, true, true);
			}

			return bReturn;
		}


		/// <summary>
		/// Opens a connection for one record; its result comes from the inner call, true also after
		/// a failed open.
		/// </summary>
		public static bool RecordToDocCodes(string strSQL, OdbcEx.DOC_TYPE iDocType, Hashtable hash, string strODBCConn)
		{
			bool bReturn = true;
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strODBCConn))
				{
					conn.Open();
					bReturn = OdbcEx.RecordToDocCodes(strSQL, iDocType, hash, conn);
					conn.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.RecordToDocCodes - strConnectionstring) : " + e.Message + " : " + strSQL, true, true);
			}

			return bReturn;
		}
		// MultiStore stuff

		public static bool RecordsToDocCodes(string strSQL, MultiStore ms, OdbcEx.DOC_TYPE iDocType, OdbcConnection conn)
		{
			// One new Hashtable per row is filled by RecordToDocCodes and added to ms; a failure
			// partway keeps the rows already added.
			try
			{
				OdbcEx.SQLFixSQLDialect(conn, ref strSQL);
				using (OdbcCommand cmd = new OdbcCommand(strSQL, conn))
				{
					OdbcDataReader reader = cmd.ExecuteReader();
					while(reader.Read())
					{
						Hashtable hash = new Hashtable();
						RecordToDocCodes(reader, hash, iDocType);

						ms.Add(hash);
					}
					reader.Close();
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.RecordsToDocCodes) MultiStore<br>" + e.Message + "<br>(" + strSQL + ")", true, true);
			}
			return true;
		}

		/// <summary>
		/// Builds "key = literal" pairs joined by ", ", with the literal type chosen from the key's
		/// name prefix. Hashtable order is unspecified, so column order varies between calls. Each
		/// entry triggers its own engine lookup. A null value makes ToString throw; the catch logs
		/// and the pairs built so far are returned.
		/// </summary>
		public static string GetUpdateStatement(Hashtable hash, OdbcConnection conn)
		{		
			string s = "";

			try 
			{
				foreach (DictionaryEntry de in hash)
				{
					if (s != "") s += ", ";

					string strValue = DoProperSQLVal(de.Value.ToString(), de.Key.ToString(), conn);
					s += de.Key.ToString() + " = " + strValue;
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetUpdateStatement) " + e.Message + " : " + s, true, true);
			}
			return s;
		}

		/// <summary>
		/// strWhere follows the SET list after a space and must include the WHERE keyword; an empty
		/// strWhere updates every row. The result is true regardless of ExecuteSQL's outcome.
		/// </summary>
		public static bool UpdateRecord(string strRecord, Hashtable hash, string strWhere, OdbcConnection conn)
		{			
			bool bReturn = true;

			String strSQL = "";
			String strValues = "";
			try 
			{
				strValues = GetUpdateStatement(hash, conn);
				strSQL = String.Format("UPDATE {0} SET {1} {2}", strRecord, strValues, strWhere); 
				ExecuteSQL(conn, strSQL);
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.UpdateRecord) " + e.Message + " : " + strSQL, true, true);
			}
			return bReturn;
		}

		public static bool UpdateRecord(string strRecord, Hashtable hash, string strWhere, string strConn)
		{			
			bool bReturn = true;

			try 
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();
					bReturn = OdbcEx.UpdateRecord(strRecord, hash, strWhere, conn);
					conn.Close();
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.UpdateRecord) " + StringExt.br(e.Message), true, true);
			}
			return bReturn;
		}

		/// <summary>
		/// A non-empty strWhere is padded with spaces and must carry its own WHERE keyword. An
		/// empty table gives a NULL maximum, which reads as "", fails TryParse and returns false
		/// with iVal 0; a maximum of 41 returns true with iVal 41.
		/// </summary>
		public static bool GetLastNr(string strField, string strTable, string strWhere, out int iVal, OdbcConnection conn)
		{
			iVal = 0;
			if (StringExt.IsNotEmpty(strWhere))
				strWhere = " " + strWhere + " ";
			string strSQL = String.Format("SELECT MAX({0}) FROM {1}{2}", strField, strTable, strWhere);
			try 
			{
				string strVal = GetRecordValue(conn, strSQL);
				if (! int.TryParse(strVal, out iVal))
					return false;
			}
			catch (Exception e)
			{
				ExceptionEx.Log(" (OdbcEx.GetLastNr) : " + e.Message, true, true);
			}
			return true;
		}

		/// <summary>
		/// Adds one to the last number, or starts at 1 when GetLastNr returns false, e.g. 41 gives
		/// 42 and an empty table gives 1.
		/// </summary>
		public static int GetNextNrInt(string strField, string strTable, string strWhere, OdbcConnection conn)
		{
			int iVal;
			if (OdbcEx.GetLastNr(strField, strTable, strWhere, out iVal, conn))
				iVal++;
			else
				iVal = 1;

			return iVal;
		}
	
		public static string GetNextNr(string strField, string strTable, string strWhere, OdbcConnection conn)
		{
			return OdbcEx.GetNextNrInt(strField, strTable, strWhere, conn).ToString();
		}

		public static string GetSQLVal(OdbcConnection conn, string strVal, OdbcEx.SQL_FIELD FieldType, int iMaxLength = -1)
		{
			return OdbcEx.DoProperSQLVal(conn, strVal, FieldType, iMaxLength);
		}

		/// <summary>
		/// Field-name prefix convention, case-sensitive: "n" numeric, "b" boolean, "dt" or "t"
		/// date-time, any other "d" date, everything else string. Examples: "dtCreated" gives
		/// DATE_TIME, "dBirth" DATE, "NPrice" STRING; INTEGER is not among the results.
		/// </summary>
		public static SQL_FIELD GetFieldType(string strField)
		{
			if (StringExt.IsEmpty(strField))
				return SQL_FIELD.STRING;
			switch (strField[0])
			{
				case (char)'n':
					return SQL_FIELD.NUMERIC;
				case (char)'b':
					return SQL_FIELD.BOOLEAN;
				case (char)'d':
					if (StringExt.Left(strField, 2) == "dt")	// "dt" is for dateTime...
						return SQL_FIELD.DATE_TIME;
					else
						return SQL_FIELD.DATE;
				case (char)'t':
					return SQL_FIELD.DATE_TIME;
				case (char)'c':
					return SQL_FIELD.STRING;
			}

			return SQL_FIELD.STRING;
		}

		public static string GetConnectionStringVFPDatabase(string strDirtoCompany)
		{
			// Text already containing "Provider=" or "DRIVER=" (case-sensitive) is returned
			// untouched as a complete connection string.
			if (strDirtoCompany.Contains ("Provider=") || strDirtoCompany.Contains("DRIVER="))	// Ta ej dbc, kan vara vilket system som helst.
				return strDirtoCompany; 

			string strConnString = "";
			ArrayList arr = null;

			// Kolla för vilka drivrutiner som finns, och de vi vill använda.
			arr = GARLATORReg.GetInstalled32BitODBCDrivers();

			// A FoxPro connection string is built only when that driver appears in the installed
			// 32-bit driver list; otherwise "" is returned.
			if (StringExt.FindStringInArray("Microsoft FoxPro VFP Driver (*.dbf)", arr))
				strConnString = "DRIVER=Microsoft FoxPro VFP Driver (*.dbf);SourceType=DBF;SourceDB=" + strDirtoCompany + ";";

			return strConnString;
		}

		public static string GetPathFromConnectionString(string strConn)
		{
			// Takes the text after "DBQ=" and cuts it at the next ";", the form produced by
			// GetConnectionStringToCALBELORFile.
			string strPath = StringExt.FindEraseBegin(strConn, "DBQ=");
			strPath = StringExt.FindEraseRest(strPath, ";");

			return strPath;
		}

		/// <summary>
		/// Creates an empty MS Access database file
		/// </summary>
		public static bool CreateMSAccessfile(string strAccessFile)
		{
			// Uses the Access driver's CREATE_DB attribute through the installer's add-DSN
			// request; attribute strings in this API end with a null character, and "General" is
			// the sort-order argument of CREATE_DB. IntPtr.Zero as parent means no dialog is
			// shown.
			const string sDriver = "Microsoft Access Driver (*.mdb)";
			string sAttributes = string.Format("CREATE_DB=\"{0}\" General\0", strAccessFile);
			
			bool bRet = SQLConfigDataSourceW(IntPtr.Zero, RequestFlags.ODBC_ADD_DSN, sDriver, sAttributes);

			return bRet;
		}

		public static string GetConnectionStringToCALBELORFile(string strCALBELORFilePath)
		{
			// Braces around the driver name let ODBC parse a name containing spaces and
			// parentheses; DBQ is the Access file path.
			return ("DRIVER={Microsoft Access Driver (*.mdb)};DBQ=" + strCALBELORFilePath);
		}

		public static bool IsConnectionStringComplete(string strConn)
		{
			// True only when the text starts with exactly "DRIVER=", so "Driver=..." or "DSN=..."
			// counts as incomplete.
			if (StringExt.Left(strConn, 7) == "DRIVER=")
				return true;
			else
				return false;
		}

		/// <summary>
		/// Null becomes ""; the engine comes from a schema query and the field type from the
		/// field-name prefix.
		/// </summary>
		public static string DoProperSQLVal(string strVal, string strField, OdbcConnection conn, int iMaxLength = -1)
		{
			if (strVal == null)
				strVal = string.Empty;
			
			DB_TYPE dbType = GetDBaseType(conn);
			SQL_FIELD fieldType = GetFieldType(strField);

			return OdbcEx.DoProperSQLVal(dbType, strVal, fieldType, iMaxLength);
		}
		public static string DoProperSQLVal(OdbcConnection conn, string strVal, OdbcEx.SQL_FIELD fieldType, int iMaxLength = -1)
		{
			if (strVal == null)
				strVal = string.Empty;

			DB_TYPE dbType = GetDBaseType(conn);
			return OdbcEx.DoProperSQLVal(dbType, strVal, fieldType, iMaxLength);
		}

		public static SQL_FIELD GetSQL_FIELDFromFieldtype(DB_TYPE dbType, string strFieldtype, ref int iMaxLength)
		{
			// Matches the start of an upper-case type text, so "varchar(80)" falls through to
			// STRING without a length. DATETIME must be tested before DATE because "DATETIME" also
			// starts with "DATE". "VARCHAR(80)" returns STRING and stores 80 in iMaxLength.
			if (StringExt.IsEmpty(strFieldtype))
				return SQL_FIELD.STRING;

            else if (strFieldtype.StartsWith("VARCHAR"))
            {
                string strF = StringExt.FindEraseRest(StringExt.FindEraseBegin(strFieldtype, "("), ")");
                if (StringExt.IsNotEmpty(strF))
                    StrFunc.StringToInt(strF, ref iMaxLength, 0);

                return SQL_FIELD.STRING;
            }
            else if (strFieldtype.StartsWith("DATETIME"))
                return(SQL_FIELD.DATE_TIME);

            else if (strFieldtype.StartsWith("DATE"))
                return(SQL_FIELD.DATE);
			
			else if (strFieldtype.StartsWith("INTEGER"))
                return(SQL_FIELD.INTEGER);
			
			else if (strFieldtype.StartsWith("DOUBLE"))
                return(SQL_FIELD.NUMERIC);
			
			else if (strFieldtype.StartsWith("FLOAT"))
                return(SQL_FIELD.NUMERIC);
			
			else if (strFieldtype.StartsWith("SINGLE"))
                return(SQL_FIELD.NUMERIC);

			else if (strFieldtype.StartsWith("CURRENCY"))
				return(SQL_FIELD.NUMERIC);

			else if (strFieldtype.StartsWith("BIT"))
                return(SQL_FIELD.BOOLEAN);
			
			else 
				return SQL_FIELD.STRING;
		}

		/// <summary>
		/// Returns a conditional expression (IIF, IF, CASE) in the syntax of the connected database engine.
		/// </summary>
		public static string FixSQL_IFStatement(OdbcConnection conn, string strBoolExpression, string strTrueValue, string strFalseValue)
		{
			// Example with ("x > 0", "1", "0"): MySQL gets "IF(x > 0, 1, 0)", SQL Server "CASE
			// WHEN x > 0 THEN 1 ELSE 0 END", and other engines "IIf(x > 0, 1, 0)".
			DB_TYPE iDatabaseType = GetDBaseType(conn);
			switch (iDatabaseType)
			{
				case OdbcEx.DB_TYPE.DBT_MYSQL:
					return String.Format("IF({0}, {1}, {2})", strBoolExpression, strTrueValue, strFalseValue);
				case OdbcEx.DB_TYPE.DBT_SQLSERVER:
					return String.Format("CASE WHEN {0} THEN {1} ELSE {2} END", strBoolExpression, strTrueValue, strFalseValue);
			}
			return String.Format("IIf({0}, {1}, {2})", strBoolExpression, strTrueValue, strFalseValue);
		}

		/// <summary>
		/// Returns a ready-to-embed SQL literal; empty input becomes NULL for the integer, numeric,
		/// string, date and date-time kinds, and a field kind outside the cases gives "".
		/// </summary>
		public static string DoProperSQLVal(DB_TYPE dbType, string strVal, SQL_FIELD fieldType, int iMaxLength = -1)
		{
			string strReturn = "";
			try 
			{
				if (strVal == null)
					strVal = string.Empty;

				switch (fieldType)
				{
					// The texts "False" and "True" map to 0 and 1; a value made only of digits is
					// used as is, anything else goes through the integer cleanup and becomes NULL
					// if nothing remains.
					case SQL_FIELD.INTEGER:
						if (StringExt.IsEmpty(strVal)) return "NULL";
						if (strVal == "False") return "0";
						if (strVal == "True") return "1";

						strReturn = strVal;
                        if ( StrFunc.IsAllCharDigits(ref strReturn) )
                            return strReturn;
                        
						StrFunc.MakeValidString(StrFunc.CONV.BSM_STRING_INTEGER, ref strReturn);

						if (StringExt.IsEmpty(strReturn))
							return "NULL";

						break;
					case SQL_FIELD.BOOLEAN: 
						strReturn = strVal;
						StrFunc.MakeValidString(StrFunc.CONV.BSM_SQL_BOOLEAN, ref strReturn);
						break;
					case SQL_FIELD.NUMERIC: 

						// Commas become periods before validation, so "12,5" reaches
						// MakeValidDouble as "12.5".
						strReturn = strVal.Replace(',', '.');
						StrFunc.MakeValidDouble(ref strReturn);

						if (StringExt.IsEmpty(strReturn))
							strReturn = "NULL";

						break;
					case SQL_FIELD.STRING: 
						if (strVal.Length > 0)
						{
							// The value is truncated before escaping, so the literal can be longer
							// than iMaxLength, e.g. "O'Neil" with limit 3 becomes "O'N" and then
							// "'O''N'".
							if (iMaxLength > 0)
							{
								if (strVal.Length > iMaxLength)
									strVal = strVal.Substring(0, iMaxLength);
							}

							strVal = OdbcEx.DoProperSQLString(dbType, strVal);
							strReturn = "'" + strVal + "'";
						}
						else
							strReturn = "NULL";

						break;
					case SQL_FIELD.DATE: 
						if (strVal.Length > 0)
						{
							switch (dbType)
							{
								// Uses the ODBC date escape with the first 10 characters, e.g.
								// "2013-05-17 08:30" gives "{d '2013-05-17'}".
								default:
									strVal = StringExt.Left(strVal, 10);
									strReturn = "{d '" + strVal + "'}";
									break;
								// An 8-character compact date is split into 4, 2 and 2 characters
								// joined with hyphens; other lengths keep their first 10
								// characters.
								case DB_TYPE.DBT_SQLITE:
									// "2013-07-23" "20130517"
									if (strVal.Length == 8)
									{
										strReturn = "'" + StringExt.Left(strVal, 4) + "-" + StringExt.Mid(strVal, 4, 2) + "-" + StringExt.Mid(strVal, 6, 2) + "'";
									}
									else
										strReturn = "'" + StringExt.Left(strVal, 10) + "'";
									break;
							}

						}
						else
							strReturn = "NULL";

						break;
					case SQL_FIELD.DATE_TIME: 
						if (strVal.Length > 0)
						{
							switch (dbType)
							{
								// SQLite date-times drop the hyphens, e.g. "2013-05-17 08:30"
								// becomes "'20130517 08:30'".
								case DB_TYPE.DBT_SQLITE:
									strReturn = "'" + strVal.Replace("-", "") + "'";
									break;
								default:
									// A 10-character value is treated as a date, e.g. "{d
									// '2013-05-17'}"; longer text becomes a timestamp escape such
									// as "{ts '2013-05-17 08:30:00'}".
									if (strVal.Length == 10)
										strReturn = "{d '" + strVal + "'}";
									else
										strReturn = "{ts '" + strVal + "'}";
									break;
							}
						}
						else
							strReturn = "NULL";
						break;
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.DoProperSQLVal) " + e.Message + "(dbType=" + dbType.ToString() + ", strVal=" + strVal + ", fieldType=" + fieldType.ToString() + ", iMaxLength=" + iMaxLength.ToString() + ")", true, true);
			}
			return strReturn;
		}
		
		public static string DoProperSQLVal(OdbcConnection conn, int iVal, OdbcEx.SQL_FIELD field)
		{
			// The integer is converted with ToString and handled as text by the connection
			// overload.
			return OdbcEx.DoProperSQLVal(conn, iVal.ToString(), field);
		}

		/// <summary>
		/// Works without a connection and escapes with the generic rule, which doubles single
		/// quotes only. An empty value gives "IS NULL", e.g. ("nQty", "") gives "nQty IS NULL";
		/// ("cName", "O'Neil") gives "cName = 'O''Neil'". Date and boolean fields are compared as
		/// quoted strings.
		/// </summary>
		public static string DoProperSQLWhere(string strField, string strVal)
		{
			string strDoProperWhere = "";
			string strEqual = "";
			try
			{
				if (strVal.Length == 0)
				{
					strEqual = " IS NULL";
				}
				else
				{
					switch (OdbcEx.GetFieldType(strField))
					{
						case OdbcEx.SQL_FIELD.STRING:
							strEqual = " = '" + OdbcEx.DoProperSQLString(DB_TYPE.DBT_UNKNOWN, strVal) + "'";
							break;
						case OdbcEx.SQL_FIELD.NUMERIC:
							strEqual = " = " + OdbcEx.DoProperSQLVal(DB_TYPE.DBT_UNKNOWN, strVal, OdbcEx.SQL_FIELD.NUMERIC);
							break;
						default:
							strEqual = " = '" + OdbcEx.DoProperSQLString(DB_TYPE.DBT_UNKNOWN, strVal) + "'";
							break;
					}
				}
				strDoProperWhere = strField + strEqual;
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.DoProperSQLWhere) " + e.Message + "(strField=" + strField + ", strVal=" + strVal + ")", true, true);
			}
			return strDoProperWhere;
		}

		/// <summary>
		/// Unlike the two-argument overload, an empty value yields "field = NULL", not "IS NULL",
		/// because DoProperSQLVal returns NULL for empty input.
		/// </summary>
		public static string DoProperSQLWhere(string strField, string strVal, OdbcEx.SQL_FIELD FieldType, OdbcConnection conn)
		{
			string strEqual = "";
			string strDoProperWhere = "";
			try
			{
				strEqual = " = " + OdbcEx.DoProperSQLVal(conn, strVal, FieldType);
				strDoProperWhere = strField + strEqual;
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.DoProperSQLWhere) " + e.Message + "(strField=" + strField + ", strVal=" + strVal + ")", true, true);
			}
			return strDoProperWhere;
		}

		/// <summary>
		/// Leaves strUpdate unchanged when HashExt.IsKeySet reports the key as unset; otherwise
		/// appends "field= literal", joined to earlier parts with ", ".
		/// </summary>
		public static void AddToUpdateString(Hashtable hashValues, string strKey, string cField, int iMaxLength, OdbcEx.SQL_FIELD fieldType, OdbcConnection conn, ref string strUpdate)
		{	
			if (!HashExt.IsKeySet(hashValues, strKey))
				return;

			DB_TYPE iDatabaseType = GetDBaseType(conn);
			string strValue = HashExt.GetStr(hashValues, strKey);
			strUpdate = StringExt.Add(strUpdate, OdbcEx.DoProperSQLUpdate(strValue, cField, iMaxLength, fieldType, iDatabaseType), ", ");
		}

		/// <summary>
		/// Returns "" for an unset key, so callers can test the result before adding a separator.
		/// </summary>
		public static string DoProperSQLUpdate(Hashtable hashValues, string strKey, string cField, int iMaxLength, OdbcEx.SQL_FIELD fieldType, OdbcConnection conn)
		{	
			if(!(HashExt.IsKeySet(hashValues, strKey)))
				return "";

			DB_TYPE iDatabaseType = GetDBaseType(conn);
			string strValue = HashExt.GetStr(hashValues, strKey);
			return OdbcEx.DoProperSQLUpdate(strValue, cField, iMaxLength, fieldType, iDatabaseType);
		}

		public static string DoProperSQLUpdate(string strValue, string cField, int iMaxLength, OdbcEx.SQL_FIELD fieldType, OdbcConnection conn)
		{	
			DB_TYPE iDatabaseType = GetDBaseType(conn);

			return OdbcEx.DoProperSQLUpdate(strValue, cField, iMaxLength, fieldType, iDatabaseType);
		}

		/// <summary>
		/// The field name is cut at "~" by StrFunc.FindEraseRest before use. A field named exactly
		/// "Value" is quoted as `Value` on MySQL and [Value] elsewhere. Example: ("12,5", "Value",
		/// -1, NUMERIC, DBT_MYSQL) gives "`Value`= " followed by the numeric literal.
		/// </summary>
		public static string DoProperSQLUpdate(string strValue, string cField, int iMaxLength, OdbcEx.SQL_FIELD fieldType, DB_TYPE dbType)
		{	
			string strSet;
			string strField = cField;

			StrFunc.FindEraseRest(ref strField, "~", true);

			strSet = OdbcEx.DoProperSQLVal(dbType, strValue, fieldType, iMaxLength);

			switch(dbType)
			{
				case DB_TYPE.DBT_MYSQL:
					if (strField == "Value")
						strField = "`Value`";
					break;
				case DB_TYPE.DBT_SQLSERVER:
					if (strField == "Value")
						strField = "[Value]";
					break;
				default:
					if (strField == "Value")
						strField = "[Value]";
					break;
			}

			return String.Format("{0}= {1}", strField, strSet);
		}

		private static string DoProperSQLString(OdbcConnection conn, string strVal)
		{
			DB_TYPE dbType = OdbcEx.GetDBaseType(conn);

			return OdbcEx.DoProperSQLString(dbType, strVal);
		}

		/// <summary>
		/// An empty value is returned at once; null is not accepted. Every branch doubles single
		/// quotes; Access also splices a pipe character out of the literal, e.g. "a|b" becomes "a'
		/// &amp; Chr(124) &amp; 'b", which is only valid inside a single-quoted literal. MySQL
		/// doubles backslashes after the quotes; the generic branch turns a lone "\0" into "".
		/// </summary>
		private static string DoProperSQLString(DB_TYPE type, string strVal)
		{
			if (strVal.Length == 0)
				return strVal;

			switch (type)
			{
				case DB_TYPE.DBT_MS_ACCESS:
					// Enkla gnuttar som utgör /'/och/' i text måste fixas
					// Enkla gnuttar
					strVal = strVal.Replace("'", "''");
					// pipe character crashes access and all string is then truncated
					strVal = strVal.Replace("|", "' & Chr(124) & '");
					break;
				case DB_TYPE.DBT_MYSQL:
					strVal = strVal.Replace("'", "''");
					strVal = strVal.Replace("\\", "\\\\");
					break;
				default:
					strVal = strVal.Replace("'", "''");
					if (strVal == "\0")
						strVal = "";
					break;
			}
			return strVal;
		}

		/// <summary>
		/// Lists the value names under the ODBC Drivers key, one per installed driver; an empty
		/// list means the key was not found.
		/// </summary>
		public static ArrayList GetInstalledODBCDrivers(bool bGet32BitDrivers)
		{
			ArrayList arr = new ArrayList();

			string strPathKeyName = @"SOFTWARE\ODBC\ODBCINST.INI\";
			// On a 64-bit system the 32-bit list lives under Wow6432Node; which view the plain
			// path opens depends on the process's bitness because of registry redirection.
			if (bGet32BitDrivers && Environment.Is64BitOperatingSystem)
				strPathKeyName = @"SOFTWARE\Wow6432Node\ODBC\ODBCINST.INI\";

			RegistryKey pathKey = Registry.LocalMachine.OpenSubKey(strPathKeyName + "ODBC Drivers");
			if (pathKey == null)
				return arr;

			string[] saNames = pathKey.GetValueNames();

			foreach (string s in saNames)
				arr.Add(s);

			return arr;
		}

		/// <summary>
		/// Opens a connection to detect the engine. SQL Server style 126 is ISO 8601, so
		/// VARCHAR(10) keeps "yyyy-mm-dd", e.g. " CONVERT(VARCHAR(10), docdate, 126)"; other
		/// engines get " FORMAT(docdate, 'yyyy-mm-dd')".
		/// </summary>
		public static string JustDate(string strTSField, string strConn)
		{
			try 
			{
				DB_TYPE dbType = OdbcEx.GetDBaseType(strConn);
				switch (dbType)
				{
					case DB_TYPE.DBT_SQLSERVER:		// CONVERT(VARCHAR(10), docdate, 126)
						return " CONVERT(VARCHAR(10), " + strTSField + ", 126)" ;
				}
				// VFP/ACCESS, not yet MYSQL/POSTGRE
				return " FORMAT(" + strTSField + ", 'yyyy-mm-dd')"; 
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.JustDate) " + e.Message + "(strTSField=" + strTSField + ")", true, true);
			}
			return "";
		}

		/// <summary>
		/// Escapes a search value once: quotes are doubled and "*" becomes "[*]", a bracket class
		/// that matches a literal asterisk in LIKE patterns, e.g. "O'Ne*l" becomes "O''Ne[*]l".
		/// Running it twice doubles the quotes again. The engine parameter does not change the
		/// result.
		/// </summary>
		public static void TrimAndFixSQLWHERE(ref string strWhere, bool bTrim, OdbcEx.DB_TYPE iDatabaseType = DB_TYPE.DBT_MS_ACCESS)
		{
			// Ta bort inledande och avslutande blanksteg
			if (bTrim)
				StrFunc.TrimLeftRight(ref strWhere);
			
			// Ta bort hochkoman
			strWhere = strWhere.Replace("'", "''");

			// Ta bort asteriks - sql listar asterisk som ett visst areal som också motsvaras exakt, inte allt som innehåller denn
			strWhere = strWhere.Replace("*", "[*]");

			switch (iDatabaseType)
			{
				case (DB_TYPE.DBT_MS_ACCESS):
					break;

				case (DB_TYPE.DBT_MYSQL):
					break;
			}
		}

		/// <summary>
		/// Same escaping rules as DoProperSQLString, with optional trimming and an engine lookup on
		/// the connection; calling it on an already escaped value doubles the quotes again.
		/// </summary>
		public static void TrimAndFixSQLValue(ref string strVal, OdbcConnection conn, bool bTrim = true)
		{
			// Ta bort inledande och avslutande blanksteg
			if (bTrim)
				StrFunc.TrimLeftRight(ref strVal);

			DB_TYPE iDatabaseType = GetDBaseType(conn);
			switch (iDatabaseType)
			{
				case DB_TYPE.DBT_MS_ACCESS:
					strVal = strVal.Replace("'", "''");
					strVal = strVal.Replace("|", "' & Chr(124) & '");
					break;

				case DB_TYPE.DBT_MYSQL:
					strVal = strVal.Replace("'", "''");
					strVal = strVal.Replace("\\", "\\\\");
					break;

				default:
					// MSSQL
					strVal = strVal.Replace("'", "''");
					break;
			}
		}
		
		/// <summary>
		/// A leading "WHERE" on strToAdd is removed before the condition is attached. Without "
		/// WHERE " in strThis the keyword is added, e.g. "SELECT * FROM t" plus "a = 1" gives
		/// "SELECT * FROM t WHERE a = 1"; text ending in "(" or "WHERE " gets the condition
		/// directly; otherwise cOperator joins it, e.g. adding "b = 2" with "OR" gives "... WHERE a
		/// = 1 OR b = 2".
		/// </summary>
		public static void AddToWHEREClause(ref string strThis, string strToAdd, string cOperator)
		{
			if (StringExt.IsEmpty(strToAdd))
				return;

			string strAdd = StringExt.Left(strToAdd, 6);
			strAdd = StringExt.MakeUpper(strAdd);
			StrFunc.TrimLeftRight(ref strAdd);
			if (strAdd == "WHERE")
			{
				strAdd = strToAdd;
				strAdd = StringExt.TrimLeft(strAdd);
				StrFunc.Delete(ref strAdd, 0, 5);
			}
			else
				strAdd = strToAdd;

			if (StringExt.Find(strThis, " WHERE ") == -1)
			{
				strThis = strThis + " WHERE ";
				strThis = strThis + strAdd;
			}
			else if (StringExt.Right(strThis, 1) == "(")
			{
				strThis = strThis + strAdd;
			}
			else if (StringExt.Right(strThis, 6) == "WHERE ")
				strThis = strThis + strAdd;
			else
			{
				string cWhere = String.Format(" {0} {1}", cOperator, strAdd);
				strThis = strThis + cWhere;
			}
		}

		/// <summary>
		/// Builds the SET list outside the try, so a null hash value throws to the caller. strWhere
		/// is appended without a space and must begin with one, e.g. " WHERE id = 3". An empty hash
		/// runs nothing and returns false; each entry looks up the engine again.
		/// </summary>
		public static bool Update(string strTable, string strWhere, Hashtable hash, OdbcConnection conn)
		{
			bool bRet = false;
			string strValues = "";
			string strValue;
			foreach (DictionaryEntry de in hash)
			{
				string strField = de.Key.ToString();
				string strVal = de.Value.ToString();
				string strFieldVal = OdbcEx.DoProperSQLUpdate(strVal, strField, -1, OdbcEx.GetFieldType(strField), conn);
				if (strValues.Length > 0)
				{
					strValues += ", ";
				}
				strValues += strFieldVal;
			}

			try 
			{
				if (strValues.Length > 0)
				{
					strValue = String.Format("UPDATE {0} SET {1}{2}", strTable, strValues, strWhere);
					bRet = ExecuteSQL(conn, strValue);
				}
			}
			catch (Exception e)
			{
				ExceptionEx.Log("(OdbcEx.Update) " + e.Message, true, true);
			}

			return bRet;
		}

		/// <summary>
		/// The select is sent without dialect rewriting, and escaping uses the engine guessed from
		/// the connection-string text, so no extra schema query runs. NULL values are skipped; rows
		/// "A", "O'Neil" and NULL give "'A', 'O''Neil'". Any error returns "" instead of a partial
		/// list.
		/// </summary>
		public static string GetDBValuesToSQLInString(string strConn, string strSelect)
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				/*
				 *	Gets one column (the first) of records and add them to an SQL comma separated list
				 *	with hochkomman around every value, valid in an SQL "in" statement.
				 */
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();
					using (OdbcCommand cmd = new OdbcCommand(strSelect, conn))
					{
						OdbcDataReader reader = cmd.ExecuteReader();
						string strValue = "";
						DB_TYPE dbType = GetDBaseTypeFromConnectionString(strConn);
						while(reader.Read())
						{
							object oVal = reader.GetValue(0);
							// Quotes in the value are escaped for the database's dialect.
							strValue = DoProperSQLString(dbType, ObjectExt.GetSafeString(oVal));

							if (! reader.IsDBNull(0))
							{
								if (sb.Length == 0)
									sb.Append("'" + strValue + "'");
								else
									sb.Append(", '" + strValue + "'");
							}
						}
						reader.Close();
					}
					conn.Close();
				}
			}
			catch
			{
				return "";
			}

			return sb.ToString();
		}
	
		// Get first field as string with a string that can seperate fields and a string that can seperate lines.
		// Used primarily by calls to giw5exp from webb scripts.
		public static string GetDBValues(string strConn, string strSelect, string strFieldDelimiter, string strRowDelimiter)
		{
			// Writes every column of every row: fields are joined by strFieldDelimiter and rows by
			// strRowDelimiter, with no delimiter at the ends, e.g. two rows of two columns with
			// ";" and "|" give "1;A|2;B". Any error returns "".
			StringBuilder sb = new StringBuilder();
			try
			{
				using (OdbcConnection conn = new OdbcConnection(strConn))
				{
					conn.Open();
					using (OdbcCommand cmd = new OdbcCommand(strSelect, conn))
					{
						OdbcDataReader reader = cmd.ExecuteReader();
						string strValue = "";
						int nFieldCount = reader.FieldCount;
						int nRow = 0;
						while (reader.Read())
						{
							if (nRow >= 1)
								sb.Append(strRowDelimiter);

							for (int i = 0; i < nFieldCount; i++)
							{
								if (i > 0)
									sb.Append(strFieldDelimiter);

								object oVal = reader.GetValue(i);
								strValue = ObjectExt.GetSafeString(oVal);
								sb.Append(strValue);
							}
							nRow++;
						}
						reader.Close();
					}
					conn.Close();
				}
			}
			catch
			{
				return "";
			}

			return sb.ToString();
		}
		//
		// SQL count funktioner 
		//

		// Antalet produkter via union, med ev group by i
		public static long SQLCountFromSELECT(OdbcConnection conn, string strSelect)
		{
			// Counts a UNION query by summing per-part counts, splitting the text on " UNION ". A
			// part without GROUP BY is turned into a count query from its FROM clause onward with
			// ORDER BY removed; a part whose count query fails contributes GetRecordValueLong's
			// default of -1 to the sum.
			long lCnt = 0;
			long lPlus = 0;
			string strCount;
			string strSql = strSelect;

			try 
			{
				for (int i=0 ; i<StrFunc.GetFieldCount(strSql, " UNION ") ; i++)
				{
					strCount = StrFunc.GetField(strSql, " UNION ", i);
					// A part with GROUP BY returns one row per group, so the rows of this part
					// are counted.
					if ( StringExt.Find(strCount, "GROUP BY", 0)  != -1 )
					{
						lPlus = 0;
						OdbcEx.SQLFixSQLDialect(conn, ref strCount);
						using (OdbcCommand cmd = new OdbcCommand(strCount, conn))
						{
							OdbcDataReader dr = cmd.ExecuteReader();
							while (dr.Read())
							{
								lPlus ++;
							}
							dr.Close();
						}
					}
					else
					{
						StrFunc.FindEraseBegin(ref strCount, " FROM ", false);
						StrFunc.FindEraseRest(ref strCount, " ORDER BY ", true);
						strCount = strCount.Insert(0, "SELECT Count(*) AS Antal");
						lPlus = OdbcEx.GetRecordValueLong(conn, strCount, -1);
					}
					lCnt += lPlus;
				}
			}
			catch(Exception e)
			{
				ExceptionEx.Log("(OdbcEx.SQLCountFromSELECT) " + e.Message, true, true);
			}
			return lCnt;
		}

		/// <summary>
		/// Any "UNION" in the text hands the work to SQLCountFromSELECT; otherwise the select list
		/// is replaced with Count(*) and ORDER BY dropped, e.g. "SELECT a, b FROM t WHERE x = 1
		/// ORDER BY a" is counted as "SELECT Count(*) FROM t WHERE x = 1". -1 means the count query
		/// failed.
		/// </summary>
		public static long CountFromSelect(OdbcConnection conn, string strSelect)
		{
			string strCount = strSelect;
			if (StringExt.Find(strCount, "UNION") >= 0)
				return SQLCountFromSELECT(conn, strSelect);

			StrFunc.FindEraseBegin(ref strCount, " FROM ", false);
			StrFunc.FindEraseRest(ref strCount, " ORDER BY ", true);
			long lCnt = 0;
			strCount = strCount.Insert(0, "SELECT Count(*)");

			lCnt = OdbcEx.GetRecordValueLong(conn, strCount, -1);

			return lCnt;
		}
	}
}
