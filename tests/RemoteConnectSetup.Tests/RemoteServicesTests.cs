using System;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using RemoteConnectSetup.ComputerIdentification;
using RemoteConnectSetup.VELMETIA.Services.RemoteConnect;
using RemoteConnectSetup.VELMETIAUpdater;
using RemoteServices;
using Xunit;

namespace RemoteConnectSetup.Tests {
    public sealed class RemoteServicesFixture : IDisposable {
        public const string Pid = "RC-4711-0815";
        /// <summary>
        /// Field initializers run in order, so this time is taken before the gateway stamps its own
        /// start time. The updater reports that stamp until the gateway first answers.
        /// </summary>
        public readonly DateTime Started = DateTime.Now;
        private readonly Services services = new Services(Pid);

        public void Dispose() {
            services.Dispose();
        }
    }

    /// <summary>
    /// In the tests' own application domain, Mono's settings provider does not read the program's
    /// App.config, so the clients are pointed at the stand-ins here; the program itself reads them
    /// from its settings.
    /// </summary>
    public class RemoteServicesTests : IClassFixture<RemoteServicesFixture> {
        private const string Gateway = "http://localhost:8732/RemoteConnect3.asmx";
        private readonly RemoteServicesFixture services;

        public RemoteServicesTests(RemoteServicesFixture services) {
            TestMachine.Reset();
            this.services = services;
        }

        private static VELMETIAUpdaterInterfaceClient Updater() {
            return new VELMETIAUpdaterInterfaceClient(new BasicHttpBinding(), new EndpointAddress("http://localhost:8731/VELMETIAUpdater"));
        }

        [Fact]
        public void ProgramGetsTheRegisteredSession() {
            string output;

            // RunProgram gives the exit code and the captured output. 0 means every remote call
            // succeeded.
            Assert.Equal(0, TestMachine.RunProgram(out output));
            Assert.Contains("<ComputerName>WS-ACCOUNTING-07</ComputerName>", output);
            Assert.Contains("Machine PID: RC-4711-0815", output);
            Assert.Contains("Registered profile is this machine: True (Strong: 6, Weak: 10, Invalid: False.)", output);
            Assert.Contains("Server address: rdsh01.remoteconnect.example", output);
            Assert.Contains("Configuration file launcher arguments: /f", output);
        }

        [Fact]
        public void UpdaterHoldsThisMachinesProfile() {
            VELMETIAUpdaterInterfaceClient updater = Updater();

            Assert.Equal(RemoteServicesFixture.Pid, updater.MachinePid());
            Assert.True(new SystemData(true).EqualsSystem(SystemData.fromXmlString(updater.SerializedHardwareString())));
            // The time lies between the fixture's start and now. The extra second of slack allows
            // for clock resolution.
            Assert.InRange(updater.TimeOfLastWebServiceCommunication(), services.Started.AddSeconds(-1), DateTime.Now);
            // An existing program starts and gives an empty string. A missing path gives the
            // exception's message instead.
            Assert.Equal(string.Empty, updater.LaunchVelmetiaApp("/bin/true"));
            Assert.NotEqual(string.Empty, updater.LaunchVelmetiaApp("/no/such/app"));
            updater.Close();
        }

        [Fact]
        public async Task GatewayGivesTheRegisteredSession() {
            RemoteConnectGateway gateway = new RemoteConnectGateway() { Url = Gateway };
            // The generated client reports completion through an event, so the event completes
            // this task for the test to await.
            TaskCompletionSource<RetrieveSessionInformationCompletedEventArgs> completed = new TaskCompletionSource<RetrieveSessionInformationCompletedEventArgs>();
            gateway.RetrieveSessionInformationCompleted += (sender, e) => completed.SetResult(e);
            DateTime asked = DateTime.Now;

            gateway.RetrieveSessionInformationAsync(new RegisteredClient { Pid = RemoteServicesFixture.Pid });
            // Whichever task finishes first is returned. If the 10 s delay wins, the gateway never
            // answered and the assertion fails.
            Assert.Same(completed.Task, await Task.WhenAny(completed.Task, Task.Delay(10000)));
            SessionInformation session = (await completed.Task).Result;

            Assert.Equal("rdsh01.remoteconnect.example", session.ServerAddress);
            Assert.Equal("rdgw.remoteconnect.example", session.GatewayAddress);
            Assert.Equal("mstsc.exe", session.ConfigurationFileLauncher);
            Assert.Single(session.Credentials);
            // The gateway stamps LastAnswered before the listener closes the response, so by the
            // time the client completes, the stamp already lies after asked.
            Assert.InRange(Updater().TimeOfLastWebServiceCommunication(), asked, DateTime.Now);
        }

        [Fact]
        public void GatewayRefusesAnUnknownPid() {
            RemoteConnectGateway gateway = new RemoteConnectGateway() { Url = Gateway };

            // For an unknown PID the gateway answers with status 500 and a SOAP fault. The proxy
            // turns this into a SoapException whose message is the faultstring, which carries the
            // PID.
            SoapException fault = Assert.Throws<SoapException>(() => gateway.RetrieveSessionInformation(new RegisteredClient { Pid = "RC-0000-0000" }));

            Assert.Contains("RC-0000-0000", fault.Message);
        }
    }

    public class ServicesDownTests {
        [Fact]
        public void ProgramSaysTheUpdaterCannotBeReached() {
            TestMachine.Reset();
            string output;

            Assert.Equal(1, TestMachine.RunProgram(out output));
            // The scan finished and printed its XML before the updater was called, so only the
            // remote part failed and the exit code is 1.
            Assert.Contains("<HasError>false</HasError>", output);
            Assert.Contains("The updater service cannot be reached", output);
        }
    }
}
