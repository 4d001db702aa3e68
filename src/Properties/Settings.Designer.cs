namespace RemoteConnectSetup.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17" +
        ".6.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://remoteconnect.example/RemoteConnect3.asmx")]
        public string RemoteConnectSetup_VELMETIA_Services_RemoteConnect_RemoteConnectGateway {
            get {
                return ((string)(this["RemoteConnectSetup_VELMETIA_Services_RemoteConnect_RemoteConnectGateway"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://remoteconnect.example/VELMETIARemote.asmx")]
        public string RemoteConnectSetup_VELMETIARemote_VELMETIARemote {
            get {
                return ((string)(this["RemoteConnectSetup_VELMETIARemote_VELMETIARemote"]));
            }
        }
    }
}
