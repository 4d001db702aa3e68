namespace RemoteConnectSetup.VELMETIA.Services.RemoteConnect {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RemoteConnectGatewaySoap", Namespace="http://remoteconnect.example/")]
    public partial class RemoteConnectGateway : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RetrieveSessionInformationOperationCompleted;
        
        /// <remarks/>
        public RemoteConnectGateway() {
            this.Url = global::RemoteConnectSetup.Properties.Settings.Default.RemoteConnectSetup_VELMETIA_Services_RemoteConnect_RemoteConnectGateway;
        }
        
        /// <remarks/>
        public event RetrieveSessionInformationCompletedEventHandler RetrieveSessionInformationCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://remoteconnect.example/RetrieveSessionInformation", RequestNamespace="http://remoteconnect.example/", ResponseNamespace="http://remoteconnect.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SessionInformation RetrieveSessionInformation(RegisteredClient client) {
            object[] results = this.Invoke("RetrieveSessionInformation", new object[] {
                        client});
            return ((SessionInformation)(results[0]));
        }
        
        /// <remarks/>
        public void RetrieveSessionInformationAsync(RegisteredClient client) {
            if ((this.RetrieveSessionInformationOperationCompleted == null)) {
                this.RetrieveSessionInformationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveSessionInformationOperationCompleted);
            }
            this.InvokeAsync("RetrieveSessionInformation", new object[] {
                        client}, this.RetrieveSessionInformationOperationCompleted, null);
        }
        
        private void OnRetrieveSessionInformationOperationCompleted(object arg) {
            if ((this.RetrieveSessionInformationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetrieveSessionInformationCompleted(this, new RetrieveSessionInformationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://remoteconnect.example/")]
    public class SessionInformation {
        
        private UserCredentials[] credentialsField;
        
        private string configurationSettingsField;
        
        private string configurationFileExtensionField;
        
        private string configurationFileLauncherField;
        
        private string configurationFileLauncherArgumentsField;
        
        private string serverAddressField;
        
        private string gatewayAddressField;
        
        private bool submitLogField;
        
        /// <remarks/>
        public UserCredentials[] Credentials {
            get {
                return this.credentialsField;
            }
            set {
                this.credentialsField = value;
            }
        }
        
        /// <remarks/>
        public string ConfigurationSettings {
            get {
                return this.configurationSettingsField;
            }
            set {
                this.configurationSettingsField = value;
            }
        }
        
        /// <remarks/>
        public string ConfigurationFileExtension {
            get {
                return this.configurationFileExtensionField;
            }
            set {
                this.configurationFileExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string ConfigurationFileLauncher {
            get {
                return this.configurationFileLauncherField;
            }
            set {
                this.configurationFileLauncherField = value;
            }
        }
        
        /// <remarks/>
        public string ConfigurationFileLauncherArguments {
            get {
                return this.configurationFileLauncherArgumentsField;
            }
            set {
                this.configurationFileLauncherArgumentsField = value;
            }
        }
        
        /// <remarks/>
        public string ServerAddress {
            get {
                return this.serverAddressField;
            }
            set {
                this.serverAddressField = value;
            }
        }
        
        /// <remarks/>
        public string GatewayAddress {
            get {
                return this.gatewayAddressField;
            }
            set {
                this.gatewayAddressField = value;
            }
        }
        
        /// <remarks/>
        public bool SubmitLog {
            get {
                return this.submitLogField;
            }
            set {
                this.submitLogField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://remoteconnect.example/")]
    public class UserCredentials {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://devhost.example/RemoteConnect/")]
    public class RegisteredClient {
        
        private string pidField;
        
        private string registrationTicketField;
        
        private bool vpnField;
        
        /// <remarks/>
        public string Pid {
            get {
                return this.pidField;
            }
            set {
                this.pidField = value;
            }
        }
        
        /// <remarks/>
        public string RegistrationTicket {
            get {
                return this.registrationTicketField;
            }
            set {
                this.registrationTicketField = value;
            }
        }
        
        /// <remarks/>
        public bool Vpn {
            get {
                return this.vpnField;
            }
            set {
                this.vpnField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RetrieveSessionInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RetrieveSessionInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public SessionInformation Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SessionInformation)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
    public delegate void RetrieveSessionInformationCompletedEventHandler(object sender, RetrieveSessionInformationCompletedEventArgs e);
}
