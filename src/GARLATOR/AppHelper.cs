/*
 * Gathers facts about the running process and the machine: pointer width, administrator role,
 * processes by name, the Mono or .NET runtime, the OS product name, and the .NET and ASP.NET
 * versions recorded under HKLM. Runtime versions come either from Mono's non-public GetDisplayName
 * through reflection or from the file version of a module already loaded in this process, located
 * with GetModuleHandle and then GetModuleFileName. The registry readers hand back text through out
 * parameters and build lists with StringExt.Add. ExecuteFile and the ASP.NET reader catch their
 * exceptions and log them through ExceptionEx instead of passing them on.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Management;
using System.Xml.XPath;
using Microsoft.Win32;

namespace GARLATOR
{
    class AppHelper
    {
        #region DLLImports
        /// <summary>
        /// Returns a handle only for a module already loaded into this process and loads nothing,
        /// so IntPtr.Zero means the module is not present.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetModuleHandle(String lpModuleName);

        /// <summary>
        /// Copies the module's full path into the buffer and returns the number of characters
        /// written, or 0 on failure; szeSize must not exceed the StringBuilder capacity.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern int GetModuleFileName(IntPtr ptrHmodule, StringBuilder strFileName, int szeSize);
        #endregion

        public static bool IsThisAppRunning64Bit()
        {
            // IntPtr is 8 bytes in a 64-bit process and 4 in a 32-bit one, so this reports the
            // bitness of the process, not of the OS.
            Int64 nPtrSize = IntPtr.Size;

            if (nPtrSize == 8) return true;
            return false;
        }

        public static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            // The check uses the current token as it is, so under UAC a non-elevated process
            // started by an administrator reports false.
            return principal.IsInRole( WindowsBuiltInRole.Administrator ); 
        }

        public static bool IsAnyProcess(string strProcessName) 
        {
            // The name is matched without the .exe extension, e.g. "notepad", and every instance
            // with that name counts.
            Process[] listOfRunningInstances = Process.GetProcessesByName(strProcessName);
            if (listOfRunningInstances == null || listOfRunningInstances.Length == 0) return false;
            return true;
        }

        public static void EndAllProcess(string strProcessName)
        {
            Process[] listOfRunningInstances = Process.GetProcessesByName(strProcessName);
            if (listOfRunningInstances == null || listOfRunningInstances.Length == 0) return;

            foreach (Process process in listOfRunningInstances)
            {
                // Exceptions from Kill are not caught here, so one leaves the loop and reaches the
                // caller with the remaining instances still running.
                process.Kill();
            }
        }

        public static bool ExecuteFile( string strExeOrFileToOpen, string strLogFile )
        {
            // Logging happens only when a log path is given; an empty strLogFile turns off both
            // log lines.
            if( StringExt.IsNotEmpty( strLogFile ) ) FileFunc.WriteToLogFile( strLogFile, "AppHelper::ExecuteFile: " + strExeOrFileToOpen );

            try
            {
                if( StringExt.IsNotEmpty( strLogFile ) ) FileFunc.WriteToLogFile( strLogFile, "Startar: " + strExeOrFileToOpen );

                // Returns true as soon as the start call returns, without waiting for the started
                // program to finish.
                Process.Start( strExeOrFileToOpen );
                return true;
            }
            catch( Exception Ex )
            {
                // Any failure to start is logged together with the file name and turned into a
                // false return.
                ExceptionEx.Log( "(AppHelper::ExecuteFile:) " + StringExt.BR( 1 ) + Ex.Message + StringExt.BR( 1 ) + "File: " + strExeOrFileToOpen, false, true );
            }
            return false;
        }

        public static string MonoVersion
        {
            get
            {
                string version = "";
                // Mono.Runtime exists only under Mono, so null means a Microsoft runtime and the
                // result stays an empty string.
                Type type = Type.GetType("Mono.Runtime");
                if (type != null)
                {
                    // GetDisplayName is non-public and static, so it is found through reflection
                    // and invoked with no target and no arguments.
                    MethodInfo displayName = type.GetMethod("GetDisplayName", BindingFlags.NonPublic | BindingFlags.Static);
                    if (displayName != null)
                        version = (string)displayName.Invoke(null, null);
                }
                return version;
            }
        }

        public static string DotNetFrameworkVersion  //version number of the .NET Framework under which the program is running
        {
            get
            {
                // Under Mono the display name is returned; otherwise this is the file version of
                // mscorwks.dll if that module is loaded in this process, and null if it is not.
                if (IsMono)
                    return(MonoVersion);
                return(GetVersionOfLoadedModule("mscorwks.dll"));
            }
        }

        public static bool IsVistaOrHigher //True if the current operating system is Windows Vista or higher
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                // Vista is NT 6.0, so a major version of 6 or more covers Vista and every later
                // release on the NT platform.
                return os.Platform == PlatformID.Win32NT && os.Version.Major >= 6;
            }
        }

        public static string GetOSProductName()
        {
            string strOSProductName = "";
            try //kan kasta exception
            {
                // Opened read-only. A missing key gives an empty string, a missing ProductName
                // value casts to null and is returned as null, and a value of another type throws
                // and becomes an empty string in the catch.
                RegistryKey os = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false);
                if (os == null) return strOSProductName;
                strOSProductName = (string)os.GetValue("ProductName");
            }
            catch
            {
                return "";
            }

            return strOSProductName;
        }

        private static string GetFileNameFromLoadedModule(string strModuleName)
        {
            IntPtr hModule = GetModuleHandle(strModuleName);
            if (hModule == IntPtr.Zero)
            {
                return null;
            }
            // 256 characters matches MAX_PATH, and the same size is passed to GetModuleFileName so
            // it never writes past the buffer.
            StringBuilder fullAssemblyName = new StringBuilder(256);//MAX_PATH
            if (GetModuleFileName(hModule, fullAssemblyName, 256) == 0)
            {
                return null;
            }
            string path = fullAssemblyName.ToString();
            // Strips the long-path prefix, e.g. \\?\C:\Windows\x.dll becomes C:\Windows\x.dll.
            if (path != null && path.StartsWith(@"\\?\"))
                path = path.Substring(4);
            fullAssemblyName.Length = 0;
            fullAssemblyName = null;
            return path;
        }

        private static string GetVersionFromFile(string strFilename)
        {
            string strVersion = null;
            try
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(strFilename);
                // InvariantCulture keeps the output format fixed; e.g. major 2, minor 0, build
                // 50727, private 42 gives "2.0.50727.42".
                strVersion = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
            }
            catch
            {
                // An unreadable file yields an empty string, unlike a module that is not loaded,
                // which GetVersionOfLoadedModule reports as null.
                strVersion = "";
            }

            return strVersion;
        }

        public static string GetVersionOfLoadedModule(string strModuleName)
        {
            string strFilename = GetFileNameFromLoadedModule(strModuleName);
            // null means the module is not loaded in this process or its path could not be read.
            if (strFilename == null)
                return (null);
            return GetVersionFromFile(strFilename);
        }


        public static bool IsMono
            //true if the current program is running under mono
        {
            get
            {
                return Type.GetType("Mono.Runtime") != null;
            }
        }

        public static string AspNetVersion  //version number of ASP.NET under which the program is running
        {
            get
            {
                // Under Mono this returns the CLR version from Environment.Version, not a separate
                // ASP.NET number; otherwise it needs webengine.dll to be loaded and gives null
                // when it is not.
                if (IsMono)
                    return Environment.Version.ToString();
                return GetVersionOfLoadedModule("webengine.dll");
            }
        }

        /// <summary>
        /// Builds a comma-separated list such as "v3.5 (3.5.1) SP1" from every NDP subkey whose
        /// name starts with "v". Expects the NDP key to exist.
        /// </summary>
        public static void GetDotNetVersionFromRegistry( out string strVersions )
        {
            strVersions = "";

            // RegistryView.Default follows the bitness of the process, so a 32-bit process reads
            // the 32-bit registry view on 64-bit Windows.
            using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                foreach (string versionKeyName in ndpKey.GetSubKeyNames())
                {
                    if (versionKeyName.StartsWith("v"))
                    {
                        string strRelease = "";
                        // Only v4 keeps a Release value, read from its Full subkey; .NET 4.0
                        // has none, and then the release stays empty.
                        if (versionKeyName == "v4")
                        {
                            RegistryKey fullKey = ndpKey.OpenSubKey("v4\\Full" );
                            if (fullKey != null)
                            {
                                strRelease = fullKey.GetValue("Release", "").ToString();
                                fullKey.Close();
                            }
                        }

                        RegistryKey versionKey = ndpKey.OpenSubKey(versionKeyName);
                        String strVersion = (String)versionKey.GetValue("Version", "");
                        var strSP = versionKey.GetValue("SP", "").ToString();
                        String strInstall = versionKey.GetValue("Install", "").ToString();
                        if (strInstall == "") strVersions = StringExt.Add( strVersions, versionKeyName + (StringExt.IsNotEmpty(strVersion) ? " (" + strVersion + ")" : ""), ", " );
                        else
                        {
                            //if Version value was present then we will display it
                            if (strSP != "" && strInstall == "1") strVersions = StringExt.Add( strVersions, versionKeyName + (StringExt.IsNotEmpty(strVersion) ? " ("+strVersion+")" : "" ) + " SP" + strSP, ", " );
                        }
                        // A version key that has its own Version value is complete; only keys
                        // without one, such as v4, are expanded through their subkeys, for example
                        // Client and Full.
                        if(strVersion != "")
                        {
                            continue;
                        }
                        foreach( string subKeyName in versionKey.GetSubKeyNames() )
                        {
                            RegistryKey subKey = versionKey.OpenSubKey( subKeyName );
                            strVersion = (String)subKey.GetValue("Version", "");
                            // SP is read again only when the subkey has a Version, so otherwise
                            // the parent key's SP carries over into the check below.
                            if(strVersion != "") strSP = subKey.GetValue("SP", "").ToString();
                            strInstall = subKey.GetValue("Install", "").ToString();
                            if (strInstall == "") strVersions = StringExt.Add(strVersions, versionKeyName + (StringExt.IsNotEmpty(strVersion) ? " (" + strVersion + ")" : ""), ", "); // Display 4.5 (no .NET version for Server 2012 R2).
                            else
                            {
                                //if Version value was present then we will display it
                                if (strSP != "" && strInstall == "1") strVersions = StringExt.Add(strVersions, subKeyName + (StringExt.IsNotEmpty(strVersion) ? " (" + strVersion + ")" : "") + " SP" + strSP, ", ");
                                else
                                    if (strInstall == "1") strVersions = StringExt.Add(strVersions, subKeyName + (StringExt.IsNotEmpty(strVersion) ? " (" + strVersion + ")" : ""), ", ");
                            }

                            // Runs once per subkey, so for v4 the release is appended after each
                            // of its subkey entries; for every other version key strRelease is
                            // empty.
                            strVersions = StringExt.Add( strVersions, strRelease, " Release: " );
                        }
                    }
                }
            }
        }

        public static void GetDotNetVersion_4_5_OrAbove_FromRegistry( out string strVersion )
        {
            strVersion = "";
            using (RegistryKey ndpKey_4_5 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                // The opened key is not checked for null, so when v4\Full is absent a
                // NullReferenceException reaches the caller.
                strVersion = ndpKey_4_5.GetValue("Version", "").ToString();
            }
        }

        public static void GetDotNetRelease_4_5_OrAbove_FromRegistry( out long nRelease )
        {
            nRelease = 0;
            using (RegistryKey ndpKey_4_5 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                // A missing Release value passes the empty-string default on to GetSafelong; a
                // missing v4\Full key throws as in the Version reader above.
                nRelease = ObjectExt.GetSafelong(ndpKey_4_5.GetValue("Release", ""));
            }
        }

        public static void GetAspDotNetVersionFromRegistry(out string strVersions)
        {
            strVersions = "";
            try
            {
                RegistryKey aspNetKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\ASP.NET\");
                if (aspNetKey == null) return;

                // Subkey names are listed as they are, comma-separated, in the order the registry
                // returns them.
                foreach (string versionKeyName in aspNetKey.GetSubKeyNames()) strVersions = StringExt.Add(strVersions, versionKeyName, ", ");
                aspNetKey.Close();
            }
            catch (Exception Ex)
            {
                // On failure the partial list built so far is logged and also stays in the out
                // parameter.
                ExceptionEx.Log("(AppHelper.GetAspDotNetVersionFromRegistry) " + StringExt.BR(1) + Ex.Message + StringExt.BR(1) + strVersions, true, true );
            }
        }
    }
}
