/*
 * Checks what a scan reads from the simulated WMI repository and registry, and how it behaves when
 * parts of WMI are missing. Registry values are set through TestMachine. Two tests change the
 * WMI_REPOSITORY environment variable, which the System.Management stub reads each time it
 * connects.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RemoteConnectSetup.ComputerIdentification;
using Xunit;

namespace RemoteConnectSetup.Tests {
    public class ScanTests {
        public ScanTests() {
            TestMachine.Reset();
        }

        [Fact]
        public void ScanReadsWmiAndRegistry() {
            TestMachine.Set(@"SOFTWARE\Microsoft\Internet Explorer", "Version", "11.1790.19041.0");
            TestMachine.Set(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Release", 528040);
            // Two firewall profiles are set, and the scan reports each as name and enabled flag.
            string policy = @"SYSTEM\ControlSet001\Services\SharedAccess\Parameters\FirewallPolicy\";
            TestMachine.Set(policy + "DomainProfile", "EnableFirewall", 1);
            TestMachine.Set(policy + "StandardProfile", "EnableFirewall", 0);

            SystemData system = new SystemData(true);

            Assert.False(system.HasError);
            Assert.Equal("WS-ACCOUNTING-07", system.ComputerName);
            Assert.Equal("BFEBFBFF000906EA", system.ProcessorID);
            Assert.Equal("CZC8417XYZ", system.BiosSerial);
            Assert.Equal("A4B1C2D3", system.RootVolumeSerialID);
            // The root volume's size is kept as a string of bytes.
            Assert.Equal("255369801728", system.RootVolumeSize);
            Assert.Equal("1080", system.DisplayInformation.DisplayHeight);
            // The WAN miniport is listed as an interface but its MAC never identifies the machine.
            Assert.Equal(new[] { "3C:52:82:5A:1F:0E" }, system.MacAddresses);
            Assert.Equal(2, system.NetworkInterfaces.Length);
            // An interface's addresses are joined with semicolons, IPv4 first here.
            Assert.Equal("192.168.10.57;fe80::8d2c:1a4e:6b0f:77c1", system.NetworkInterfaces.Single(n => n.MacAddress == "3C:52:82:5A:1F:0E").IpAddress);
            Assert.Equal(new[] { "Example Antivirus", "Example Firewall" }, system.SecurityProducts.Select(p => p.DisplayName));
            // The second product comes from the firewall namespace rather than the antivirus one.
            Assert.Equal(SecurityProduct.SECURITY_PRODUCT_NAMESPACE.FIREWALL, system.SecurityProducts[1].WmiNamespace);
            Assert.Equal("11.1790.19041.0", system.MsieVersion);
            Assert.Equal(new[] { "4.6" }, system.MsNetVersions);
            Assert.Equal(new[] { "DomainProfile:1", "StandardProfile:0" }, system.WindowsFirewallState.Select(p => p.ProfileName + ":" + p.Enabled));
        }

        [Fact]
        public void ScanWithoutManufacturerOrBiosSerialReadsTheRest() {
            // A modified copy of the repository is built: Win32_ComputerSystem loses its
            // Manufacturer property, and the property holding the BIOS serial is removed, wherever
            // it sits, by matching its value.
            XDocument repository = XDocument.Load(TestMachine.Repository);
            repository.Descendants("instance").Single(i => (string)i.Attribute("class") == "Win32_ComputerSystem")
                .Elements().First(p => (string)p.Attribute("name") == "Manufacturer").Remove();
            repository.Descendants("property").Single(p => p.Value == "CZC8417XYZ").Remove();
            // A unique temporary name keeps this file apart from other runs.
            string file = Path.Combine(Path.GetTempPath(), "rcs-repository-" + Guid.NewGuid().ToString("N") + ".xml");
            repository.Save(file);
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", file);
            // Console output is captured so the test can show that the missing serial is not
            // logged as a BIOS error.
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);

            SystemData system;
            try {
                system = new SystemData(true);
            } finally {
                Console.SetOut(console);
                File.Delete(file);
            }

            // A missing property gives null for that field only. The other Win32_ComputerSystem
            // values are still read.
            Assert.Null(system.ComputerManufacturer);
            Assert.Equal("ExampleDesk 400 G5", system.ComputerModel);
            Assert.Equal("17037930496", system.TotalPhysicalMemory);
            Assert.Null(system.BiosSerial);
            Assert.DoesNotContain("occurred while Grabbing BIOS Info", log.ToString());
        }

        [Fact]
        public void ScanWithoutWmiIsAnError() {
            // With no repository, the stub's Connect throws ManagementException. The scan then
            // sets HasError and leaves the WMI fields null or empty.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);

            SystemData system = new SystemData(true);

            Assert.True(system.HasError);
            Assert.Null(system.ComputerName);
            Assert.Empty(system.SecurityProducts);
        }
    }
}
