#pragma warning disable 1591

namespace evreNo.EmxServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxTxSmsMessageAttribs))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxTxVoiceMessageAttribs))]
    public partial class EmxTxMessageAttribs {
        private string submitAtField;

        private string expireAtField;

        private string expireAfterField;

        private string antisocialStartField;

        private string antisocialEndField;

        private int costCentreIdField;

        private bool costCentreIdFieldSpecified;

        private string custBillingRef1Field;

        private string custBillingRef2Field;

        private string custSystemRef1Field;

        private string custSystemRef2Field;

        private string custSystemRef3Field;

        private string custSystemRef4Field;

        private string custSystemRef5Field;

        private string custSystemRef6Field;

        private string custSystemRef7Field;

        private string custSystemRef8Field;

        private byte receiptMethodField;

        private bool receiptMethodFieldSpecified;

        public string submitAt {
            get {
                return this.submitAtField;
            }
            set {
                this.submitAtField = value;
            }
        }

        public string expireAt {
            get {
                return this.expireAtField;
            }
            set {
                this.expireAtField = value;
            }
        }

        public string expireAfter {
            get {
                return this.expireAfterField;
            }
            set {
                this.expireAfterField = value;
            }
        }

        public string antisocialStart {
            get {
                return this.antisocialStartField;
            }
            set {
                this.antisocialStartField = value;
            }
        }

        public string antisocialEnd {
            get {
                return this.antisocialEndField;
            }
            set {
                this.antisocialEndField = value;
            }
        }

        public int costCentreId {
            get {
                return this.costCentreIdField;
            }
            set {
                this.costCentreIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool costCentreIdSpecified {
            get {
                return this.costCentreIdFieldSpecified;
            }
            set {
                this.costCentreIdFieldSpecified = value;
            }
        }

        public string custBillingRef1 {
            get {
                return this.custBillingRef1Field;
            }
            set {
                this.custBillingRef1Field = value;
            }
        }

        public string custBillingRef2 {
            get {
                return this.custBillingRef2Field;
            }
            set {
                this.custBillingRef2Field = value;
            }
        }

        public string custSystemRef1 {
            get {
                return this.custSystemRef1Field;
            }
            set {
                this.custSystemRef1Field = value;
            }
        }

        public string custSystemRef2 {
            get {
                return this.custSystemRef2Field;
            }
            set {
                this.custSystemRef2Field = value;
            }
        }

        public string custSystemRef3 {
            get {
                return this.custSystemRef3Field;
            }
            set {
                this.custSystemRef3Field = value;
            }
        }

        public string custSystemRef4 {
            get {
                return this.custSystemRef4Field;
            }
            set {
                this.custSystemRef4Field = value;
            }
        }

        public string custSystemRef5 {
            get {
                return this.custSystemRef5Field;
            }
            set {
                this.custSystemRef5Field = value;
            }
        }

        public string custSystemRef6 {
            get {
                return this.custSystemRef6Field;
            }
            set {
                this.custSystemRef6Field = value;
            }
        }

        public string custSystemRef7 {
            get {
                return this.custSystemRef7Field;
            }
            set {
                this.custSystemRef7Field = value;
            }
        }

        public string custSystemRef8 {
            get {
                return this.custSystemRef8Field;
            }
            set {
                this.custSystemRef8Field = value;
            }
        }

        public byte receiptMethod {
            get {
                return this.receiptMethodField;
            }
            set {
                this.receiptMethodField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool receiptMethodSpecified {
            get {
                return this.receiptMethodFieldSpecified;
            }
            set {
                this.receiptMethodFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
    public partial class EmxTxSmsMessageAttribs : EmxTxMessageAttribs {
        private byte contentTypeField;

        private bool contentTypeFieldSpecified;

        private bool flashMessageField;

        private bool flashMessageFieldSpecified;

        private short pricePointField;

        private bool pricePointFieldSpecified;

        public byte contentType {
            get {
                return this.contentTypeField;
            }
            set {
                this.contentTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool contentTypeSpecified {
            get {
                return this.contentTypeFieldSpecified;
            }
            set {
                this.contentTypeFieldSpecified = value;
            }
        }

        public bool flashMessage {
            get {
                return this.flashMessageField;
            }
            set {
                this.flashMessageField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool flashMessageSpecified {
            get {
                return this.flashMessageFieldSpecified;
            }
            set {
                this.flashMessageFieldSpecified = value;
            }
        }

        public short pricePoint {
            get {
                return this.pricePointField;
            }
            set {
                this.pricePointField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pricePointSpecified {
            get {
                return this.pricePointFieldSpecified;
            }
            set {
                this.pricePointFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
    public partial class EmxTxVoiceMessageAttribs : EmxTxMessageAttribs {
        private string subjectField;

        private byte voiceCallTypeField;

        private bool voiceCallTypeFieldSpecified;

        private string voiceCallbackNumberField;

        public string subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }

        public byte voiceCallType {
            get {
                return this.voiceCallTypeField;
            }
            set {
                this.voiceCallTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool voiceCallTypeSpecified {
            get {
                return this.voiceCallTypeFieldSpecified;
            }
            set {
                this.voiceCallTypeFieldSpecified = value;
            }
        }

        public string voiceCallbackNumber {
            get {
                return this.voiceCallbackNumberField;
            }
            set {
                this.voiceCallbackNumberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxSendSmsRequest : EmxRequestMessage {
        private EmxTxSmsMessageDetails[] txSmsMessageDetailsField;

        [System.Xml.Serialization.XmlElementAttribute("txSmsMessageDetails")]
        public EmxTxSmsMessageDetails[] txSmsMessageDetails {
            get {
                return this.txSmsMessageDetailsField;
            }
            set {
                this.txSmsMessageDetailsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxTxVoiceMessageDetails {
        private int custMessageIdField;

        private string custMessageRefField;

        private string voiceOriginatorField;

        private string numericDestinationField;

        private string messageTextField;

        private EmxTxVoiceMessageAttribs txVoiceAttributesField;

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public int custMessageId {
            get {
                return this.custMessageIdField;
            }
            set {
                this.custMessageIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string custMessageRef {
            get {
                return this.custMessageRefField;
            }
            set {
                this.custMessageRefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string voiceOriginator {
            get {
                return this.voiceOriginatorField;
            }
            set {
                this.voiceOriginatorField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string numericDestination {
            get {
                return this.numericDestinationField;
            }
            set {
                this.numericDestinationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string messageText {
            get {
                return this.messageTextField;
            }
            set {
                this.messageTextField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public EmxTxVoiceMessageAttribs txVoiceAttributes {
            get {
                return this.txVoiceAttributesField;
            }
            set {
                this.txVoiceAttributesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxSendVoiceRequest : EmxRequestMessage {
        private EmxTxVoiceMessageDetails[] txVoiceMessageDetailsField;

        [System.Xml.Serialization.XmlElementAttribute("txVoiceMessageDetails")]
        public EmxTxVoiceMessageDetails[] txVoiceMessageDetails {
            get {
                return this.txVoiceMessageDetailsField;
            }
            set {
                this.txVoiceMessageDetailsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void PingCompletedEventHandler(object sender, PingCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SendVoiceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SendVoiceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public EmxSendVoiceResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((EmxSendVoiceResponse)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void SendSMSCompletedEventHandler(object sender, SendSMSCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void SendVoiceCompletedEventHandler(object sender, SendVoiceCompletedEventArgs e);
}

#pragma warning restore 1591
