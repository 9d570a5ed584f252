/*
 * Handles Jet/Access database files. It lists a fixed set of database paths under a folder and
 * identifies an Access file by comparing its first 19 bytes with a signature table, then reading a
 * version number at offset 20. It also builds a Jet OLE DB connection string and converts a file
 * by compacting it through the JRO.JetEngine COM object. The conversion writes a compacted copy,
 * renames the original aside and then moves the copy into its place. The original name then holds
 * the converted data, and the previous data stays under an "old" name.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace GARLATOR
{
    /// <summary>
    /// Hanterar funktioner hörande till Access-filer
    /// </summary>
    class MDBFunc
    {
        /// <summary>
        /// Returnerar arrayen med de databasfiler som vi ska hålla reda på
        /// </summary>
        public static string[] GetBSDatabaseFiles(string strDirToLookIn)
        {
            // Only builds the paths with a backslash separator: existence is not checked, and a
            // folder ending in a backslash gives a doubled separator.
            System.Collections.ArrayList dbfiles = new System.Collections.ArrayList();
           
            dbfiles.Add(strDirToLookIn + "\\" + "objekt.bsm");
            dbfiles.Add(strDirToLookIn + "\\" + "users.bsm");
            dbfiles.Add(strDirToLookIn + "\\" + "artiklar.bsm");            
            dbfiles.Add(strDirToLookIn + "\\" + "resurser.bsm");            
            dbfiles.Add(strDirToLookIn + "\\" + "kalkyl.bsm");                        

            return (string[])dbfiles.ToArray(typeof(string));
        }

        /// <summary>
        /// Returnerar sant om arrayerna är lika
        /// </summary>
        /// <param name="a1">Arrayen 1</param>
        /// <param name="a2">Arrayen 2</param>
        private static bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            // Two null arrays also count as unequal, so a null input never matches.
            if (a1 == null || a2 == null)
                return false;
            
            if (a1.Length != a2.Length)
                return false;

            for (int i = 0; i < a1.Length; i++)
            {
                if (a1[i] != a2[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returnerar vilken version datan i filen är sparad i
        /// </summary>
        public static string GetAccessDBVersion(string strDBFile)
        {
            string strRes = "Okänd";
            byte[] compare = new byte[] 
            { 
                (byte)0x00,
                (byte)0x01,
                (byte)0x00,
                (byte)0x00,

                (byte)0x53,
                (byte)0x74,
                (byte)0x61,
                (byte)0x6E,
                (byte)0x64,
                (byte)0x61,
                (byte)0x72,
                (byte)0x64,
                (byte)0x20,
                
                (byte)0x4A,
                (byte)0x65,
                (byte)0x74,
                (byte)0x20,
                
                (byte)0x44,
                (byte)0x42

                /*
                 * * 19 bytes....
                 * 00 01 00 00 53 74 61 6E 64 61 72 64 20 4A 65 74 20 44 42
                 */
            };

            // The file is only read, and others may keep it open for reading and writing. Only
            // EndOfStreamException is caught below, so other errors reach the caller.
            BinaryReader br = new BinaryReader(
                File.Open
                (strDBFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
                );

            try
            {
                //Läs 19 bytes för att se, hur denna ser ut....
                byte[] data = br.ReadBytes(19);

                // ReadBytes returns fewer bytes on a short file instead of throwing, so a file
                // under 19 bytes fails the length check here and is reported as not a valid Access
                // file.
                if (ByteArrayCompare(compare, data) == false)
                {
                    strRes = "Ingen giltig Access-fil";
                    // Returning inside try still runs finally, so the reader is closed on this
                    // path too.
                    return strRes;
                }

                //Läs fil-versionen. Den ligger på position 20
                br.BaseStream.Position = 20;
                // Reads bytes 20 to 23 as a little-endian Int32; a file shorter than 24 bytes
                // throws EndOfStreamException, which is caught below.
                int databaseVersion = br.ReadInt32();
                switch (databaseVersion)
                {
                    case 0:
                        strRes = "Access 97";
                        break;
                    case 1:
                        strRes = "Access 2000/2002";
                        break;
                    default:
                        // Any other number is shown in the text, e.g. 5 gives "Okänd (5)".
                        strRes = "Okänd (" + databaseVersion.ToString() + ")";
                        break;
                }
            }
            catch (System.IO.EndOfStreamException e)
            {
                System.Console.WriteLine("{0} caught and ignored. Using default values.", e.GetType().Name);
                strRes = "Ingen giltig Access-fil";
            }            
            finally
            {
                br.Close();
            }

            return strRes;
        }

        /// <summary>
        /// Skapar strängen för att öppna med OLE
        /// </summary>
        public static string GetOleDBConnString(string strDBFile)
        {
            string str = String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};", strDBFile);            
            return str;
        }

        /// <summary>
        /// Konverterar den aktuella DB-filen till format 2000
        /// </summary>
        public static bool ConvertAccessDBto2000(string strDBFile)
        {
            // A missing file returns false without a message; every other failure is reported in a
            // message box.
            if (System.IO.File.Exists(strDBFile) == false)
                return false;

            // lastExec names the last completed step for the error message. "0" means the COM
            // object could not be created, and "1" means compaction failed. "2" means the original
            // could not be renamed. "3" means the original is already under the old name but the
            // compacted copy was not moved into place.
            string lastExec = "0";
            object o = null;
            try
            {
                o = Activator.CreateInstance(Type.GetTypeFromProgID("JRO.JetEngine"));
                lastExec = "1";

                // For C:\db\kalkyl.bsm this gives C:\db\kalkyl tmp <stamp>.mdb, while the old name
                // below keeps the original extension.
                string sNewDBFile = Path.GetDirectoryName(strDBFile) + "\\" + Path.GetFileNameWithoutExtension(strDBFile) + " tmp " + FileFunc.Date_GetFileDateTimeString() + ".mdb";
                string sOldDBFile = Path.GetDirectoryName(strDBFile) + "\\" + Path.GetFileNameWithoutExtension(strDBFile) + " old " + FileFunc.Date_GetFileDateTimeString() + Path.GetExtension(strDBFile);

                string sOldConn = GetOleDBConnString(strDBFile);
                // Engine Type=5 makes CompactDatabase write the target in the Jet 4.0 (Access
                // 2000) format, which is what converts the file.
                string sNewConn = String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:Engine Type=5;Data Source={0};", sNewDBFile);

                //Försök kompaktera
                object[] aobj = new object[] 
                {
                    sOldConn,
                    sNewConn
                };

                //Invoke-> JRO.JetEngine.CompactDatabase
                o.GetType().InvokeMember("CompactDatabase", BindingFlags.InvokeMethod, null, o, aobj);
                lastExec = "2";

                // The original is moved aside before the copy takes its name, since File.Move
                // throws if the target path already exists.
                System.IO.File.Move(strDBFile, sOldDBFile);
                lastExec = "3";

                System.IO.File.Move(sNewDBFile, strDBFile);
                lastExec = "4";                

                //Släpp JetEngine....
                System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
                lastExec = "5";

                // Clearing o stops the finally block from releasing the COM object a second time.
                o = null;
            }
            catch (Exception e)
            {
                MessageBox.Show("Fel: steg nr " + lastExec + "\n\n" + e.Message);
                return false;
            }
            finally
            {
                if (o != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
            }

            return true;
        }
    }
}
