/*
 * Tests the .NET Framework detection against values written into the simulated registry. Each test
 * starts from an empty registry, sets only the keys it needs under the NDP setup path, and checks
 * both the boolean result and the message returned through out.
 */
using System.Linq;
using RemoteConnectSetup.ComputerIdentification;
using Xunit;

namespace RemoteConnectSetup.Tests {
    public class DotNetVersionTests {
        private const string Ndp = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\";

        public DotNetVersionTests() {
            TestMachine.Reset();
        }

        [Fact]
        public void DetectsInstalledFramework() {
            TestMachine.Set(Ndp + @"v4\Full", "Install", 1);
            // The test expects Release 378675 to be reported as version 4.5.1.
            TestMachine.Set(Ndp + @"v4\Full", "Release", 378675);
            string message;

            Assert.True(DotNetVersion.CheckDotNet4_0Plus(out message));
            Assert.Equal(".NET Framework 4.x is Installed.", message);
            // No v2.0.50727 key is set, so the 2.0 check fails, and its message names the value it
            // looked for.
            Assert.False(DotNetVersion.CheckDotNet2_0Plus(out message));
            Assert.Contains(@"NDP\v2.0.50727\Install is not found", message);
            Assert.Equal(new[] { "4.5.1" }, DotNetVersion.GetVersionFromRegistry());
        }

        [Fact]
        public void MissingNdpKeyIsUnknown() {
            // With no NDP key at all, the version list holds the single entry Unknown.
            Assert.Equal(new[] { "Unknown" }, DotNetVersion.GetVersionFromRegistry());
        }

        [Fact]
        public void ZeroOrOtherTextIsNotInstalled() {
            // An Install value of 0 counts as not installed.
            TestMachine.Set(Ndp + @"v4\Full", "Install", 0);
            TestMachine.Set(Ndp + "v3.5", "Install", 1);
            string message;

            Assert.False(DotNetVersion.CheckDotNet4_0Plus(out message));
            // Without a stringIfInstalled of its own, the value must read "Installed".
            Assert.False(DotNetVersion.CheckDotNetVersion(@"NET Framework Setup\NDP\v3.5", "Install", out message));
            // The message quotes the text that was expected.
            Assert.Contains("is not equal to \"\"Installed\"\"", message);
            TestMachine.Set(Ndp + "v3.5", "Install", "Installed");
            Assert.True(DotNetVersion.CheckDotNetVersion(@"NET Framework Setup\NDP\v3.5", "Install", out message));
        }

        [Fact]
        public void OlderFrameworkChecksFallBack() {
            // The 1.0 check reads a key outside the NDP setup path.
            TestMachine.Set(@"SOFTWARE\Microsoft\v.1.0.3705\Windows File System", "Install", 1);
            TestMachine.Set(Ndp + @"v3.0\Setup\Windows Communication Foundation", "Install", 1);
            TestMachine.Set(Ndp + "v2.0.50727", "Install", 1);
            TestMachine.Set(Ndp + "v3.5", "Install", 1);
            string message;

            Assert.True(DotNetVersion.CheckDotNet1_0Plus(out message));
            // 3.0 without its Policy key falls back to the 2.0 setup key.
            Assert.True(DotNetVersion.CheckDotNet3_0Plus(out message));
            // 3.5 without its Policy key falls back to 3.0's, which is missing.
            Assert.False(DotNetVersion.CheckDotNet3_5Plus(out message));
            // Once the 3.0 Policy key exists, the 3.5 fallback succeeds.
            TestMachine.Set(@"SOFTWARE\Microsoft\.NETFramework\Policy\v3.0", "Install", 1);
            Assert.True(DotNetVersion.CheckDotNet3_5Plus(out message));
        }

        [Fact]
        public void SetupKeysListInstalledProfiles() {
            TestMachine.Set(Ndp + @"v4\Full", "Version", "4.8.09038");
            TestMachine.Set(Ndp + @"v4\Full", "Install", 1);
            TestMachine.Set(Ndp + @"v4\Client", "Install", 0);
            TestMachine.Set(Ndp + "v2.0.50727", "Version", "2.0.50727.4927");
            TestMachine.Set(Ndp + "v2.0.50727", "SP", 2);
            TestMachine.Set(Ndp + "v2.0.50727", "Install", 1);
            TestMachine.Set(Ndp + "CDF", "Install", 1);

            // The Client profile with Install 0 and the CDF key without a Version are not listed.
            // The 2.0 entry gets its service pack as sp2 and the v4 Full entry gets -full. The
            // list is sorted so that the order of the registry walk does not matter.
            Assert.Equal(new[] { "2.0.50727.4927sp2", "4.8.09038-full" }, DotNetSetupVersion.GetVersionFromRegistry().OrderBy(v => v));
        }
    }
}
