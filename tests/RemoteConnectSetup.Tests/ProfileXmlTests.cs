/*
 * Checks that a scanned profile survives toXmlString and fromXmlString, that the XML drops control
 * characters, and how strict mode and input that is not a profile are handled.
 */
using System.Linq;
using RemoteConnectSetup.ComputerIdentification;
using Xunit;

namespace RemoteConnectSetup.Tests {
    public class ProfileXmlTests {
        public ProfileXmlTests() {
            TestMachine.Reset();
        }

        [Fact]
        public void ProfileSurvivesXmlRoundTrip() {
            TestMachine.Set(@"SYSTEM\ControlSet001\Services\SharedAccess\Parameters\FirewallPolicy\DomainProfile", "EnableFirewall", 1);
            SystemData system = new SystemData(true);

            SystemData read = SystemData.fromXmlString(system.toXmlString());

            Assert.Equal(system.ToString(), read.ToString());
            Assert.Equal(system.NetworkInterfaces.Select(n => n.Caption), read.NetworkInterfaces.Select(n => n.Caption));
            Assert.Equal(397568, read.SecurityProducts[0].ProductState);
            Assert.Equal(1, read.WindowsFirewallState.Single().Enabled);
            Assert.True(system.EqualsSystem(read));
        }

        [Fact]
        public void XmlLeavesOutControlCharacters() {
            // The raw U+0001 and both textual references to 0x1B, in lower and upper case, are
            // removed. The tab is kept.
            SystemData system = new SystemData() { ComputerName = "WS\u0001-07&#x1b;&#x1B;\t", MacAddresses = new string[0] };

            string xml = system.toXmlString();

            Assert.Contains("<ComputerName>WS-07\t</ComputerName>", xml);
            Assert.StartsWith("<?xml version=\"1.0\"?>", xml);
            Assert.Equal("WS-07\t", SystemData.fromXmlString(xml).ComputerName);
        }

        [Fact]
        public void StrictXmlOfAFailedScanIsEmptyButLaxXmlIsNot() {
            SystemData system = new SystemData() { HasError = true, MacAddresses = new string[0] };

            // Without StrictXml, a failed scan is still written out, with HasError set.
            Assert.Contains("<HasError>true</HasError>", system.toXmlString());
            system.StrictXml = true;
            Assert.Equal(string.Empty, system.toXmlString());
        }

        [Fact]
        public void XmlWithADtdOrNotAProfileIsRejected() {
            // A document with a DTD and a document with another root element both give null.
            Assert.Null(SystemData.fromXmlString("<!DOCTYPE SystemData [<!ENTITY x \"y\">]><SystemData><ComputerName>&x;</ComputerName></SystemData>"));
            Assert.Null(SystemData.fromXmlString("<Other />"));
        }
    }
}
