using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Net;

namespace GARLATOR
{
   /// <summary>
   /// Hanterar FTP
   /// </summary>
   public class Ftp
   {
      /// <summary>
      /// Connection settings shared by every request, set once in a constructor and applied to each
      /// FtpWebRequest.
      /// </summary>
      private bool _bPassive;
      private string _strName = "";
      private string _strPass = "";
      /// <summary>
      /// Base address put in front of every relative path. The parameterless constructor leaves it
      /// empty when the data path is not an FTP address, and later URIs are then just the path.
      /// </summary>
      public string _strFtp = "";
      private bool _bSsl = false;

      // ---------------------------------------------------------------------------

      public Ftp(string strFtp, string strName, string strPass, bool bPassive, bool bSsl)
      {
         _strFtp = strFtp;
         _strName = strName;
         _strPass = strPass;
         _bSsl = bSsl;
         _bPassive = bPassive;
      }

      // ---------------------------------------------------------------------------

      public Ftp()
      {
         DetectUseFtp(out _strFtp);
         _bSsl = SysInst.FtpSSL;
         _bPassive = SysInst.FtpPassive;
         _strName = SysInst.FtpName;
         _strPass = SysInst.FtpPw;
      }

      // ---------------------------------------------------------------------------

      public static bool ValidateAndFixAdr(ref string strFtp)
      {
         // Empty input, or any address that fails the scheme test, returns false and leaves strFtp
         // untouched; only the two accepted branches rewrite the reference.
         if (StringExt.IsEmpty(strFtp))
            return false;
         // At least seven characters are required so the IndexOf calls below, which scan a fixed
         // count of 7 or 6 characters, stay inside the string.
         if (strFtp.Length <= 6)
            return false;
         if (strFtp.IndexOf("ftps://", 0, 7, StringComparison.CurrentCultureIgnoreCase) == 0)
         {
            strFtp = strFtp.Replace("\\", "/");
            if (strFtp.Substring(0, 7) != "ftps://")
               strFtp = "ftps://" + strFtp.Substring(7);
            StrFunc.AddTrailingS(ref strFtp);
            return true;
         }
         if (strFtp.IndexOf("ftp://", 0, 6, StringComparison.CurrentCultureIgnoreCase) == 0)
         {
            strFtp = strFtp.Replace("\\", "/");
            if (strFtp.Substring(0, 6) != "ftp://")
               strFtp = "ftp://" + strFtp.Substring(6);
            StrFunc.AddTrailingS(ref strFtp);
            return true;
         }
         return false;
      }

      // ---------------------------------------------------------------------------

      public static bool DetectUseFtp(out string strFtp, string strDataPath = "")
      {
         // Cleared first so callers get an empty address whenever false is returned.
         strFtp = "";
         // An empty argument falls back to the data path from ConnectionStringWEBTID.
         if (StringExt.IsEmpty(strDataPath))
            strDataPath = ConnectionStringWEBTID.Get_DATA_PATH("");
         if (ValidateAndFixAdr(ref strDataPath))
         {
            strFtp = strDataPath;
            return true;
         }
         return false;
      }

      // ---------------------------------------------------------------------------

      public static bool IsFtp(string strDataPath)
      {
         // The parameter is a local copy, so the normalisation done through ref never reaches the
         // caller's string.
         return ValidateAndFixAdr(ref strDataPath);
      }

      // ---------------------------------------------------------------------------

      public bool List(string strPath, List<string> list, string strExt = "")
      {
         // Keeps "." and ".." entries; ListEx with bIgnoreDots drops them.
         return ListEx(strPath, list, strExt, false);
      }

      // ---------------------------------------------------------------------------

      public bool ListEx(string strPath, List<string> list, string strExt, bool bIgnoreDots)
      {
         // The full URI goes through ValidateAndFixAdr, so backslashes in strPath are turned into
         // slashes here, unlike in DeleteFile, FileSz and MakeDirNoTest.
         string strUri = _strFtp + strPath;
         // Cleared before any check, so a false return or a thrown exception never leaves entries
         // from an earlier call.
         list.Clear();
         // A non-FTP base address makes the listing return false before any network call.
         if (!ValidateAndFixAdr(ref strUri))
            return false;
         FtpWebResponse ftpResponse = null;
         StreamReader strReader = null;
         try
         {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(strUri);
            // ListDirectory sends NLST, which returns one name per line with no size or date
            // details.
            ftpWebRequest.Method = WebRequestMethods.Ftp.ListDirectory;
            ftpWebRequest.EnableSsl = _bSsl;
            ftpWebRequest.Credentials = new NetworkCredential(_strName, _strPass);
            ftpWebRequest.UsePassive = _bPassive;
            // No proxy and no kept-alive control connection, so each listing opens and closes its
            // own session.
            ftpWebRequest.Proxy = null;
            ftpWebRequest.KeepAlive = false;
            ftpWebRequest.UseBinary = true;

            // Gör anrop
            ftpResponse = (FtpWebResponse)ftpWebRequest.GetResponse();

            // Läs in resultatet
            strReader = new StreamReader(ftpResponse.GetResponseStream(), Encoding.UTF8);

            while (!strReader.EndOfStream)
            {
               string strNext = strReader.ReadLine();
               // 150129 Filtrera på extension
               if (!string.IsNullOrEmpty(strExt))
               {
                  // Path.GetExtension keeps the leading dot and the comparison is exact and
                  // case-sensitive, so strExt must look like ".txt". With ".txt", "report.TXT" is
                  // skipped, and names without an extension give "" and are skipped too.
                  string e = Path.GetExtension(strNext);
                  if (e != strExt)
                  {
                     continue;
                  }
               }
               // 150129 Filtrera bort alla '.' och '..'
               if (bIgnoreDots && (strNext == "." || strNext == ".."))
               {
                  continue;
               }
               list.Add(strNext);
            }
         }
         catch (WebException we)
         {
            // A 550 reply (ActionNotTakenFileUnavailable) returns false. A 530 reply first gets a
            // log entry with a login hint. Every status other than 550 then reaches the rethrow at
            // the end of this block.
            if (we.Status != WebExceptionStatus.Success)
            {
               if (we.Status == WebExceptionStatus.ProtocolError)
               {
                  if (FtpStatusCode.ActionNotTakenFileUnavailable == ((FtpWebResponse)we.Response).StatusCode)
                     return false;
                  if (FtpStatusCode.NotLoggedIn == ((FtpWebResponse)we.Response).StatusCode)
                  {
                     // StatusDescription på ex.Response är: "530 User cannot log in."
                     ExceptionEx.Log(StringExt.bra("(Ftp.ListEx)", 1)
                         + StringExt.bra("Tips: Kontrollera inloggningsuppgifter i FTPn.", 2) + we.Message, true, true);
                  }
               }
               ExceptionEx.Log(StringExt.bra("(Ftp.ListEx)", 1)
                   + StringExt.bra(we.Message, 1) + we.Status.ToString(), true, true);
            }
            throw we;
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.ListEx)", 1)
                + ex.Message, true, true);
         }
         finally
         {
            // The reader is closed before the response whose stream it wraps.
            if (strReader != null)
               strReader.Close();
            if (ftpResponse != null)
               ftpResponse.Close();
         }
         // Normal completion; the list holds the names that passed both filters.
         return true;
      }

      // ---------------------------------------------------------------------------

      public bool DeleteFile(string strPath)
      {
         // The URI is used as built, without ValidateAndFixAdr.
         string strUri = _strFtp + strPath;
         FtpWebResponse ftpResponse = null;
         try
         {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(strUri);
            ftpWebRequest.Method = WebRequestMethods.Ftp.DeleteFile;
            ftpWebRequest.Credentials = new NetworkCredential(_strName, _strPass);
            ftpWebRequest.EnableSsl = _bSsl;
            ftpWebRequest.UsePassive = _bPassive;

            // Gör anrop
            ftpResponse = (FtpWebResponse)ftpWebRequest.GetResponse();

            // Success means the server sent any status text; an empty description yields false.
            string strStatus = ftpResponse.StatusDescription;
            if (StringExt.IsEmpty(strStatus))
               return false;
            return true;
         }
         catch (WebException we)
         {
            if (we.Status == WebExceptionStatus.ProtocolError)
            {
               // A 550 reply means the file was absent or unavailable, and it returns false
               // without logging.
               if (FtpStatusCode.ActionNotTakenFileUnavailable == ((FtpWebResponse)we.Response).StatusCode)
                  return false;
            }
            ExceptionEx.Log(StringExt.bra("(Ftp.FileSz)", 1)
                + we.Message, true, true);
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.FileSz)", 1)
                + ex.Message, true, true);
         }
         finally
         {
            if (ftpResponse != null)
               ftpResponse.Close();
         }
         // Reached only after a caught exception was logged and the catch block finished.
         return false;
      }

      // ---------------------------------------------------------------------------

      public long FileSz(string strPath)
      {
         // The return value is the size in bytes on success, -1 when the server answers 550, and
         // -2 for any other failure that gets past logging.
         string strUri = _strFtp + strPath;
         FtpWebResponse ftpResponse = null;
         try
         {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(strUri);
            // GetFileSize sends SIZE, and the byte count arrives in ContentLength rather than in a
            // response body.
            ftpWebRequest.Method = WebRequestMethods.Ftp.GetFileSize;
            ftpWebRequest.Credentials = new NetworkCredential(_strName, _strPass);
            ftpWebRequest.EnableSsl = _bSsl;
            ftpWebRequest.UsePassive = _bPassive;

            // Gör anrop
            ftpResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
            return ftpResponse.ContentLength;
         }
         catch (WebException we)
         {
            if (we.Status == WebExceptionStatus.ProtocolError)
            {
               if (FtpStatusCode.ActionNotTakenFileUnavailable == ((FtpWebResponse)we.Response).StatusCode)
                  return -1;
            }
            ExceptionEx.Log(StringExt.bra("(Ftp.FileSz)", 1)
                + we.Message, true, true);
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.FileSz)", 1)
                + ex.Message, true, true);
         }
         finally
         {
            if (ftpResponse != null)
               ftpResponse.Close();
         }
         return -2;
      }

      // ---------------------------------------------------------------------------

      public bool DirExist(string strPath)
      {
         // A directory counts as present when it can be listed. List returns false for a 550 reply
         // or a non-FTP base, and a WebException rethrown by ListEx is caught and logged here.
         var list = new List<string>();
         try
         {
            return List(strPath, list);
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.DirExist)", 1)
                + ex.Message, true, true);
         }
         return false;
      }

      // ---------------------------------------------------------------------------

      public bool Exists(string strPath, string strFind)
      {
         var list = new List<string>();
         try
         {
            if (!List(strPath, list))
               return false;
            // Matches the whole entry text without regard to case, so "Data" is found by "data";
            // the entry must otherwise equal strFind exactly as NLST returned it.
            if (list.Contains(strFind, StringComparer.OrdinalIgnoreCase))
               return true;
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.Exists)", 1)
                + ex.Message, true, true);
         }
         return false;
      }

      // ---------------------------------------------------------------------------

      public bool MakeDirNoTest(string strPath)
      {
         // Issues MKD for exactly one level with no existence check; MakeDir calls it only for
         // levels that Exists did not find.
         string strUri = _strFtp + strPath;
         FtpWebResponse ftpResponse = null;
         try
         {
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(strUri);
            ftpWebRequest.Method = WebRequestMethods.Ftp.MakeDirectory;
            ftpWebRequest.Credentials = new NetworkCredential(_strName, _strPass);
            ftpWebRequest.EnableSsl = _bSsl;
            ftpWebRequest.UsePassive = _bPassive;

            // Gör anrop
            ftpResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
         }
         catch (WebException we)
         {
            if (we.Status == WebExceptionStatus.ProtocolError)
            {
               // A 550 refusal returns false and makes MakeDir stop; any other WebException
               // propagates to the caller.
               if (FtpStatusCode.ActionNotTakenFileUnavailable == ((FtpWebResponse)we.Response).StatusCode)
                  return false;
            }
            throw (we);
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.MakeDir)", 1)
                + ex.Message + "<br>" + strUri, true, true);
         }
         finally
         {
            if (ftpResponse != null)
               ftpResponse.Close();
         }
         return true;
      }

      // ---------------------------------------------------------------------------

      public bool MakeDir(string strPath)
      {
         string currStr = "";
         try
         {
            // Backslashes become slashes and empty segments are dropped, so "a\b//c/" and "/a/b/c"
            // both yield the levels a, b, c. An empty path yields no levels and returns true.
            strPath = strPath.Replace("\\", "/");
            string[] pathSplit;

            char[] parameters = new char[] { '/' };
            pathSplit = strPath.Split(parameters, StringSplitOptions.RemoveEmptyEntries);

            // Skapa underkataloger i tur och ordning
            currStr = "";
            for (int i = 0; i != pathSplit.Length; i++)
            {
               // Exists lists the parent built so far, starting at the base address itself, so it
               // must run before currStr is extended. For "a/b" it checks Exists("", "a") and
               // creates "a/" if missing, then checks Exists("a/", "b") and creates "a/b/".
               bool ret = Exists(currStr, pathSplit[i]);
               currStr += pathSplit[i] + "/";
               if (!ret)
               {
                  // A refused MKD stops the walk with false, and deeper levels are not attempted.
                  if (!MakeDirNoTest(currStr))
                     return false;
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.MakeDir)", 1)
                + ex.Message + "<br>" + currStr, true, true);
         }
         return true;
      }

      // ---------------------------------------------------------------------------

      public bool UploadFile(string strTargetPath, string strSourcePath)
      {
         string strDirTarget = StringExt.GetDirectoryName(strTargetPath);

         strDirTarget = strDirTarget.Replace("\\", "/");
         strTargetPath = strTargetPath.Replace("\\", "/");

         // The URI is not passed through ValidateAndFixAdr, so an empty or non-FTP base is not
         // rejected before the request.
         string strUri = _strFtp + strTargetPath;
         strUri = strUri.Replace("\\", "/");

         FtpWebResponse ftpResponse = null;
         BinaryReader r = null;
         Stream reqStream = null;
         FileStream fs = null;
         try
         {
            // 151013 Skapa först kataloger som inte finns
            MakeDir(strDirTarget);

            // The result of MakeDir above is not checked; the upload is attempted either way.
            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(strUri);
            ftpWebRequest.Method = WebRequestMethods.Ftp.UploadFile;
            ftpWebRequest.Credentials = new NetworkCredential(_strName, _strPass);
            ftpWebRequest.UseBinary = true;
            ftpWebRequest.EnableSsl = _bSsl;
            ftpWebRequest.UsePassive = _bPassive;

            // Open source file as a stream
            fs = File.OpenRead(strSourcePath);

            // Getting the request stream opens the data connection; the file is then copied into
            // it chunk by chunk.
            using (reqStream = ftpWebRequest.GetRequestStream())
            {
               // Read source file from buffer and write to target (FtpStream)
               int bufferSize = (int)Math.Min(fs.Length, 1024L);
               // The buffer never exceeds 1024 bytes. An empty source gives a zero-length buffer,
               // the first Read returns 0, and nothing is written before the request completes.
               byte[] buffer = new byte[bufferSize];
               int bytesRead = 0;
               long bytesSent = 0;
               long totalbytes = fs.Length;
               int cnt = 0;
               do
               {
                  bytesRead = fs.Read(buffer, 0, bufferSize);
                  if (bytesRead == 0) break;
                  bytesSent += bytesRead;

                  reqStream.Write(buffer, 0, bytesRead);

                  cnt++;
                  int progress = (int)(((double)bytesSent / (double)totalbytes) * 0.01);
                  if (progress >= 100)
                     progress = 100;
               } while (bytesRead != 0);

               // Closing the request stream ends the transfer, which must happen before
               // GetResponse can return the server's final reply.
               reqStream.Close();
               fs.Close();

               // get response
               ftpResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
            }
         }
         catch (WebException we)
         {
            // A 550 reply gets a detailed entry with the FTP code and a read/write permission
            // hint, in addition to the general WebException entry logged below.
            if (we.Status == WebExceptionStatus.ProtocolError)
            {
               if (FtpStatusCode.ActionNotTakenFileUnavailable == ((FtpWebResponse)we.Response).StatusCode)
               {
                  FtpWebResponse response = ((FtpWebResponse)we.Response);
                  ExceptionEx.Log(StringExt.bra("(Ftp.UploadFile) : WebException, FtpStatusCode.ActionNotTakenFileUnavailable", 1)
                      + StringExt.bra(we.Message, 1)
                      + "SourcePath: " + StringExt.bra(strSourcePath, 1)
                      + "TargetPath: " + StringExt.bra(strTargetPath, 1)
                      + "Uri: " + StringExt.bra(strUri, 1)
                      + "FTP statuskod: " + ((int)response.StatusCode).ToString() + " - " + StringExt.bra(response.StatusCode.ToString(), 1)
                      + "Tips: Kontrollera att FTP-Serverns användare '" + _strName + "' har både läs- och skriv-rättigheter i sin katalog '" + strDirTarget + StringExt.bra("'.", 1),
                      true, true);
               }
            }
            ExceptionEx.Log(StringExt.bra("(Ftp.UploadFile) : WebException", 1)
                   + StringExt.bra(we.Message, 1)
                   + "SourcePath: " + StringExt.bra(strSourcePath, 1)
                   + "TargetPath: " + StringExt.bra(strTargetPath, 1)
                   + "Uri: " + StringExt.bra(strUri, 1)
                   + "FTP statuskod: " + StringExt.bra(we.Status.ToString(), 1),
                   true, true);
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.UploadFile)", 1)
                + StringExt.bra(ex.Message, 1)
                + "SourcePath: " + StringExt.bra(strSourcePath, 1)
                + "TargetPath: " + StringExt.bra(strTargetPath, 1)
                + "Uri: " + StringExt.bra(strUri, 1),
                true, true);
         }
         finally
         {
            if (r != null)
               r.Close();
            if (fs != null)
               fs.Close();
            if (reqStream != null)
               reqStream.Close();
            if (ftpResponse != null)
               ftpResponse.Close();
         }
         return true;
      }

      // ---------------------------------------------------------------------------

      public bool DownloadFile(string strSourcePath, string strDestPath, BackgroundWorker backgroundworker = null)
      {
         // The destination gets forward slashes too; on Windows the FileStream below accepts them
         // as separators.
         strSourcePath = strSourcePath.Replace("\\", "/");
         strDestPath = strDestPath.Replace("\\", "/");
         string strUri = _strFtp + strSourcePath;

         FtpWebResponse ftpResponse = null;
         FileStream fs = null;
         Stream responseStream = null;

         try
         {
            int readCount = 0;
            // Data is copied from the response stream to the local file in 2048-byte chunks.
            byte[] buffer = new byte[2048];

            FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(strUri);
            ftpWebRequest.Method = WebRequestMethods.Ftp.DownloadFile;
            ftpWebRequest.EnableSsl = _bSsl;
            ftpWebRequest.Credentials = new NetworkCredential(_strName, _strPass);
            ftpWebRequest.UseBinary = true;
            ftpWebRequest.UsePassive = _bPassive;

            // Gör anrop
            ftpResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
            responseStream = ftpResponse.GetResponseStream();
            // ContentLength can be -1 when the server sent no size; the progress code below then
            // falls back to the status text.
            long cl = ftpResponse.ContentLength;

            // With a reporting worker, the first report carries the expected size as its progress
            // value and "SetMax" as user state. Every later report carries the running byte count,
            // so the receiver must read the values as bytes, not percentages.
            if (backgroundworker != null && backgroundworker.WorkerReportsProgress == true)
            {
               int imax = (int)cl;
               // Kludge för passivt - hämta från 150-meddelande
               if (imax <= 0)
               {
                  // Hämta "200069 kbytes" från "150 Opening ASCII mode data connection for '200069 kbytes'"
                  string s = ftpResponse.StatusDescription;
                  // The helper calls cut the status text down to the number and then scale it from
                  // kilobytes, so "'200069 kbytes'" gives 200069 * 1024 = 204870656.
                  s = StringExt.FindEraseRest(s, " kbytes");
                  s = StringExt.FindEraseBegin(s, "150 ");
                  StrFunc.MakeValidString(StrFunc.CONV.BSM_STRING_INTEGER, ref s);
                  StrFunc.StringToInt(s, ref imax);
                  imax *= 1024;
               }
               // With no usable size at all, 100 is used as the maximum.
               if (imax <= 0)
                  imax = 100;
               backgroundworker.ReportProgress(imax, "SetMax");
            }

            long countTotal = 0;
            // FileMode.Create overwrites an existing destination file.
            using (fs = new FileStream(strDestPath, FileMode.Create, FileAccess.Write))
            {
               while (true)
               {
                  buffer.Initialize();
                  readCount = responseStream.Read(buffer, 0, buffer.Length);
                  countTotal += readCount;
                  // The running total is reported before the end test, so the last report equals
                  // the full byte count.
                  if (backgroundworker != null && backgroundworker.WorkerReportsProgress == true)
                     backgroundworker.ReportProgress((int)countTotal);
                  if (readCount == 0)
                  {
                     break;
                  }
                  fs.Write(buffer, 0, readCount);
               }
            }
         }
         catch (WebException we)
         {
            if (we.Status == WebExceptionStatus.ProtocolError)
            {
               // A 550 reply adds an entry saying the path does not exist, ahead of the general
               // entry.
               if (FtpStatusCode.ActionNotTakenFileUnavailable == ((FtpWebResponse)we.Response).StatusCode)
                  ExceptionEx.Log(
                      StringExt.BR(1) + "(Ftp.DownloadFile)"
                      + StringExt.BR(1) + "Pathen finns inte."
                      + StringExt.BR(1) + "SourcePath: " + strSourcePath
                      + StringExt.BR(1) + "DestPath: " + strDestPath
                      + StringExt.BR(1) + "strUri: " + strUri
                      + StringExt.BR(1) + we.Message
                      + StringExt.BR(1),
                      true, true);
            }
            ExceptionEx.Log(StringExt.bra("(Ftp.DownloadFile)", 1) + "Status: " + StringExt.bra(we.Status.ToString(), 1)
                + we.Message,
                true, true);
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.DownloadFile)", 1) + StringExt.bra(ex.Message, 1),
                true, true);
         }
         finally
         {
            if (fs != null)
               fs.Close();
            if (responseStream != null)
               responseStream.Close();
            if (ftpResponse != null)
               ftpResponse.Close();
         }
         // A failure never gets here: ExceptionEx.Log throws it on to the caller.
         return true;
      }

      // ---------------------------------------------------------------------------

      public void DownloadFiles(string strSourcePath, string strTargetPath, List<string> list)
      {
         try
         {
            // Files are fetched in list order. An exception from any one ends the loop and is
            // logged below, so later files are not attempted.
            foreach (string strFile in list)
            {
               // Names are appended to both prefixes as they are, so strSourcePath and
               // strTargetPath need their own trailing separators, as in "dir/" + "a.txt".
               string strFileSource = strSourcePath + strFile;
               string strFileTarget = strTargetPath + strFile;

               // Skapa dir
               string strPath = StringExt.GetDirectoryName(strFileTarget);
               // Creates the local folder and any missing parents; an existing folder is left as
               // it is.
               System.IO.Directory.CreateDirectory(strPath);

               // Ladda
               DownloadFile(strFileSource, strFileTarget);
            }
         }
         catch (Exception ex)
         {
            ExceptionEx.Log(StringExt.bra("(Ftp.DownloadFiles)", 1)
                + StringExt.bra(ex.Message, 1), true, true);
         }
         finally
         {
         }
      }
   }
}
