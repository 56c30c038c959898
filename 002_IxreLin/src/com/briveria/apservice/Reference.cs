namespace IxreLin.com.briveria.apservice {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DTSoftUsageSoap", Namespace="http://briveria.com/")]
    public partial class DTSoftUsage : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SaveClientDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveSWDataOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public DTSoftUsage() {
            this.Url = global::IxreLin.Properties.Settings.Default.IxreLin_com_briveria_apservice_DTSoftUsage;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event SaveClientDataCompletedEventHandler SaveClientDataCompleted;
        
        /// <remarks/>
        public event SaveSWDataCompletedEventHandler SaveSWDataCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://briveria.com/SaveClientData", RequestNamespace="http://briveria.com/", ResponseNamespace="http://briveria.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SaveClientData(string PID, string PPW, string MachineID, string ModelFamily, string ModelName, string OS, string Locale, System.DateTime ReturnTime, bool ReturnStatus) {
            object[] results = this.Invoke("SaveClientData", new object[] {
                        PID,
                        PPW,
                        MachineID,
                        ModelFamily,
                        ModelName,
                        OS,
                        Locale,
                        ReturnTime,
                        ReturnStatus});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void SaveClientDataAsync(string PID, string PPW, string MachineID, string ModelFamily, string ModelName, string OS, string Locale, System.DateTime ReturnTime, bool ReturnStatus) {
            this.SaveClientDataAsync(PID, PPW, MachineID, ModelFamily, ModelName, OS, Locale, ReturnTime, ReturnStatus, null);
        }
        
        /// <remarks/>
        public void SaveClientDataAsync(string PID, string PPW, string MachineID, string ModelFamily, string ModelName, string OS, string Locale, System.DateTime ReturnTime, bool ReturnStatus, object userState) {
            if ((this.SaveClientDataOperationCompleted == null)) {
                this.SaveClientDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveClientDataOperationCompleted);
            }
            this.InvokeAsync("SaveClientData", new object[] {
                        PID,
                        PPW,
                        MachineID,
                        ModelFamily,
                        ModelName,
                        OS,
                        Locale,
                        ReturnTime,
                        ReturnStatus}, this.SaveClientDataOperationCompleted, userState);
        }
        
        private void OnSaveClientDataOperationCompleted(object arg) {
            if ((this.SaveClientDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveClientDataCompleted(this, new SaveClientDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://briveria.com/SaveSWData", RequestNamespace="http://briveria.com/", ResponseNamespace="http://briveria.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SaveSWData(string PID, string PPW, string MachineID, string SWID, string SWVersion, int UseCount, int UseTimes, bool Initial, bool Remove, System.DateTime RecordMonth, int Notice) {
            object[] results = this.Invoke("SaveSWData", new object[] {
                        PID,
                        PPW,
                        MachineID,
                        SWID,
                        SWVersion,
                        UseCount,
                        UseTimes,
                        Initial,
                        Remove,
                        RecordMonth,
                        Notice});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void SaveSWDataAsync(string PID, string PPW, string MachineID, string SWID, string SWVersion, int UseCount, int UseTimes, bool Initial, bool Remove, System.DateTime RecordMonth, int Notice) {
            this.SaveSWDataAsync(PID, PPW, MachineID, SWID, SWVersion, UseCount, UseTimes, Initial, Remove, RecordMonth, Notice, null);
        }
        
        /// <remarks/>
        public void SaveSWDataAsync(string PID, string PPW, string MachineID, string SWID, string SWVersion, int UseCount, int UseTimes, bool Initial, bool Remove, System.DateTime RecordMonth, int Notice, object userState) {
            if ((this.SaveSWDataOperationCompleted == null)) {
                this.SaveSWDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveSWDataOperationCompleted);
            }
            this.InvokeAsync("SaveSWData", new object[] {
                        PID,
                        PPW,
                        MachineID,
                        SWID,
                        SWVersion,
                        UseCount,
                        UseTimes,
                        Initial,
                        Remove,
                        RecordMonth,
                        Notice}, this.SaveSWDataOperationCompleted, userState);
        }
        
        private void OnSaveSWDataOperationCompleted(object arg) {
            if ((this.SaveSWDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveSWDataCompleted(this, new SaveSWDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SaveClientDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SaveClientDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SaveSWDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SaveSWDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void SaveSWDataCompletedEventHandler(object sender, SaveSWDataCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void SaveClientDataCompletedEventHandler(object sender, SaveClientDataCompletedEventArgs e);
}
