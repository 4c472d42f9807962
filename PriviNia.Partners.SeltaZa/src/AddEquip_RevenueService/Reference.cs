#pragma warning disable 1591

namespace PriviNia.Partners.SeltaZa.AddEquip_RevenueService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddEquip_RevenueCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AddEquip_RevenueCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddEquip_RevenueSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddEquip_RevenueService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback AddEquip_RevenueOperationCompleted;
        
        public AddEquip_RevenueService(string baseUrl) {
            baseUrl += baseUrl.EndsWith("/") ? string.Empty : "/";
            this.Url = baseUrl + "ws/AddEquip_Revenue";
        }
        
        public event AddEquip_RevenueCompletedEventHandler AddEquip_RevenueCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/AddEquip_Revenue", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddEquip_Revenue([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Batch_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Source_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Rate_Type_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Rate_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Tran_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Hours, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Rate, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Debit_Account, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Credit_Account, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Remarks, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Billing_Rate, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Debit_Cost_Center, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Inter_Company_Code) {
            object[] results = this.Invoke("AddEquip_Revenue", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Transaction_Date,
                        Batch_ID,
                        Equipment_Code,
                        Source_Code,
                        Rate_Type_Code,
                        Rate_Flag,
                        Tran_Type,
                        Transaction_Hours,
                        Transaction_Rate,
                        Transaction_Amount,
                        GL_Debit_Account,
                        GL_Credit_Account,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Remarks,
                        Billing_Rate,
                        Debit_Cost_Center,
                        Inter_Company_Code});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginAddEquip_Revenue(string Authorization_ID, string GUID, string Company_Code, string Transaction_Date, string Batch_ID, string Equipment_Code, string Source_Code, string Rate_Type_Code, string Rate_Flag, string Tran_Type, string Transaction_Hours, string Transaction_Rate, string Transaction_Amount, string GL_Debit_Account, string GL_Credit_Account, string Job_Number, string Phase_Code, string Cost_Type, string Remarks, string Billing_Rate, string Debit_Cost_Center, string Inter_Company_Code, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddEquip_Revenue", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Transaction_Date,
                        Batch_ID,
                        Equipment_Code,
                        Source_Code,
                        Rate_Type_Code,
                        Rate_Flag,
                        Tran_Type,
                        Transaction_Hours,
                        Transaction_Rate,
                        Transaction_Amount,
                        GL_Debit_Account,
                        GL_Credit_Account,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Remarks,
                        Billing_Rate,
                        Debit_Cost_Center,
                        Inter_Company_Code}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndAddEquip_Revenue(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void AddEquip_RevenueAsync(string Authorization_ID, string GUID, string Company_Code, string Transaction_Date, string Batch_ID, string Equipment_Code, string Source_Code, string Rate_Type_Code, string Rate_Flag, string Tran_Type, string Transaction_Hours, string Transaction_Rate, string Transaction_Amount, string GL_Debit_Account, string GL_Credit_Account, string Job_Number, string Phase_Code, string Cost_Type, string Remarks, string Billing_Rate, string Debit_Cost_Center, string Inter_Company_Code) {
            this.AddEquip_RevenueAsync(Authorization_ID, GUID, Company_Code, Transaction_Date, Batch_ID, Equipment_Code, Source_Code, Rate_Type_Code, Rate_Flag, Tran_Type, Transaction_Hours, Transaction_Rate, Transaction_Amount, GL_Debit_Account, GL_Credit_Account, Job_Number, Phase_Code, Cost_Type, Remarks, Billing_Rate, Debit_Cost_Center, Inter_Company_Code, null);
        }
        
        public void AddEquip_RevenueAsync(string Authorization_ID, string GUID, string Company_Code, string Transaction_Date, string Batch_ID, string Equipment_Code, string Source_Code, string Rate_Type_Code, string Rate_Flag, string Tran_Type, string Transaction_Hours, string Transaction_Rate, string Transaction_Amount, string GL_Debit_Account, string GL_Credit_Account, string Job_Number, string Phase_Code, string Cost_Type, string Remarks, string Billing_Rate, string Debit_Cost_Center, string Inter_Company_Code, object userState) {
            if ((this.AddEquip_RevenueOperationCompleted == null)) {
                this.AddEquip_RevenueOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddEquip_RevenueOperationCompleted);
            }
            this.InvokeAsync("AddEquip_Revenue", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Transaction_Date,
                        Batch_ID,
                        Equipment_Code,
                        Source_Code,
                        Rate_Type_Code,
                        Rate_Flag,
                        Tran_Type,
                        Transaction_Hours,
                        Transaction_Rate,
                        Transaction_Amount,
                        GL_Debit_Account,
                        GL_Credit_Account,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Remarks,
                        Billing_Rate,
                        Debit_Cost_Center,
                        Inter_Company_Code}, this.AddEquip_RevenueOperationCompleted, userState);
        }
        
        private void OnAddEquip_RevenueOperationCompleted(object arg) {
            if ((this.AddEquip_RevenueCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddEquip_RevenueCompleted(this, new AddEquip_RevenueCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}

#pragma warning restore 1591
