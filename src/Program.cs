using System;
using RemoteConnectSetup.ComputerIdentification;

namespace RemoteConnectSetup {
    internal static class Program {
        /// <summary>
        /// Scans this machine and writes its profile as XML.
        /// </summary>
        private static int Main(string[] args) {
            SystemData system = new SystemData(true);
            Console.WriteLine(system.toXmlString());
            return 0;
        }
    }
}
