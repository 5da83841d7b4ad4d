namespace KEd3pccoBD.ServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKEd3pccoWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKEd3pccoWCF
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKEd3pccoWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/AS_GetRecords", ReplyAction="http://kactus/IKEd3pccoWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/AS_DataRequest", ReplyAction="http://kactus/IKEd3pccoWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKEd3pccoWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames() ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/AS_GetParams", ReplyAction="http://kactus/IKEd3pccoWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/AS_RowRequest", ReplyAction="http://kactus/IKEd3pccoWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/AS_Execute", ReplyAction="http://kactus/IKEd3pccoWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/ProgramLogin", ReplyAction="http://kactus/IKEd3pccoWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/Generic", ReplyAction="http://kactus/IKEd3pccoWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKEd3pccoWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor() ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/ActualizarSalidas", ReplyAction="http://kactus/IKEd3pccoWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKEd3pccoWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/GenerarRMT", ReplyAction="http://kactus/IKEd3pccoWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/AsignaEmpresa", ReplyAction="http://kactus/IKEd3pccoWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/EjecutarSQL", ReplyAction="http://kactus/IKEd3pccoWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/Procesar", ReplyAction="http://kactus/IKEd3pccoWCF/ProcesarResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError) ;
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKEd3pccoWCF/Progreso", ReplyAction="http://kactus/IKEd3pccoWCF/ProgresoResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError) ;
    }
}
