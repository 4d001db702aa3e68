/*
 * The scan and its XML are printed before any service is contacted, so they still appear when the
 * updater is down. The PID from the updater is the key for the gateway lookup. Exit code 0 is
 * returned only when every remote call succeeded. A WCF communication failure, an unreachable
 * gateway or a gateway SOAP fault prints a message and returns 1.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.Web.Services.Protocols;
using RemoteConnectSetup.ComputerIdentification;
using RemoteConnectSetup.VELMETIA.Services.RemoteConnect;
using RemoteConnectSetup.VELMETIAUpdater;

namespace RemoteConnectSetup {
    internal static class Program {
        /// <summary>
        /// Scans this machine and writes its profile as XML; then asks the updater service whether
        /// the profile it holds is this machine, and the gateway for this machine's session. With
        /// an argument, the updater launches the program at that path.
        /// </summary>
        private static int Main(string[] args) {
            SystemData system = new SystemData(true);
            Console.WriteLine(system.toXmlString());

            VELMETIAUpdaterInterfaceClient updater = new VELMETIAUpdaterInterfaceClient();
            try {
                Console.WriteLine("Last web service communication: {0}", updater.TimeOfLastWebServiceCommunication());
                string pid = updater.MachinePid();
                Console.WriteLine("Machine PID: {0}", pid);
                // fromXmlString gives null for XML that is not a profile. EqualsSystem then prints
                // False, and Compare's null result prints as an empty string inside the
                // parentheses.
                SystemData registered = SystemData.fromXmlString(updater.SerializedHardwareString());
                Console.WriteLine("Registered profile is this machine: {0} ({1})", system.EqualsSystem(registered), system.Compare(ref registered));

                SessionInformation session = new RemoteConnectGateway().RetrieveSessionInformation(new RegisteredClient { Pid = pid });
                Console.WriteLine("Server address: {0}", session.ServerAddress);
                Console.WriteLine("Gateway address: {0}", session.GatewayAddress);
                Console.WriteLine("Configuration file launcher: {0}", session.ConfigurationFileLauncher);
                Console.WriteLine("Configuration file launcher arguments: {0}", session.ConfigurationFileLauncherArguments);

                if (args.Length > 0) {
                    Console.WriteLine("Launching {0}: {1}", args[0], updater.LaunchVelmetiaApp(args[0]));
                }
                // Close is reached only on success.
                updater.Close();
                return 0;
            } catch (CommunicationException ex) {
                Console.WriteLine("The updater service cannot be reached: {0}", ex.GetBaseException().Message);
            } catch (WebException ex) {
                Console.WriteLine("The RemoteConnect gateway cannot be reached: {0}", ex.Message);
            } catch (SoapException ex) {
                Console.WriteLine("The RemoteConnect gateway refused: {0}", ex.Message);
            }
            // Abort is used instead of Close because closing a faulted WCF client throws.
            updater.Abort();
            return 1;
        }
    }
}
