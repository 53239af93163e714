using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("rxMessageDetails", Namespace="http://www.infracast.com/schemas/managedtext/v10_2", IsNullable=false)]
public class EmxRxMessageDetails {
    
    private uint moMessageIdField;
    
    private int serviceIdField;
    
    private int gatewayIdField;
    
    private EmxSmsMmsOriginator smsMmsOriginatorField;
    
    private EmxReceivingNumber receivingNumberField;
    
    private string createdAtField;
    
    private string messageTextField;
    
    /// <remarks/>
    public uint moMessageId {
        get {
            return this.moMessageIdField;
        }
        set {
            this.moMessageIdField = value;
        }
    }
    
    /// <remarks/>
    public int serviceId {
        get {
            return this.serviceIdField;
        }
        set {
            this.serviceIdField = value;
        }
    }
    
    /// <remarks/>
    public int gatewayId {
        get {
            return this.gatewayIdField;
        }
        set {
            this.gatewayIdField = value;
        }
    }
    
    /// <remarks/>
    public EmxSmsMmsOriginator smsMmsOriginator {
        get {
            return this.smsMmsOriginatorField;
        }
        set {
            this.smsMmsOriginatorField = value;
        }
    }
    
    /// <remarks/>
    public EmxReceivingNumber receivingNumber {
        get {
            return this.receivingNumberField;
        }
        set {
            this.receivingNumberField = value;
        }
    }
    
    /// <remarks/>
    public string createdAt {
        get {
            return this.createdAtField;
        }
        set {
            this.createdAtField = value;
        }
    }
    
    /// <remarks/>
    public string messageText {
        get {
            return this.messageTextField;
        }
        set {
            this.messageTextField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("smsMmsOriginator", Namespace="http://www.infracast.com/schemas/managedtext/v10_2", IsNullable=false)]
public class EmxSmsMmsOriginator {
    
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

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("receivingNumber", Namespace="http://www.infracast.com/schemas/managedtext/v10_2", IsNullable=false)]
public class EmxReceivingNumber {
    
    private string internationalPhoneNumberField;
    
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
    public string shortcode {
        get {
            return this.shortcodeField;
        }
        set {
            this.shortcodeField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("emxRequest", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxPingRequest))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendSmsRequest))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendVoiceRequest))]
public class EmxRequestMessage {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("emxResponse", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxPingResponse))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendSmsResponse))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxSendVoiceResponse))]
public class EmxResponseMessage {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("pingRequest", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxPingRequest : EmxRequestMessage {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("pingResponse", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxPingResponse : EmxResponseMessage {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("status", Namespace="http://www.infracast.com/schemas/managedtext/v10_2", IsNullable=false)]
public class EmxStatus {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("sendSmsRequest", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxSendSmsRequest : EmxRequestMessage {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("sendSmsResponse", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxSendSmsResponse : EmxResponseMessage {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("txSmsMessageDetails", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxTxSmsMessageDetails {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("txSmsAttributes", Namespace="http://www.infracast.com/schemas/managedtext/v10_2", IsNullable=false)]
public class EmxTxSmsMessageAttribs : EmxTxMessageAttribs {
    
    private byte contentTypeField;
    
    private bool contentTypeFieldSpecified;
    
    private bool flashMessageField;
    
    private bool flashMessageFieldSpecified;
    
    private short pricePointField;
    
    private bool pricePointFieldSpecified;
    
    public EmxTxSmsMessageAttribs() {
        this.contentTypeField = ((byte)(0));
        this.pricePointField = ((short)(0));
    }
    
    /// <remarks/>
    public byte contentType {
        get {
            return this.contentTypeField;
        }
        set {
            this.contentTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool contentTypeSpecified {
        get {
            return this.contentTypeFieldSpecified;
        }
        set {
            this.contentTypeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public bool flashMessage {
        get {
            return this.flashMessageField;
        }
        set {
            this.flashMessageField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool flashMessageSpecified {
        get {
            return this.flashMessageFieldSpecified;
        }
        set {
            this.flashMessageFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public short pricePoint {
        get {
            return this.pricePointField;
        }
        set {
            this.pricePointField = value;
        }
    }
    
    /// <remarks/>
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

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxTxSmsMessageAttribs))]
[System.Xml.Serialization.XmlIncludeAttribute(typeof(EmxTxVoiceMessageAttribs))]
public class EmxTxMessageAttribs {
    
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

    public EmxTxMessageAttribs() {
        this.receiptMethodField = ((byte)(0));
    }
    
    /// <remarks/>
    public string submitAt {
        get {
            return this.submitAtField;
        }
        set {
            this.submitAtField = value;
        }
    }
    
    /// <remarks/>
    public string expireAt {
        get {
            return this.expireAtField;
        }
        set {
            this.expireAtField = value;
        }
    }
    
    /// <remarks/>
    public string expireAfter {
        get {
            return this.expireAfterField;
        }
        set {
            this.expireAfterField = value;
        }
    }
    
    /// <remarks/>
    public string antisocialStart {
        get {
            return this.antisocialStartField;
        }
        set {
            this.antisocialStartField = value;
        }
    }
    
    /// <remarks/>
    public string antisocialEnd {
        get {
            return this.antisocialEndField;
        }
        set {
            this.antisocialEndField = value;
        }
    }
    
    /// <remarks/>
    public int costCentreId {
        get {
            return this.costCentreIdField;
        }
        set {
            this.costCentreIdField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool costCentreIdSpecified {
        get {
            return this.costCentreIdFieldSpecified;
        }
        set {
            this.costCentreIdFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string custBillingRef1 {
        get {
            return this.custBillingRef1Field;
        }
        set {
            this.custBillingRef1Field = value;
        }
    }
    
    /// <remarks/>
    public string custBillingRef2 {
        get {
            return this.custBillingRef2Field;
        }
        set {
            this.custBillingRef2Field = value;
        }
    }
    
    /// <remarks/>
    public string custSystemRef1 {
        get {
            return this.custSystemRef1Field;
        }
        set {
            this.custSystemRef1Field = value;
        }
    }
    
    /// <remarks/>
    public string custSystemRef2 {
        get {
            return this.custSystemRef2Field;
        }
        set {
            this.custSystemRef2Field = value;
        }
    }
    
    /// <remarks/>
    public string custSystemRef3 {
        get {
            return this.custSystemRef3Field;
        }
        set {
            this.custSystemRef3Field = value;
        }
    }
    
    /// <remarks/>
    public string custSystemRef4 {
        get {
            return this.custSystemRef4Field;
        }
        set {
            this.custSystemRef4Field = value;
        }
    }
    
    /// <remarks/>
    public string custSystemRef5 {
        get {
            return this.custSystemRef5Field;
        }
        set {
            this.custSystemRef5Field = value;
        }
    }
    
    /// <remarks/>
    public string custSystemRef6 {
        get {
            return this.custSystemRef6Field;
        }
        set {
            this.custSystemRef6Field = value;
        }
    }
    
    /// <remarks/>
    public string custSystemRef7 {
        get {
            return this.custSystemRef7Field;
        }
        set {
            this.custSystemRef7Field = value;
        }
    }
    
    /// <remarks/>
    public string custSystemRef8 {
        get {
            return this.custSystemRef8Field;
        }
        set {
            this.custSystemRef8Field = value;
        }
    }
    
    /// <remarks/>
    public byte receiptMethod {
        get {
            return this.receiptMethodField;
        }
        set {
            this.receiptMethodField = value;
        }
    }
    
    /// <remarks/>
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

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("txSmsMessageResult", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxTxSmsMessageResult {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("sendSMSNotification", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxSendSMSNotification {
    
    private EmxTextMessageStatus txtMessageStatusField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
    public EmxTextMessageStatus txtMessageStatus {
        get {
            return this.txtMessageStatusField;
        }
        set {
            this.txtMessageStatusField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("txtMessageStatus", Namespace="http://www.infracast.com/schemas/managedtext/v10_2", IsNullable=false)]
public class EmxTextMessageStatus {
    
    private uint mtMessageIdField;
    
    private int serviceIdField;
    
    private int gatewayIdField;
    
    private int custMessageIdField;
    
    private string custMessageRefField;
    
    private EmxSmsMmsOriginator smsMmsOriginatorField;
    
    private string numericDestinationField;
    
    private byte sendStatusField;
    
    private string completionTextField;
    
    private string deliveryReportField;
    
    private string deliveryStatusField;
    
    private string deliveryErrorCodeField;
    
    private string createdAtField;
    
    private string submitAtField;
    
    private string submittedAtField;
    
    private string enRouteAtField;
    
    private string completedAtField;
    
    /// <remarks/>
    public uint mtMessageId {
        get {
            return this.mtMessageIdField;
        }
        set {
            this.mtMessageIdField = value;
        }
    }
    
    /// <remarks/>
    public int serviceId {
        get {
            return this.serviceIdField;
        }
        set {
            this.serviceIdField = value;
        }
    }
    
    /// <remarks/>
    public int gatewayId {
        get {
            return this.gatewayIdField;
        }
        set {
            this.gatewayIdField = value;
        }
    }
    
    /// <remarks/>
    public int custMessageId {
        get {
            return this.custMessageIdField;
        }
        set {
            this.custMessageIdField = value;
        }
    }
    
    /// <remarks/>
    public string custMessageRef {
        get {
            return this.custMessageRefField;
        }
        set {
            this.custMessageRefField = value;
        }
    }
    
    /// <remarks/>
    public EmxSmsMmsOriginator smsMmsOriginator {
        get {
            return this.smsMmsOriginatorField;
        }
        set {
            this.smsMmsOriginatorField = value;
        }
    }
    
    /// <remarks/>
    public string numericDestination {
        get {
            return this.numericDestinationField;
        }
        set {
            this.numericDestinationField = value;
        }
    }
    
    /// <remarks/>
    public byte sendStatus {
        get {
            return this.sendStatusField;
        }
        set {
            this.sendStatusField = value;
        }
    }
    
    /// <remarks/>
    public string completionText {
        get {
            return this.completionTextField;
        }
        set {
            this.completionTextField = value;
        }
    }
    
    /// <remarks/>
    public string deliveryReport {
        get {
            return this.deliveryReportField;
        }
        set {
            this.deliveryReportField = value;
        }
    }
    
    /// <remarks/>
    public string deliveryStatus {
        get {
            return this.deliveryStatusField;
        }
        set {
            this.deliveryStatusField = value;
        }
    }
    
    /// <remarks/>
    public string deliveryErrorCode {
        get {
            return this.deliveryErrorCodeField;
        }
        set {
            this.deliveryErrorCodeField = value;
        }
    }
    
    /// <remarks/>
    public string createdAt {
        get {
            return this.createdAtField;
        }
        set {
            this.createdAtField = value;
        }
    }
    
    /// <remarks/>
    public string submitAt {
        get {
            return this.submitAtField;
        }
        set {
            this.submitAtField = value;
        }
    }
    
    /// <remarks/>
    public string submittedAt {
        get {
            return this.submittedAtField;
        }
        set {
            this.submittedAtField = value;
        }
    }
    
    /// <remarks/>
    public string enRouteAt {
        get {
            return this.enRouteAtField;
        }
        set {
            this.enRouteAtField = value;
        }
    }
    
    /// <remarks/>
    public string completedAt {
        get {
            return this.completedAtField;
        }
        set {
            this.completedAtField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("receiveSMSNotification", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxReceiveSMSNotification {
    
    private EmxRxMessageDetails rxMessageDetailsField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
    public EmxRxMessageDetails rxMessageDetails {
        get {
            return this.rxMessageDetailsField;
        }
        set {
            this.rxMessageDetailsField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("sendVoiceRequest", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxSendVoiceRequest : EmxRequestMessage {
    
    private EmxTxVoiceMessageDetails[] txVoiceMessageDetailsField;
    
    /// <remarks/>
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

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("sendVoiceResponse", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxSendVoiceResponse : EmxResponseMessage {
    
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
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("txVoiceMessageDetails", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxTxVoiceMessageDetails {
    
    private EmxSmsMmsOriginator voiceOriginatorField;
    
    private string numericDestinationField;
    
    private string voiceBodyField;
    
    private int custMessageIdField;
    
    private string custMessageRefField;
    
    private EmxTxVoiceMessageAttribs txVoiceAttributesField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
    public EmxSmsMmsOriginator voiceOriginator {
        get {
            return this.voiceOriginatorField;
        }
        set {
            this.voiceOriginatorField = value;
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
    public string voiceBody {
        get {
            return this.voiceBodyField;
        }
        set {
            this.voiceBodyField = value;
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
    public EmxTxVoiceMessageAttribs txVoiceAttributes {
        get {
            return this.txVoiceAttributesField;
        }
        set {
            this.txVoiceAttributesField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("txVoiceAttributes", Namespace="http://www.infracast.com/schemas/managedtext/v10_2", IsNullable=false)]
public class EmxTxVoiceMessageAttribs : EmxTxMessageAttribs {
    
    private string subjectField;
    
    private byte voiceCallTypeField;
    
    private bool voiceCallTypeFieldSpecified;
    
    private string voiceCallbackNumberField;
    
    public EmxTxVoiceMessageAttribs() {
        this.voiceCallTypeField = ((byte)(0));
    }
    
    /// <remarks/>
    public string subject {
        get {
            return this.subjectField;
        }
        set {
            this.subjectField = value;
        }
    }
    
    /// <remarks/>
    public byte voiceCallType {
        get {
            return this.voiceCallTypeField;
        }
        set {
            this.voiceCallTypeField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool voiceCallTypeSpecified {
        get {
            return this.voiceCallTypeFieldSpecified;
        }
        set {
            this.voiceCallTypeFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    public string voiceCallbackNumber {
        get {
            return this.voiceCallbackNumberField;
        }
        set {
            this.voiceCallbackNumberField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/emx/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("txVoiceMessageResult", Namespace="http://www.infracast.com/schemas/emx/v10_2", IsNullable=false)]
public class EmxTxVoiceMessageResult {
    
    private uint vxMessageIdField;
    
    private bool vxMessageIdFieldSpecified;
    
    private EmxStatus statusField;
    
    private int custMessageIdField;
    
    private string custMessageRefField;
    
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
