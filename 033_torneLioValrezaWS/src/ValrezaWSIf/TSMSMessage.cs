using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;

namespace torneLioValrezaWS.ValrezaWSIf {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="urn:GroupsmsSendingIntf")]
    [System.Serializable()]
    public class TSMSMessage {
        
        private string msgTextField;
        
        private string nickNameField;
        
        private string param2Field;
        
        private string param3Field;
        
        private int engArField;
        
        private string phoneField;
        
        /// <remarks/>
        public string MsgText {
            get {
                return this.msgTextField;
            }
            set {
                this.msgTextField = value;
            }
        }
        
        /// <remarks/>
        public string NickName {
            get {
                return this.nickNameField;
            }
            set {
                this.nickNameField = value;
            }
        }
        
        /// <remarks/>
        public string Param2 {
            get {
                return this.param2Field;
            }
            set {
                this.param2Field = value;
            }
        }
        
        /// <remarks/>
        public string Param3 {
            get {
                return this.param3Field;
            }
            set {
                this.param3Field = value;
            }
        }
        
        /// <remarks/>
        public int EngAr {
            get {
                return this.engArField;
            }
            set {
                this.engArField = value;
            }
        }
        
        /// <remarks/>
        public string Phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
    }
}
