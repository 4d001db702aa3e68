namespace RemoteConnectSetup.VELMETIAUpdater {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="VELMETIAUpdater.INORISUpdaterInterface")]
    public interface INORISUpdaterInterface {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INORISUpdaterInterface/TimeOfLastWebServiceCommunication", ReplyAction="http://tempuri.org/INORISUpdaterInterface/TimeOfLastWebServiceCommunicationResponse")]
        System.DateTime TimeOfLastWebServiceCommunication();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INORISUpdaterInterface/TimeOfLastWebServiceCommunication", ReplyAction="http://tempuri.org/INORISUpdaterInterface/TimeOfLastWebServiceCommunicationResponse")]
        System.Threading.Tasks.Task<System.DateTime> TimeOfLastWebServiceCommunicationAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INORISUpdaterInterface/SerializedHardwareString", ReplyAction="http://tempuri.org/INORISUpdaterInterface/SerializedHardwareStringResponse")]
        string SerializedHardwareString();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INORISUpdaterInterface/SerializedHardwareString", ReplyAction="http://tempuri.org/INORISUpdaterInterface/SerializedHardwareStringResponse")]
        System.Threading.Tasks.Task<string> SerializedHardwareStringAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INORISUpdaterInterface/LaunchVelmetiaApp", ReplyAction="http://tempuri.org/INORISUpdaterInterface/LaunchVelmetiaAppResponse")]
        string LaunchVelmetiaApp(string VELMETIAAppPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INORISUpdaterInterface/LaunchVelmetiaApp", ReplyAction="http://tempuri.org/INORISUpdaterInterface/LaunchVelmetiaAppResponse")]
        System.Threading.Tasks.Task<string> LaunchVelmetiaAppAsync(string VELMETIAAppPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INORISUpdaterInterface/MachinePid", ReplyAction="http://tempuri.org/INORISUpdaterInterface/MachinePidResponse")]
        string MachinePid();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INORISUpdaterInterface/MachinePid", ReplyAction="http://tempuri.org/INORISUpdaterInterface/MachinePidResponse")]
        System.Threading.Tasks.Task<string> MachinePidAsync();
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class VELMETIAUpdaterInterfaceClient : System.ServiceModel.ClientBase<INORISUpdaterInterface>, INORISUpdaterInterface {
        
        /// <remarks/>
        public VELMETIAUpdaterInterfaceClient() {
        }
        
        /// <remarks/>
        public VELMETIAUpdaterInterfaceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public VELMETIAUpdaterInterfaceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public VELMETIAUpdaterInterfaceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public VELMETIAUpdaterInterfaceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public System.DateTime TimeOfLastWebServiceCommunication() {
            return base.Channel.TimeOfLastWebServiceCommunication();
        }
        
        /// <remarks/>
        public System.Threading.Tasks.Task<System.DateTime> TimeOfLastWebServiceCommunicationAsync() {
            return base.Channel.TimeOfLastWebServiceCommunicationAsync();
        }
        
        /// <remarks/>
        public string SerializedHardwareString() {
            return base.Channel.SerializedHardwareString();
        }
        
        /// <remarks/>
        public System.Threading.Tasks.Task<string> SerializedHardwareStringAsync() {
            return base.Channel.SerializedHardwareStringAsync();
        }
        
        /// <remarks/>
        public string LaunchVelmetiaApp(string VELMETIAAppPath) {
            return base.Channel.LaunchVelmetiaApp(VELMETIAAppPath);
        }
        
        /// <remarks/>
        public System.Threading.Tasks.Task<string> LaunchVelmetiaAppAsync(string VELMETIAAppPath) {
            return base.Channel.LaunchVelmetiaAppAsync(VELMETIAAppPath);
        }
        
        /// <remarks/>
        public string MachinePid() {
            return base.Channel.MachinePid();
        }
        
        /// <remarks/>
        public System.Threading.Tasks.Task<string> MachinePidAsync() {
            return base.Channel.MachinePidAsync();
        }
    }
}
