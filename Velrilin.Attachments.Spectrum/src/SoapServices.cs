#pragma warning disable 1591

using System.Diagnostics;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System;
using System.Xml.Serialization;


/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="AddPhaseSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
public partial class AddPhaseService : System.Web.Services.Protocols.SoapHttpClientProtocol, Velrilin.Attachments.Spectrum.DataExchange.IAuthenticatedService {
    
    private System.Threading.SendOrPostCallback AddPhaseOperationCompleted;

    public string AuthenticationToken { get; set; }

    public AddPhaseService(string rootUrl) {
        this.Url = rootUrl?.Trim() + "/ws/AddPhase";
    }

     public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers) {
        headers.Add("Authorization", "Bearer " + this.AuthenticationToken);
     }

    protected override System.Net.WebRequest GetWebRequest (System.Uri uri) {
        var request = base.GetWebRequest(uri);
        SetAuthenticationHeader(request.Headers);
        return request;
    }

    /// <remarks/>
    public event AddPhaseCompletedEventHandler AddPhaseCompleted;

    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/AddPhase", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Xml.XmlElement[] AddPhase([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Original_Est_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Unit_of_Measure, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Original_Est_Cost, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Original_Est_Hours, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bid_Item_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Alt_Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_Comp_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_Method_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Cost_Center, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Current_Est_Hours, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Current_Est_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Current_Est_Cost, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Status_Code) {
        object[] results = this.Invoke("AddPhase", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Job_Number,
                    Phase_Code,
                    Description,
                    Cost_Type,
                    Original_Est_Quantity,
                    Unit_of_Measure,
                    Original_Est_Cost,
                    Original_Est_Hours,
                    Bid_Item_Number,
                    Alt_Phase_Code,
                    Work_Comp_Code,
                    Price_Method_Code,
                    Phase_Cost_Center,
                    Current_Est_Hours,
                    Current_Est_Quantity,
                    Current_Est_Cost,
                    Status_Code});
        return ((System.Xml.XmlElement[])(results[0]));
    }

    /// <remarks/>
    public System.IAsyncResult BeginAddPhase(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Phase_Code, string Description, string Cost_Type, string Original_Est_Quantity, string Unit_of_Measure, string Original_Est_Cost, string Original_Est_Hours, string Bid_Item_Number, string Alt_Phase_Code, string Work_Comp_Code, string Price_Method_Code, string Phase_Cost_Center, string Current_Est_Hours, string Current_Est_Quantity, string Current_Est_Cost, string Status_Code, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("AddPhase", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Job_Number,
                    Phase_Code,
                    Description,
                    Cost_Type,
                    Original_Est_Quantity,
                    Unit_of_Measure,
                    Original_Est_Cost,
                    Original_Est_Hours,
                    Bid_Item_Number,
                    Alt_Phase_Code,
                    Work_Comp_Code,
                    Price_Method_Code,
                    Phase_Cost_Center,
                    Current_Est_Hours,
                    Current_Est_Quantity,
                    Current_Est_Cost,
                    Status_Code}, callback, asyncState);
    }
    
    /// <remarks/>
    public System.Xml.XmlElement[] EndAddPhase(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlElement[])(results[0]));
    }
    
    /// <remarks/>
    public void AddPhaseAsync(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Phase_Code, string Description, string Cost_Type, string Original_Est_Quantity, string Unit_of_Measure, string Original_Est_Cost, string Original_Est_Hours, string Bid_Item_Number, string Alt_Phase_Code, string Work_Comp_Code, string Price_Method_Code, string Phase_Cost_Center, string Current_Est_Hours, string Current_Est_Quantity, string Current_Est_Cost, string Status_Code) {
        this.AddPhaseAsync(Authorization_ID, GUID, Company_Code, Job_Number, Phase_Code, Description, Cost_Type, Original_Est_Quantity, Unit_of_Measure, Original_Est_Cost, Original_Est_Hours, Bid_Item_Number, Alt_Phase_Code, Work_Comp_Code, Price_Method_Code, Phase_Cost_Center, Current_Est_Hours, Current_Est_Quantity, Current_Est_Cost, Status_Code, null);
    }
    
    /// <remarks/>
    public void AddPhaseAsync(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Phase_Code, string Description, string Cost_Type, string Original_Est_Quantity, string Unit_of_Measure, string Original_Est_Cost, string Original_Est_Hours, string Bid_Item_Number, string Alt_Phase_Code, string Work_Comp_Code, string Price_Method_Code, string Phase_Cost_Center, string Current_Est_Hours, string Current_Est_Quantity, string Current_Est_Cost, string Status_Code, object userState) {
        if ((this.AddPhaseOperationCompleted == null)) {
            this.AddPhaseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddPhaseOperationCompleted);
        }
        this.InvokeAsync("AddPhase", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Job_Number,
                    Phase_Code,
                    Description,
                    Cost_Type,
                    Original_Est_Quantity,
                    Unit_of_Measure,
                    Original_Est_Cost,
                    Original_Est_Hours,
                    Bid_Item_Number,
                    Alt_Phase_Code,
                    Work_Comp_Code,
                    Price_Method_Code,
                    Phase_Cost_Center,
                    Current_Est_Hours,
                    Current_Est_Quantity,
                    Current_Est_Cost,
                    Status_Code}, this.AddPhaseOperationCompleted, userState);
    }
    
    private void OnAddPhaseOperationCompleted(object arg) {
        if ((this.AddPhaseCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.AddPhaseCompleted(this, new AddPhaseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class AddPhaseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal AddPhaseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public System.Xml.XmlElement[] Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((System.Xml.XmlElement[])(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="AddEquipMeterReadingSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
public partial class AddEquipMeterReadingService : System.Web.Services.Protocols.SoapHttpClientProtocol, Velrilin.Attachments.Spectrum.DataExchange.IAuthenticatedService {
    
    private System.Threading.SendOrPostCallback AddEquipMeterReadingOperationCompleted;
    
    public AddEquipMeterReadingService(string rootUrl) {
        this.Url = rootUrl?.Trim() + "/ws/AddEquipMeterReading";
    }

    public string AuthenticationToken { get; set; }

     public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers) {
        headers.Add("Authorization", "Bearer " + this.AuthenticationToken);
     }

    protected override System.Net.WebRequest GetWebRequest (System.Uri uri) {
        var request = base.GetWebRequest(uri);
        SetAuthenticationHeader(request.Headers);
        return request;
    }

    /// <remarks/>
    public event AddEquipMeterReadingCompletedEventHandler AddEquipMeterReadingCompleted;

    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/AddEquipMeterReading", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Xml.XmlElement[] AddEquipMeterReading([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Meter_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Batch_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Meter_Reading, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Meter_Change, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Meter_Remarks) {
        object[] results = this.Invoke("AddEquipMeterReading", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Equipment_Code,
                    Meter_Number,
                    Batch_ID,
                    Transaction_Date,
                    Meter_Reading,
                    Meter_Change,
                    Meter_Remarks});
        return ((System.Xml.XmlElement[])(results[0]));
    }

    /// <remarks/>
    public System.IAsyncResult BeginAddEquipMeterReading(string Authorization_ID, string GUID, string Company_Code, string Equipment_Code, string Meter_Number, string Batch_ID, string Transaction_Date, string Meter_Reading, string Meter_Change, string Meter_Remarks, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("AddEquipMeterReading", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Equipment_Code,
                    Meter_Number,
                    Batch_ID,
                    Transaction_Date,
                    Meter_Reading,
                    Meter_Change,
                    Meter_Remarks}, callback, asyncState);
    }
    
    /// <remarks/>
    public System.Xml.XmlElement[] EndAddEquipMeterReading(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlElement[])(results[0]));
    }
    
    /// <remarks/>
    public void AddEquipMeterReadingAsync(string Authorization_ID, string GUID, string Company_Code, string Equipment_Code, string Meter_Number, string Batch_ID, string Transaction_Date, string Meter_Reading, string Meter_Change, string Meter_Remarks) {
        this.AddEquipMeterReadingAsync(Authorization_ID, GUID, Company_Code, Equipment_Code, Meter_Number, Batch_ID, Transaction_Date, Meter_Reading, Meter_Change, Meter_Remarks, null);
    }
    
    /// <remarks/>
    public void AddEquipMeterReadingAsync(string Authorization_ID, string GUID, string Company_Code, string Equipment_Code, string Meter_Number, string Batch_ID, string Transaction_Date, string Meter_Reading, string Meter_Change, string Meter_Remarks, object userState) {
        if ((this.AddEquipMeterReadingOperationCompleted == null)) {
            this.AddEquipMeterReadingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddEquipMeterReadingOperationCompleted);
        }
        this.InvokeAsync("AddEquipMeterReading", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Equipment_Code,
                    Meter_Number,
                    Batch_ID,
                    Transaction_Date,
                    Meter_Reading,
                    Meter_Change,
                    Meter_Remarks}, this.AddEquipMeterReadingOperationCompleted, userState);
    }
    
    private void OnAddEquipMeterReadingOperationCompleted(object arg) {
        if ((this.AddEquipMeterReadingCompleted != null)) {
            var invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.AddEquipMeterReadingCompleted(this, new AddEquipMeterReadingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    /// <remarks/>
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class AddEquipMeterReadingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal AddEquipMeterReadingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public System.Xml.XmlElement[] Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((System.Xml.XmlElement[])(this.results[0]));
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="UpdateEmpEntitySoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
public partial class UpdateEmpEntityService : System.Web.Services.Protocols.SoapHttpClientProtocol, Velrilin.Attachments.Spectrum.DataExchange.IAuthenticatedService {
    
    private System.Threading.SendOrPostCallback UpdateEmpEntityOperationCompleted;

    public UpdateEmpEntityService(string rootUrl) {
        rootUrl = rootUrl.TrimEnd('/');
        this.Url = rootUrl + "/ws/UpdateEmpEntity";
    }

    public string AuthenticationToken { get; set; }

     public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers) {
        headers.Add("Authorization", "Bearer " + this.AuthenticationToken);
     }

    protected override System.Net.WebRequest GetWebRequest (System.Uri uri) {
        var request = base.GetWebRequest(uri);
        SetAuthenticationHeader(request.Headers);
        return request;
    }

    /// <remarks/>
    public event UpdateEmpEntityCompletedEventHandler UpdateEmpEntityCompleted;
    
    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/UpdateEmpEntity", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public System.Xml.XmlElement[] UpdateEmpEntity([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Main_Comp_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Main_Comp_OverrideCC, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Entity_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Override_CC) {
        object[] results = this.Invoke("UpdateEmpEntity", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Employee_Code,
                    Main_Comp_Status,
                    Main_Comp_OverrideCC,
                    Entity_Code,
                    Status,
                    Override_CC});
        return ((System.Xml.XmlElement[])(results[0]));
    }
    
    /// <remarks/>
    public System.IAsyncResult BeginUpdateEmpEntity(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Main_Comp_Status, string Main_Comp_OverrideCC, string Entity_Code, string Status, string Override_CC, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("UpdateEmpEntity", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Employee_Code,
                    Main_Comp_Status,
                    Main_Comp_OverrideCC,
                    Entity_Code,
                    Status,
                    Override_CC}, callback, asyncState);
    }
    
    /// <remarks/>
    public System.Xml.XmlElement[] EndUpdateEmpEntity(System.IAsyncResult asyncResult) {
        object[] results = this.EndInvoke(asyncResult);
        return ((System.Xml.XmlElement[])(results[0]));
    }
    
    /// <remarks/>
    public void UpdateEmpEntityAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Main_Comp_Status, string Main_Comp_OverrideCC, string Entity_Code, string Status, string Override_CC) {
        this.UpdateEmpEntityAsync(Authorization_ID, GUID, Company_Code, Employee_Code, Main_Comp_Status, Main_Comp_OverrideCC, Entity_Code, Status, Override_CC, null);
    }
    
    /// <remarks/>
    public void UpdateEmpEntityAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Main_Comp_Status, string Main_Comp_OverrideCC, string Entity_Code, string Status, string Override_CC, object userState) {
        if ((this.UpdateEmpEntityOperationCompleted == null)) {
            this.UpdateEmpEntityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateEmpEntityOperationCompleted);
        }
        this.InvokeAsync("UpdateEmpEntity", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Employee_Code,
                    Main_Comp_Status,
                    Main_Comp_OverrideCC,
                    Entity_Code,
                    Status,
                    Override_CC}, this.UpdateEmpEntityOperationCompleted, userState);
    }
    
    private void OnUpdateEmpEntityOperationCompleted(object arg) {
        if ((this.UpdateEmpEntityCompleted != null)) {
            var invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.UpdateEmpEntityCompleted(this, new UpdateEmpEntityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    /// <remarks/>
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class UpdateEmpEntityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal UpdateEmpEntityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    /// <remarks/>
    public System.Xml.XmlElement[] Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((System.Xml.XmlElement[])(this.results[0]));
        }
    }
}
#pragma warning restore 1591
