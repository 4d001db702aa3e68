/*
 * Checks how SystemData.Compare counts strong and weak identifier matches, and when EqualsSystem
 * accepts another profile as the same machine. Each test scans the simulated machine and edits
 * copies made by an XML round trip, so the scanned profile stays as read.
 */
using RemoteConnectSetup.ComputerIdentification;
using Xunit;

namespace RemoteConnectSetup.Tests {
    public class CompareTests {
        private readonly SystemData system;

        /// <summary>
        /// xUnit builds a new instance for each test, so the simulated machine is reset and
        /// rescanned before every test.
        /// </summary>
        public CompareTests() {
            TestMachine.Reset();
            system = new SystemData(true);
        }

        /// <summary>
        /// Going through toXmlString and fromXmlString yields a separate object, so a test can
        /// change fields without touching the scanned profile.
        /// </summary>
        private SystemData Copy() {
            return SystemData.fromXmlString(system.toXmlString());
        }

        [Fact]
        public void SameMachineMatchesEveryIdentifier() {
            SystemData other = Copy();

            SystemData.ValidatorResult r = system.Compare(ref other);

            // ProcessorID, WindowsSerialNumber, DiskSerialNumber, RootVolumeSerialID, BiosSerial, MAC.
            Assert.Equal(6, r.Strong);
            // Ten weak ones, the root volume's byte count (over 2 GiB) among them.
            Assert.Equal(10, r.Weak);
            Assert.False(r.Invalid);
            Assert.True(system.EqualsSystem(other));
        }

        [Fact]
        public void AnotherBiosSerialIsAnotherMachine() {
            SystemData other = Copy();
            other.BiosSerial = "CZC0000000";

            // A different BIOS serial alone makes the comparison invalid, although every other
            // identifier still matches.
            Assert.True(system.Compare(ref other).Invalid);
            Assert.False(system.EqualsSystem(other));
        }

        [Fact]
        public void WindowsSerialInvalidatesOnlyTheSameInstallation() {
            SystemData reinstalled = Copy();
            reinstalled.WindowsSerialNumber = "00330-80000-00000-BB999";
            reinstalled.WindowsInstallDate = "20250101000000.000000+060";
            SystemData copied = Copy();
            copied.WindowsSerialNumber = "00330-80000-00000-BB999";

            // Only the serial differs here, so Strong falls from 6 to 5. A changed install date as
            // well is treated as a reinstall, not as another machine. The copy keeps the old
            // install date with a new serial, which is invalid.
            SystemData.ValidatorResult r = system.Compare(ref reinstalled);
            Assert.False(r.Invalid);
            Assert.Equal(5, r.Strong);
            Assert.True(system.Compare(ref copied).Invalid);
        }

        [Fact]
        public void TooFewStrongMatchesIsNotTheSameMachine() {
            // Of the strong identifiers, only the processor ID and BIOS serial are set, so just 2
            // of them can match.
            SystemData sparse = new SystemData() { ProcessorID = "BFEBFBFF000906EA", BiosSerial = "CZC8417XYZ", MacAddresses = new string[0], DisplayInformation = new DisplayData() };
            SystemData other = Copy();

            Assert.Equal(2, sparse.Compare(ref other).Strong);
            // Two strong matches are not enough to count as the same machine.
            Assert.False(sparse.EqualsSystem(other));
            Assert.False(sparse.IsStrong());
            // Adding the matching MAC makes 3 strong identifiers, which is enough for both
            // IsStrong and EqualsSystem here.
            sparse.MacAddresses = new[] { "", "3C:52:82:5A:1F:0E" };
            Assert.True(sparse.IsStrong());
            Assert.True(sparse.EqualsSystem(other));
        }

        [Fact]
        public void ComparingWithNothingIsNotTheSameMachine() {
            SystemData nothing = null;

            // Compare gives no result at all for a null profile, rather than an invalid one.
            Assert.Null(system.Compare(ref nothing));
            Assert.False(system.EqualsSystem(null));
            Assert.False(new SystemData().IsStrong());
        }

        [Fact]
        public void UnknownDisplaysAreEqualButNotStrictlyEqual() {
            DisplayData unknown = new DisplayData();
            DisplayData known = new DisplayData("Intel(R) UHD Graphics 630", "1920", "1080", "60");
            DisplayData same = new DisplayData("Intel(R) UHD Graphics 630", "1920", "1080", "60");
            DisplayData other = new DisplayData("Intel(R) UHD Graphics 630", "1920", "1080", "75");

            // Two displays with nothing known count as equal but not strictly equal. A different
            // refresh rate, 60 against 75, fails both checks.
            Assert.True(new DisplayData().EqualsDisplay(ref unknown));
            Assert.False(new DisplayData().EqualsStrict(ref unknown));
            Assert.True(known.EqualsStrict(ref same));
            Assert.False(known.EqualsStrict(ref other));
            Assert.False(known.EqualsDisplay(ref other));
        }
    }
}
