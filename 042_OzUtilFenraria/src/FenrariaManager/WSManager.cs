namespace OzUtilFenraria.FenrariaManager {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://webservice.fenraria.com.br", ConfigurationName="FenrariaManager.WSManager")]
    internal interface WSManager {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaManager.getAuthenticationResponse getAuthentication(OzUtilFenraria.FenrariaManager.getAuthenticationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaManager.cancelScheduleMessageByBatchResponse cancelScheduleMessageByBatch(OzUtilFenraria.FenrariaManager.cancelScheduleMessageByBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaManager.cancelScheduleMessageByPeriodResponse cancelScheduleMessageByPeriod(OzUtilFenraria.FenrariaManager.cancelScheduleMessageByPeriodRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaManager.cancelScheduleMessageByIdsResponse cancelScheduleMessageByIds(OzUtilFenraria.FenrariaManager.cancelScheduleMessageByIdsRequest request);
    }
}
