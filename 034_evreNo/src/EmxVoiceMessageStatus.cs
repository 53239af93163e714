using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.infracast.com/schemas/managedtext/v10_2")]
[System.Xml.Serialization.XmlRootAttribute("vxMessageStatus", Namespace="http://www.infracast.com/schemas/managedtext/v10_2", IsNullable=false)]
public class EmxVoiceMessageStatus {
    
    private uint vxMessageIdField;
    
    private int serviceIdField;
    
    private int custMessageIdField;
    
    private string custMessageRefField;
    
    private string voiceOriginatorField;
    
    private string numericDestinationField;
    
    private byte sendStatusField;
    
    private string completionTextField;
    
    private string createdAtField;
    
    private string submitAtField;
    
    private string submittedAtField;
    
    private string completedAtField;
    
    private int callDurationField;
    
    private bool callDurationFieldSpecified;
    
    /// <remarks/>
    public uint vxMessageId {
        get {
            return this.vxMessageIdField;
        }
        set {
            this.vxMessageIdField = value;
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
    public string voiceOriginator {
        get {
            return this.voiceOriginatorField;
        }
        set {
            this.voiceOriginatorField = value;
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
    public string completedAt {
        get {
            return this.completedAtField;
        }
        set {
            this.completedAtField = value;
        }
    }
    
    /// <remarks/>
    public int callDuration {
        get {
            return this.callDurationField;
        }
        set {
            this.callDurationField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool callDurationSpecified {
        get {
            return this.callDurationFieldSpecified;
        }
        set {
            this.callDurationFieldSpecified = value;
        }
    }
}
