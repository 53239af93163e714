namespace OzUtilFenraria.FenrariaReceive {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://webservice.fenraria.com.br", ConfigurationName="FenrariaReceive.WSReceive")]
    internal interface WSReceive {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaReceive.getMessageStatusByIdResponse getMessageStatusById(OzUtilFenraria.FenrariaReceive.getMessageStatusByIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaReceive.getMessageStatusByPeriodResponse getMessageStatusByPeriod(OzUtilFenraria.FenrariaReceive.getMessageStatusByPeriodRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaReceive.getMessageStatusByBatchResponse getMessageStatusByBatch(OzUtilFenraria.FenrariaReceive.getMessageStatusByBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaReceive.getCreditResponse getCredit(OzUtilFenraria.FenrariaReceive.getCreditRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaReceive.messageReceiveResponse messageReceive(OzUtilFenraria.FenrariaReceive.messageReceiveRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaReceive.messageReceiveByDateResponse messageReceiveByDate(OzUtilFenraria.FenrariaReceive.messageReceiveByDateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaReceive.messageReceiveCountResponse messageReceiveCount(OzUtilFenraria.FenrariaReceive.messageReceiveCountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(responseGeneric))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        OzUtilFenraria.FenrariaReceive.messageReceiveCountByDateResponse messageReceiveCountByDate(OzUtilFenraria.FenrariaReceive.messageReceiveCountByDateRequest request);
    }
}
