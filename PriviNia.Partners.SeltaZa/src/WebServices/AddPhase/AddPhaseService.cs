namespace PriviNia.Partners.SeltaZa.Webservices.AddPhase {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddPhaseSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddPhaseService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback AddPhaseOperationCompleted;
        
        public AddPhaseService(string baseUrl) {
            baseUrl += baseUrl.EndsWith("/") ? String.Empty : "/";
            this.Url = baseUrl + "ws/AddPhase";
        }

        public AddPhaseService() {
            this.Url = "http://spectrum14-sandbox.dexterchaney.com:8482/ws/AddPhase";
        }
        
        public event AddPhaseCompletedEventHandler AddPhaseCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://spectrum14-sandbox.dexterchaney.com:8482/ws/AddPhase", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddPhase([System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Description, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Original_Est_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Unit_of_Measure, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Original_Est_Cost, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Original_Est_Hours, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bid_Item_Number, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Alt_Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_Comp_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_Method_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Cost_Center, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Current_Est_Hours, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Current_Est_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Current_Est_Cost, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Status_Code) {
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
        
        public System.Xml.XmlElement[] EndAddPhase(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void AddPhaseAsync(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Phase_Code, string Description, string Cost_Type, string Original_Est_Quantity, string Unit_of_Measure, string Original_Est_Cost, string Original_Est_Hours, string Bid_Item_Number, string Alt_Phase_Code, string Work_Comp_Code, string Price_Method_Code, string Phase_Cost_Center, string Current_Est_Hours, string Current_Est_Quantity, string Current_Est_Cost, string Status_Code) {
            this.AddPhaseAsync(Authorization_ID, GUID, Company_Code, Job_Number, Phase_Code, Description, Cost_Type, Original_Est_Quantity, Unit_of_Measure, Original_Est_Cost, Original_Est_Hours, Bid_Item_Number, Alt_Phase_Code, Work_Comp_Code, Price_Method_Code, Phase_Cost_Center, Current_Est_Hours, Current_Est_Quantity, Current_Est_Cost, Status_Code, null);
        }
        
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
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddPhaseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AddPhaseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Xml.XmlElement[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlElement[])(this.results[0]));
            }
        }
    }
}
