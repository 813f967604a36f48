namespace VideoOS.Reporting.Web.Plugin.Communication.Server {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public enum EventSource {
        
        Undefined,
        
        Device,
        
        External,
        
        Hardware,
        
        Recorder,
        
        Server,
        
        System,
        
        Timer,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public enum MediaDeviceType {
        
        Camera,
        
        Microphone,
        
        Speaker,
    }
}
