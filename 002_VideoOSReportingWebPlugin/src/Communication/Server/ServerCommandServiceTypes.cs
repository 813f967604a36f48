namespace VideoOS.Reporting.Web.Plugin.Communication.Server {
    // The data types and completed-event arguments of the ServerCommandService client, in the
    // shape wsdl.exe generates; members only where the plug-in reads them.

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class AlertOccurrence {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class AlertTypeGroupInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class AlertTypeInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class ApplicationSecurityInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class Bookmark {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class BookmarkReference {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class BookmarkSettingInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class CameraGroupInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class Change {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class ClientProfile {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class CustomSetting {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class CustomSettingData {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class DeviceMappingInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class DictionaryEntry {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class EventTypeGroupInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class EventTypeInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class GroupInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class HardwareInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class InputGroupInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class KeyValue {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class LicenseInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class LoginInfo {
        private string tokenField;
        private System.DateTime registrationTimeField;
        private TimeDuration timeToLiveField;
        public string Token {
            get { return this.tokenField; }
            set { this.tokenField = value; }
        }
        public System.DateTime RegistrationTime {
            get { return this.registrationTimeField; }
            set { this.registrationTimeField = value; }
        }
        public TimeDuration TimeToLive {
            get { return this.timeToLiveField; }
            set { this.timeToLiveField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class MarkedData {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class MarkedDataReference {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class MarkedDataResult {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class MatrixMonitorInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class MetadataDeviceInfo : DeviceInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class MicrophoneGroupInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class MicrophoneSecurityInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class OutputGroupInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class ProductInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class RetentionOption {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class RetentionSettingInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class ServerOption {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class SmartClientVersion {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class SpeakerGroupInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class SpeakerInfo : DeviceInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class SystemEventTypeInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class SystemLicenseInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class TimeDuration {
        private long microSecondsField;
        public long MicroSeconds {
            get { return this.microSecondsField; }
            set { this.microSecondsField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class UserInfo {
        private string nameField;
        private string sidField;
        public string name {
            get { return this.nameField; }
            set { this.nameField = value; }
        }
        public string sid {
            get { return this.sidField; }
            set { this.sidField = value; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class ViewGroup {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class ViewGroupData {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/XProtectCSServerCommand")]
    public class ViewGroupInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public int Result {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetServerVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetServerVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string Result {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class LoginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal LoginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public LoginInfo Result {
            get { this.RaiseExceptionIfNecessary(); return ((LoginInfo)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetVmoServicesListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetVmoServicesListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public DictionaryEntry[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((DictionaryEntry[])(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetSmartClientVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetSmartClientVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public SmartClientVersion Result {
            get { this.RaiseExceptionIfNecessary(); return ((SmartClientVersion)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class CheckSmartClientVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CheckSmartClientVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public SmartClientVersion Result {
            get { this.RaiseExceptionIfNecessary(); return ((SmartClientVersion)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetProductInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetProductInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ProductInfo Result {
            get { this.RaiseExceptionIfNecessary(); return ((ProductInfo)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetSystemLicenseInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetSystemLicenseInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public SystemLicenseInfo Result {
            get { this.RaiseExceptionIfNecessary(); return ((SystemLicenseInfo)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetUserInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetUserInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public UserInfo Result {
            get { this.RaiseExceptionIfNecessary(); return ((UserInfo)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetViewGroupsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetViewGroupsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ViewGroupInfo[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((ViewGroupInfo[])(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetViewGroupDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetViewGroupDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ViewGroup Result {
            get { this.RaiseExceptionIfNecessary(); return ((ViewGroup)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class SetViewGroupDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SetViewGroupDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public SetViewGroupDataResultType Result {
            get { this.RaiseExceptionIfNecessary(); return ((SetViewGroupDataResultType)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetCustomSettingDataGlobalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetCustomSettingDataGlobalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public CustomSetting Result {
            get { this.RaiseExceptionIfNecessary(); return ((CustomSetting)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetCustomSettingDataUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetCustomSettingDataUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public CustomSetting Result {
            get { this.RaiseExceptionIfNecessary(); return ((CustomSetting)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class SetCustomSettingDataGlobalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SetCustomSettingDataGlobalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public SetCustomSettingResultType Result {
            get { this.RaiseExceptionIfNecessary(); return ((SetCustomSettingResultType)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class SetCustomSettingDataUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SetCustomSettingDataUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public SetCustomSettingResultType Result {
            get { this.RaiseExceptionIfNecessary(); return ((SetCustomSettingResultType)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class AlertsGetAroundWithSpanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal AlertsGetAroundWithSpanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public AlertOccurrence[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((AlertOccurrence[])(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class QueryChangesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal QueryChangesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Change[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((Change[])(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class QueryRecorderInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal QueryRecorderInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public RecorderInfo Result {
            get { this.RaiseExceptionIfNecessary(); return ((RecorderInfo)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ConfigurationInfo Result {
            get { this.RaiseExceptionIfNecessary(); return ((ConfigurationInfo)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class BookmarkGetNewReferenceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BookmarkGetNewReferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public BookmarkReference Result {
            get { this.RaiseExceptionIfNecessary(); return ((BookmarkReference)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class BookmarkCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BookmarkCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Bookmark Result {
            get { this.RaiseExceptionIfNecessary(); return ((Bookmark)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class BookmarkUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BookmarkUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Bookmark Result {
            get { this.RaiseExceptionIfNecessary(); return ((Bookmark)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class BookmarkGetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BookmarkGetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Bookmark Result {
            get { this.RaiseExceptionIfNecessary(); return ((Bookmark)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class BookmarkSearchTimeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BookmarkSearchTimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Bookmark[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((Bookmark[])(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class BookmarkSearchFromBookmarkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal BookmarkSearchFromBookmarkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public Bookmark[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((Bookmark[])(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class AuthorizeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal AuthorizeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public string Result {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class MarkedDataGetNewReferenceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal MarkedDataGetNewReferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public MarkedDataReference Result {
            get { this.RaiseExceptionIfNecessary(); return ((MarkedDataReference)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class MarkedDataCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal MarkedDataCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public MarkedDataResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((MarkedDataResult)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class MarkedDataUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal MarkedDataUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public MarkedDataResult Result {
            get { this.RaiseExceptionIfNecessary(); return ((MarkedDataResult)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class MarkedDataDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal MarkedDataDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public MarkedDataResult[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MarkedDataResult[])(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class MarkedDataGetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal MarkedDataGetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public MarkedData Result {
            get { this.RaiseExceptionIfNecessary(); return ((MarkedData)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class MarkedDataSearchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal MarkedDataSearchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public MarkedData[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MarkedData[])(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetClientProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetClientProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ClientProfile Result {
            get { this.RaiseExceptionIfNecessary(); return ((ClientProfile)(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class GetPresetsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetPresetsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public PresetInfo[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((PresetInfo[])(this.results[0])); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public class CreatePresetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CreatePresetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public System.Guid Result {
            get { this.RaiseExceptionIfNecessary(); return ((System.Guid)(this.results[0])); }
        }
    }
}
