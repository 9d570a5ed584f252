/*
 * Logging helpers that append a blank line, the current time and a message to Error_log.txt, a
 * path built from the executable's directory. Each helper then shows the message, throws it as a
 * plain Exception, or just returns false. Two Exception subclasses that carry only a message
 * follow, so callers can throw and catch them by type.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace GARLATOR
{
    //===================================================================
    class ExceptionEx
    {
        //------------------------------------------------------------------------
        protected static void Store(string strFullPath, string strMsg)
        {
            // Creates the file first if it does not exist, then appends to it; any failure throws
            // out to the caller, where Log and Log2 swallow it.
            StreamWriter sw;
            if (!(File.Exists(strFullPath)))
            {
                FileStream f = File.Open(strFullPath, FileMode.CreateNew);
                f.Close();
            }
            sw = File.AppendText(strFullPath);
            sw.WriteLine("");
            // DateTime.ToString uses the current culture, so the timestamp format follows the
            // machine's settings.
            sw.WriteLine(System.DateTime.Now.ToString());
            sw.WriteLine(strMsg);
            sw.Close();

        }

        /// <summary>
        /// A failed log write is ignored, so the message box still appears; the method always
        /// returns false.
        /// </summary>
        public static bool Log2(string strMsg, bool bShowMessage = true)
        {
            string strLogFile = "";
            string strApplicationPath;
            try
            {
                strApplicationPath = Application.ExecutablePath;
                strLogFile = StringExt.GetDirectoryName(strApplicationPath) + "Error_log.txt";
                Store(strLogFile, strMsg);
            }
            catch
            {
            }

            if (bShowMessage)
            {
                //if user wants to see a message, then do
                MessageBox.Show(strMsg);
            }

            return false;
        }


        /// <summary>
        /// With the defaults this logs and then throws. The throw sits outside the try, so it is
        /// not swallowed, while a failed write is. The method returns false only when bThrow is
        /// false.
        /// </summary>
        public static bool Log(string strMsg, bool bThrow = true, bool bLog = true)
        {
            string strLogFile = "";
            string strApplicationPath;

            try
            {
                if (bLog)
                {
                    strApplicationPath = Application.ExecutablePath;
                    strLogFile = StringExt.GetDirectoryName(strApplicationPath) + "Error_log.txt";
                    Store(strLogFile, strMsg);
                }
            }
            catch
            {
            }

            // throw exception so that wrapping container can react upon it....
            if (bThrow)
            {
                throw new Exception(strMsg);
            }

            return false;
        }


        /// <summary>
        /// Returns an empty string if the executable path cannot be read.
        /// </summary>
        public static string GetDebugPath()
        {
            string strDebugNamePath = "";
            string strApplicationPath = "";

            try
            {
                strApplicationPath = Application.ExecutablePath;
                strDebugNamePath = StringExt.GetDirectoryName(strApplicationPath) + "Debug_log.txt";
            }
            catch
            {
            }
            return strDebugNamePath;
        }


        public static bool LogDebug(string strMsg)
        {
            try
            {
            }
            catch
            {
            }
            return false;
        }
    }

    /// <summary>
    /// Carries only a message, so a catch block can tell it apart from other exceptions by its type
    /// alone.
    /// </summary>
    class ExceptionUser : Exception
    {
        public ExceptionUser(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Like ExceptionUser, it adds nothing but a separate type to catch by.
    /// </summary>
    class CompanyExc : Exception
    {
        public CompanyExc(string message)
            : base(message)
        {
        }
    }

}
