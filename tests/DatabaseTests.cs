/*
 * Checks the database helpers against a live PostgreSQL server reached through ODBC, and also
 * works with in-memory tables and files on disk. It covers building SQL IN lists and WHERE
 * clauses, writing a byte field to a file, escaping JSON strings, reading and joining rows, and
 * reading an Access file's version from its header. Each test starts from Host.Reset. The database
 * tests need a GlobalReg table in the database that Pg points to.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using GARLATOR;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>GARLATOR's database layer: SQL text, JSON, rows and tables, files, the customer's database.</summary>
    public class DatabaseTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one.
        /// </summary>
        public DatabaseTests() { Host.Reset(); }

        const string Pg = "DRIVER=PostgreSQL Unicode;SERVER=127.0.0.1;PORT=5432;DATABASE=webtid;UID=webtid;PWD=webtid";

        [Fact]
        public void SqlText_InListEscapesQuotesAndAddedWhereLosesItsKeyword()
        {
            using (OdbcConnection conn = new OdbcConnection(Pg))
            {
                conn.Open();
                // Deleting first lets the insert succeed when an earlier run left the TEST_IN row
                // behind; the doubled quote stores the value O'Brien.
                new OdbcCommand("delete from GlobalReg where cKey = 'TEST_IN'; insert into GlobalReg values ('TEST_IN', 'O''Brien')", conn).ExecuteNonQuery();
            }
            // The expected text shows the value quoted and its single quote doubled again, ready
            // to go straight into an IN list.
            Assert.Equal("'O''Brien'", OdbcEx.GetDBValuesToSQLInString(Pg, "select cValue from GlobalReg where cKey = 'TEST_IN'"));

            string sql = "SELECT * FROM t WHERE a = 1";
            OdbcEx.AddToWHEREClause(ref sql, "where b = 2", "AND");
            // The added clause's own where keyword is dropped and the joiner is put in front of
            // it, which leaves two spaces before b.
            Assert.Equal("SELECT * FROM t WHERE a = 1 AND  b = 2", sql);
        }

        [Fact]
        public void Blob_OverwritesALongerFile()
        {
            string path = Path.Combine(Host.Folder, "blob.bin");
            // The file starts longer than the blob, so the later check fails if the write keeps
            // the old tail.
            File.WriteAllText(path, "0123456789");
            using (OdbcConnection conn = new OdbcConnection(Pg))
            {
                conn.Open();
                // convert_to returns the text as bytea, which gives the reader a binary column at
                // index 0.
                OdbcDataReader reader = new OdbcCommand("select convert_to('abc', 'UTF8')", conn).ExecuteReader();
                reader.Read();
                OdbcEx.ByteFieldToFile(reader, 0, path);
            }
            Assert.Equal("abc", File.ReadAllText(path));
        }

        [Fact]
        public void Json_EscapesControlCharacters()
        {
            Assert.Equal("\"a\\u000ab\\u0009\\\"\"", JsonEx.DoProperVal("a\nb\t\""));
        }

        [Fact]
        public void Rows_KeepAWholeMinuteTimeAndAJoinSkipsMissingKeys()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("namn");
            dt.Columns.Add("tid", typeof(DateTime));
            dt.Rows.Add("1", "", new DateTime(2026, 12, 14, 10, 30, 0));
            // Both the name and the index overloads are checked, so the time of day must survive
            // whichever way the column is read.
            Assert.Contains("10:30", dt.Rows[0].GetStr("tid"));
            Assert.Contains("10:30", dt.Rows[0].GetStr(2));

            DataTable extra = new DataTable();
            extra.Columns.Add("id");
            extra.Columns.Add("namn");
            extra.Rows.Add("9", "saknas");
            extra.Rows.Add("1", "ett");
            // Only rows of dt are kept: the extra row with id 9 has no match and is not added, so
            // the count stays 1.
            dt.JoinTable(extra, "id", "id", "namn", "namn");
            Assert.Equal("ett", dt.Rows[0]["namn"]);
            Assert.Equal(1, dt.Rows.Count);
        }

        [Fact]
        public void AccessVersion_IsReadFromAFileOpenElsewhere()
        {
            string path = Path.Combine(Host.Folder, "objekt.bsm");
            byte[] header = new byte[24];
            System.Text.Encoding.ASCII.GetBytes("\0\u0001\0\0Standard Jet DB").CopyTo(header, 0);
            header[20] = 1;
            File.WriteAllBytes(path, header);
            // The stream stays open with shared read and write while the version is read, so the
            // reader must open the file with sharing that allows this.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                Assert.Equal("Access 2000/2002", MDBFunc.GetAccessDBVersion(path));
        }
    }
}
