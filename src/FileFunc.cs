/*
 * Provides static file-system helpers for a desktop program: splitting and comparing version
 * strings, copying and deleting directory trees, finding and opening files, checking whether a
 * file is locked, reading delimited text into a DataTable, editing folder ACLs, and building and
 * writing log files. Many paths are built from the folder of the executing assembly, which
 * GetApplicationDir and several log helpers read in the same way. Many methods catch their own
 * exceptions, report them through ExceptionEx.Log, a message box or WriteToLogFile, and then
 * return a default such as false, an empty string or zero. The class has no fields, so calls share
 * no state except the files themselves. Several helpers chain: DLL_IsDLLVersionSameOrLater reads a
 * version through DLL_GetDLLFileVersion and FormatVersionString and compares it with
 * CompareVersions, CopyFileIfNewer checks locks through CheckFileStatus, and
 * DeleteDirectoryWithFiles must remove files before it can remove folders.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using GARLATOR;

internal class FileFunc
{

    #region SplitVersionString

    // ------------------ SplitVersionString -----------------
    /*	
        This function splits a version string into its different parts (major, minor,
        buildver and appprivate). 
		the major, minor and so on are all integers
		major.minor.buildver.appprirate
	*/
    public static bool SplitVersionString(string pVersionString, out int iMajor, out int iMinor, out int iBuildVer,
        out int iAppPrivate)
    {
        // All four outputs start at zero, so missing parts stay zero: "11.1" yields 11, 1, 0 and
        // 0, and any parts after the fourth are ignored. The method returns true whenever it does
        // not throw, and a null string throws at Split.
        iMajor = 0;
        iMinor = 0;
        iBuildVer = 0;
        iAppPrivate = 0;
        string[] strArr = pVersionString.Split('.');
        if (strArr.Length != 0) StrFunc.StringToInt(strArr[0], ref iMajor);
        if (strArr.Length > 1) StrFunc.StringToInt(strArr[1], ref iMinor);
        if (strArr.Length > 2) StrFunc.StringToInt(strArr[2], ref iBuildVer);
        if (strArr.Length > 3) StrFunc.StringToInt(strArr[3], ref iAppPrivate);
        return true;
    }

    #endregion

    #region FormatVersionString

    // ------------------ FormatVersionString -----------------
    /*	
        This function formats a version string so that it can be compared
            11.1.0.2 -> "11.1.0000.0002"
        first part = unchanged
        second part = unchanged
        third part = 4 digits
        fourth part = 4 digits
	*/
    public static string FormatVersionString(string pVersionString)
    {
        // "Unknown" is returned for null or empty input. DLL_GetDLLFileVersion passes
        // FileVersionInfo.FileVersion here, and that value can be null for a file without a
        // version resource.
        var vsFormatted = "Unknown";

        if (string.IsNullOrEmpty(pVersionString)) return vsFormatted;

        // The first two parts are kept as written and the last two are left-padded to four digits,
        // so "5.2.13" becomes "5.2.0013". Padding never shortens a part, so "12345" stays five
        // characters, and parts after the fourth are dropped.
        string[] strArr = pVersionString.Split('.');

        if (strArr.Length != 0) vsFormatted = strArr[0];
        if (strArr.Length > 1) vsFormatted = vsFormatted + "." + strArr[1];
        if (strArr.Length > 2) vsFormatted = vsFormatted + "." + strArr[2].PadLeft(4, '0');
        if (strArr.Length > 3) vsFormatted = vsFormatted + "." + strArr[3].PadLeft(4, '0');
        return vsFormatted;
    }

    #endregion

    #region BrowseForFolder

    // ------------------ BrowseForFolder -----------------
    public static bool BrowseForFolder(string strCaption, ref string strSelectedPath)
    {
        // The caption appears above the folder tree. A non-empty incoming path preselects that
        // folder; otherwise the dialog uses its default starting point.
        FolderBrowserDialog dlg = new FolderBrowserDialog {Description = strCaption};
        if (strSelectedPath.IsNotEmpty()) dlg.SelectedPath = strSelectedPath;
        DialogResult result = dlg.ShowDialog();
        // OK returns true even when the dialog reports a blank selection, and in that case the ref
        // argument keeps its incoming value, so the result alone does not say whether the path
        // changed. Cancel returns false and leaves the path untouched.
        if (result == DialogResult.OK)
        {
            if (!String.IsNullOrWhiteSpace(dlg.SelectedPath))
            {
                strSelectedPath = dlg.SelectedPath;
            }
            return true;
        }
        return false;
    }




    public static void MoveLogFilesToSubDir()
    {
        // Top-level .txt files in the application directory are moved into a subfolder named from
        // the ISO date followed by " Loggfiler". CreateDirectory does nothing when that folder
        // already exists, so several calls on the same day share one folder.
        string strAppDir = GetApplicationDir();
        StrFunc.AddEndingBackslash(ref strAppDir);
        string strSubDir = strAppDir + Date.GetDate(Date.DateFormatType.ISODATE) + " Loggfiler";
        Directory.CreateDirectory(strSubDir);
        StrFunc.AddEndingBackslash(ref strSubDir);

        var di = new DirectoryInfo(strAppDir);
        var files = di.GetFiles("*.txt", SearchOption.TopDirectoryOnly);
        foreach (FileInfo fi in files)
        {
            // Skip directories
            if ((fi.Attributes & FileAttributes.Directory) != 0)
            {
                continue;
            }
            // File.Move throws when the target file already exists. Nothing here catches that
            // exception, so it reaches the caller and the remaining files stay where they are.
            File.Move(fi.FullName, strSubDir + fi);
        }
    }

    public static bool TestFileExist()
    {
        // Looks for Test.txt in the directory returned by StrFunc.GetApplicationDirectory.
        string strFileName = StrFunc.GetApplicationDirectory();
        StrFunc.AddFilenameToPath(ref strFileName, "Test.txt");
        if (File.Exists(strFileName)) return (true);
        return (false);
    }

    #endregion

    #region CopyDirectory

    public static void CopyDirectory(string sourceDirName, string destDirName, BackgroundWorker backgroundWorker)
    {
        try
        {
            // The copy works in two passes. The first pass lists every file under the source,
            // including all subdirectories, and totals their sizes so that progress can be
            // expressed as a share of all bytes. The second pass copies.
            var fileInfosToCopy = new List<FileInfo>();
            var di = new DirectoryInfo(sourceDirName);
            long totalBytes = 0;
            var files = di.GetFiles("*.*", SearchOption.AllDirectories);
            foreach (FileInfo fi in files)
            {
                // Skip directories
                if ((fi.Attributes & FileAttributes.Directory) != 0)
                {
                    continue;
                }
                fileInfosToCopy.Add(fi);
                totalBytes += fi.Length;
            }
            StrFunc.AddEndingBackslash(ref sourceDirName);
            StrFunc.AddEndingBackslash(ref destDirName);
            // Once both paths end with a backslash, the source length is the prefix to strip. With
            // source C:\a the prefix is "C:\a\" (5 characters), so C:\a\sub\f.txt becomes
            // sub\f.txt and is written to the destination plus sub\f.txt.
            int nStartNrOfSourceChars = sourceDirName.Length;
            long totalBytesCopied = 0;
            foreach (FileInfo fi in fileInfosToCopy)
            {
                try
                {
                    string path = fi.FullName.Substring(nStartNrOfSourceChars);
                    string newDest = destDirName + path;
                    // Progress is reported before each copy, from the bytes already copied: with
                    // 200 bytes in total and 50 done, the worker reports 25 together with the
                    // destination path. ReportProgress throws unless the worker has progress
                    // reporting enabled.
                    if (backgroundWorker != null) backgroundWorker.ReportProgress((int) (totalBytesCopied/(float) totalBytes*100), newDest);
                    string strDir = newDest.GetDirectoryName();
                    // CreateDirectory builds every missing level of the destination folder, so the
                    // tree is recreated file by file. Empty source folders are not recreated
                    // because only files are visited.
                    Directory.CreateDirectory(strDir);
                    // Existing destination files are overwritten.
                    File.Copy(fi.FullName, newDest, true);
                }
                catch
                {
                    // If file is in use, ignore
                }
                // The byte count advances even when a copy failed and was skipped, so the
                // percentage keeps moving toward 100.
                totalBytesCopied += fi.Length;
            }
        }
        catch (Exception ex)
        {
            // Only errors outside the per-file loop reach this handler, such as a failure to list
            // the source tree, and in that case nothing has been copied.
            ExceptionEx.Log("(CopyDirectory) " + StringExt.BR(1) + ex.Message, false, true);
        }
    }

    /// <summary>
    /// Copies one directory level per call and recurses into subdirectories when asked. Unlike the
    /// progress overload it never overwrites, so running it again only fills in missing files.
    /// </summary>
    public static void CopyDirectory(string sourceDirName, string destDirName, bool copySubDirs)
    {
        try
        {
            var dir = new DirectoryInfo(sourceDirName);
            // A missing source raises DirectoryNotFoundException, and the handler below logs it,
            // so callers get a log entry instead of an exception.
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // The subdirectory list is read before the destination is created, so a destination
            // nested inside the source is not part of this level's list.
            DirectoryInfo[] dirs = dir.GetDirectories();
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // Files already present at the destination are skipped whatever their dates. The
                // false flag on CopyTo would make an existing target throw in any case.
                if (File.Exists(temppath)) continue;
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // Each recursion level has its own try, so a failure in one subdirectory is
                    // logged there and the loop continues with the next sibling.
                    CopyDirectory(subdir.FullName, temppath, copySubDirs);
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(CopyDirectory) " + StringExt.BR(1) + ex.Message, false, true);
        }
    }

    #endregion CopyDirectory

    #region GetFileContentSignature

    /// <summary>
    /// Convenience form that discards the header text.
    /// </summary>
    public static string GetFileContentSignature(string strFilename)
    {
        string strHeader = "";
        return GetFileContentSignature(strFilename, ref strHeader);
    }

    // ------------------- GetFileContentSignature ---------------------
    /*
		Reads the file content and evaluates the file type from the file content
			.exe = "EXE"

	*/
    public static string GetFileContentSignature(string strFilename, ref string strHeader)
    {
        // Both outputs start empty, so a failed read leaves the caller with an empty type and an
        // empty header.
        strHeader = "";
        string strFileContentType = "";
        try
        {
            // Only the first 30 bytes are read, one character each (ISO-8859-1), and they are
            // returned through strHeader. No match or a read error gives an empty type.
            var sr = new StreamReader(strFilename, Encoding.GetEncoding("ISO-8859-1"), false);
            // The reader is created with byte-order-mark detection turned off, so a leading mark
            // stays among the characters. Under ISO-8859-1 every byte read becomes exactly one
            // character.
            var charArr = new char[30];
            int nCharRead = sr.Read(charArr, 0, 30);
            sr.Close();
            string strHeader2 = "";
            // Only the nCharRead characters actually read are copied, so a 10-byte file yields a
            // 10-character header rather than 30.
            for (int i = 0; i < nCharRead; i++) strHeader2 += charArr[i].ToString();
            strHeader = strHeader2;
            // Signatures are tested in order and the first matching prefix wins. Two different
            // prefixes each lead to GIF, two others each lead to TIF, and any header that matches
            // none leaves the type empty.
            if (strHeader2.StartsWith("%PDF"))
                strFileContentType = "PDF";
            else if (strHeader2.StartsWith("MZ"))
                strFileContentType = "EXE";
            else if (strHeader2.StartsWith("BM"))
                strFileContentType = "BMP";
            else if (strHeader2.StartsWith("?_"))
                strFileContentType = "HLP";
            else if (strHeader2.StartsWith("ÿØÿ"))
                strFileContentType = "JPG";
            else if (strHeader2.StartsWith("GIF87a"))
                strFileContentType = "GIF";
            else if (strHeader2.StartsWith("GIF89a"))
                strFileContentType = "GIF";
            else if (strHeader2.StartsWith("II*\0"))
                strFileContentType = "TIF";
            else if (strHeader2.StartsWith("MM\0*"))
                strFileContentType = "TIF";
            else if (strHeader2.StartsWith("\x89PNG\r\n"))
                strFileContentType = "PNG";
        }
        catch (Exception exc)
        {
            // A read failure, such as a missing file, is logged here, and the method then falls
            // through to return the empty type.
            ExceptionEx.Log("(GetFileContentSignature) " + StringExt.BR(1) + exc.Message, true, false);
        }
        return strFileContentType;
    }

    #endregion GetFileContentSignature

    #region DLL_GetDLLFileVersion

    public static string DLL_GetDLLFileVersion(string strDLLFile)
    {
        try
        {
            // FileVersionInfo reads the version resource of any file path, not only libraries. The
            // raw FileVersion string is normalised by FormatVersionString, so a file without a
            // version yields "Unknown" rather than an empty string.
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(strDLLFile);
            string strVersion = FormatVersionString(myFileVersionInfo.FileVersion);
            return (strVersion);
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.DLL_GetDLLFileVersion) " + StringExt.BR(1) + ex.Message, true, false);
        }
        // The empty string is reached only after a caught exception. DLL_IsDLLVersionSameOrLater
        // treats that empty result as acceptable.
        return "";
    }

    #endregion DLL_GetDLLFileVersion

    #region CompareVersions

    public static int CompareVersions(string strVer1, string strVer2)
    {
        int nMajor1 = 0;
        int nMinor1 = 0;
        int nBuildVer1 = 0;
        int nAppPrivate1 = 0;
        SplitVersionString(strVer1, out nMajor1, out nMinor1, out nBuildVer1, out nAppPrivate1);
        int nMajor2 = 0;
        int nMinor2 = 0;
        int nBuildVer2 = 0;
        int nAppPrivate2 = 0;
        SplitVersionString(strVer2, out nMajor2, out nMinor2, out nBuildVer2, out nAppPrivate2);
        if (nMajor1 < nMajor2) return (-1);
        if (nMajor1 > nMajor2) return (1);
        if (nMinor1 < nMinor2) return (-1);
        if (nMinor1 > nMinor2) return (1);
        if (nBuildVer1 < nBuildVer2) return (-1);
        if (nBuildVer1 > nBuildVer2) return (1);
        if (nAppPrivate1 < nAppPrivate2) return (-1);
        if (nAppPrivate1 > nAppPrivate2) return (1);
        return (0);
    }

    #endregion CompareVersions

    #region DLL_IsDLLVersionSameOrLater

    public static bool DLL_IsDLLVersionSameOrLater(string strDLLFile, string strVersionToCompareAgainst)
    {
        // The file's version arrives already formatted by FormatVersionString, and CompareVersions
        // splits it into numbers again.
        string strDLLFileVersion = DLL_GetDLLFileVersion(strDLLFile);
        // An empty version means the lookup threw. The method then answers true, so a file whose
        // version cannot be read passes the check.
        if (strDLLFileVersion.IsEmpty()) return true;

        // Using >= 0 makes an equal version count as same-or-later.
        return CompareVersions(strDLLFileVersion, strVersionToCompareAgainst) >= 0;
    }

    #endregion DLL_IsDLLVersionSameOrLater

    #region DLL_GetAssemblyLocation

    // -------------------- DLL_GetAssemblyLocation ---------------------
    // Denna metod returnerar path och filnamn för den DLL som innehåller
    // angiven klass. Anges en klass som finns i ett befintligt projekt returneras
    // sökvägen och filnamnet för den projektet som projektet har.
    // Finns t.ex ett projekt med namnet MyProject.Base och man skickar typeof(MyConfiguration)
    // så kommer strAssemblyLocation att anta värdet D:\work\MyProject.Base\bin\Debug\MyProject.Base.DLL
    public static string DLL_GetAssemblyLocation(System.Type type)
    {
        try
        {
            // Assembly.GetAssembly returns the assembly that defines the type. A null type throws,
            // and the exception is logged, giving an empty string.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetAssembly(type);
            return (asm.Location);
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.DLL_GetAssemblyLocation) " + StringExt.BR(1) + ex.Message, true, false);
        }
        return "";
    }

    #endregion DLL_GetAssemblyLocation

    #region Date_GetFileDateString

    public static string Date_GetFileDateString()
    {
        try
        {
            // The D4 and D2 format specifiers zero-pad the numbers, so month 7 and day 5 print as
            // 07 and 05. The result is a fixed-width year-month-day text that sorts in date order.
            DateTime t = DateTime.Now;
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("{0:D4}-{1:D2}-{2:D2}", t.Year, t.Month, t.Day);
            return (sb.ToString());
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.Date_GetFileDateString) " + StringExt.BR(1) + ex.Message, true, true);
        }
        return "";
    }

    #endregion Date_GetFileDateString

    #region Date_GetFileDateTimeString

    // Returnerar ett datum i formatet "2013-07-19 13_55_22" Ingen prefix eller suffix
    // Formatet går ej att ändra manuellt.
    public static string Date_GetFileDateTimeString()
    {
        try
        {
            // ReSharper disable once UseObjectOrCollectionInitializer
            DateTime t = DateTime.Now;
            var sb = new System.Text.StringBuilder();
            // The time uses underscores instead of colons because colons are not allowed in
            // Windows file names. The fixed widths keep names that carry this stamp in
            // chronological order when they are sorted as text, which matters to the name sort in
            // DeleteLogFiles.
            sb.AppendFormat("{0:D4}-{1:D2}-{2:D2} {3:D2}_{4:D2}_{5:D2}", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
            return (sb.ToString());
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.Date_GetFileDateTimeString) " + StringExt.BR(1) + ex.Message, true, true);
        }
        return "";
    }

    #endregion Date_GetFileDateTimeString

    #region FileExistInAppDir

    public static bool FileExistInAppDir(string strFilenameWithoutPath)
    {
        // Joins the bare file name to the directory of the executing assembly through
        // StrFunc.AddFilenameToPath.
        string strFilename = GetApplicationDir();
        StrFunc.AddFilenameToPath(ref strFilename, strFilenameWithoutPath);
        if (File.Exists(strFilename)) return (true);
        return (false);
    }

    // ------------------- GetFileWriteTime ---------------------
    public static string GetFileWriteTime(string strFilePathName)
    {
        string d = "";
        // A missing file gives an empty string instead of an exception. Otherwise the last write
        // time is formatted with the ISODATE format type.
        if (File.Exists(strFilePathName))
        {
            DateTime aDate = File.GetLastWriteTime(strFilePathName);
            d = aDate.FormatDate(Date.DateFormatType.ISODATE);
        }
        return (d);
    }

    // ------------------- GetFileInAppDirWriteTime ---------------------
    public static string GetFileInAppDirWriteTime(string strFileName)
    {
        string strPath = GetApplicationDir();
        // Same as GetFileWriteTime, for a file in the application directory.
        strPath = StrFunc.AddFilenameToPath2(strPath, strFileName);
        return (GetFileWriteTime(strPath));
    }

    public static bool CopyFileIfNewer(string strSourceDir, string strTargetDir, string strFileName, string strLogFile)
    {
        // Returns false in three cases: the source is missing, the target is already at least as
        // new, or the target is locked. True follows a completed copy and also follows a caught,
        // logged exception.
        string strSourceFile = StrFunc.AddFilenameToPath2(strSourceDir, strFileName);
        // Each logging call here is guarded by IsNotEmpty. The three-argument WriteToLogFile also
        // returns at once on an empty name, so the unguarded calls below have no effect when no
        // log file is given.
        if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, " Filen som skall kontrolleras: " + strSourceFile, true);
        try
        {
            if (!File.Exists(strSourceFile))
            {
                if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, " Filen som skall kopieras existerar inte: " + strSourceFile, true);
                // Filen som ska uppdateras saknas. Ett normaltillstånd. Tomt retirr
                return false;
            }
            string strTargFile = StrFunc.AddFilenameToPath2(strTargetDir, strFileName);
            // A missing target is copied without any date or lock check. File.Copy without the
            // overwrite flag throws if the target appears in the meantime, and the catch below
            // logs that.
            if (!File.Exists(strTargFile))
            {
                if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, " Destionationsfilen saknas och skall kopieras. Källa: " + strSourceFile + " Destination: " + strTargFile, true);
                File.Copy(strSourceFile, strTargFile);
            }
            else
            {
                DateTime sourceWriteTime = File.GetLastWriteTime(strSourceFile);
                DateTime targetWriteTime = File.GetLastWriteTime(strTargFile);
                // Equal timestamps count as up to date, so only a strictly newer source is copied.
                // The comparison uses the local last-write times of both files.
                if (sourceWriteTime <= targetWriteTime)
                {
                    WriteToLogFile(strLogFile,
                        " Destionationsfilen är up to date (Source: " + strSourceFile + " " +
                        sourceWriteTime.FormatDate(Date.DateFormatType.FT_DATETIME_HMS) + "  Destination: " + strTargFile + " " +
                        targetWriteTime.FormatDate(Date.DateFormatType.FT_DATETIME_HMS), true);
                    return false;
                }
                // Kolla om filen är låst innan vi ska skriva den
                if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, " Filen är nyare och skall kopieras. Källa: " + strSourceFile + " Destination: " + strTargFile, true);
                bool bLocked = false;
                // CheckFileStatus tries to open the target with no sharing. Any other open handle,
                // or any other failure to open, sets the flag, and the copy is skipped.
                CheckFileStatus(strTargFile, ref bLocked);
                if (bLocked)
                {
                    WriteToLogFile(strLogFile, " Filen är låst och kan inte kopieras. Låst målfil: " + strTargFile, true);
                    // Om den är låst returnerar vi false
                    return false;
                }
                // Overwriting is allowed here because the target is known to exist and to be older
                // than the source.
                File.Copy(strSourceFile, strTargFile, true);
            }
        }
        catch (Exception ex)
        {
            // When a log file is given the exception goes only there; otherwise it goes to
            // ExceptionEx.Log.
            if (strLogFile.IsNotEmpty())
            {
                WriteToLogFile(strLogFile, " Exception i FileFunc.CopyFileIfNewer: " + ex.Message + "\r\n" + "   Fil: " + strFileName, true);
            }
            else
            {
                ExceptionEx.Log("(FileFunc.CopyFileIfNewer) " + StringExt.BR(1) + ex.Message, false, true);
            }
        }
        return true;
    }

    // ------------------- CopyGdPictFilesIfNewer ---------------------
    public static bool CopyGdPictFilesIfNewer(string strSourceDir, int iVersion, string strLogFile)
    {
        // An empty source directory returns false at once. Any version other than 9 or 14 copies
        // nothing and still returns true, and the results of the individual copies are not passed
        // on.
        if (strSourceDir.IsEmpty()) return false;
        System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
        // Files are copied to the folder of the assembly that contains this code, taken from its
        // Location.
        string strTargetDir = Path.GetDirectoryName(asm.Location);

        switch (iVersion)
        {
            case 9:
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.9.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.9.xml", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.9.barcode.1d.writer.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.9.filters.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.9.image.gdimgplug.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.9.jbig2.encoder.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.9.PDF.dll", strLogFile);
                break;
            case 14:
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.14.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.14.xml", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.14.barcode.1d.reader.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.14.barcode.2d.reader.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.14.filters.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.14.image.gdimgplug.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.14.Imaging.Rendering.Skia.dll", strLogFile);
                CopyFileIfNewer(strSourceDir, strTargetDir, "GdPicture.NET.14.jbig2.encoder.dll", strLogFile);
                break;
        }
        return true;
    }

    // Samma som metoden ovan men utan loggfil
    public static bool CopyFileIfNewer(string strSourceDir, string strTargetDir, string strFileName)
    {
        // An empty log name turns every logging call inside into a no-op.
        return CopyFileIfNewer(strSourceDir, strTargetDir, strFileName, "");
    }

    #endregion FileExistInAppDir

    #region DeleteSafe

    // --------------------- DeleteSafe ---------------------------
    public static bool DeleteSafe(string strFileName, string strErrorLogFile)
    {
        try
        {
            // A file that does not exist counts as success. Only an exception from Delete returns
            // false, after the exception is written to the given error log.
            if (File.Exists(strFileName)) File.Delete(strFileName);
        }
        catch (Exception ex)
        {
            WriteToLogFile(strErrorLogFile, "DeleteSafe fil:" + strFileName + "\r\n" + ex.Message, true);
            return (false);
        }
        return (true);
    }

    #endregion DeleteSafe

    #region DeleteDirectoryWithFiles

    // Delete all including files
    public static void DeleteDirectoryWithFiles(string target_dir)
    {
        // Deletion runs in two phases because Directory.Delete with recursion off removes only
        // empty folders. First every file in the tree is removed, then the empty folders are
        // removed from the bottom up.
        try
        {
            // Delete all files in dir
            DeleteDirectoryFiles(target_dir);

            // Delete all in dir
            while (Directory.Exists(target_dir))
            {
                // Each DeleteDirectoryDirs call removes the current leaf folders, one level per
                // pass. For a\b\c the first pass removes c, the second removes b and the third
                // removes a itself. The loop ends only once the target no longer exists.
                DeleteDirectoryDirs(target_dir);
            }
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.DeleteDirectoryWithFiles) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Katalog: " + target_dir, true, true);
        }
    }

    // Deletes the directory one level
    private static void DeleteDirectoryDirs(string target_dir)
    {
        try
        {
            // A folder with no subfolders is deleted, which also requires it to hold no files;
            // otherwise the call recurses into each child. The parent is not rechecked after its
            // children are gone, which is why the caller loops.
            if (Directory.Exists(target_dir))
            {
                string[] dirs = Directory.GetDirectories(target_dir);
                if (dirs.Length == 0)
                    Directory.Delete(target_dir, false);
                else
                {
                    foreach (string dir in dirs)
                        DeleteDirectoryDirs(dir);
                }
            }
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.DeleteDirectoryDirs) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Katalog: " + target_dir, true, true);
        }
    }

    public static void EmptyDirectory(string target_dir)
    {
        try
        {
            // Removes everything inside the folder but keeps the folder itself: top-level files
            // first, then each subfolder with all of its content. One try covers every step, so
            // the first failure stops the rest.
            var dirInfo = new DirectoryInfo(target_dir);
            foreach (FileInfo file in dirInfo.GetFiles("*.*")) file.Delete();
            foreach (DirectoryInfo subDirectory in dirInfo.GetDirectories("*.*")) subDirectory.Delete(true);
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.DeleteDirectoryWithFiles2) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Katalog: " + target_dir, true, true);
        }
    }

    #endregion DeleteDirectoryWithFiles

    #region FindRecursive

    public static bool FindFiles(string strDir, string strFileSuffix, ArrayList arrFiles)
    {
        // The pattern argument can hold several search patterns separated by '?', for example
        // "*.pdf?*.tif", and each is searched in turn. Because '?' serves as the separator, it
        // cannot act as a single-character wildcard here.
        string[] suffixArr = strFileSuffix.Split('?');
        try
        {
            foreach (string suffix in suffixArr)
            {
                // Existence is checked for each pattern, so a missing folder returns false before
                // anything is added.
                var dirInfo = new DirectoryInfo(strDir);
                if (!dirInfo.Exists) return false;
                // Results are appended to the caller's list without clearing it, and only the top
                // folder is searched. Overlapping patterns add the same path twice.
                foreach (FileInfo fileInfo in dirInfo.GetFiles(suffix)) arrFiles.Add(fileInfo.FullName);
            }
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.FindFiles)".bra(1) + ex.Message, true, true);
        }

        // True is also returned after a logged exception, so false means only that the folder is
        // missing.
        return (true);
    }

    // Returnerar bara den första filen som hittas
    public static string FindFirstFile(string strDir, string strFileSuffix, bool bThrowException)
    {
        string strFile = "";
        try
        {
            // The result is the first element in the order GetFiles returned, and that order is
            // set by the file system. An empty string means nothing matched or the folder is
            // missing.
            var arrFiles = new ArrayList();
            bool bRes = FileFunc.FindFiles(strDir, strFileSuffix, arrFiles);
            if (bRes && arrFiles.Count >= 1)
            {
                strFile = (string) arrFiles[0];
            }
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.FindFirstFile)".bra(1) + ex.Message, bThrowException, true);
        }
        return (strFile);
    }

    // ---------------------- FindFiles -------------------------
    public static bool FindFiles(string strDir, string strFileSuffix, List<string> list)
    {
        try
        {
            // Takes a single pattern with no '?' splitting and appends the full paths to the given
            // list.
            var dirInfo = new DirectoryInfo(strDir);
            if (!dirInfo.Exists) return (false);
            foreach (FileInfo fileInfo in dirInfo.GetFiles(strFileSuffix)) list.Add(fileInfo.FullName);
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.FindFiles)".bra(1) + ex.Message, true, true);
        }
        return (true);
    }
    #endregion FindRecursive

    #region SetFileSystemAccessRights

    // Utifrån denna forumtråd
    // http://connect.microsoft.com/VisualStudio/feedback/details/288416/c-fxcop-does-not-handle-canonical-acls-correctly
    private static void CanonicalizeDacl(System.Security.AccessControl.NativeObjectSecurity objectSecurity)
    {
        try
        {
            // The null check throws inside the try, so a null argument ends up in the log rather
            // than at the caller.
            if (objectSecurity == null)
            {
                throw new ArgumentNullException("objectSecurity");
            }

            // An ACL that is already canonical is left alone, so the SDDL round trip below happens
            // only when reordering is needed.
            if (objectSecurity.AreAccessRulesCanonical)
            {
                return;
            }

            // Works on a raw copy of the access section in SDDL form. The reordered list is
            // written back through the same text form at the end.
            var descriptor = new RawSecurityDescriptor(objectSecurity.GetSecurityDescriptorSddlForm(AccessControlSections.Access));

            // DACL ordering test is based on the sample code from http://technet.microsoft.com/en-us/magazine/ee361593.aspx
            // DACL order rules: 
            // * Access-denied on the object 
            // * Access-denied on a child or property 
            // * Access-allowed on the object 
            // * Access-allowed on a child or property 
            // * All inherited ACEs 

            var deniedObjectAces = new List<CommonAce>();
            var deniedAces = new List<CommonAce>();
            var inheritedAces = new List<CommonAce>();
            var allowedAces = new List<CommonAce>();
            var allowedObjectAces = new List<CommonAce>();

            // Each ACE goes into at most one of five lists, and each list keeps the original
            // order. An ACE of a type not named in the switch goes into none of them.
            foreach (CommonAce ace in descriptor.DiscretionaryAcl)
            {
                // First, all inherited ACEs   Åtgärdat denna felaktighet eftersom System-default ACL annars hamnade främst och förstörde hela säkerhetssystemet
                if ((ace.AceFlags & AceFlags.Inherited) == AceFlags.Inherited)
                {
                    inheritedAces.Add(ace);
                    continue;
                }

                // Then everything else
                switch (ace.AceType)
                {
                    case AceType.AccessAllowed:
                        allowedAces.Add(ace);
                        break;

                    case AceType.AccessDenied:
                        deniedAces.Add(ace);
                        break;

                    case AceType.AccessAllowedObject:
                        allowedObjectAces.Add(ace);
                        break;

                    case AceType.AccessDeniedObject:
                        deniedObjectAces.Add(ace);
                        break;
                }
            }

            // aceIndex counts every insert, so after the five lists are appended it can be
            // compared with the original number of entries.
            int aceIndex = 0;
            RawAcl newDacl = new RawAcl(descriptor.DiscretionaryAcl.Revision, descriptor.DiscretionaryAcl.Count);
            deniedAces.ForEach(x => newDacl.InsertAce(aceIndex++, x));
            deniedObjectAces.ForEach(x => newDacl.InsertAce(aceIndex++, x));
            allowedAces.ForEach(x => newDacl.InsertAce(aceIndex++, x));
            allowedObjectAces.ForEach(x => newDacl.InsertAce(aceIndex++, x));
            inheritedAces.ForEach(x => newDacl.InsertAce(aceIndex++, x));

            // If any ACE was left out of all five lists, the counts differ and the method returns
            // without writing anything, so the reordering never shortens the ACL.
            if (aceIndex != descriptor.DiscretionaryAcl.Count)
            {
                return;
            }

            // Only the access section is written back. Owner, group and audit settings of the
            // object are not part of this write.
            descriptor.DiscretionaryAcl = newDacl;
            objectSecurity.SetSecurityDescriptorSddlForm(descriptor.GetSddlForm(AccessControlSections.Access),
                AccessControlSections.Access);
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.CanonicalizeDacl) " + StringExt.BR(1) + ex.Message, true, true);
        }
    }

    public static void SetFileSystemAccessRights(string target_dir, string strUserName,
        FileSystemRights fsRights, AccessControlType accessCtrl)
    {
        // strFrom names the current stage and is included in the log message, so a failure can be
        // traced to reading, reordering or saving the ACL.
        string strFrom = "";
        try
        {
            var dSecurity = new DirectoryInfo(target_dir);
            strFrom = "GetAccessControl";
            DirectorySecurity acl = dSecurity.GetAccessControl();
            strFrom = "AddAccessRule";
            // The DACL is put in canonical order and saved before the new rule is added, because
            // the access-rule methods refuse to modify a list that is not in canonical order.
            CanonicalizeDacl(acl);
            dSecurity.SetAccessControl(acl);

            // The rule applies to the folder and is inherited by its subfolders and files, since
            // both inheritance flags are set with no propagation limits. accessCtrl decides
            // whether the rule allows or denies.
            acl.AddAccessRule(new FileSystemAccessRule(strUserName, fsRights,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                accessCtrl));
            strFrom = "SetAccessControl";
            dSecurity.SetAccessControl(acl);
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.SetFileSystemAccessRights) " + strFrom + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Katalog: " + target_dir + StringExt.BR(1) + "Användare: " + strUserName, true, true);
        }
    }

    public static FileSystemRights GetFileSystemAccessRights(string target_dir, string strUserName)
    {
        try
        {
            var dSecurity = new DirectoryInfo(target_dir);
            DirectorySecurity acl = dSecurity.GetAccessControl();
            string strUserNameLower = strUserName.ToLower();
            foreach (
                FileSystemAccessRule fsRule in acl.GetAccessRules(true, true, typeof (NTAccount)))
            {
                string strUserNameInThisRule = fsRule.IdentityReference.Value.ToLower();
                if (strUserNameInThisRule == strUserNameLower) return (fsRule.FileSystemRights);
            }
        }
        catch (Exception ex)
        {
            // Put up an error message
            ExceptionEx.Log("(FileFunc.SetFileSystemAccessRights) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Katalog: " + target_dir + StringExt.BR(1) + "Användare: " + strUserName, true, true);
        }
        // Zero, meaning no rights, is returned when no rule names the account.
        return ((FileSystemRights) 0);
    }

    // Parametern strUserNameToLookFor kan vara t ex
    // * Begynnande stjärna: regelns användarnamn ska innehålla resten, t ex *DOMAIN\GROUP_NAME
    // Ej stjärna: exakt samma tecken som DOMAIN\GROUP_NAME
    public static bool GetFileSecurityStatus(string target_dir, string strUserNameToLookFor, FileSystemRights rightsToCheckFor)
    {
        try
        {
            // An empty folder argument returns false without touching the file system.
            if (string.IsNullOrEmpty(target_dir)) return (false);
            var dSecurity = new DirectoryInfo(target_dir);
            DirectorySecurity acl = dSecurity.GetAccessControl();
            // With a leading star, the rest of the name must appear anywhere in the rule's account
            // name, so "*GROUP_NAME" matches "DOMAIN\GROUP_NAME". Without the star the names must
            // be equal. Both comparisons are case-sensitive.
            bool bStartWithStar = strUserNameToLookFor.StartsWith("*");
            string strSearchName = string.Empty;
            if (bStartWithStar) strSearchName = strUserNameToLookFor.Substring(1);
            foreach (
                FileSystemAccessRule fsRule in acl.GetAccessRules(true, true, typeof (NTAccount)))
            {
                string strUserNameInThisRule = fsRule.IdentityReference.Value;
                string strRightsInThisRule = fsRule.FileSystemRights.ToString();
                if (string.IsNullOrEmpty(strUserNameInThisRule) || string.IsNullOrEmpty(strRightsInThisRule))
                {
                    // Gå till nästa
                }
                else if (bStartWithStar)
                {
                    // The rights must equal the requested value exactly, flag for flag, so a rule
                    // granting FullControl does not satisfy a check for ReadAndExecute.
                    if (strUserNameInThisRule.Contains(strSearchName))
                    {
                        // Kolla även att rättigheterna stämmer
                        if (fsRule.FileSystemRights == rightsToCheckFor)
                            return (true);
                    }
                }
                else
                {
                    if (strUserNameToLookFor == strUserNameInThisRule)
                    {
                        // Kolla även att rättigheterna stämmer
                        if (fsRule.FileSystemRights == rightsToCheckFor)
                            return (true);
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // Put up an error message
            ExceptionEx.Log("(FileFunc.GetFileSecurityStatus) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Katalog: " + target_dir, true, true);
        }
        // False covers three cases: no matching rule, a matching rule with other rights, and a
        // logged exception.
        return (false);
    }


    #endregion SetFileSystemAccessRights

    #region DeleteDirectoryFiles

    // Deletes only the files in the directory
    public static void DeleteDirectoryFiles(string target_dir)
    {
        try
        {
            // ============ Delete all files ============
            string[] filen = Directory.GetFiles(target_dir);
            // Both lists are taken before anything is deleted. Each file's attributes are reset to
            // Normal first, so read-only files can also be deleted.
            string[] dirs = Directory.GetDirectories(target_dir);
            foreach (string file in filen)
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            // ========== Delete all sub directories ==========
            foreach (string dir in dirs)
            {
                // Folders are kept, and only files are removed at every depth. Each level has its
                // own try, so a failure inside one subfolder is logged there and its siblings are
                // still processed. A failure at this level skips the files and subfolders not yet
                // reached.
                DeleteDirectoryFiles(dir);
            }
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.DeleteDirectoryFiles) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Katalog: " + target_dir, true, true);
        }
    }

    #endregion DeleteDirectoryFiles

    #region DeleteAllFiles

    public static void DeleteAllFiles(ArrayList arrFiles)
    {
        try
        {
            // Paths are deleted in list order under a single try, so the first failure stops the
            // loop and the files deleted before it stay deleted.
            for (int i = 0; i < arrFiles.Count; i++)
            {
                string strFile = (string) arrFiles[i];
                File.Delete(strFile);
            }
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.DeleteAllFiles) " + StringExt.BR(1) + ex.Message, true, true);
        }
    }

    #endregion DeleteAllFiles

    #region RunRegsvr32

    public static bool RunRegsvr32(string strFileToRegister, bool bSilent, bool bUnregister)
    {
        string strFileInfo = "";
        try
        {
            // regsvr32 [/u]  [/s] file.dll
            strFileInfo = null;
            // Starting from null works because string concatenation treats null as empty. Silent
            // plus unregister gives /s /u "C:\x.dll", and the path is always quoted so that spaces
            // in it survive.
            if (bSilent) strFileInfo += "/s ";
            if (bUnregister) strFileInfo += "/u ";
            strFileInfo = strFileInfo + "\"" + strFileToRegister + "\"";
            var proc = new Process();
            proc.StartInfo.FileName = "regsvr32.exe";
            proc.StartInfo.Arguments = strFileInfo;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.RedirectStandardOutput = true;
            bool started = proc.Start();
            if (!started) return (false);
            // Blocks until regsvr32 exits. Its exit code is not read, so true means only that the
            // process ran or that an exception was logged, and false means Start reported that no
            // process was started.
            proc.WaitForExit();
            proc.Close();
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.RunRegsvr32) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "FileToRegister: " + strFileToRegister + StringExt.BR(1) + "fileinfo: " + strFileInfo, true, true);
        }
        return (true);
    }

    #endregion RunRegsvr32

    #region CheckFileStatus

    public static void CheckFileStatus(string strFile, ref bool bLocked)
    {
        try
        {
            // Wraps the four-argument form and discards the time and size.
            DateTime mTime = default(DateTime);
            long lFileSize = 0;
            CheckFileStatus(strFile, ref mTime, ref lFileSize, ref bLocked);
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.CheckFileStatus) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "File: " + strFile, true, true);
        }
    }

    #endregion CheckFileStatus

    #region OpenOfficeFile

    public static bool OpenOfficeFile(string strFileToOpen, string strLogFile)
    {
        // The two-argument log call writes without a timestamp but ends the entry with a line
        // break.
        if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, "OpenOfficeFil: " + strFileToOpen);

        string strParameters = string.Empty;
        string strExe = string.Empty;
        try
        {
            string strExtension = string.Empty;
            // The switch below compares against upper-case extensions with no dot.
            if (!string.IsNullOrEmpty(strFileToOpen)) strExtension = StrFunc.GetExtension(strFileToOpen);
            if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, "Avgör vilket program: " + strExtension);
            // An unknown extension returns false at once, without trying the fallback below.
            switch (strExtension)
            {
                case "PPTX":
                    strExe = "PowerPnt.exe";
                    break;
                case "XLSM":
                case "XLSX":
                case "XLS":
                case "CSV":
                    strExe = "Excel.exe";
                    break;
                case "DOC":
                case "DOCX":
                    strExe = "WinWord.exe";
                    break;
                default:
                    return (false);
            }
            strParameters = "\"" + strFileToOpen + "\"";
            if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, "FileFunc.OpenOfficeFile (via Process.Start) Startar: " + strExe + " Parameter: " + strParameters);
            // Process.Start resolves the executable name, and WaitForInputIdle then waits up to
            // 10,000 ms for the program to be ready for input. Any exception in this attempt,
            // including one from that wait, skips to the fallback.
            Process theProcess = Process.Start(strExe, strParameters);
            // Check if process started
            theProcess.WaitForInputIdle(10000);

            // Check if process != null
            if (theProcess == null)
            {
                WriteToLogFile(strLogFile, "Process.Start genererade en process= null");
                return (false);
            }

            // Check if process started
            if (theProcess.HasExited)
            {
                // A process that exited during the wait counts as a failure, and false is returned
                // without trying the fallback.
                WriteToLogFile(strLogFile, "Process Has Exited");
                return (false);
            }
            return (true);
        }
        catch (System.Exception ex)
        {
            // Om det blir fel (t ex kan inte start process p g a safer)
            // försöker vi med den gammalmodiga versionen
            ExceptionEx.Log("(FileFunc.OpenOfficeFile) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "File: " + strFileToOpen, false, true);
        }

        // Om vi kommer hit har något gått fel, prova då det gamla sättet
        try
        {
            // The fallback hands the quoted path string to Process.Start. The method returns true
            // whether or not this second attempt succeeds.
            if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, "Startar: " + strParameters);
            Process.Start(strParameters);
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.OpenOfficeFile 1) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "File: " + strFileToOpen, true, true);
        }

        return (true);
    }

    #endregion OpenOfficeFile

    #region OpenFile

    public static bool OpenFile(string strFileToOpen, string strLogFile)
    {
        // A missing file returns false without logging.
        if (!File.Exists(strFileToOpen)) return (false);

        bool rv = false;
        if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, "FileFunc.OpenFile (using UseShellExecute): " + strFileToOpen);
        try
        {
            var proc = new Process();
            proc.StartInfo.FileName = strFileToOpen;
            proc.StartInfo.UseShellExecute = true;
            // With UseShellExecute the file opens in the program associated with its type. Start
            // can return false when no new process was started, and that value is returned as is.
            rv = proc.Start();
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.OpenFile) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "File: " + strFileToOpen, true, true);
        }
        return rv;
    }

    public static bool OpenFileEx(string strFiletoExecute, string strFileToOpen, bool bUseRunAs, string strLogFile, bool bCheckFileToOpen = true)
    {
        // When bCheckFileToOpen is false, the argument need not be an existing file, so any
        // argument text can be passed to the executable.
        if (bCheckFileToOpen && !File.Exists(strFileToOpen)) return false;
        
        bool rv = false;
        if (strLogFile.IsNotEmpty()) WriteToLogFile(strLogFile, "FileFunc.OpenFile (using UseShellExecute): " + strFileToOpen);
        try
        {
            var proc = new Process();
            proc.StartInfo.FileName = strFiletoExecute;
            // The runas verb asks the shell to start the program elevated. This verb needs
            // UseShellExecute, which is set below.
            if (bUseRunAs) proc.StartInfo.Verb = "runas";
            proc.StartInfo.Arguments = strFileToOpen;
            proc.StartInfo.UseShellExecute = true;
            rv = proc.Start();
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.OpenFile) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "File: " + strFileToOpen, true, true);
        }
        return rv;
    }

    // Alternativ till ovan med bara en parameter
    public static bool OpenFile(string strFileToOpen)
    {
        return (OpenFile(strFileToOpen, ""));
    }

    #endregion OpenFile

    #region MakeFileHidden

    public static bool MakeFileHidden(string strPath)
    {
        // att göra filen osynlig genom att sätta dölj attributet
        try
        {
            // Hidden is added to the existing attributes, so read-only and other flags stay set.
            // Any failure, including a missing file, returns false.
            File.SetAttributes(strPath, File.GetAttributes(strPath) | FileAttributes.Hidden);
        }
        catch
        {
            return (false);
        }
        return (true);
    }

    #endregion MakeFileHidden

    #region ReadFileToDataTable

    // -------------------- ReadFileToTable ------------------
    public static bool ReadFileToDataTable(string strFile, char chDelimiter, int iSkipFirstRows, DataTable dtTable)
    {
        string strText = "";
        try
        {
            // Denna kan förebygga problem med Ö och Ä (om dom är 8-bitviga). Gäller bara filer med tecken 8-bit ISO-8859-1, ASCII
            strText = File.ReadAllText(strFile, Encoding.GetEncoding("ISO-8859-1"));
            // Line endings are normalised to LF before splitting, so CRLF and LF files split the
            // same way. A trailing newline yields a final empty row, which is added with one empty
            // column.
            strText = strText.Replace("\r\n", "\n");
            string[] rows = strText.Split('\n');
            int iRow = 0;
            foreach (string strRow in rows)
            {
                iRow++;
                // Rows are counted from 1, so iSkipFirstRows = 1 skips a single header line and 0
                // keeps every row.
                if (iRow <= iSkipFirstRows)
                {
                    continue;
                }
                // Values are split on the delimiter before quotes are considered, so a delimiter
                // inside a quoted value still splits it.
                string[] values = strRow.Split(chDelimiter);
                int iFld = 0;
                DataRow dr = dtTable.NewRow();
                foreach (string strValue in values)
                {
                    // Columns are created on demand and named "Fält 0", "Fält 1" and so on, so the
                    // table widens to fit the longest row. Shorter rows leave the extra columns
                    // unset.
                    if (dtTable.Columns.Count <= iFld) dtTable.Columns.Add("Fält " + iFld.ToString());
                    // One pair of surrounding quotes is removed: with ';' as the delimiter, the
                    // line a;"b" gives a and b.
                    if (StringExt.Left(strValue, 1) == "\"" && StringExt.Right(strValue, 1) == "\"")
                    {
                        string s = StringExt.Mid(strValue, 1, strValue.GetLength() - 2);
                        dr[iFld] = s;
                    }
                    else
                        dr[iFld] = strValue;
                    iFld++;
                }
                dtTable.Rows.Add(dr);
            }
        }
        catch (Exception ex)
        {
            var sMsg = ex.Message;
            // The error is shown in a message box and false is returned. Rows added before the
            // error stay in the table.
            MessageBox.Show(sMsg);
            return (false);
        }
        return (true);
    }

    #endregion ReadFileToDataTable

    #region ReadFile

    // -------------------- ReadFile ------------------
    public static void ReadFile(string strFile, ref string strContent)
    {
        try
        {
            // Reads with File.ReadAllText's default encoding detection, unlike the ISO-8859-1
            // readers in this class. On failure a message box is shown and strContent keeps its
            // incoming value.
            strContent = File.ReadAllText(strFile);
        }
        catch (Exception ex)
        {
            var sMsg = ex.Message;
            MessageBox.Show(sMsg);
        }
    }

    #endregion ReadFile

    #region CheckFileStatus

    // ----------------------- CheckFileStatus -------------------------
    public static void CheckFileStatus(string strFile, ref DateTime mTime, ref long lFileSize, ref bool bLocked)
    {
        // The size and lock flag are reset first, but mTime is set only once FileInfo succeeds, so
        // after an early failure it keeps the caller's value.
        lFileSize = 0;
        bLocked = false;
        try
        {
            var myFileInfo = new FileInfo(strFile);
            mTime = myFileInfo.LastWriteTime;
            lFileSize = myFileInfo.Length;
            // Opening for read with FileShare.None fails while any other handle to the file is
            // open, which is how a lock is detected, and the stream is closed at once. A missing
            // file also throws, at the Length read, so it is reported as locked with size zero.
            FileStream fs = File.Open(strFile, FileMode.Open, FileAccess.Read, FileShare.None);
            if (fs != null)
                fs.Close();
            else
                bLocked = true;
        }
        catch
        {
            bLocked = true;
        }
    }

    #endregion CheckFileStatus

    #region FormatINIFile

    // ----------------------- FormatINIFile ------------------
    /*
		Denna dåligt namngivna metod gör inget format av en INI fil men lägger in en tom rad före varje sektions start
		så att det blir lite snyggare. Behövs egentligen inte för något men snyggt.
	*/
    public static bool FormatINIFile(string strIniFilePath)
    {
        var strBuilder = new StringBuilder();
        try
        {
            if (!File.Exists(strIniFilePath)) return (true);
            bool bChanged = false;
            strBuilder.Append(File.ReadAllText(strIniFilePath, Encoding.GetEncoding("ISO-8859-1")));
            strBuilder = strBuilder.Replace("\r\n", "\n");
            // Leta efter varje "\n[" som inte redan har en tom rad före
            int n = 2;
            // Scanning starts at index 2 because each '[' looks at the two characters before it. A
            // section header within the first two characters is never changed.
            while (n < strBuilder.Length)
            {
                char c = strBuilder[n];
                if (c == '[')
                {
                    char a = strBuilder[n - 1];
                    char b = strBuilder[n - 2];
                    // A '[' that follows a single newline gets another newline in front of it, so
                    // "a\n[s]" becomes "a\n\n[s]". The extra n++ steps past the inserted character
                    // so the same '[' is not handled twice.
                    if (a == '\n' && b != '\n')
                    {
                        // Addera en avskiljande tom rad genom att
                        // lägga in ett \n
                        strBuilder.Insert(n, '\n');
                        n++;
                        bChanged = true;
                    }
                }
                n++;
            }
            // The file is rewritten only when a line was inserted. Every LF then becomes CRLF, so
            // lone LF endings in the original are converted too. A missing file returns true
            // without creating one.
            if (bChanged)
            {
                strBuilder = strBuilder.Replace("\n", "\r\n");
                File.WriteAllText(strIniFilePath, strBuilder.ToString(), Encoding.GetEncoding("ISO-8859-1"));
            }
        }
        catch (Exception ex)
        {
            var sMsg = ex.Message;
            MessageBox.Show(sMsg);
            return (false);
        }
        return (true);
    }

    #endregion FormatINIFile

    #region CreateDir

    public static bool CreateDir(string strDir, string strLogfile)
    {
        try
        {
            // CreateDirectory creates all missing parent levels and does nothing when the folder
            // exists. A failure goes to the log file when one is given, otherwise to
            // ExceptionEx.Log.
            Directory.CreateDirectory(strDir);
        }
        catch (Exception ex)
        {
            if (strLogfile.IsEmpty()) ExceptionEx.Log("(FileFunc.CreateTempDirInApplicationDir) " + StringExt.BR(1) + ex.Message, true, true);
            else WriteToLogFile(strLogfile, "CreateDir misslyckades (" + strDir + ")\r\n" + ex.Message, true);
            return (false);
        }
        return (true);
    }

    #endregion CreateDir

    #region CreateTempDirInApplicationDir

    public static string CreateTempDirInApplicationDir()
    {
        string strDirName = "";
        try
        {
            strDirName = GetApplicationDir();
            string strTimeStamp = StrFunc.FormatCurrentDateTime("ISODATE HMS");
            Guid g = Guid.NewGuid();
            string str = g.ToString();
            // The timestamp keeps the names readable and sortable, and the GUID keeps two calls in
            // the same second from sharing a folder.
            strDirName = strDirName + "\\" + strTimeStamp + " " + str;
            Directory.CreateDirectory(strDirName);
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.CreateTempDirInApplicationDir) " + StringExt.BR(1) + ex.Message, true, true);
        }
        // The path is built before the folder is created, so if CreateDirectory throws, the full
        // name is still returned even though the folder may not exist.
        return (strDirName);
    }

    #endregion CreateTempDirInApplicationDir

    #region FileOpenDialog

    // ------------------------ FileOpenDialog -----------------
    public static string[] FileOpenDialog(string strFilters, string strInitialdir, bool bMultiSelect)
    {
        var ofd = new OpenFileDialog();
        try
        {
            // The filter text uses the dialog's "description|pattern" pairs. FilterIndex is
            // 1-based, so the first pair is selected.
            ofd.Filter = "Alla filer (*.*)|*.*";
            if (!string.IsNullOrEmpty(strFilters)) ofd.Filter = strFilters;
            ofd.FilterIndex = 1;
            if (!string.IsNullOrEmpty(strInitialdir)) ofd.InitialDirectory = strInitialdir;
            ofd.Multiselect = bMultiSelect;
            // Cancel returns null, and the single-file overload below turns that into an empty
            // string.
            if (ofd.ShowDialog() != DialogResult.OK) return (null);
        }
        catch (Exception ex)
        {
            ExceptionEx.Log("(FileFunc.FileOpenDialog) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Filters: " + strFilters + StringExt.BR(1) + "Initialdir: " + strInitialdir + StringExt.BR(1) +
                          "MultiSelect: " + bMultiSelect.ToString(), true, true);
        }
        // Returns every selected path; with multiselect off the array holds at most one.
        return (ofd.FileNames);
    }

    public static string FileOpenDialog(string strFilters, string strInitialdir)
    {
        string strFileName = "";
        string[] strArr = FileOpenDialog(strFilters, strInitialdir, false);
        if (strArr != null && strArr.Length >= 1) strFileName = strArr[0];
        return (strFileName);
    }

    #endregion FileOpenDialog

    #region GetApplicationExeFile

    // ------------------ GetApplicationExeFile --------------
    public static string GetApplicationExeFile()
    {
        string strExeFile = "";
        try
        {
            // GetExecutingAssembly returns the assembly containing this code, so if FileFunc is
            // built into a library rather than the main program, the result is the library's path.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            strExeFile = asm.Location;
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.GetApplicationExeFile) " + StringExt.BR(1) + ex.Message, true, true);
        }
        return (strExeFile);
    }

    #endregion GetApplicationExeFile

    #region GetApplicationDir

    // GetApplicationDir -----------------------------------------
    public static string GetApplicationDir()
    {
        string strDirPath = "";
        try
        {
            // Returns the directory of the assembly holding this code. The log-file and
            // DeleteLogFiles helpers read the same Location directly instead of calling this
            // method.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            strDirPath = Path.GetDirectoryName(asm.Location);
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.GetApplicationDir) " + StringExt.BR(1) + ex.Message, true, true);
        }
        return (strDirPath);
    }

    #endregion GetApplicationDir

    #region CheckFilesInAppDir

    public static bool CheckFilesInAppDir(ArrayList arrFileNamesToCheck, string strSubFolder)
    {
        // Om inga sökta filnamn ska kollas - returnera true
        if (!(arrFileNamesToCheck.Count > 0)) return (true);

        string strAppDir = GetApplicationDir();
        if (strSubFolder.IsNotEmpty()) StrFunc.AddDirToPath(ref strAppDir, strSubFolder);
        StrFunc.Fixate(ref strAppDir);
        // Ta bort samma filnamn ur listan som hittas i applikationens path
        for (int n = arrFileNamesToCheck.Count - 1; n >= 0; n--)
        {
            // An empty list has already returned true above. The list is walked backwards so that
            // RemoveAt does not shift entries not yet checked. Found names are removed from the
            // caller's list, so afterwards it holds exactly the missing files.
            string strFn = (string) arrFileNamesToCheck[n];
            // Names are appended directly to the Fixate result, so they must be bare file names or
            // paths relative to that folder.
            string strFullPath = strAppDir + strFn;
            if (File.Exists(strFullPath)) arrFileNamesToCheck.RemoveAt(n);
        }
        // Får vi inga kvar har vi hittat alla filerna
        if (arrFileNamesToCheck.Count == 0) return (true);
        return (false);
    }

    #endregion CheckFilesInAppDir

    #region GetFileInAppDir

    // GetFileInAppDir -----------------------------------------
    public static string GetFileInAppDir(string strSubFolder, bool bCreateFolderIfNotExist, string strFilename)
    {
        string strPath = "";
        try
        {
            string strDir = GetApplicationDir();
            if (strSubFolder.IsNotEmpty())
            {
                StrFunc.AddDirToPath(ref strDir, strSubFolder);
                // The subfolder is created only when one is named and creation is requested;
                // otherwise the returned path can point into a folder that does not exist.
                if (bCreateFolderIfNotExist) Directory.CreateDirectory(strDir);
            }
            StrFunc.Fixate(ref strDir);
            strPath = strDir + strFilename;
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.GetFileInAppDir) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Filename: " + strFilename + StringExt.BR(1), true, true);
        }
        return (strPath);
    }

    public static string GetFileInAppDir(string strFilename)
    {
        return (GetFileInAppDir("", false, strFilename));
    }

    #endregion GetFileInAppDir

    #region GetFileName

    // GetFileName -----------------------------------------
    public static string GetFileName(string strFullPath)
    {
        string strFileName = "";
        // Only backslashes count as separators: "C:\a\b.txt" gives "b.txt", and a name without any
        // backslash gives an empty string rather than the name itself.
        int nPos = strFullPath.LastIndexOf("\\");
        if (nPos < 0) return (strFileName);
        strFileName = StringExt.Right(strFullPath, strFullPath.Length - nPos - 1);
        return (strFileName);
    }

    #endregion GetFileName

    #region GetDirectoryName

    // GetDirectoryName -----------------------------------------
    public static string GetDirectoryName(string strFullPath)
    {
        string strDirPath = "";
        int nPos = strFullPath.LastIndexOf("\\");
        if (nPos < 0) return (strDirPath);
        // "C:\a\b.txt" gives "C:\a" with a trailing backslash added by AddTrailingBS. Without any
        // backslash the result is empty.
        strDirPath = StringExt.Left(strFullPath, nPos);
        StrFunc.AddTrailingBS(ref strDirPath);
        return (strDirPath);
    }

    #endregion GetDirectoryName

    #region MakeFilenameUnique

    // MakeFilenameUnique ---------------------
    public static bool MakeFilenameUnique(ref string strFullPath)
    {
        try
        {
            // Ensure that file name is valid
            string strFileName = GetFileName(strFullPath);
            // The file-name part passes through StrFunc.MakeValidString first, so the returned
            // path can differ from the input even when no file exists.
            StrFunc.MakeValidString(StrFunc.CONV.BSM_STRING_PATH_PART, ref strFileName);
            string strPath = GetDirectoryName(strFullPath);
            StrFunc.AddTrailingBS(ref strPath);
            strFullPath = GetDirectoryName(strFullPath) + strFileName;
            // A free name returns true unchanged. Otherwise the suffixes _(1) to _(10000) are
            // tried in order: if x.txt and x_(1).txt exist, the result is x_(2).txt. If all 10,000
            // are taken, false is returned and strFullPath holds the validated but taken name.
            if (!File.Exists(strFullPath)) return (true);
            // Ok, get extension and removo suffix
            string strExtension = StrFunc.GetExtension(strFullPath);
            string strFullPathNoSuffix = StrFunc.RemoveSuffix(strFullPath);
            // go through all integers and check of a file exist
            for (int n = 1; n <= 10000; n++)
            {
                string strNewFile = strFullPathNoSuffix + "_(" + n.ToString() + ")." +
                                    strExtension;
                if (!File.Exists(strNewFile))
                {
                    strFullPath = strNewFile;
                    return true;
                }
            }
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.MakeFilenameUnique)".bra(1) + ex.Message.bra(1) + "FullPathFilename: " + strFullPath.bra(1), true, true);
        }
        return (false);
    }

    // MakeFilenameUnique ---------------------
    public static void MakeFilenameUnique(ref string strFileName, string strPath)
    {
        StrFunc.AddTrailingBS(ref strPath);
        string strTemp = strPath + strFileName;
        MakeFilenameUnique(ref strTemp);
        // Only the file-name part is handed back, and the path serves only to test for existing
        // files.
        strFileName = Path.GetFileName(strTemp);
    }

    #endregion MakeFilenameUnique

    #region ChangeSuffix

    // ChangeSuffix ------------------------------
    public static bool ChangeSuffix(string strFilename, string strNewSuffix)
    {
        if (!File.Exists(strFilename)) return (false);
        string strFileNameNoSuffix = StrFunc.RemoveSuffix(strFilename);
        strFileNameNoSuffix = strFileNameNoSuffix + "." + strNewSuffix;
        // File.Move throws if a file with the new suffix already exists, and nothing here catches
        // that. A missing source returns false.
        File.Move(strFilename, strFileNameNoSuffix);
        return (true);
    }

    #endregion ChangeSuffix

    #region GetApplicationLogFile

    /*	Returnera sökvägen och namnet på en loggfil som finns
     *  i applikationens path	
     */
    public static string GetApplicationLogFile(string strFilename, bool bAddDateInFileName, bool bCreateSubdir)
    {
        string strAppLogFile = "";
        try
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string strDirPath = Path.GetDirectoryName(asm.Location);
            StrFunc.Fixate(ref strDirPath);
            if (bCreateSubdir)
            {
                StrFunc.AddDirToPath(ref strDirPath, "Loggfiler");
                Directory.CreateDirectory(strDirPath);    // Nothing happens if the dir already exist
            }
            StrFunc.Fixate(ref strDirPath);
            // The name is built from the folder, the optional Loggfiler subfolder, the given name,
            // an optional space plus a Date_GetFileDateTimeString stamp, and ".txt";
            // MakeFilenameUnique then adds _(n) when that file exists.
            strAppLogFile = strDirPath + strFilename;
            if (bAddDateInFileName)
            {
                string strDateInFilename = Date_GetFileDateTimeString();
                strAppLogFile = strAppLogFile + " " + strDateInFilename;
            }
            strAppLogFile += ".txt";
            // Finns filen redan skapas ett unikt filnamn, även utan datum
            MakeFilenameUnique(ref strAppLogFile);
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.GetApplicationLogFile) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Filename: " + strFilename + StringExt.BR(1) + "AddDateInFileName: " + bAddDateInFileName.ToString(), true, true);
        }
        return (strAppLogFile);
    }

    public static string GetApplicationLogFile(string strFilename, bool bAddDateInFileName)
    {
        return (GetApplicationLogFile(strFilename, bAddDateInFileName, false));
    }

    #endregion GetApplicationLogFile

    #region WriteLogFile

    // Öppna filen, skriv till filen o stäng den
    public static void WriteToFile(string strFilename, string strText, bool bAppend)
    {
        try
        {
            // An empty file name does nothing. The text is written without an explicit encoding,
            // and the file is created when it is missing.
            if (string.IsNullOrEmpty(strFilename)) return;
            // ReSharper disable once ConvertIfStatementToConditionalTernaryExpression
            if (bAppend) File.AppendAllText(strFilename, strText);
            else File.WriteAllText(strFilename, strText);
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.WriteToLogFile) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Filename: " + strFilename + StringExt.BR(1) + "Txt: " + strText, true, true);
        }
    }

    public static void WriteErrorToLogFile(string strFilename, string strLogMsg)
    {
        // The message is framed by two separator lines with blank lines around them. It is written
        // without a timestamp and without an extra line break, since the frame already ends in
        // line breaks.
        string strTxt = "\r\n\r\n" + "========================================" + "\r\n" + "     " + strLogMsg + "\r\n" +
                        "========================================" + "\r\n\r\n";
        WriteToLogFile(strFilename, strTxt, true, false);
    }

    public static void WriteToLogFile(string strFilename, string strLogMsg, bool bAddDateTimeStamp, bool bAddCRNL)
    {
        try
        {
            if (string.IsNullOrEmpty(strFilename)) return;
            string strLogEvent = "";
            if (bAddDateTimeStamp)
            {
                // The timestamp uses the "H:M:S:MS" format of StrFunc.FormatCurrentDateTime and is
                // followed by one space. Each call opens, appends and closes the file, so no
                // handle is kept between messages.
                string strDTS = StrFunc.FormatCurrentDateTime("H:M:S:MS");
                if (bAddCRNL) strLogEvent = strDTS + " " + strLogMsg + "\r\n";
                else strLogEvent = strDTS + " " + strLogMsg;
            }
            else
            {
                if (bAddCRNL) strLogEvent = strLogMsg + "\r\n";
                else strLogEvent = strLogMsg;
            }
            File.AppendAllText(strFilename, strLogEvent);
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.WriteToLogFile) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Filename: " + strFilename + StringExt.BR(1) + "LogMsg: " + strLogMsg, true, true);
        }
    }

    /// <summary>
    /// Log to a file specified by strFileName
    /// </summary>
    /// <param name="strFilename"></param>
    /// <param name="strLogMsg"></param>
    /// <param name="bAddDateTimeStamp"></param>
    public static void WriteToLogFile(string strFilename, string strLogMsg, bool bAddDateTimeStamp)
    {
        if (strFilename.IsEmpty()) return; 
        try
        {
            // Always ends the entry with CRLF.
            WriteToLogFile(strFilename, strLogMsg, bAddDateTimeStamp, true);
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.WriteToLogFile) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Filename: " + strFilename + StringExt.BR(1) + "LogMsg: " + strLogMsg, true, true);
        }
    }

    /// <summary>
    ///  Builds the name of the application's default error log file
    /// </summary>
    /// <param name="strLogMsg"></param>
    /// <param name="bAddDateTimeStamp"></param>
    /// <param name="bAddCRNL"></param>
    public static void WriteToAppErrorLogFile(string strLogMsg, bool bAddDateTimeStamp, bool bAddCRNL)
    {
        string strFilename = "";
        string strLogFileName = "";
        try
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            strFilename = asm.FullName;
// ReSharper disable once PossibleNullReferenceException
            string strDirPath = Path.GetDirectoryName(asm.Location);
            StrFunc.Fixate(ref strDirPath);
            StrFunc.Fixate(ref strDirPath);
            // The name joins the folder, the assembly's display name (not a file name), the word
            // Error, the current date and ".txt", so there is one base name per day.
            // MakeFilenameUnique adds _(n) when that file already exists.
            strLogFileName = strDirPath + strFilename + " Error ";
            string strDateInFilename = Date_GetFileDateString();
            strLogFileName = strLogFileName + " " + strDateInFilename;
            strLogFileName += ".txt";
            MakeFilenameUnique(ref strLogFileName);
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.WriteToAppErrorLogFile) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "Filename: " + strFilename + StringExt.BR(1), true, true);
        }
    }

    public static void WriteToLogFile(string strFilename, string strLogMsg)
    {
        // Writes without a timestamp and ends the entry with CRLF.
        WriteToLogFile(strFilename, strLogMsg, false);
    }

    #endregion WriteLogFile

    #region DeleteLogFiles

    // DeleteLogFiles -------------------------
    public static long DeleteLogFiles(string strFileNameStub, long lNrOfFilesToKeep, long lIgnoreSeconds = 0)
    {
        long nrOfFilesDeleted = 0;
        try
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string strDirPath = Path.GetDirectoryName(asm.Location);
            // Only .txt files in the assembly folder whose names start with the stub are
            // considered.
            string[] files = Directory.GetFiles(strDirPath, strFileNameStub + "*.txt");
            var dtNow = DateTime.Now;
            var fileNameList = new ArrayList();
            long nrOfFilesAll = 0;
            long nrOfFilesIgnoredFreshness = 0;
            foreach (string fileName in files)
            {
                nrOfFilesAll++;
                // With lIgnoreSeconds above zero, files created within that many seconds are set
                // aside: they are neither deleted nor counted toward the files kept.
                if (lIgnoreSeconds > 0)
                {
                    var dt = File.GetCreationTime(fileName);
                    if ((dtNow - dt).TotalSeconds <= lIgnoreSeconds)
                    {
                        nrOfFilesIgnoredFreshness++;
                        continue;
                    }
                }
                fileNameList.Add(fileName);
            }
            // The remaining names are sorted and walked from the end, so the last lNrOfFilesToKeep
            // in name order survive and the rest are deleted. With five names and two to keep, the
            // two highest-sorting stay and three go; a keep count of 0 deletes all of them.
            fileNameList.Sort();
            long nrOfFilesKept = 0;
            long n = fileNameList.Count - 1;
            while (n >= 0)
            {
                nrOfFilesKept++;
                if (nrOfFilesKept <= lNrOfFilesToKeep)
                {
                    n--;
                    continue;
                }
                string fileName = (string) fileNameList[(int) n];
                nrOfFilesDeleted++;
                // A delete failure ends the loop through the catch, and the return value still
                // counts the files deleted before it.
                File.Delete(fileName);
                n--;
            }
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.DeleteLogFiles) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "FileNameStub: " + strFileNameStub + StringExt.BR(1) +
                          "NrOfFilesToKeep: " + lNrOfFilesToKeep.ToString(), true, true);
        }
        return (nrOfFilesDeleted);
    }

    // DeleteOldFiles -------------------------
    public static long DeleteOldFiles(string strPath, long lNrOfFilesToKeep, int nIgnoreDays, bool bRecur = false)
    {
        long nrOfFilesDeleted = 0;
        try
        {
            // Applies the same keep-the-last-N rule as DeleteLogFiles to every file at the top
            // level of strPath.
            string[] files = Directory.GetFiles(strPath);
            var dtNow = DateTime.Now;
            var fileNameList = new ArrayList();
            long nrOfFilesAll = 0;
            long nrOfFilesIgnoredFreshness = 0;
            foreach (string fileName in files)
            {
                nrOfFilesAll++;
                if (nIgnoreDays > 0)
                {
                    var dt = File.GetCreationTime(fileName);
                    // TimeSpan.Days truncates, so with nIgnoreDays = 1 a file created 47 hours ago
                    // has Days = 1 and is spared, while one created 48 hours ago has Days = 2 and
                    // becomes a candidate.
                    if ((dtNow - dt).Days <= nIgnoreDays)
                    {
                        nrOfFilesIgnoredFreshness++;
                        continue;
                    }
                }
                fileNameList.Add(fileName);
            }
            // Which files survive depends on name order, not on the creation times used above.
            fileNameList.Sort();
            long nrOfFilesKept = 0;
            long n = fileNameList.Count - 1;
            while (n >= 0)
            {
                nrOfFilesKept++;
                if (nrOfFilesKept <= lNrOfFilesToKeep)
                {
                    n--;
                    continue;
                }
                string fileName = (string) fileNameList[(int) n];
                nrOfFilesDeleted++;
                File.Delete(fileName);
                n--;
            }
        }
        catch (System.Exception ex)
        {
            ExceptionEx.Log("(FileFunc.DeleteOldFiles) " + StringExt.BR(1) + ex.Message + StringExt.BR(1) + "strPath: " + strPath + StringExt.BR(1) +
                          "NrOfFilesToKeep: " + lNrOfFilesToKeep.ToString(), true, true);
        }

        return (nrOfFilesDeleted);
    }

    #endregion DeleteAllLogFilesInAppDir

    #region GetFileSize

    // -------------------- GetFileSize ------------------
    public static long GetFileSize(string filename)
    {
        // The size is in bytes. For a missing file the Length read throws FileNotFoundException,
        // which is not caught here.
        FileInfo fi = new FileInfo(filename);
        return fi.Length;   // size in bytes
    }
    #endregion GetFileSize

}
