/*
 * Holds machine details as plain data objects: display modes, network interfaces, firewall
 * profiles and security products. It also reads installed .NET Framework versions from the
 * registry. DisplayData compares two instances field by field with ordinal, case-sensitive string
 * equality, and its strict variant also requires the fields to be filled. GetVersionFromRegistry
 * walks each "v…" subkey under the NDP key, and one level deeper where a key has no Version value,
 * building one tagged string per installed entry. SecurityProduct pairs a product's name and
 * numeric state with the Windows Security Center enumerations and a native health query.
 */
using System.Collections.Generic;

using System;


using System.Management;
using System.ServiceProcess;

using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace RemoteConnectSetup.ComputerIdentification {
    public class DisplayData {
        #region PROPERTIES
        public string DisplayName { get; set; } = String.Empty;

        /// <summary>
        /// Height, width and refresh rate are kept as strings, and "0" marks an unknown value,
        /// which EqualsStrict treats as absent.
        /// </summary>
        public string DisplayHeight { get; set; } = "0";

        public string DisplayRefreshRate { get; set; } = "0";

        public string DisplayWidth { get; set; } = "0";

        #endregion

        #region CONSTRUCTOR
        public DisplayData() { }

        public DisplayData(string displayName, string screenWidth, string screenHeight, string refreshRate) {
            this.DisplayName = displayName;
            this.DisplayWidth = screenWidth;
            this.DisplayHeight = screenHeight;
            this.DisplayRefreshRate = refreshRate;
        }
        #endregion

        /// <summary>
        /// All four fields must match. The ref modifier only passes the reference, so nothing is
        /// copied or reassigned. A null field on this instance throws, while a null field on other
        /// only yields false.
        /// </summary>
        public bool EqualsDisplay (ref DisplayData other) {
            return (
                this.DisplayName.Equals(other.DisplayName)
                && this.DisplayHeight.Equals(other.DisplayHeight)
                && this.DisplayRefreshRate.Equals(other.DisplayRefreshRate)
                && this.DisplayWidth.Equals(other.DisplayWidth)
            );
        }


        /// <summary>
        /// returns true if name, height, width and refreshrate are present and equal, returns otherwise false
        /// </summary>
        /// <param name="other">
        /// the DisplayData struct to compare to
        /// </param>
        public bool EqualsStrict(ref DisplayData other) {
            // The presence checks look only at this instance, but other must equal it, so other is
            // held to them too. For example, two displays that both report height "0" pass
            // EqualsDisplay but fail here.
            return (
                !String.IsNullOrEmpty(this.DisplayName)
                && !this.DisplayHeight.Equals("0")
                && !this.DisplayRefreshRate.Equals("0")
                && !this.DisplayWidth.Equals("0")
                && this.DisplayName.Equals(other.DisplayName)
                && this.DisplayHeight.Equals(other.DisplayHeight)
                && this.DisplayRefreshRate.Equals(other.DisplayRefreshRate)
                && this.DisplayWidth.Equals(other.DisplayWidth)
            ); 
        }
    }
    public class DotNetSetupVersion     {
    #region METHODS
        public static List<string> GetVersionFromRegistry()         {
            var versions = new List<string>();
            using (RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\NET Framework Setup\NDP"))             {
                foreach (var versionKeyName in ndpKey.GetSubKeyNames())                 {
                    try                     {
                        // Only subkeys whose name starts with "v" are read, and all others are
                        // skipped.
                        if (versionKeyName.StartsWith("v"))                         {
                            RegistryKey versionKey = ndpKey.OpenSubKey(versionKeyName);
                            string version = (string)versionKey.GetValue("Version", "");
                            string sp = versionKey.GetValue("SP", "").ToString();
                            string install = versionKey.GetValue("Install", "").ToString();
                            // A version at the key's own level is listed only when Install is "1"
                            // and SP is present. For example, Version "3.5.30729.4926" with SP "1"
                            // gives "3.5.30729.4926sp1".
                            if (!string.IsNullOrEmpty(install) && !string.IsNullOrEmpty(sp) && install == "1")
                            {
                                versions.Add(string.Format("{0}sp{1}", version, sp));
                            }
                            // Keys without their own Version value keep their data in child keys
                            // such as "Client" or "Full", so those are read instead.
                            if (string.IsNullOrEmpty(version))
                            {
                                string[] subKeyNames = versionKey.GetSubKeyNames();
                                for (int j = 0; j < subKeyNames.Length; j++)
                                {
                                    string subKeyName = subKeyNames[j];
                                    RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                    // Version is re-read for each child, but sp is refreshed only
                                    // when the child has a Version. Otherwise sp keeps the value
                                    // from the parent key or an earlier child.
                                    version = (string)subKey.GetValue("Version", "");
                                    if (!string.IsNullOrEmpty(version))
                                    {
                                        sp = subKey.GetValue("SP", "").ToString();
                                    }
                                    install = subKey.GetValue("Install", "").ToString();
                                    if (!string.IsNullOrEmpty(install))
                                    {
                                        if (!string.IsNullOrEmpty(sp) && install == "1")
                                        {
                                            versions.Add(string.Format("{0}sp{1}-{2}", version, sp, subKeyName.ToLower()));
                                        }
                                        else if (install == "1")
                                        {
                                            versions.Add(string.Format("{0}-{1}", version, subKeyName.ToLower()));
                                        }
                                    }
                                    subKey.Close();
                                }
                                versionKey.Close();
                            } else {
                                versionKey.Close();
                                continue;
                            }
                        }                     
                    } catch (Exception ex) {
                        // A failure inside one version key is logged, and enumeration moves on to
                        // the next key.
                        Console.WriteLine("[ci] exception occurred while enumerating .NET versions: {0}.", ex.Message);
                    }
                }             
            }
            return versions;
        }
    #endregion
    }

    public class NetworkInterface {
        public string MacAddress { get; set; } = String.Empty;

        public string IpAddress { get; set; } = String.Empty;

        public string IpSubnet { get; set; } = String.Empty;

        public string Caption { get; set; } = String.Empty;

        public string Description { get; set; } = String.Empty;
    }

    public class WinFirewallProfile {
        public string ProfileName { get; set; } = String.Empty;

        /// <summary>
        /// Stored as an integer flag, with 0 by default.
        /// </summary>
        public int Enabled { get; set; } = 0;
    }

    public class SecurityProduct     {

        #region ENUMERATIONS
        public enum WSC_SECURITY_PRODUCT_STATE
        {
            ON,
            OFF,
            SNOOZED,
            EXPIRED
        }

        public enum WSC_SECURITY_PROVIDER_HEALTH
        {

            GOOD,
            NOTMONITORED,
            POOR,
            SNOOZE
        }

        /// <summary>
        /// Bit flags, where ALL (127) is the OR of the seven values 1 through 64.
        /// </summary>
        public enum WSC_SECURITY_PROVIDER
        {
            NONE = 0,
            FIREWALL = 1,
            AUTOUPDATE_SETTINGS = 2,
            ANTIVIRUS = 4,
            ANTISPYWARE = 8,
            INTERNET_SETTINGS = 16,
            USER_ACCOUNT_CONTROL = 32,
            SERVICE = 64,
            ALL = 127

        }

        public enum SECURITY_PRODUCT_NAMESPACE
        {
            ANTIVIRUS,
            ANTISPYWARE,
            FIREWALL

        }

        public enum WSC_SECURITY_SIGNATURE_STATUS
        {
            PRODUCT_OUT_OF_DATE,
            PRODUCT_UP_TO_DATE
        }
        #endregion
        #region PROPERTIES
        /// <summary>
        /// Records which of the three product categories the entry came from.
        /// </summary>
        public SECURITY_PRODUCT_NAMESPACE WmiNamespace { get; set; }

        public string DisplayName { get; set; } = string.Empty;

        public int ProductState { get; set; } = 0;
        #endregion
        #region CONSTRUCTOR
        public SecurityProduct() {

        }

        public SecurityProduct(SECURITY_PRODUCT_NAMESPACE wmi_namespace, string display_name, string product_state) {
            this.WmiNamespace = wmi_namespace;
            this.DisplayName = display_name;
            // int.Parse throws if product_state is null or not a plain integer, so the text must
            // be numeric.
            this.ProductState = int.Parse(product_state);
        }
        #endregion
        #region WIN32
        /// <summary>
        /// Native Windows Security Center call. InValue takes WSC_SECURITY_PROVIDER flags, outValue
        /// receives a health value whose 0 to 3 order matches WSC_SECURITY_PROVIDER_HEALTH, and the
        /// return value is an HRESULT.
        /// </summary>
        [DllImport("Wscapi", EntryPoint = "WscGetSecurityProviderHealth", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int WscGetSecurityProviderHealth(int InValue, ref int outValue);
        #endregion
    }
}
