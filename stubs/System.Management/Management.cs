// Stand-in for WMI (System.Management), which Mono does not implement: a read-only repository
// of class instances loaded from the XML file named by the environment variable WMI_REPOSITORY.
// It holds only the members that RemoteConnectSetup calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace System.Management {
    public enum ImpersonationLevel { Default, Anonymous, Identify, Impersonate, Delegate }

    public enum AuthenticationLevel { Default, None, Connect, Call, Packet, PacketIntegrity, PacketPrivacy, Unchanged = -1 }

    public class ConnectionOptions {
        public ImpersonationLevel Impersonation { get; set; }

        public AuthenticationLevel Authentication { get; set; }
    }

    public class ManagementException : SystemException {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementScope {
        internal const string DefaultPath = @"root\cimv2";

        private readonly string path;
        private XElement ns;

        /// <summary>
        /// The options are ignored here. In System.Management they set how the connection to WMI is
        /// impersonated and authenticated.
        /// </summary>
        public ManagementScope(string path, ConnectionOptions options) {
            this.path = path;
        }

        /// <summary>Binds the scope to its namespace in the repository.</summary>
        public void Connect() {
            string file = Environment.GetEnvironmentVariable("WMI_REPOSITORY");
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) {
                throw new ManagementException("The WMI repository is not available (WMI_REPOSITORY).");
            }
            // \\server\root\cimv2 and root\cimv2 name the same namespace on this machine.
            string name = Regex.Replace(path, @"^\\\\[^\\]+\\", "");
            ns = XDocument.Load(file).Root.Elements("namespace")
                .FirstOrDefault(n => string.Equals((string)n.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
            if (ns == null) {
                throw new ManagementException(string.Format("Invalid namespace {0}.", path));
            }
        }

        internal IEnumerable<ManagementBaseObject> Instances(string className) {
            if (ns == null) {
                Connect();
            }
            return ns.Elements("instance")
                .Where(i => string.Equals((string)i.Attribute("class"), className, StringComparison.OrdinalIgnoreCase))
                .Select(i => new ManagementBaseObject(i));
        }
    }

    public class ObjectQuery {
        public ObjectQuery(string queryString) {
            QueryString = queryString;
        }

        public string QueryString { get; }
    }

    public class ManagementObjectSearcher {
        private static readonly Regex Wql = new Regex(
            @"^\s*SELECT\s+\*\s+FROM\s+(?<class>\w+)(\s+WHERE\s+(?<property>\w+)\s*=\s*(?<value>.+?))?\s*$",
            RegexOptions.IgnoreCase);

        private readonly ManagementScope scope;
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) {
            this.scope = scope;
            this.query = query;
        }

        public ManagementObjectSearcher(ObjectQuery query) : this(new ManagementScope(ManagementScope.DefaultPath, new ConnectionOptions()), query) { }

        /// <summary>
        /// Only SELECT * with at most one equality filter is understood, and the result is an
        /// array. System.Management accepts full WQL and returns a ManagementObjectCollection.
        /// </summary>
        public ManagementBaseObject[] Get() {
            Match m = Wql.Match(query.QueryString);
            if (!m.Success) {
                throw new ManagementException(string.Format("Invalid query {0}.", query.QueryString));
            }
            IEnumerable<ManagementBaseObject> found = scope.Instances(m.Groups["class"].Value);
            if (m.Groups["property"].Success) {
                found = found.Where(o => o.Matches(m.Groups["property"].Value, m.Groups["value"].Value.Trim('\'', '"')));
            }
            return found.ToArray();
        }
    }

    public class ManagementBaseObject {
        internal readonly XElement Instance;

        internal ManagementBaseObject(XElement instance) {
            Instance = instance;
            Properties = new PropertyDataCollection(this);
        }

        public PropertyDataCollection Properties { get; }

        /// <summary>
        /// The property's value: a string, or a string[] when the repository lists several values;
        /// null when the instance has no such property.
        /// </summary>
        public object this[string propertyName] {
            // Values here are always strings or string arrays. WMI gives typed values such as
            // UInt64 and throws ManagementException for a property name the class lacks.
            get {
                XElement p = Instance.Elements("property")
                    .FirstOrDefault(e => string.Equals((string)e.Attribute("name"), propertyName, StringComparison.OrdinalIgnoreCase));
                if (p == null) {
                    return null;
                }
                return p.Elements("value").Any() ? (object)p.Elements("value").Select(v => v.Value).ToArray() : p.Value;
            }
        }

        internal bool Matches(string propertyName, string value) {
            return string.Equals(this[propertyName] as string, value, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class ManagementObject : ManagementBaseObject {
        private static readonly Regex ObjectPath = new Regex(@"^(?<class>\w+)\.(?<key>\w+)=""(?<value>[^""]*)""$");

        /// <summary>Finds the root\cimv2 instance that a path such as Class.Key="value" names.</summary>
        public ManagementObject(string path) : base(Find(path)) { }

        private static XElement Find(string path) {
            Match m = ObjectPath.Match(path);
            if (!m.Success) {
                throw new ManagementException(string.Format("Invalid object path {0}.", path));
            }
            ManagementBaseObject found = new ManagementScope(ManagementScope.DefaultPath, new ConnectionOptions())
                .Instances(m.Groups["class"].Value)
                .FirstOrDefault(o => o.Matches(m.Groups["key"].Value, m.Groups["value"].Value));
            if (found == null) {
                throw new ManagementException(string.Format("Not found: {0}.", path));
            }
            return found.Instance;
        }
    }

    public class PropertyDataCollection {
        private readonly ManagementBaseObject owner;

        internal PropertyDataCollection(ManagementBaseObject owner) {
            this.owner = owner;
        }

        public PropertyData this[string propertyName] {
            get {
                object value = owner[propertyName];
                return value == null ? null : new PropertyData(value);
            }
        }
    }

    public class PropertyData {
        internal PropertyData(object value) {
            Value = value;
        }

        public object Value { get; }
    }
}
