/*
 * Declares a completion delegate and an argument class for each of eight asynchronous operations:
 * Login, Logoff, SendSMSToPhones, SendMultiSMS, STCLinkStatus, GetUserBalanceQuota, ViewReporting
 * and ViewDetails. Every argument class derives from AsyncCompletedEventArgs, so a handler reads
 * Error, Cancelled and UserState from the base class. The raw result array is kept in a private
 * field. The classes are partial and their constructors internal, so only code in this assembly
 * creates them, passing in the call's results, its exception and its cancel flag.
 */
namespace torneLioValrezaWS.ValrezaWSIf {
    
    
    // The completion events of the asynchronous calls of ISSMSServiceservice: each hands on the
    // call's results.

    /// <remarks/>
    public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);
    
    /// <remarks/>
    public partial class LoginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// The call's return values as one object array, in the order the call produced them. The
        /// field is private, so only members of this partial class can read it.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// On success the exception is null. AsyncCompletedEventArgs.RaiseExceptionIfNecessary
        /// throws if Error is set or Cancelled is true, so handlers should check these before using
        /// any result.
        /// </summary>
        internal LoginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // The reference is stored as given and not copied, so later changes the creator makes
            // to the array show through here.
            this.results = results;
        }
    }

    /// <remarks/>
    public delegate void LogoffCompletedEventHandler(object sender, LogoffCompletedEventArgs e);
    
    /// <remarks/>
    public partial class LogoffCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Holds Logoff's results in the same way LoginCompletedEventArgs holds Login's.
        /// </summary>
        private object[] results;
        
        internal LogoffCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    /// <remarks/>
    public delegate void SendSMSToPhonesCompletedEventHandler(object sender, SendSMSToPhonesCompletedEventArgs e);
    
    /// <remarks/>
    public partial class SendSMSToPhonesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        /// <summary>
        /// Same shape as the other classes: the results come first, then the three values the base
        /// class keeps.
        /// </summary>
        internal SendSMSToPhonesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    /// <remarks/>
    public delegate void SendMultiSMSCompletedEventHandler(object sender, SendMultiSMSCompletedEventArgs e);
    
    /// <remarks/>
    public partial class SendMultiSMSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        /// <summary>
        /// The cancelled flag reaches the base Cancelled property, and userState lets a handler
        /// match this completion to the call that started it.
        /// </summary>
        internal SendMultiSMSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    /// <remarks/>
    public delegate void STCLinkStatusCompletedEventHandler(object sender, STCLinkStatusCompletedEventArgs e);
    
    /// <remarks/>
    public partial class STCLinkStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        /// <summary>
        /// Nothing about STCLinkStatus is typed here; its outcome comes only as objects in the
        /// results array.
        /// </summary>
        internal STCLinkStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    /// <remarks/>
    public delegate void GetUserBalanceQuotaCompletedEventHandler(object sender, GetUserBalanceQuotaCompletedEventArgs e);
    
    /// <remarks/>
    public partial class GetUserBalanceQuotaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        /// <summary>
        /// A non-null exception here becomes the Error of the event arguments.
        /// </summary>
        internal GetUserBalanceQuotaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    /// <remarks/>
    public delegate void ViewReportingCompletedEventHandler(object sender, ViewReportingCompletedEventArgs e);
    
    /// <remarks/>
    public partial class ViewReportingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        /// <summary>
        /// Constructed only inside this assembly, because the constructor is internal.
        /// </summary>
        internal ViewReportingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }

    /// <remarks/>
    public delegate void ViewDetailsCompletedEventHandler(object sender, ViewDetailsCompletedEventArgs e);
    
    /// <remarks/>
    public partial class ViewDetailsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        /// <summary>
        /// Last of the eight pairs; its constructor matches the other seven.
        /// </summary>
        internal ViewDetailsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }
}
