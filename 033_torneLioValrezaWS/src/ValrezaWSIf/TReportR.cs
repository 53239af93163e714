using System.Xml.Serialization;

namespace torneLioValrezaWS.ValrezaWSIf {
    
    
    /// <remarks/>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="urn:ReportingWebServiceIntf")]
    [System.Serializable()]
    public class TDateTimeR {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="urn:ReportingWebServiceIntf")]
    [System.Serializable()]
    public class TReportR {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="urn:ReportingWebServiceIntf")]
    [System.Serializable()]
    public class TReportRecordR {
    }
}
