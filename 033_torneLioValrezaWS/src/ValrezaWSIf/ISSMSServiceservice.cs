using System.Web.Services;
using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.ComponentModel;

namespace torneLioValrezaWS.ValrezaWSIf {
    using System.Web.Services;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ISSMSServicebinding", Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TReportRecordDetR))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TSMSMessage))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TReportRecordR))]
    public partial class ISSMSServiceservice : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback LoginOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogoffOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendSMSToPhonesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendMultiSMSOperationCompleted;
        
        private System.Threading.SendOrPostCallback STCLinkStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserBalanceQuotaOperationCompleted;
        
        private System.Threading.SendOrPostCallback ViewReportingOperationCompleted;
        
        private System.Threading.SendOrPostCallback ViewDetailsOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public ISSMSServiceservice() {
            this.Url = torneLioValrezaWS.Properties.Settings.Default.torneLioValrezaWS_EvvalixWSIf_ISSMSServiceservice;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        public event LoginCompletedEventHandler LoginCompleted;
        
        /// <remarks/>
        public event LogoffCompletedEventHandler LogoffCompleted;
        
        /// <remarks/>
        public event SendSMSToPhonesCompletedEventHandler SendSMSToPhonesCompleted;
        
        /// <remarks/>
        public event SendMultiSMSCompletedEventHandler SendMultiSMSCompleted;
        
        /// <remarks/>
        public event STCLinkStatusCompletedEventHandler STCLinkStatusCompleted;
        
        /// <remarks/>
        public event GetUserBalanceQuotaCompletedEventHandler GetUserBalanceQuotaCompleted;
        
        /// <remarks/>
        public event ViewReportingCompletedEventHandler ViewReportingCompleted;
        
        /// <remarks/>
        public event ViewDetailsCompletedEventHandler ViewDetailsCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SSMSService_U-ISSMSService#Login", RequestNamespace="urn:SSMSService_U-ISSMSService", ResponseNamespace="urn:SSMSService_U-ISSMSService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool Login(string UserName, string UserPassword, ref string SessionKey, ref string FullName, ref int UserID) {
            object[] results = this.Invoke("Login", new object[] {
                        UserName,
                        UserPassword,
                        SessionKey,
                        FullName,
                        UserID});
            SessionKey = ((string)(results[1]));
            FullName = ((string)(results[2]));
            UserID = ((int)(results[3]));
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void LoginAsync(string UserName, string UserPassword, string SessionKey, string FullName, int UserID) {
            this.LoginAsync(UserName, UserPassword, SessionKey, FullName, UserID, null);
        }
        
        /// <remarks/>
        public void LoginAsync(string UserName, string UserPassword, string SessionKey, string FullName, int UserID, object userState) {
            if ((this.LoginOperationCompleted == null)) {
                this.LoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginOperationCompleted);
            }
            this.InvokeAsync("Login", new object[] {
                        UserName,
                        UserPassword,
                        SessionKey,
                        FullName,
                        UserID}, this.LoginOperationCompleted, userState);
        }
        
        private void OnLoginOperationCompleted(object arg) {
            if ((this.LoginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoginCompleted(this, new LoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SSMSService_U-ISSMSService#Logoff", RequestNamespace="urn:SSMSService_U-ISSMSService", ResponseNamespace="urn:SSMSService_U-ISSMSService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool Logoff(string SessionKey) {
            object[] results = this.Invoke("Logoff", new object[] {
                        SessionKey});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void LogoffAsync(string SessionKey) {
            this.LogoffAsync(SessionKey, null);
        }
        
        /// <remarks/>
        public void LogoffAsync(string SessionKey, object userState) {
            if ((this.LogoffOperationCompleted == null)) {
                this.LogoffOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogoffOperationCompleted);
            }
            this.InvokeAsync("Logoff", new object[] {
                        SessionKey}, this.LogoffOperationCompleted, userState);
        }
        
        private void OnLogoffOperationCompleted(object arg) {
            if ((this.LogoffCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogoffCompleted(this, new LogoffCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SSMSService_U-ISSMSService#SendSMSToPhones", RequestNamespace="urn:SSMSService_U-ISSMSService", ResponseNamespace="urn:SSMSService_U-ISSMSService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool SendSMSToPhones(string PhoneList, string MsgText, string NickName, string Param2, string Param3, int EngAr, string SessionKey) {
            object[] results = this.Invoke("SendSMSToPhones", new object[] {
                        PhoneList,
                        MsgText,
                        NickName,
                        Param2,
                        Param3,
                        EngAr,
                        SessionKey});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void SendSMSToPhonesAsync(string PhoneList, string MsgText, string NickName, string Param2, string Param3, int EngAr, string SessionKey) {
            this.SendSMSToPhonesAsync(PhoneList, MsgText, NickName, Param2, Param3, EngAr, SessionKey, null);
        }
        
        /// <remarks/>
        public void SendSMSToPhonesAsync(string PhoneList, string MsgText, string NickName, string Param2, string Param3, int EngAr, string SessionKey, object userState) {
            if ((this.SendSMSToPhonesOperationCompleted == null)) {
                this.SendSMSToPhonesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendSMSToPhonesOperationCompleted);
            }
            this.InvokeAsync("SendSMSToPhones", new object[] {
                        PhoneList,
                        MsgText,
                        NickName,
                        Param2,
                        Param3,
                        EngAr,
                        SessionKey}, this.SendSMSToPhonesOperationCompleted, userState);
        }
        
        private void OnSendSMSToPhonesOperationCompleted(object arg) {
            if ((this.SendSMSToPhonesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendSMSToPhonesCompleted(this, new SendSMSToPhonesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SSMSService_U-ISSMSService#SendMultiSMS", RequestNamespace="urn:SSMSService_U-ISSMSService", ResponseNamespace="urn:SSMSService_U-ISSMSService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool SendMultiSMS(TSMSMessage[] SMSMessages, string SessionKey) {
            object[] results = this.Invoke("SendMultiSMS", new object[] {
                        SMSMessages,
                        SessionKey});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void SendMultiSMSAsync(TSMSMessage[] SMSMessages, string SessionKey) {
            this.SendMultiSMSAsync(SMSMessages, SessionKey, null);
        }
        
        /// <remarks/>
        public void SendMultiSMSAsync(TSMSMessage[] SMSMessages, string SessionKey, object userState) {
            if ((this.SendMultiSMSOperationCompleted == null)) {
                this.SendMultiSMSOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendMultiSMSOperationCompleted);
            }
            this.InvokeAsync("SendMultiSMS", new object[] {
                        SMSMessages,
                        SessionKey}, this.SendMultiSMSOperationCompleted, userState);
        }
        
        private void OnSendMultiSMSOperationCompleted(object arg) {
            if ((this.SendMultiSMSCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendMultiSMSCompleted(this, new SendMultiSMSCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SSMSService_U-ISSMSService#STCLinkStatus", RequestNamespace="urn:SSMSService_U-ISSMSService", ResponseNamespace="urn:SSMSService_U-ISSMSService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public bool STCLinkStatus(string SessionKey) {
            object[] results = this.Invoke("STCLinkStatus", new object[] {
                        SessionKey});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void STCLinkStatusAsync(string SessionKey) {
            this.STCLinkStatusAsync(SessionKey, null);
        }
        
        /// <remarks/>
        public void STCLinkStatusAsync(string SessionKey, object userState) {
            if ((this.STCLinkStatusOperationCompleted == null)) {
                this.STCLinkStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSTCLinkStatusOperationCompleted);
            }
            this.InvokeAsync("STCLinkStatus", new object[] {
                        SessionKey}, this.STCLinkStatusOperationCompleted, userState);
        }
        
        private void OnSTCLinkStatusOperationCompleted(object arg) {
            if ((this.STCLinkStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.STCLinkStatusCompleted(this, new STCLinkStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SSMSService_U-ISSMSService#GetUserBalanceQuota", RequestNamespace="urn:SSMSService_U-ISSMSService", ResponseNamespace="urn:SSMSService_U-ISSMSService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public int GetUserBalanceQuota(string SessionKey) {
            object[] results = this.Invoke("GetUserBalanceQuota", new object[] {
                        SessionKey});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserBalanceQuotaAsync(string SessionKey) {
            this.GetUserBalanceQuotaAsync(SessionKey, null);
        }
        
        /// <remarks/>
        public void GetUserBalanceQuotaAsync(string SessionKey, object userState) {
            if ((this.GetUserBalanceQuotaOperationCompleted == null)) {
                this.GetUserBalanceQuotaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserBalanceQuotaOperationCompleted);
            }
            this.InvokeAsync("GetUserBalanceQuota", new object[] {
                        SessionKey}, this.GetUserBalanceQuotaOperationCompleted, userState);
        }
        
        private void OnGetUserBalanceQuotaOperationCompleted(object arg) {
            if ((this.GetUserBalanceQuotaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserBalanceQuotaCompleted(this, new GetUserBalanceQuotaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SSMSService_U-ISSMSService#ViewReporting", RequestNamespace="urn:SSMSService_U-ISSMSService", ResponseNamespace="urn:SSMSService_U-ISSMSService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public TReportR ViewReporting(int SearchType, TDateTimeR FromDT, TDateTimeR ToDT, int LimFrom, int LimTo, string SessionKey) {
            object[] results = this.Invoke("ViewReporting", new object[] {
                        SearchType,
                        FromDT,
                        ToDT,
                        LimFrom,
                        LimTo,
                        SessionKey});
            return ((TReportR)(results[0]));
        }
        
        /// <remarks/>
        public void ViewReportingAsync(int SearchType, TDateTimeR FromDT, TDateTimeR ToDT, int LimFrom, int LimTo, string SessionKey) {
            this.ViewReportingAsync(SearchType, FromDT, ToDT, LimFrom, LimTo, SessionKey, null);
        }
        
        /// <remarks/>
        public void ViewReportingAsync(int SearchType, TDateTimeR FromDT, TDateTimeR ToDT, int LimFrom, int LimTo, string SessionKey, object userState) {
            if ((this.ViewReportingOperationCompleted == null)) {
                this.ViewReportingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnViewReportingOperationCompleted);
            }
            this.InvokeAsync("ViewReporting", new object[] {
                        SearchType,
                        FromDT,
                        ToDT,
                        LimFrom,
                        LimTo,
                        SessionKey}, this.ViewReportingOperationCompleted, userState);
        }
        
        private void OnViewReportingOperationCompleted(object arg) {
            if ((this.ViewReportingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ViewReportingCompleted(this, new ViewReportingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:SSMSService_U-ISSMSService#ViewDetails", RequestNamespace="urn:SSMSService_U-ISSMSService", ResponseNamespace="urn:SSMSService_U-ISSMSService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public TReportRecordDetR[] ViewDetails(int ClientID, int Direction, int MsgRef, int LimFrom, int LimTo, string SessionKey, ref int RecCount) {
            object[] results = this.Invoke("ViewDetails", new object[] {
                        ClientID,
                        Direction,
                        MsgRef,
                        LimFrom,
                        LimTo,
                        SessionKey,
                        RecCount});
            RecCount = ((int)(results[1]));
            return ((TReportRecordDetR[])(results[0]));
        }
        
        /// <remarks/>
        public void ViewDetailsAsync(int ClientID, int Direction, int MsgRef, int LimFrom, int LimTo, string SessionKey, int RecCount) {
            this.ViewDetailsAsync(ClientID, Direction, MsgRef, LimFrom, LimTo, SessionKey, RecCount, null);
        }
        
        /// <remarks/>
        public void ViewDetailsAsync(int ClientID, int Direction, int MsgRef, int LimFrom, int LimTo, string SessionKey, int RecCount, object userState) {
            if ((this.ViewDetailsOperationCompleted == null)) {
                this.ViewDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnViewDetailsOperationCompleted);
            }
            this.InvokeAsync("ViewDetails", new object[] {
                        ClientID,
                        Direction,
                        MsgRef,
                        LimFrom,
                        LimTo,
                        SessionKey,
                        RecCount}, this.ViewDetailsOperationCompleted, userState);
        }
        
        private void OnViewDetailsOperationCompleted(object arg) {
            if ((this.ViewDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ViewDetailsCompleted(this, new ViewDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
}
