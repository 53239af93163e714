namespace evreNo.EmxServiceReference {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxPingRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendSmsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendVoiceRequest))]
    public partial class EmxRequestMessage {
        
        private int customerIdField;
        
        private int serviceIdField;
        
        private string usernameField;
        
        private string passwordField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public int customerId {
            get {
                return this.customerIdField;
            }
            set {
                this.customerIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public int serviceId {
            get {
                return this.serviceIdField;
            }
            set {
                this.serviceIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxPingRequest : EmxRequestMessage {
        
        private string pingTextField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string pingText {
            get {
                return this.pingTextField;
            }
            set {
                this.pingTextField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendSmsResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendVoiceResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxPingResponse))]
    public partial class EmxResponseMessage {
        
        private EmxStatus statusField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public EmxStatus status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxSendVoiceResponse : EmxResponseMessage {
        
        private EmxTxVoiceMessageResult[] txVoiceMessageResultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("txVoiceMessageResult")]
        public EmxTxVoiceMessageResult[] txVoiceMessageResult {
            get {
                return this.txVoiceMessageResultField;
            }
            set {
                this.txVoiceMessageResultField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxTxVoiceMessageResult {
        
        private int custMessageIdField;
        
        private string custMessageRefField;
        
        private EmxStatus statusField;
        
        private uint vxMessageIdField;
        
        private bool vxMessageIdFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public int custMessageId {
            get {
                return this.custMessageIdField;
            }
            set {
                this.custMessageIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string custMessageRef {
            get {
                return this.custMessageRefField;
            }
            set {
                this.custMessageRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public EmxStatus status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public uint vxMessageId {
            get {
                return this.vxMessageIdField;
            }
            set {
                this.vxMessageIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vxMessageIdSpecified {
            get {
                return this.vxMessageIdFieldSpecified;
            }
            set {
                this.vxMessageIdFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
    public partial class EmxStatus {
        
        private int valueField;
        
        private string codeField;
        
        private string textField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxSendSmsResponse : EmxResponseMessage {
        
        private EmxTxSmsMessageResult[] txSmsMessageResultField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("txSmsMessageResult")]
        public EmxTxSmsMessageResult[] txSmsMessageResult {
            get {
                return this.txSmsMessageResultField;
            }
            set {
                this.txSmsMessageResultField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxTxSmsMessageResult {
        
        private uint mtMessageIdField;
        
        private bool mtMessageIdFieldSpecified;
        
        private EmxStatus statusField;
        
        private int custMessageIdField;
        
        private string custMessageRefField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public uint mtMessageId {
            get {
                return this.mtMessageIdField;
            }
            set {
                this.mtMessageIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mtMessageIdSpecified {
            get {
                return this.mtMessageIdFieldSpecified;
            }
            set {
                this.mtMessageIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public EmxStatus status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public int custMessageId {
            get {
                return this.custMessageIdField;
            }
            set {
                this.custMessageIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string custMessageRef {
            get {
                return this.custMessageRefField;
            }
            set {
                this.custMessageRefField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxPingResponse : EmxResponseMessage {
        
        private string pingTextField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string pingText {
            get {
                return this.pingTextField;
            }
            set {
                this.pingTextField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendSmsRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendVoiceRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxPingRequest))]
    public partial class EmxRequestMessage1 {
        
        private int customerIdField;
        
        private int serviceIdField;
        
        private string usernameField;
        
        private string passwordField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public int customerId {
            get {
                return this.customerIdField;
            }
            set {
                this.customerIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public int serviceId {
            get {
                return this.serviceIdField;
            }
            set {
                this.serviceIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxSendSmsRequest : EmxRequestMessage1 {
        
        private EmxTxSmsMessageDetails[] txSmsMessageDetailsField;
        
        /// <remarks/>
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
    public partial class EmxTxSmsMessageDetails {
        
        private EmxSmsMmsOriginator smsMmsOriginatorField;
        
        private string numericDestinationField;
        
        private string messageTextField;
        
        private int custMessageIdField;
        
        private string custMessageRefField;
        
        private EmxTxSmsMessageAttribs txSmsAttributesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public EmxSmsMmsOriginator smsMmsOriginator {
            get {
                return this.smsMmsOriginatorField;
            }
            set {
                this.smsMmsOriginatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string numericDestination {
            get {
                return this.numericDestinationField;
            }
            set {
                this.numericDestinationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string messageText {
            get {
                return this.messageTextField;
            }
            set {
                this.messageTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public int custMessageId {
            get {
                return this.custMessageIdField;
            }
            set {
                this.custMessageIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public string custMessageRef {
            get {
                return this.custMessageRefField;
            }
            set {
                this.custMessageRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
        public EmxTxSmsMessageAttribs txSmsAttributes {
            get {
                return this.txSmsAttributesField;
            }
            set {
                this.txSmsAttributesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
    public partial class EmxSmsMmsOriginator {
        
        private string internationalPhoneNumberField;
        
        private string alphatagField;
        
        private string shortcodeField;
        
        /// <remarks/>
        public string internationalPhoneNumber {
            get {
                return this.internationalPhoneNumberField;
            }
            set {
                this.internationalPhoneNumberField = value;
            }
        }
        
        /// <remarks/>
        public string alphatag {
            get {
                return this.alphatagField;
            }
            set {
                this.alphatagField = value;
            }
        }
        
        /// <remarks/>
        public string shortcode {
            get {
                return this.shortcodeField;
            }
            set {
                this.shortcodeField = value;
            }
        }


    }
}
