/*
 * Builds a profile of the local Windows machine from WMI and the registry, turns it into XML and
 * back, and scores how closely two profiles match. A scan starts with RetrieveData. It first calls
 * Initilize, which creates the WMI searchers once and keeps them in protected fields. It then
 * fills the properties section by section, each in its own try, so one failure does not stop the
 * rest. toXmlString scrubs control characters and serializes the public properties, and
 * fromXmlString reads them back. Compare tallies matches against another profile, EqualsSystem
 * turns that tally into a yes or no, and IsStrong judges one profile alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.Management;
using Microsoft.Win32;
using Microsoft.VisualBasic.CompilerServices;

namespace RemoteConnectSetup.ComputerIdentification {
    /// <summary>
    /// XmlSerializer, which toXmlString and fromXmlString use, does not look at this attribute; it
    /// maps the public read/write properties instead.
    /// </summary>
    [Serializable()]
    public class SystemData {

        /// <summary>
        /// One threshold shared by every instance. EqualsSystem needs at least this many strong
        /// matches, and IsStrong needs this many strong identifiers present. It is a mutable
        /// static, so changing it changes both checks everywhere at once.
        /// </summary>
        public static int StrongMatches = 3;
        /// <summary>
        /// Tally produced by Compare. Strong and Weak only ever grow, and Invalid stays set once
        /// set, so each comparison needs a fresh instance.
        /// </summary>
        public class ValidatorResult {
            /// <summary>
            /// Strong identifiers that were present on this side and equal on the other;
            /// EqualsSystem compares this count with StrongMatches.
            /// </summary>
            public int Strong;
            /// <summary>
            /// Weak hints that matched; Compare fills it, but EqualsSystem does not read it.
            /// </summary>
            public int Weak;
            /// <summary>
            /// Set when a strong identifier present on this side differs from the other side. One
            /// such mismatch makes EqualsSystem false, whatever Strong is.
            /// </summary>
            public bool Invalid;

            public ValidatorResult() {
                Strong = 0;
                Weak = 0;
                Invalid = false;
            }

            /// <summary>
            /// checked makes the increment throw OverflowException rather than wrap past
            /// int.MaxValue. The log line is written only when a field name is given.
            /// </summary>
            public void IncStrong(string field = "") {
                checked {
                    Strong += 1;
                }
                if (!string.IsNullOrEmpty(field)) {
                    LogMessage(string.Format("{0} matched. Strong = {1}", field, Strong));
                }
            }

            /// <summary>
            /// Same pattern as IncStrong, applied to the weak tally.
            /// </summary>
            public void IncWeak(string field = "") {
                checked {
                    Weak += 1;
                }
                if (!string.IsNullOrEmpty(field)) {
                    LogMessage(string.Format("{0} matched. Weak = {1}", field, Weak));
                }
            }

            /// <summary>
            /// Leaves both counters untouched and only raises the flag; calling it again keeps it
            /// true.
            /// </summary>
            public void Invalidate(string field = "") {
                Invalid = true;

                if (!string.IsNullOrEmpty(field)) {
                    LogMessage(string.Format("{0} failed match. Invalid = {1}", field, Invalid));
                }
            }

            /// <summary>
            /// Example output: "Strong: 3, Weak: 2, Invalid: False.", with the bool printed in its
            /// default casing.
            /// </summary>
            public override string ToString() {
                return string.Format("Strong: {0}, Weak: {1}, Invalid: {2}.", Strong, Weak, Invalid);
            }
        }

        /// <summary>
        /// Compares this profile against other; fields that are empty on this side are skipped, so
        /// the result depends on which profile is the receiver. Returns null when an unexpected
        /// exception escapes, for example when other.MacAddresses is null.
        /// </summary>
        public ValidatorResult Compare(ref SystemData other) {
            ValidatorResult r = new ValidatorResult();
            try {
                // Cat 0
                if (!string.IsNullOrEmpty(ProcessorID) & ProcessorID != "0") {
                    // An empty or "0" ID on this side adds nothing either way. A real value here
                    // that differs from the other side's value, including a missing one,
                    // invalidates.
                    if (ProcessorID != other.ProcessorID) {
                        r.Invalidate("ProcessorID");
                    } else {
                        r.IncStrong("ProcessorID");
                    }
                }

                // Cat 0
                if (!string.IsNullOrEmpty(ProcessorUniqueID) & ProcessorUniqueID != "0") {
                    // Handled exactly like ProcessorID, so one processor that reports both IDs can
                    // add two strong matches.
                    if (ProcessorUniqueID != other.ProcessorUniqueID) {
                        r.Invalidate("ProcessorUniqueID");
                    } else {
                        r.IncStrong("ProcessorUniqueID");
                    }
                }

                // Cat 1
                if (!string.IsNullOrEmpty(WindowsSerialNumber)) {
                    // first the obvious case where serial numbers are readable...
                    if (WindowsSerialNumber == other.WindowsSerialNumber) {
                        // Equal serials give a strong match. When they differ, the profile is
                        // invalidated only if this side has a Windows version, both versions are
                        // equal, and both install dates are equal, with a missing date counted as
                        // empty. Otherwise a differing serial adds nothing.
                        r.IncStrong("WindowsSerialNumber");
                    } else
                    if (!string.IsNullOrEmpty(WindowsVersion) && WindowsVersion == other.WindowsVersion & (WindowsInstallDate ?? string.Empty) == (other.WindowsInstallDate ?? string.Empty)) {
                        // Example: both sides report the same version and the same install date,
                        // but serials A and B, so Invalid becomes true.
                        r.Invalidate("WindowsSerialNumber");
                    }
                }

                // Cat 1, small additional weight
                if (!string.IsNullOrEmpty(DiskSerialNumber) & DiskSerialNumber != "u" && DiskSerialNumber == other.DiskSerialNumber | DiskSerialNumber == "UML2950123456789ABCDEF") {
                    // the obvious case of serial number matching.
                    r.IncStrong("DiskSerialNumber");
                }

                // Cat 2
                if (!string.IsNullOrEmpty(RootVolumeSerialID)) {
                    // Unlike the disk serial check above, a differing volume serial here
                    // invalidates; the disk check can only add a strong match. By precedence that
                    // condition reads (non-empty & not "u") && (equal to other's | equal to the
                    // literal), so the literal counts whatever the other side holds.
                    if (RootVolumeSerialID != other.RootVolumeSerialID) {
                        r.Invalidate("RootVolumeSerialID");
                    } else {
                        r.IncStrong("RootVolumeSerialID");
                    }
                }

                // Cat 4
                if (!string.IsNullOrEmpty(BiosSerial) & BiosSerial != "0") {
                    // Same rule as the processor IDs: a BIOS serial present here, other than "0",
                    // must equal the other side's serial.
                    if (BiosSerial != other.BiosSerial) {
                        r.Invalidate("BiosSerial");
                    } else {
                        r.IncStrong("BiosSerial");
                    }
                }


                // Cat 3
                foreach (string mac in MacAddresses) {
                    // The cast lets the array use ICollection<string>.Contains, an ordinal
                    // equality test. Because & does not short-circuit, Contains runs even for an
                    // empty entry. However many MACs are shared, at most one strong match comes
                    // from them, and the order of either array does not matter.
                    if (!string.IsNullOrEmpty(mac) & ((ICollection<string>)other.MacAddresses).Contains(mac)) {
                        r.IncStrong(string.Format("MacAddress {0}", mac));
                        break;
                    }
                }


                // Cat 5
                if (!string.IsNullOrEmpty(UUID) && UUID == other.UUID) {
                    // This and the hints below never invalidate; a mismatch simply adds nothing.
                    r.IncWeak("UUID");
                }

                // Cat 5
                if (!string.IsNullOrEmpty(TotalPhysicalMemory) & TotalPhysicalMemory != "0" & TotalPhysicalMemory == other.TotalPhysicalMemory) {
                    // Memory is compared as text, so only the exact same digit string matches; "0"
                    // is treated as unknown and skipped.
                    r.IncWeak("TotalPhysicalMemory");
                }

                // Cat 5
                if (!string.IsNullOrEmpty(SystemType) & SystemType == other.SystemType) {
                    r.IncWeak("SystemType");
                }

                // Cat 5
                if (!string.IsNullOrEmpty(ProcessorLabel) & ProcessorLabel == other.ProcessorLabel) {
                    r.IncWeak("ProcessorLabel");
                }

                // Cat 5
                DisplayData otherDisplay = other.DisplayInformation;
                // A property cannot be passed by ref, so the other side's DisplayInformation is
                // first read into a local; the boolean from EqualsStrict alone decides this weak
                // match.
                if (DisplayInformation.EqualsStrict(ref otherDisplay)) {
                    r.IncWeak("DisplayInformation");
                }

                // Cat 5
                if (!string.IsNullOrEmpty(ComputerName) & ComputerName == other.ComputerName) {
                    r.IncWeak("ComputerName");
                }

                // Cat 5
                if (!string.IsNullOrEmpty(ComputerModel) & ComputerModel == other.ComputerModel) {
                    r.IncWeak("ComputerModel");
                }

                // Cat 5
                if (!string.IsNullOrEmpty(ComputerManufacturer) & ComputerManufacturer == other.ComputerManufacturer) {
                    r.IncWeak("ComputerManufacturer");
                }

                // Cat 5
                if (!string.IsNullOrEmpty(BiosManufacturer) & BiosManufacturer == other.BiosManufacturer) {
                    r.IncWeak("BiosManufacturer");
                }

                // Cat 5
                try {
                    // The size is parsed as a 64-bit integer. A null or non-numeric value on
                    // either side throws, is logged by the inner catch, and leaves the tally
                    // unchanged instead of ending the whole comparison.
                    long size = long.Parse(RootVolumeSize);
                    // A size of 0 counts as unknown. Example: 255999324160 on both sides gives one
                    // weak match.
                    if (size != 0 & size == long.Parse(other.RootVolumeSize)) {
                        r.IncWeak("RootVolumeSize");
                    }
                } catch (Exception ex) {
                    SystemData.LogException("Comparing root volume size", ref ex);
                }
            } catch (Exception ex) {
                // Any exception that escapes the field checks lands here, and the partly filled
                // tally is discarded.
                LogException("Comparing systems", ref ex);
                return null;
            }

            return r;
        }

        /// <summary>
        /// other is taken by value and handed to Compare by ref. Compare never reassigns it, so the
        /// caller's reference is unaffected.
        /// </summary>
        public bool EqualsSystem(SystemData other) {
            try {
                ValidatorResult result = Compare(ref other);
                // Example: ProcessorID, BiosSerial and one MAC match, giving Strong = 3, which
                // passes the default threshold only if nothing invalidated. A null result from
                // Compare throws NullReferenceException here, and the catch turns it into false.
                return (result.Strong >= StrongMatches & result.Invalid == false);
            } catch (Exception ex) {
                LogException("Validating  strong identifiers", ref ex);
                return false;
            }
        }

        /// <summary>
        /// Inverse of toXmlString. Any failure, including malformed XML or a null string, is logged
        /// and yields null instead of an exception.
        /// </summary>
        public static SystemData fromXmlString(string serialized) {
            try {
                XmlSerializer ser = new XmlSerializer(typeof(SystemData));
                SystemData other;
                using (XmlTextReader xmlr = new XmlTextReader(new StringReader(serialized))) {
                    // With DTDs prohibited and no resolver, the reader neither fetches external
                    // resources nor expands DTD entities; a document carrying a DOCTYPE fails and
                    // returns null.
                    xmlr.DtdProcessing = DtdProcessing.Prohibit;
                    xmlr.XmlResolver = null;
                    other = (SystemData)ser.Deserialize(xmlr);
                }
                return other;
            } catch (Exception ex) {
                LogException("deserializing a SystemData instance", ref ex);
            }
            return null;
        }

        /// <summary>
        /// Reports the version of the assembly that contains this code; RetrieveData stores it in
        /// ComputerIdentificationVersion.
        /// </summary>
        public static string GetAssemblyVersion() {
            Assembly thisExe = Assembly.GetExecutingAssembly();
            return thisExe.GetName().Version.ToString();
        }

        /// <summary>
        /// Set only at the end of an Initilize that reached its last step; while it is false, the
        /// next Initilize call rebuilds every searcher.
        /// </summary>
        protected bool initilized;

        /// <summary>
        /// Created by Initilize and reused by every RetrieveData. A searcher stores its query and
        /// runs it again on each Get, so each scan reads current values.
        /// </summary>
        protected ManagementObjectSearcher mosCS;
        protected ManagementObjectSearcher mosOS;
        protected ManagementObjectSearcher mosCSP;
        protected ManagementObjectSearcher mosPS;
        protected ManagementObjectSearcher mosBIOS;
        protected ManagementObjectSearcher mosNet;
        protected ManagementObjectSearcher mosDisplay;
        protected ManagementObjectSearcher mosIE;
        protected ManagementObjectSearcher mosMedia;
        /// <summary>
        /// Bound to the C: logical disk only; RetrieveData reads its VolumeSerialNumber and Size.
        /// </summary>
        protected ManagementObject moDisk;
        /// <summary>
        /// These three stay null unless Initilize gets as far as the SecurityCenter2 block with a
        /// scope object; AddSecurityProducts then adds nothing for them.
        /// </summary>
        protected ManagementObjectSearcher mosAntiVirus;
        protected ManagementObjectSearcher mosAntiSpyware;
        protected ManagementObjectSearcher mosFirewall;

        /// <summary>
        /// Returns early once initialized unless force is true. Exceptions not handled per searcher
        /// reach the outer catch, which sets HasError and leaves initilized false, so the next
        /// RetrieveData forces a rebuild.
        /// </summary>
        public void Initilize(bool force = false) {
            if (initilized & !force) {
                LogMessage("exiting initilize.");
                return;
            }

            try {
                LogMessage("Initializing MOSes.");

                // Impersonation with packet-level authentication applies to both namespace
                // connections made below.
                ConnectionOptions ops = new ConnectionOptions();
                ops.Impersonation = ImpersonationLevel.Impersonate;
                ops.Authentication = AuthenticationLevel.Packet;

                ManagementScope scope1 = new ManagementScope("\\\\.\\root\\cimv2", ops);
                // If Connect fails here, no searcher is created, and control goes straight to the
                // outer catch.
                scope1.Connect();

                ObjectQuery oq1;
                oq1 = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
                try {
                    // If the scoped constructor throws, the searcher is rebuilt without a scope
                    // and so uses the default WMI namespace; every class below repeats this
                    // fallback.
                    mosOS = new ManagementObjectSearcher(scope1, oq1);
                } catch (Exception ex) {
                    LogException("scoping Win32_OperatingSystem", ref ex);
                    mosOS = new ManagementObjectSearcher(oq1);
                }

                oq1 = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
                try {
                    mosCS = new ManagementObjectSearcher(scope1, oq1);
                } catch (Exception ex) {
                    LogException("scoping Win32_ComputerSystem", ref ex);
                    mosCS = new ManagementObjectSearcher(oq1);
                }

                oq1 = new ObjectQuery("SELECT * FROM Win32_ComputerSystemProduct");
                try {
                    mosCSP = new ManagementObjectSearcher(scope1, oq1);
                } catch (Exception ex) {
                    LogException("scoping Win32_ComputerSystemProduct", ref ex);
                    mosCSP = new ManagementObjectSearcher(oq1);
                }

                oq1 = new ObjectQuery("SELECT * FROM Win32_Processor");
                try {
                    mosPS = new ManagementObjectSearcher(scope1, oq1);
                } catch (Exception ex) {
                    LogException("scoping Win32_Processor", ref ex);
                    mosPS = new ManagementObjectSearcher(oq1);
                }

                oq1 = new ObjectQuery("SELECT * FROM Win32_BIOS");
                try {
                    mosBIOS = new ManagementObjectSearcher(scope1, oq1);
                } catch (Exception ex) {
                    LogException("scoping Win32_BIOS", ref ex);
                    mosBIOS = new ManagementObjectSearcher(oq1);
                }

                // Only IP-enabled adapters are returned, so disabled or unbound adapters
                // contribute no MAC address.
                oq1 = new ObjectQuery("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE");
                try {
                    mosNet = new ManagementObjectSearcher(scope1, oq1);
                } catch (Exception ex) {
                    LogException("scoping Win32_NetworkAdapterConfiguration", ref ex);
                    mosNet = new ManagementObjectSearcher(oq1);
                }

                oq1 = new ObjectQuery("SELECT * FROM Win32_DisplayConfiguration");
                try {
                    mosDisplay = new ManagementObjectSearcher(scope1, oq1);
                } catch (Exception ex) {
                    LogException("scoping Win32_DisplayConfiguration", ref ex);
                    mosDisplay = new ManagementObjectSearcher(oq1);
                }

                oq1 = new ObjectQuery("SELECT * FROM Win32_PhysicalMedia");
                try {
                    mosMedia = new ManagementObjectSearcher(scope1, oq1);
                } catch (Exception ex) {
                    LogException("scoping Win32_PhysicalMedia", ref ex);
                    mosMedia = new ManagementObjectSearcher(oq1);
                }

                try {
                    // Unlike the searchers, this object has no fallback.
                    moDisk = new ManagementObject("Win32_LogicalDisk.DeviceID=\"C:\"");
                } catch (Exception ex) {
                    LogException("Retrieving Win32_LogicalDisk Instance for C:", ref ex);
                    // throw; rethrows the caught exception even if LogException reassigned ex to
                    // an inner one. The outer catch then sets HasError, and the security searchers
                    // are not created on this pass.
                    throw;
                }

                ManagementScope scope2 = null;
                try {
                    // A failure to reach this namespace is logged, and initialization goes on
                    // without it.
                    scope2 = new ManagementScope("\\\\.\\root\\SecurityCenter2", ops);
                    scope2.Connect();
                } catch (Exception ex) {
                    LogException("Failed to Connect to root\\SecurityCenter2. Cannot query Windows Security Center", ref ex);
                }

                // Searchers are built only for a scope object that exists; scope2 stays null only
                // when its constructor throws.
                if (scope2 is object) {
                    oq1 = new ObjectQuery("SELECT * FROM AntiVirusProduct");
                    try {
                        mosAntiVirus = new ManagementObjectSearcher(scope2, oq1);
                    } catch (Exception ex) {
                        LogException("scoping AntiVirusProduct in SecurityCenter2", ref ex);
                        mosAntiVirus = new ManagementObjectSearcher(oq1);
                    }

                    oq1 = new ObjectQuery("SELECT * FROM AntiSpywareProduct");
                    try {
                        mosAntiSpyware = new ManagementObjectSearcher(scope2, oq1);
                    } catch (Exception ex) {
                        LogException("scoping AntiSpywareProduct in SecurityCenter2", ref ex);
                        mosAntiSpyware = new ManagementObjectSearcher(oq1);
                    }

                    oq1 = new ObjectQuery("SELECT * FROM FirewallProduct");
                    try {
                        mosFirewall = new ManagementObjectSearcher(scope2, oq1);
                    } catch (Exception ex) {
                        LogException("scoping FirewallProduct in SecurityCenter2", ref ex);
                        mosFirewall = new ManagementObjectSearcher(oq1);
                    }
                }

                // Reached only when nothing above escaped to the outer catch.
                this.initilized = true;
                LogMessage("System Initilized.");
            } catch (Exception ex) {
                LogException("Initializing MOSes", ref ex);
                // HasError's setter also writes a log line for this change.
                HasError = true;
            }
        }

        /// <summary>
        /// Adds one SecurityProduct for each WMI instance that has an instanceGuid; a null mos adds
        /// nothing. Neither ref parameter is reassigned, so adding to lst adds to the caller's
        /// collection. A null displayName or productState throws out of the loop, and products
        /// already added stay.
        /// </summary>
        public static void AddSecurityProducts(ref ManagementObjectSearcher mos, ref ICollection<SecurityProduct> lst, SecurityProduct.SECURITY_PRODUCT_NAMESPACE ns) {
            if (mos != null) {
                foreach (ManagementBaseObject mo in mos.Get()) {
                    if (mo["instanceGuid"] == null)
                        continue;

                    lst.Add(new SecurityProduct(ns, mo["displayName"].ToString(), mo["productState"].ToString()));
                }
            }
        }

        /// <summary>
        /// Judges this profile alone: counts the strong identifiers present, logs them, and
        /// compares the count with StrongMatches. It can count at most six, with one for the whole
        /// MAC list. DiskSerialNumber, which Compare can count as strong, is not counted here.
        /// </summary>
        public bool IsStrong() {
            try {
                int num = 0;
                var info = new Dictionary<string, string>();

                if (!string.IsNullOrEmpty(ProcessorID) & ProcessorID != "0") {
                    num += 1;
                    info.Add("ProcessorID", ProcessorID);
                }
                if (!string.IsNullOrEmpty(ProcessorUniqueID) & ProcessorUniqueID != "0") {
                    num += 1;
                    info.Add("ProcessorUniqueID", ProcessorUniqueID);
                }

                if (!string.IsNullOrEmpty(WindowsSerialNumber)) {
                    num += 1;
                    info.Add("WindowsSerialNumber", WindowsSerialNumber);
                }
                if (!string.IsNullOrEmpty(RootVolumeSerialID)) {
                    num += 1;
                    info.Add("RootVolumeSerialID", RootVolumeSerialID);
                }
                if (!string.IsNullOrEmpty(BiosSerial) & BiosSerial != "0") {
                    num += 1;
                    info.Add("BiosSerial", BiosSerial);
                }
                // Only the first non-empty MAC counts, as in Compare. A null MacAddresses throws
                // here, and the catch returns false.
                foreach (string mac in MacAddresses) {
                    if (string.IsNullOrEmpty(mac))
                        continue;

                    num += 1;
                    info.Add("MacAddresses", mac);
                    break;
                }

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Strong Identifiers:");
                foreach (var si in info) {
                    sb.AppendLine(string.Format("\t{0}: {1}", si.Key, si.Value));
                }
                LogMessage(sb.ToString());

                // Example: ProcessorID, BiosSerial and one MAC present give num = 3, which meets
                // the default threshold of 3.
                return num >= StrongMatches;
            } catch (Exception ex) {
                LogException("Determining system profile strength", ref ex);
                return false;
            }
        }
        /// <summary>
        /// Builds one multi-line entry: a header naming the exception type and the state, then the
        /// message and stack lines indented one tab, then each inner exception one tab deeper per
        /// level. ex is by ref and is reassigned during the walk, so afterwards the caller's
        /// variable holds the innermost exception.
        /// </summary>
        public static void LogException(string state_message, ref Exception ex) {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("'{0}' occurred while {1}.", ex.GetType().Name, state_message));
            sb.AppendLine("\t" + ex.Message);
            // An exception that was never thrown has a null stack trace, which becomes one empty
            // line. Splitting on CRLF puts each frame on its own indented line.
            var st = (ex.StackTrace ?? string.Empty).Split(new string[] { "\r\n" }, StringSplitOptions.None);
            for (int i = 0; i < st.Length; i++) {
                string td = st[i];
                sb.AppendLine("\t" + td);

            }
            int lvl = 1;
            while (ex.InnerException != null) {
                ex = ex.InnerException;
                lvl += 1;
                // Example: the first inner exception is level 2 and gets two tabs; its own inner
                // exception gets three.
                var spacer = new string('\t', lvl);
                sb.AppendLine(spacer + ex.Message);
                var st2 = (ex.StackTrace ?? string.Empty).Split(new string[] { "\r\n" }, StringSplitOptions.None);
                for (int i = 0; i < st2.Length; i++) {
                    string td = st2[i];
                    sb.AppendLine(spacer + td);

                }
            }

            LogMessage(sb.ToString());
        }
        /// <summary>
        /// Writes every entry to standard output as "[ci " plus the local time as yyyy-MM-dd
        /// HH:mm:ss, then "] " and the message; nothing goes to a file.
        /// </summary>
        public static void LogMessage(string message) {
            var now = DateTime.Now;
            System.Console.WriteLine(string.Format("[ci {0}] {1}", now.ToString("yyyy-MM-dd HH:mm:ss"), message));
        }
        /// <summary>
        /// Only values that WMI or the registry actually return are written. A property whose
        /// source fails or returns nothing keeps its earlier value. DisplayInformation,
        /// MacAddresses, NetworkInterfaces and SecurityProducts are rebuilt on each successful
        /// pass.
        /// </summary>
        public void RetrieveData() {
            // Trimmed from the manufacturer and the BIOS serial before their emptiness and "0"
            // checks; for example "_0_" trims to "0".
            char[] scrubChars = new char[] { ' ', '_', '|' };

            LogMessage("Scanning System.");

            try {
                // After a failed initialization, HasError is cleared and the rebuild is forced;
                // otherwise Initilize returns at once when already initialized. Initilize catches
                // its own errors, so a missing searcher shows up later as an exception logged by
                // the section that uses it.
                if (HasError) {
                    HasError = false;
                    Initilize(true);
                } else {
                    Initilize(false);
                }
            } catch (Exception ex) {
                LogException("Executing SystemData.Initialize()", ref ex);
                return;
            }
            // Grab OS Version Info.
            LogMessage("Grabbing OS Info.");
            try {
                // When WMI returns several instances, each later one overwrites what earlier ones
                // set; a null property leaves the earlier value.
                foreach (ManagementBaseObject mo in mosOS.Get()) {
                    if (mo["csname"] != null) {
                        ComputerName = mo["csname"].ToString().Trim();
                    }
                    if (mo["SerialNumber"] != null) {
                        WindowsSerialNumber = mo["SerialNumber"].ToString().Trim();
                    }
                    if (mo["Version"] != null) {
                        WindowsVersion = mo["Version"].ToString().Trim();
                    }
                    if (mo["Caption"] != null) {
                        WindowsCaption = mo["Caption"].ToString().Trim();
                    }
                    if (mo["ServicePackMajorVersion"] != null) {
                        ServicePackMajor = mo["ServicePackMajorVersion"].ToString().Trim();
                    }
                    if (mo["ServicePackMinorVersion"] != null) {
                        ServicePackMinor = mo["ServicePackMinorVersion"].ToString().Trim();
                    }
                    if (mo["InstallDate"] != null) {
                        WindowsInstallDate = mo["InstallDate"].ToString().Trim();
                    }
                }
            } catch (Exception ex) {
                LogException("Grabbing OS info", ref ex);
            }

            // Grab HW Info.
            LogMessage("Grabbing CS Info.");
            try {
                foreach (ManagementBaseObject mo in mosCS.Get()) {
                    // The manufacturer is kept only if something remains after trimming
                    // scrubChars, so "_ _" leaves the earlier value. Model, system type and memory
                    // get a plain Trim only.
                    if (mo["manufacturer"] != null && !string.IsNullOrEmpty(mo["manufacturer"].ToString().Trim(scrubChars))) {
                        ComputerManufacturer = mo["manufacturer"].ToString().Trim(scrubChars);
                    }
                    if (mo["model"] != null) {
                        ComputerModel = mo["model"].ToString().Trim();
                    }
                    if (mo["systemtype"] != null) {
                        SystemType = mo["systemtype"].ToString().Trim();
                    }
                    if (mo["totalphysicalmemory"] != null) {
                        TotalPhysicalMemory = mo["totalphysicalmemory"].ToString().Trim();
                    }
                }
            } catch (Exception ex) {
                LogException("Grabbing CS Info", ref ex);
            }

            // Grab HW UUID
            LogMessage("Grabbing CSP Info.");
            try {
                foreach (ManagementBaseObject mo in mosCSP.Get()) {
                    if (mo["UUID"] != null) {
                        UUID = mo["UUID"].ToString().Trim();
                    }
                }
            } catch (Exception ex) {
                LogException("Grabbing CSP Info", ref ex);
            }
            // Grab Processor Info.
            LogMessage("Grabbing PS Info.");
            try {
                // On a machine with several processors, the last one returned supplies
                // ProcessorLabel, ProcessorID and ProcessorUniqueID.
                foreach (ManagementBaseObject mo in mosPS.Get()) {
                    if (mo["name"] != null) {
                        ProcessorLabel = mo["name"].ToString().Trim();
                    }
                    if (mo["ProcessorID"] != null) {
                        ProcessorID = mo["ProcessorID"].ToString().Trim();
                    }
                    if (mo["UniqueID"] != null) {
                        ProcessorUniqueID = mo["UniqueID"].ToString().Trim();
                    }
                }
            } catch (Exception ex) {
                LogException("Grabbing PS Info", ref ex);
            }

            // Grab BIOS Info.
            LogMessage("Grabbing BIOS Info.");
            try {
                foreach (ManagementBaseObject mo in mosBIOS.Get()) {
                    if (mo["Manufacturer"] != null) {
                        BiosManufacturer = mo["Manufacturer"].ToString().Trim();
                    }
                    // The serial is rejected when trimming scrubChars leaves "0", or when the
                    // whitespace-trimmed value equals the OEM placeholder text exactly. The stored
                    // value is trimmed of whitespace only, so " |X1|" is stored as "|X1|".
                    if (mo["SerialNumber"] != null && string.Compare(mo["SerialNumber"].ToString().Trim(scrubChars), "0", false) != 0 & !mo["SerialNumber"].ToString().Trim().Equals("To Be Filled By O.E.M.")) {
                        BiosSerial = mo["SerialNumber"].ToString().Trim();
                    }
                }
            } catch (Exception ex) {
                LogException("Grabbing BIOS Info", ref ex);
            }

            // macMap and netMap are keyed by the MAC text. Hashtable enumeration order is
            // unspecified, so MacAddresses and NetworkInterfaces need not follow WMI order.
            List<string> macList = new List<string>();
            Hashtable macMap = new Hashtable();
            List<NetworkInterface> netList = new List<NetworkInterface>();
            Hashtable netMap = new Hashtable();
            // Grab HW MAC Address
            LogMessage("Grabbing NET Info.");
            try {
                foreach (ManagementBaseObject mo in mosNet.Get()) {
                    try {
                        // A null MacAddress, Caption or Description throws inside this per-adapter
                        // try, which logs the error and moves on to the next adapter.
                        String mac = mo["MacAddress"].ToString().Trim();
                        if (!macMap.Contains(mac)) {
                            // A MAC whose Caption or Description contains any listed marker,
                            // compared in upper case, is left out of macMap and therefore out of
                            // MacAddresses, but it still gets a NetworkInterfaces entry.
                            if (!(mo["Caption"].ToString().ToUpper().Contains("WAN")
                                | mo["Caption"].ToString().ToUpper().Contains("PPP")
                                | mo["Caption"].ToString().ToUpper().Contains("GSM")
                                | mo["Caption"].ToString().ToUpper().Contains("CDMA")
                                | mo["Caption"].ToString().ToUpper().Contains("EVDO")
                                | mo["Caption"].ToString().ToUpper().Contains("TV/VIDEO")
                                | mo["Description"].ToString().ToUpper().Contains("WAN")
                                | mo["Description"].ToString().ToUpper().Contains("PPP")
                                | mo["Description"].ToString().ToUpper().Contains("GSM")
                                | mo["Description"].ToString().ToUpper().Contains("CDMA")
                                | mo["Description"].ToString().ToUpper().Contains("EVDO")
                                | mo["Description"].ToString().ToUpper().Contains("TV/VIDEO"))
                            ) {
                                macMap.Add(mac, mac);
                            }

                            // string.Join throws ArgumentNullException when IPAddress or IPSubnet
                            // is null. By then an accepted MAC is already in macMap, so it appears
                            // in MacAddresses with no NetworkInterfaces entry.
                            NetworkInterface n = new NetworkInterface() {
                                MacAddress = mac,
                                IpAddress = string.Join(";", (string[])mo["IPAddress"]),
                                IpSubnet = string.Join(";", (string[])mo["IPSubnet"]),
                                Caption = mo["Caption"].ToString().Trim(),
                                Description = mo["Description"].ToString().Trim(),
                            };

                            // Duplicates are screened only through macMap. An excluded MAC never
                            // enters macMap, so a second adapter with that MAC reaches this Add
                            // again; the Add throws ArgumentException on the existing key, and the
                            // per-adapter catch logs it.
                            netMap.Add(n.MacAddress, n);
                        }
                    } catch (Exception ex) {
                        LogException("Reading network interface information", ref ex);
                    }
                }


            } catch (Exception ex) {
                LogException("Grabbing NET Info", ref ex);
            }

            try {
                foreach (DictionaryEntry kvp in macMap) {
                    macList.Add(kvp.Value.ToString());
                }
                // With no accepted adapters this is an empty array, not null, so Compare and
                // IsStrong can iterate it.
                MacAddresses = macList.ToArray();

                foreach (DictionaryEntry kvp in netMap) {
                    netList.Add((NetworkInterface)kvp.Value);
                }
                NetworkInterfaces = netList.ToArray();

            } catch (Exception ex) {
                LogException("Building NET list", ref ex);
            }

            LogMessage("Grabbing Display Info.");
            try {
                // A new DisplayData on each scan; when WMI lists several configurations, the last
                // non-null value of each field wins.
                DisplayInformation = new DisplayData();

                foreach (ManagementBaseObject mo in mosDisplay.Get()) {
                    if (mo["DeviceName"] != null) {
                        DisplayInformation.DisplayName = mo["DeviceName"].ToString().Trim();
                    }
                    if (mo["PelsHeight"] != null) {
                        DisplayInformation.DisplayHeight = mo["PelsHeight"].ToString().Trim();
                    }
                    if (mo["PelsWidth"] != null) {
                        DisplayInformation.DisplayWidth = mo["PelsWidth"].ToString().Trim();
                    }
                    if (mo["DisplayFrequency"] != null) {
                        DisplayInformation.DisplayRefreshRate = mo["DisplayFrequency"].ToString().Trim();
                    }
                }
            } catch (Exception ex) {
                LogException("Grabbing Display Info", ref ex);
            }

            // IE Info
            LogMessage("Grabbing IE Info.");
            try {
                RegistryKey regIe = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer");
                if (regIe is object) {
                    MsieVersion = Conversions.ToString(regIe.GetValue("Version"));
                    regIe.Close();
                }
                RegistryKey regIProxy = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings");
                // Read from the current user's hive and stored only when ProxyEnable is 1;
                // otherwise MsieProxy keeps its earlier value.
                if (regIProxy is object && Conversions.ToInteger(regIProxy.GetValue("ProxyEnable", 0)) == 1) {
                    MsieProxy = Conversions.ToString(regIProxy.GetValue("ProxyServer", string.Empty));
                }
                regIProxy?.Close();
            } catch (Exception ex) {
                LogException("Grabbing IE Info", ref ex);
            }

            // Grab HD SerialNumber
            LogMessage("Grabbing Media Info.");
            try {
                // On machines with several disks, DiskSerialNumber comes from whichever medium WMI
                // lists last that has a serial.
                foreach (ManagementBaseObject mo in mosMedia.Get()) {
                    if (mo["SerialNumber"] != null) {
                        DiskSerialNumber = mo["SerialNumber"].ToString().Trim();
                    }
                }
            } catch (Exception ex) {
                LogException("Grabbing Media Info", ref ex);
            }


            LogMessage("Grabbing Volume Info.");
            try {
                // A null Value throws here, and RootVolumeSize is skipped too, because both share
                // one try.
                if (moDisk.Properties["VolumeSerialNumber"] != null) {
                    RootVolumeSerialID = moDisk.Properties["VolumeSerialNumber"].Value.ToString().Trim();
                }
                PropertyData sz = moDisk.Properties["Size"];
                // Stored as the text of the byte count; Compare parses it back to a long.
                RootVolumeSize = sz.Value.ToString().Trim();

            } catch (Exception ex) {
                LogException("Grabbing Volume Info", ref ex);
            }
            LogMessage("Grabbing .NET Info.");
            try {
                // Replaced as a whole on success; if it throws, the earlier MsNetVersions stays.
                MsNetVersions = DotNetVersion.GetVersionFromRegistry().ToArray();
            } catch (Exception ex) {
                LogException("Grabbing .NET Info", ref ex);
            }
            LogMessage("Grabbing SecurityCenter Products.");
            // Each of the three calls below has its own try, so a failure in one namespace keeps
            // the products already gathered.
            List<SecurityProduct> s = new List<SecurityProduct>();
            // AddSecurityProducts takes an ICollection by ref; products is s seen as one, so the
            // products from all three namespaces accumulate in s.
            ICollection<SecurityProduct> products = s;
            LogMessage("Grabbing AntiVirus Info.");
            try {
                AddSecurityProducts(ref mosAntiVirus, ref products, SecurityProduct.SECURITY_PRODUCT_NAMESPACE.ANTIVIRUS);
            } catch (Exception ex) {
                LogException("Grabbing AntiVirus Info", ref ex);
            }

            LogMessage("Grabbing AntiSpyware Info.");
            try {
                AddSecurityProducts(ref mosAntiSpyware, ref products, SecurityProduct.SECURITY_PRODUCT_NAMESPACE.ANTISPYWARE);
            } catch (Exception ex) {
                LogException("Grabbing AntiSpyware Info", ref ex);
            }

            LogMessage("Grabbing Firewall Info.");
            try {
                AddSecurityProducts(ref mosFirewall, ref products, SecurityProduct.SECURITY_PRODUCT_NAMESPACE.FIREWALL);
            } catch (Exception ex) {
                LogException("Grabbing Firewall Info", ref ex);
            }

            // Always replaced, so a scan that finds nothing yields an empty array.
            SecurityProducts = s.ToArray();

            LogMessage("Grabbing WindowsFirewall Status");
            try {
                // When this key is missing, WindowsFirewallState keeps its earlier value.
                RegistryKey regFw = Registry.LocalMachine.OpenSubKey(@"SYSTEM\ControlSet001\Services\SharedAccess\Parameters\FirewallPolicy");
                string[] profiles = new string[2]
                {
                    "DomainProfile",
                    "StandardProfile"
                };
                if (regFw is object) {
                    List<WinFirewallProfile> fp = new List<WinFirewallProfile>();
                    foreach (string p in profiles) {
                        try {
                            RegistryKey regFwP = regFw.OpenSubKey(p);
                            if (regFwP is object) {
                                // EnableFirewall defaults to 0, so a profile key without that
                                // value is recorded with Enabled = 0.
                                int enabled = Conversions.ToInteger(regFwP.GetValue("EnableFirewall", 0));
                                fp.Add(new WinFirewallProfile() { ProfileName = p, Enabled = enabled });
                                regFwP.Close();
                            }
                        } catch (Exception ex) {
                            LogException(string.Format("Grabbing WindowsFirewall Status for {0}.", p), ref ex);
                        }
                    }
                    // Assigned to the field, not through the setter; a profile that failed to open
                    // is simply missing from the list.
                    listWindowsFirewallState = fp;
                    regFw.Close();
                }

            } catch (Exception ex) {
                LogException("Grabbing WindowsFirewall Status", ref ex);
            }

            LogMessage("Grabbing Assembly Info.");
            try {
                ComputerIdentificationVersion = GetAssemblyVersion();
            } catch (Exception ex) {
                LogException("Grabbing Assembly Info", ref ex);
            }
            LogMessage("Scan Complete.");
        }

        /// <summary>
        /// Lists each public property as "Name (Type): value", or "Name (unknown): null". Arrays
        /// print their type name, not their elements, and any exception from a getter yields an
        /// empty string.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            try {
                // Reflection does not guarantee property order, so lines may not follow
                // declaration order.
                foreach (PropertyInfo prop in GetType().GetProperties()) {
                    object value = prop.GetValue(this, null);
                    if (value != null) {
                        sb.AppendLine(prop.Name + " (" + value.GetType().Name + "): " + value.ToString());
                    } else {
                        sb.AppendLine(prop.Name + " (unknown): null");
                    }
                }
            } catch (Exception ex) {
                LogException("Building toString", ref ex);
                return string.Empty;
            }
            return sb.ToString();
        }

        public string toXmlString() {
            try {
                // With StrictXml on, a pending HasError suppresses output entirely; with it off, a
                // partial profile is still serialized.
                if (StrictXml & HasError) {
                    LogMessage("Strict toXmlString and an error occurred, returning empty string.");
                    return string.Empty;
                }

                Type thisType = GetType();
                XmlSerializer ser = new XmlSerializer(thisType);
                // Each non-null string property is passed through CleanString and written back, so
                // serializing changes this instance. Strings inside arrays and nested objects are
                // not cleaned.
                foreach (PropertyInfo prop in thisType.GetProperties()) {
                    object value = prop.GetValue(this, null);
                    if (value != null && value.GetType() == typeof(string)) {
                        prop.SetValue(this, CleanString((string)value), null);
                    }
                }

                string xml;
                using (StringWriter sw = new StringWriter()) {
                    ser.Serialize(sw, this);
                    xml = sw.ToString();
                }
                // StringWriter makes the serializer declare utf-16 encoding; this replaces the
                // whole declaration with a bare version 1.0 one.
                return Regex.Replace(xml, "<\\?xml.*\\?>", "<?xml version=\"1.0\"?>");
            } catch (Exception ex) {
                LogException("building xml serialized string", ref ex);
                return string.Empty;
            }
        }

        private string strBiosManufacturer;

        /// <summary>
        /// System BIOS Manufacturer
        /// </summary>
        public string BiosManufacturer {
            get {
                return strBiosManufacturer;
            }
            set {
                strBiosManufacturer = value;
            }
        }
        private string strBiosSerial;

        /// <summary>
        /// System BIOS Serial Number
        /// </summary>
        public string BiosSerial {
            get {
                return strBiosSerial;
            }
            set {
                strBiosSerial = value;
            }
        }
        private string strComputerIdentificationVersion;

        /// <summary>
        /// The assembly version of the software used to detect this system.
        /// </summary>
        public string ComputerIdentificationVersion {
            get {
                return strComputerIdentificationVersion;
            }
            set {
                strComputerIdentificationVersion = value;
            }
        }
        private string strComputerManufacturer;

        /// <summary>
        /// Computer Manufacturer
        /// </summary>
        public string ComputerManufacturer {
            get {
                return strComputerManufacturer;
            }
            set {
                strComputerManufacturer = value;
            }
        }
        private string strComputerModel;

        /// <summary>
        /// Computer Hardware Model
        /// </summary>
        public string ComputerModel {
            get {
                return strComputerModel;
            }
            set {
                strComputerModel = value;
            }
        }
        private string strComputerName;

        /// <summary>
        /// Windows computer name
        /// </summary>
        public string ComputerName {
            get {
                return strComputerName;
            }
            set {
                strComputerName = value;
            }
        }
        private string strDiskSerialNumber;

        /// <summary>
        /// Physical disk serial number.
        /// </summary>
        public string DiskSerialNumber {
            get {
                return strDiskSerialNumber;
            }
            set {
                strDiskSerialNumber = value;
            }
        }
        private DisplayData objDisplayInformation;
        public DisplayData DisplayInformation {
            get {
                return objDisplayInformation;
            }
            set {
                objDisplayInformation = value;
            }
        }
        private bool boolHasError;
        /// <summary>
        /// Serialized with the rest of the profile. The setter logs every assignment, including the
        /// one XmlSerializer makes while deserializing; the constructors write boolHasError
        /// directly and log nothing.
        /// </summary>
        public bool HasError {
            get {
                return boolHasError;
            }
            set {
                LogMessage(string.Format("Setting HasError = {0}", value));
                boolHasError = value;
            }
        }
        private List<string> listMacAddresses;

        /// <summary>
        /// Hardware MAC Addresses of the active network adapters.
        /// </summary>
        public string[] MacAddresses {
            // Each get copies the list into a new array, so edits to the returned array do not
            // reach the profile; before any set it returns null.
            get {
                if (listMacAddresses is object) {
                    return listMacAddresses.ToArray();
                } else {
                    return null;
                }


            }
            // Copies the given array into a new list; passing null throws ArgumentNullException
            // from the List constructor. The other array properties below follow the same copy-in,
            // copy-out pattern.
            set {
                listMacAddresses = new List<string>(value);
            }
        }
        private string strMsieProxy;
        public string MsieProxy {
            get {
                return strMsieProxy;
            }
            set {
                strMsieProxy = value;
            }
        }
        private string strMsieVersion;

        /// <summary>
        /// Internet Explorer Version
        /// </summary>
        public string MsieVersion {
            get {
                return strMsieVersion;
            }
            set {
                strMsieVersion = value;
            }
        }
        /// <summary>
        /// RetrieveData does not fill this; it fills MsNetVersions.
        /// </summary>
        private string strMsNetVersion;

        /// <summary>
        /// Installed version of Windows .NET Framework.
        /// </summary>
        public string MsNetVersion {
            get {
                return strMsNetVersion;
            }
            set {
                strMsNetVersion = value;
            }
        }
        private List<string> listMsNetVersions;
        /// <summary>
        /// Five fixed entries shared by all instances. GetVersionFromRegistry reads only the
        /// array's bounds: its index runs from 0 while below GetUpperBound(0), which is 4, so it
        /// covers 0 to 3.
        /// </summary>
        public static String[] MsNetVersionValues = new String[5] { "1.1.4322", "2.0.50727", "3.0", "3.5", "4.0" };

        /// <summary>
        /// Microsoft .NET Framework versions
        /// </summary>
        public string[] MsNetVersions {
            get {
                if (listMsNetVersions is object) {
                    return listMsNetVersions.ToArray();
                } else {
                    return null;
                }
            }
            set {
                listMsNetVersions = new List<string>(value);
            }
        }
        private List<NetworkInterface> listNetworkInterfaces;
        public NetworkInterface[] NetworkInterfaces {
            get {
                if (listNetworkInterfaces is object) {
                    return listNetworkInterfaces.ToArray();
                } else {
                    return null;
                }
            }
            set {
                listNetworkInterfaces = new List<NetworkInterface>(value);
            }
        }
        private string strProcessorID;

        /// <summary>
        /// System CPU ID. Used to determine if current system has been copied or ported.
        /// </summary>
        public string ProcessorID {
            get {
                return strProcessorID;
            }
            set {
                strProcessorID = value;
            }
        }
        private string strProcessorLabel;

        /// <summary>
        /// System CPU Label
        /// </summary>
        public string ProcessorLabel {
            get {
                return strProcessorLabel;
            }
            set {
                strProcessorLabel = value;
            }
        }
        private string strProcessorUniqueID;

        /// <summary>
        /// System CPU Unique ID. Used to determine if current system has been copied or ported.
        /// </summary>
        public string ProcessorUniqueID {
            get {
                return strProcessorUniqueID;
            }
            set {
                strProcessorUniqueID = value;
            }
        }
        private string strRemoteConnectVersion;

        /// <summary>
        /// RemoteConnect Version
        /// </summary>
        public string RemoteConnectVersion {
            // Not set during a scan; it holds a value only when a caller assigns one or XML
            // supplies it.
            get {
                return strRemoteConnectVersion;
            }
            set {
                strRemoteConnectVersion = value;
            }
        }
        private string strRootVolumeSerialID;

        /// <summary>
        /// Windows Volume Serial Number.
        /// </summary>
        public string RootVolumeSerialID {
            get {
                return strRootVolumeSerialID;
            }
            set {
                strRootVolumeSerialID = value;
            }
        }
        private string strRootVolumeSize;

        /// <summary>
        /// Total size (in bytes) of Volume.
        /// </summary>
        public string RootVolumeSize {
            get {
                return strRootVolumeSize;
            }
            set {
                strRootVolumeSize = value;
            }
        }
        private List<SecurityProduct> listSecurityProducts;
        public SecurityProduct[] SecurityProducts {
            get {
                if (listSecurityProducts is object) {
                    return listSecurityProducts.ToArray();
                } else {
                    return null;
                }
            }
            set {
                listSecurityProducts = new List<SecurityProduct>(value);
            }
        }
        private string strServicePackMajor;

        /// <summary>
        /// Windows Service Pack Major Revision.
        /// </summary>
        public string ServicePackMajor {
            get {
                return strServicePackMajor;
            }
            set {
                strServicePackMajor = value;
            }
        }
        private string strServicePackMinor;

        /// <summary>
        /// Windows Service Pack Minor Revision.
        /// </summary>
        public string ServicePackMinor {
            get {
                return strServicePackMinor;
            }
            set {
                strServicePackMinor = value;
            }
        }
        /// <summary>
        /// XmlIgnore keeps this out of the XML, so a profile read by fromXmlString always has it
        /// false.
        /// </summary>
        private bool boolStrictXml = false;

        /// <summary>
        /// Strict XML means that XML serialization is disallowed when an error occurred.
        /// </summary>
        [XmlIgnore]
        public bool StrictXml {
            get {
                return boolStrictXml;
            }
            set {
                boolStrictXml = value;
            }
        }
        private bool boolLegacySecurityCenter;
        private string strSystemType;

        /// <summary>
        /// Type of System. Weak indicator.
        /// </summary>
        public string SystemType {
            get {
                return strSystemType;
            }
            set {
                strSystemType = value;
            }
        }
        private string strTotalPhysicalMemory;

        /// <summary>
        /// Total amount of Physical RAM reported by ComputerSystem WMI. Indicator.
        /// </summary>
        public string TotalPhysicalMemory {
            get {
                return strTotalPhysicalMemory;
            }
            set {
                strTotalPhysicalMemory = value;
            }
        }
        private string strUUID;

        /// <summary>
        /// Universally Unique Identifier supplied by BIOS. Could be empty or default. Indicator.
        /// </summary>
        public string UUID {
            get {
                return strUUID;
            }
            set {
                strUUID = value;
            }
        }
        private string strWindowsCaption;

        /// <summary>
        /// Windows OS Caption
        /// </summary>
        public string WindowsCaption {
            get {
                return strWindowsCaption;
            }
            set {
                strWindowsCaption = value;
            }
        }
        private List<WinFirewallProfile> listWindowsFirewallState;
        public WinFirewallProfile[] WindowsFirewallState {
            get {
                if (listWindowsFirewallState is object) {
                    return listWindowsFirewallState.ToArray();
                } else {
                    return null;
                }
            }
            set {
                listWindowsFirewallState = new List<WinFirewallProfile>(value);
            }
        }
        private string strWindowsInstallDate;

        /// <summary>
        /// Date of Windows (OS) installation.
        /// </summary>
        public string WindowsInstallDate {
            get {
                return strWindowsInstallDate;
            }
            set {
                strWindowsInstallDate = value;
            }
        }
        private string strWindowsSerialNumber;

        /// <summary>
        /// Windows NT Serial Number. Often not unique over networked VM, nearlly-identical machines, or windows resinstall. Not always avaiable.
        /// </summary>
        public string WindowsSerialNumber {
            get {
                return strWindowsSerialNumber;
            }
            set {
                strWindowsSerialNumber = value;
            }
        }
        private string strWindowsVersion;

        /// <summary>
        /// Windows NT Version.
        /// </summary>
        public string WindowsVersion {
            get {
                return strWindowsVersion;
            }
            set {
                strWindowsVersion = value;
            }
        }
        /// <summary>
        /// XmlSerializer needs this parameterless constructor and uses it in fromXmlString; it does
        /// not scan.
        /// </summary>
        public SystemData() {
            this.initilized = false;
            this.boolHasError = false;
            this.boolStrictXml = false;
            this.boolLegacySecurityCenter = false;
        }

        /// <summary>
        /// With scanSystem true, the scan runs inside the constructor, which initializes WMI and
        /// fills the properties before returning.
        /// </summary>
        public SystemData(bool scanSystem) {
            this.initilized = false;
            this.boolHasError = false;
            this.boolStrictXml = false;
            this.boolLegacySecurityCenter = false;

            if (scanSystem) {
                RetrieveData();
            }
        }

        /// <summary>
        /// Removes the control characters that XML 1.0 does not allow (0x00 to 0x08, 0x0B to 0x0C,
        /// 0x0E to 0x1F), both as raw characters and as hex character references in lower and upper
        /// case. A null s throws; toXmlString passes only non-null values.
        /// </summary>
        protected static string CleanString(string s) {
            var cleaned = s;
            // Example, i = 27: removes char 27, "&#x1b;" and "&#x1B;". References are built
            // without leading zeros, so for i = 1 the form removed is "&#x1;", not "&#x01;".
            for (int i = 0; i <= 0x8; i += 1) {
                cleaned = cleaned.Replace(((char)i).ToString(), "").Replace(string.Format("&#x{0};", i.ToString("x")), "").Replace(string.Format("&#x{0};", i.ToString("X")), "");
            }
            // Characters 9, 10 and 13 fall between the three ranges and are kept.
            for (int i = 11; i <= 12; i += 1) {
                cleaned = cleaned.Replace(((char)i).ToString(), "").Replace(string.Format("&#x{0};", i.ToString("x")), "").Replace(string.Format("&#x{0};", i.ToString("X")), "");
            }
            for (int i = 14; i <= 0x1F; i += 1) {
                cleaned = cleaned.Replace(((char)i).ToString(), "").Replace(string.Format("&#x{0};", i.ToString("x")), "").Replace(string.Format("&#x{0};", i.ToString("X")), "");
            }
            return cleaned;
        }
    }

}
