// Stand-in, on loopback, for the two services that RemoteConnectSetup talks to and that are not on
// this machine: the local updater service (WCF, basicHttpBinding, http://localhost:8731/VELMETIAUpdater)
// and the RemoteConnect gateway web service (SOAP 1.1, http://localhost:8732/RemoteConnect3.asmx).
// Usage: RemoteServices.exe <PID this machine is registered under>
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using RemoteConnectSetup.ComputerIdentification;
using RemoteConnectSetup.VELMETIA.Services.RemoteConnect;
using RemoteConnectSetup.VELMETIAUpdater;

namespace RemoteServices {
    public static class Program {
        private static int Main(string[] args) {
            if (args.Length != 1) {
                Console.Error.WriteLine("Usage: RemoteServices.exe <PID>");
                return 2;
            }
            using (new Services(args[0])) {
                Console.WriteLine("Updater service and gateway are running for PID {0}.", args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }

    /// <summary>Runs the updater service and the gateway until disposed.</summary>
    public sealed class Services : IDisposable {
        private readonly GatewayService gateway;
        private readonly ServiceHost updater;

        public Services(string pid) {
            gateway = new GatewayService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RegisteredClients.xml"));
            updater = new ServiceHost(new UpdaterService(pid, gateway), new Uri("http://localhost:8731/VELMETIAUpdater"));
            updater.AddServiceEndpoint(typeof(INORISUpdaterInterface), new BasicHttpBinding(), "");
            updater.Open();
        }

        public void Dispose() {
            updater.Close();
            gateway.Dispose();
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class UpdaterService : INORISUpdaterInterface {
        private readonly string pid;
        private readonly GatewayService gateway;

        public UpdaterService(string pid, GatewayService gateway) {
            this.pid = pid;
            this.gateway = gateway;
        }

        public DateTime TimeOfLastWebServiceCommunication() {
            return gateway.LastAnswered;
        }

        public string SerializedHardwareString() {
            return new SystemData(true).toXmlString();
        }

        /// <summary>Starts the program at the path; gives "" or the reason it could not start.</summary>
        public string LaunchVelmetiaApp(string VELMETIAAppPath) {
            try {
                Process.Start(VELMETIAAppPath);
                return string.Empty;
            } catch (Exception ex) {
                return ex.Message;
            }
        }

        public string MachinePid() {
            return pid;
        }

        public Task<DateTime> TimeOfLastWebServiceCommunicationAsync() {
            return Task.FromResult(TimeOfLastWebServiceCommunication());
        }

        public Task<string> SerializedHardwareStringAsync() {
            return Task.FromResult(SerializedHardwareString());
        }

        public Task<string> LaunchVelmetiaAppAsync(string VELMETIAAppPath) {
            return Task.FromResult(LaunchVelmetiaApp(VELMETIAAppPath));
        }

        public Task<string> MachinePidAsync() {
            return Task.FromResult(MachinePid());
        }
    }

    /// <summary>
    /// The gateway's RetrieveSessionInformation operation: gives the session of a registered client,
    /// looked up by Pid in the registered-clients file, or a SOAP fault.
    /// </summary>
    public sealed class GatewayService : IDisposable {
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Namespace = "http://remoteconnect.example/";

        // XmlSerializer built with an XmlRootAttribute is not cached by the framework: build each once.
        private static readonly XmlSerializer ClientReader = Serializer(typeof(RegisteredClient), "client");
        private static readonly XmlSerializer SessionReader = Serializer(typeof(SessionInformation), "SessionInformation");
        private static readonly XmlSerializer ResultWriter = Serializer(typeof(SessionInformation), "RetrieveSessionInformationResult");

        private readonly XElement registeredClients;
        private readonly HttpListener listener = new HttpListener();

        public GatewayService(string registeredClientsFile) {
            registeredClients = XElement.Load(registeredClientsFile);
            LastAnswered = DateTime.Now;
            listener.Prefixes.Add("http://localhost:8732/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public DateTime LastAnswered { get; private set; }

        public void Dispose() {
            listener.Close();
        }

        private void Listen() {
            while (listener.IsListening) {
                HttpListenerContext context;
                try {
                    context = listener.GetContext();
                } catch (Exception) {
                    return;
                }
                try {
                    Answer(context);
                } catch (Exception ex) {
                    Console.Error.WriteLine("Gateway: {0}", ex.Message);
                } finally {
                    context.Response.Close();
                }
            }
        }

        private void Answer(HttpListenerContext context) {
            XDocument request = XDocument.Load(context.Request.InputStream);
            XElement client = request.Descendants(XName.Get("RetrieveSessionInformation", Namespace)).Elements(XName.Get("client", Namespace)).FirstOrDefault();
            string fault = "The request is not RetrieveSessionInformation.";
            SessionInformation session = null;
            if (client != null) {
                RegisteredClient registered = (RegisteredClient)ClientReader.Deserialize(client.CreateReader());
                XElement found = registeredClients.Elements("Client").FirstOrDefault(c => (string)c.Attribute("Pid") == registered.Pid);
                if (found != null) {
                    session = (SessionInformation)SessionReader.Deserialize(found.Elements().First().CreateReader());
                } else {
                    fault = string.Format("No client is registered under the PID {0}.", registered.Pid);
                }
            }

            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.StatusCode = session != null ? 200 : 500;
            using (XmlWriter w = XmlWriter.Create(context.Response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) })) {
                w.WriteStartElement("soap", "Envelope", Soap);
                w.WriteStartElement("soap", "Body", Soap);
                if (session != null) {
                    w.WriteStartElement("RetrieveSessionInformationResponse", Namespace);
                    ResultWriter.Serialize(w, session);
                    w.WriteEndElement();
                } else {
                    w.WriteStartElement("soap", "Fault", Soap);
                    w.WriteElementString("faultcode", "soap:Client");
                    w.WriteElementString("faultstring", fault);
                    // A fault without detail is about the headers, not the request's body.
                    w.WriteElementString("detail", string.Empty);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
            LastAnswered = DateTime.Now;
        }

        private static XmlSerializer Serializer(Type type, string element) {
            return new XmlSerializer(type, new XmlRootAttribute(element) { Namespace = Namespace });
        }
    }
}
