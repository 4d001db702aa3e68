using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Collections.Generic;

namespace RemoteConnectSetup.ComputerIdentification
{
    /// <summary>
    /// Sequential layout with Auto charset keeps the fields in declaration order for native
    /// marshalling; CSDVersion is marshalled inline as a fixed 128-character buffer, so the field
    /// order and SizeConst must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct OSVERSIONINFO
    {
        public uint OSVersionInfoSize;
        public uint MajorVersion;
        public uint MinorVersion;
        public uint BuildNumber;
        public uint PlatformId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string CSDVersion;
    }

    /// <summary>
    /// The extended form keeps the same leading fields as OSVERSIONINFO and adds the service pack,
    /// suite and product fields after the fixed 128-character CSDVersion buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct OSVERSIONINFOEX
    {
        public int OSVersionInfoSize;
        public int MajorVersion;
        public int MinorVersion;
        public int BuildNumber;
        public int PlatformId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string CSDVersion;

        public Int16 ServicePackMajor;
        public Int16 ServicePackMinor;
        public Int16 SuiteMask;
        public byte ProductType;
        public byte Reserved;
    }
}

namespace RemoteConnectSetup.ComputerIdentification
{
    /// <summary>
    /// This methods used to find out the .net instaled version by looking in the 
    /// Windows Registry, which is the most reliable way. It does not give list of 
    /// installations older than .net 1.0
    /// .Net3.0 = .Net 2.0 + WPF + WCF + WWF
    /// .Net3.5 = .Net 3.0 + LINQ+ + EF + ASP.Net MVC
    /// </summary>

    public static class DotNetVersion
    {

        /// <summary>
        /// This methods checks in Windows Registry for the InstallPath and KeyName
        /// (either Version or Install) to detect the availability of the requested .NET.
        /// Convenient methods CheckDotNet1_0Plus(), CheckDotNet2_0Plus(), CheckDotNet4_0Plus()
        /// are provided to check for .NET 1.0, 2.0 and 4.0.
        /// </summary>
        /// <param name="installPath">Path under HKLM registry\software\microsoft\ where the installation is checked.</param>
        /// <param name="keyName">Name under the DotNet item path in registry that is expected to hold the information about installation. Either 'install' or 'version'.</param>
        /// <param name="errorMessage">out placeholder for the error message if the requested .NET version is not found.</param>
        /// <param name="softwareName">Name of the software to check, .NET by default.</param>
        /// <param name="stringIfInstalled">String denoting that the software is found.</param>
        /// <returns>True if requested .NET version is found, False if not.</returns>
        public static bool CheckDotNetVersion(
            string installPath, string keyName, out string errorMessage,
            string softwareName = ".Net Framework",
            string stringIfInstalled = "\"Installed\"")
        {
            errorMessage = "";

            // Only a failure matters here: the version read is not used, but an exception aborts
            // the check before any registry access.
            try
            {
                // check Windows real OS version, for example 5.1 is Windows XP, 6.0 is Vista and Server 2008, 6.1 is Windows 7
                OperatingSystem os = Environment.OSVersion;
            }
            catch (Exception ex)
            {
                // if we cannot read the Windows version without exception, we cannot read installation status of .NET
                errorMessage = ex.Message;
                return false;
            }

            // Registry.GetValue returns the default "" when the value is absent and null when the
            // key itself is absent; Convert.ToString turns null into "", so both cases reach the
            // empty test below.
            string dotNetLockingVersion = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\" + installPath, keyName, ""));


            if (string.IsNullOrEmpty(dotNetLockingVersion) || dotNetLockingVersion.ToUpper() == "0")
            {
                errorMessage = string.Format(
                    @"{0} does not appear to be installed on this machine, Registry entry HKEY_LOCAL_MACHINE\Software\Microsoft\{1}\{2} is not found.",
                    softwareName, installPath, keyName);
                return false;
            }

            // The text comparison only applies when the caller keeps the default "\"Installed\"".
            // Every caller in this file passes "1", so for them any non-empty value other than "0"
            // counts as installed.
            if (stringIfInstalled.Trim() == "\"Installed\"" && dotNetLockingVersion.ToUpper().Trim() != "INSTALLED")
            {
                errorMessage = string.Format(
                    @"{0} does not appear to be installed on this machine, Registry entry HKEY_LOCAL_MACHINE\Software\Microsoft\{1}\{2} is not equal to ""{3}"".",
                    softwareName, installPath, keyName, stringIfInstalled);
                return false;
            }

            if (!string.IsNullOrEmpty(dotNetLockingVersion))
                errorMessage = string.Format("{0} is Installed.", softwareName);

            return true;
        }


        /// <summary>
        /// Checks and returns detailed information on the availability of .NET Framework 1.x on the machine and service pack version.
        /// </summary>
        /// <param name="errorMessage">out placeholder for the error message if the requested .NET version is not found.</param>
        /// <returns>True if .NET 1.x is found, False if not.</returns>
        public static bool CheckDotNet1_0Plus(out string errorMessage)
        {

            // The Policy key is tried first and the older setup key only as a fallback. The second
            // call overwrites errorMessage, so only the fallback's message survives when both are
            // tried.
            bool checkResult = DotNetVersion.CheckDotNetVersion(
                @".NETFramework\Policy\v1.0", "Install", out errorMessage, ".NET Framework 1.x", "1");

            if (!checkResult)
            {
                checkResult = DotNetVersion.CheckDotNetVersion(
                    @"v.1.0.3705\Windows File System", "Install", out errorMessage, ".NET Framework 1.x", "1");

                if (!checkResult)
                    return false;
            }

            Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETFramework\Policy\v1.0")?.Close();
            string version = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\Updates\Microsoft .NET Framework 1.1\SP1",
                "Version", ""));

            // Service pack text is appended to the success message, not returned separately, so
            // callers must parse errorMessage to see it.
            if (!string.IsNullOrEmpty(version))
                errorMessage = errorMessage + string.Format(@" Service Pack {0} detected.", version);

            return true;
        }


        /// <summary>
        /// Checks and returns detailed information on the availability of .NET Framework 2.x on the machine and service pack version.
        /// </summary>
        /// <param name="errorMessage">out placeholder for the error message if the requested .NET version is not found.</param>
        /// <returns>True if .NET 2.x is found, False if not.</returns>
        public static bool CheckDotNet2_0Plus(out string errorMessage)
        {

            // Same pattern as 1.x: the Policy key first, then the NDP setup key as a fallback,
            // with errorMessage taken from whichever call ran last.
            bool checkResult = DotNetVersion.CheckDotNetVersion(
                @".NETFramework\Policy\v2.0\50727", "Install", out errorMessage, ".NET Framework 2.x", "1");

            if (!checkResult)
            {
                checkResult = DotNetVersion.CheckDotNetVersion(
                    @"NET Framework Setup\NDP\v2.0.50727", "Install", out errorMessage, ".NET Framework 2.x", "1");

                if (!checkResult)
                    return false;
            }

            string version = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\.NETFramework\Policy\v2.0\50727",
                "Version", ""));

            if (!string.IsNullOrEmpty(version))
                errorMessage = errorMessage + string.Format(@" Service Pack {0} detected.", version);

            return true;
        }


        /// <summary>
        /// Checks and returns detailed information on the availability of .NET Framework 3.0 on the machine and service pack version.
        /// </summary>
        /// <param name="errorMessage">out placeholder for the error message if the requested .NET version is not found.</param>
        /// <returns>True if .NET 3.0 is found, False if not.</returns>
        public static bool CheckDotNet3_0Plus(out string errorMessage)
        {
            // The WCF setup key is the gate here; if it is missing, the method returns false
            // without looking at the Policy keys.
            bool checkResult = DotNetVersion.CheckDotNetVersion(
                @"NET Framework Setup\NDP\v3.0\Setup\Windows Communication Foundation",
                "Install", out errorMessage, ".NET Framework 3.0", "1");

            if (!checkResult)
                return false;

            string dotNetLockingVersion = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\.NETFramework\Policy\v3.0", "Install", ""));
            string dotNetLockingVersion2 = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\.NETFramework\v3.0", "Install", ""));
            string dotNetLockingVersion3 = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\.NETFramework\Policy\v3.5", "Install", ""));
            string dotNetLockingVersion4 = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\.NETFramework\v3.5", "Install", ""));

            // && binds tighter than ||, so this is true when the first value is empty, or when
            // none of the four values equals "1". A single "1" among the four non-empty cases
            // skips the fallback.
            if (
                string.IsNullOrEmpty(dotNetLockingVersion) || dotNetLockingVersion.ToUpper() != "1"
                &&
                dotNetLockingVersion2.ToUpper() != "1"
                &&
                dotNetLockingVersion3.ToUpper() != "1"
                &&
                dotNetLockingVersion4.ToUpper() != "1")
            {
                errorMessage += string.Format(
                    @"{0} does not appear to be installed on this machine, Registry entry HKEY_LOCAL_MACHINE\Software\Microsoft\{1}\{2} is not equal to ""{3}"".",
                    ".NET Framework 3.0", @".NETFramework\Policy\v3.0", "Install", "\"Installed\"");
                errorMessage += string.Format(
                    @" Falling back to {0} checking to .NET 2.0 SP2 installation, Registry entry HKEY_LOCAL_MACHINE\Software\Microsoft\{1}\{2} is not equal to ""{3}"".",
                    ".NET Framework 3.0", @".NETFramework\Policy\v2.0\50727", "Install", "\"Installed\"");


                // This out call replaces errorMessage, so the two sentences appended just above do
                // not survive it.
                checkResult = DotNetVersion.CheckDotNetVersion(
                    @"NET Framework Setup\NDP\v2.0.50727", "Install", out errorMessage, ".NET Framework 3.0", "1");

                if (!checkResult)
                    return false;
            }

            string version = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\.NETFramework\Policy\v3.0",
                "Version", ""));

            if (!string.IsNullOrEmpty(version))
                errorMessage = errorMessage + string.Format(@" Service Pack {0} detected.", version);

            return true;
        }


        /// <summary>
        /// Checks and returns detailed information on the availability of .NET Framework 3.5 on the machine and service pack version.
        /// </summary>
        /// <param name="errorMessage">out placeholder for the error message if the requested .NET version is not found.</param>
        /// <returns>True if .NET 3.5 is found, False if not.</returns>
        public static bool CheckDotNet3_5Plus(out string errorMessage)
        {
            // The NDP v3.5 setup key is the gate; without it, the 3.0 fallback below is never
            // reached.
            bool checkResult = DotNetVersion.CheckDotNetVersion(
                @"NET Framework Setup\NDP\v3.5",
                "Install", out errorMessage, ".NET Framework 3.5", "1");

            if (!checkResult)
                return false;


            string dotNetLockingVersion = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\.NETFramework\Policy\v3.5", "Install", ""));
            string dotNetLockingVersion2 = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\.NETFramework\v3.5", "Install", ""));

            // As in the 3.0 check, && binds first: the fallback runs when the Policy value is
            // empty, or when neither value equals "1".
            if (
                string.IsNullOrEmpty(dotNetLockingVersion) || dotNetLockingVersion.ToUpper() != "1"
                &&
                dotNetLockingVersion2.ToUpper() != "1"
                )
            {
                errorMessage += string.Format(
                    @"{0} does not appear to be installed on this machine, Registry entry HKEY_LOCAL_MACHINE\Software\Microsoft\{1}\{2} is not equal to ""{3}"".",
                    ".NET Framework 3.5", @".NETFramework\Policy\v3.5", "Install", "\"Installed\"");


                // Falls back to the 3.0 Policy key; this call replaces errorMessage, and the text
                // appended after it is what remains.
                checkResult = DotNetVersion.CheckDotNetVersion(
                    @".NETFramework\Policy\v3.0", "Install", out errorMessage, ".NET Framework 3.0", "1");


                if (!checkResult)
                {
                    errorMessage += string.Format(
                    @" Falling back to {0} checking, Registry entry HKEY_LOCAL_MACHINE\Software\Microsoft\{1}\{2} is not equal to ""{3}"".",
                    ".NET Framework 3.0", @".NETFramework\Policy\v3.0", "Install", "\"Installed\"");

                    return false;
                }

                errorMessage += string.Format(
                    @" Falling back to {0} checking, Registry entry HKEY_LOCAL_MACHINE\Software\Microsoft\{1}\{2} is not equal to ""{3}"".",
                    ".NET Framework 3.0", @".NETFramework\Policy\v3.0", "Install", "\"Installed\"");
            }


            string version = Convert.ToString(Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\Software\Microsoft\.NETFramework\Policy\v3.5",
                "Version", ""));

            if (!string.IsNullOrEmpty(version))
                errorMessage = errorMessage + string.Format(@" Service Pack {0} detected.", version);

            return true;
        }


        /// <summary>
        /// Checks and returns detailed information on the availability of .NET Framework 4.x on the machine and release version. Note: .NET Framework 4.0 does not have "Service Pack" and versions. .NET Framework 4.0 is a new release, not an update to "v3.0" or "v3.5". See MSDN for complete explanation of versions: http://msdn.microsoft.com/en-us/library/hh925568.aspx#net_b
        /// </summary>
        /// <param name="errorMessage">out placeholder for the error message if the requested .NET version is not found.</param>
        /// <returns>True if .NET 4.0 is found, False if not.</returns>
        public static bool CheckDotNet4_0Plus(out string errorMessage)
        {
            // Only the v4\Full Install value is checked; the exact 4.x release is reported
            // separately by CheckFor45DotVersion.
            bool checkResult = DotNetVersion.CheckDotNetVersion(
                @"NET Framework Setup\NDP\v4\Full",
                "Install", out errorMessage, ".NET Framework 4.x", "1");

            if (!checkResult)
                return false;

            return true;
        }

        /// <summary>
        /// Lists one entry per subkey under NDP, mapped through the Release value of its Full
        /// subkey. A missing NDP key yields the single entry "Unknown".
        /// </summary>
        public static List<string> GetVersionFromRegistry()
        {
            List<string> retVal = new List<string>();
            // Opens the registry key for the .NET Framework entry. 
            using (RegistryKey ndpKey =
                Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\")) {
                if (ndpKey == null) {
                    retVal.Add("Unknown");
                } else {
                    string[] versions = ndpKey.GetSubKeyNames();
                    for (int i = 0, n = versions.Length; i < n; i++) {
                        // Opens each version's Full subkey, which holds Release from 4.5 on.
                        RegistryKey currentKey = ndpKey.OpenSubKey(versions[i] + @"\Full");
                        // A version without a Full subkey or a Release value gives null,
                        // Convert.ToInt32(null) is 0, and the entry becomes the "No 4.5 or later
                        // version detected" text. That text is not blank, so it is still added.
                        string currentKeyValue = CheckFor45DotVersion(Convert.ToInt32(currentKey?.GetValue("Release")));
                        currentKey?.Close();
                        if (!string.IsNullOrWhiteSpace(currentKeyValue)) {
                            retVal.Add(currentKeyValue);
                        }
                    }

                    // Closes the registry keys. 
                    ndpKey.Close();
                }
            }

            // The bounds come from SystemData.MsNetVersionValues, so the switch cases follow the
            // order of that array. The return values and messages of these checks are not added to
            // retVal.
            for (int i = SystemData.MsNetVersionValues.GetLowerBound(0), n = SystemData.MsNetVersionValues.GetUpperBound(0); i < n; i++) {

                string errmsg;
                switch (i) {
                    case 0:
                        CheckDotNet1_0Plus(out errmsg);
                        break;
                    case 1:
                        CheckDotNet2_0Plus(out errmsg);
                        break;
                    case 2:
                        CheckDotNet3_0Plus(out errmsg);
                        break;
                    case 3:
                        CheckDotNet3_5Plus(out errmsg);
                        break;
                    case 4:
                        CheckDotNet4_0Plus(out errmsg);
                        break;
                }

            }
            return retVal;
        }

        // Checking the version using >= enables forward compatibility. 
        private static string CheckFor45DotVersion(int releaseKey) {
            const string DOTNET_45 = "4.5";
            const string DOTNET_451 = "4.5.1";
            const string DOTNET_452 = "4.5.2";
            const string DOTNET_46 = "4.6";

            string retVal;

            if (releaseKey >= 393273) {
                retVal = DOTNET_46;
            }
            else if ((releaseKey >= 379893)) {
                retVal = DOTNET_452;
            }
            else if ((releaseKey >= 378675)) {
                retVal = DOTNET_451;
            }
            else if ((releaseKey >= 378389)) {
                retVal = DOTNET_45;
            } else {
                retVal = "No 4.5 or later version detected";
            }

            return retVal;
        }
    }
}
