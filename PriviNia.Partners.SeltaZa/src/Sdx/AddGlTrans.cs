using System;
using System.Data.Entity.Validation;
using System.Diagnostics;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using Privinia.Partners.SeltaZa.Sdx;

namespace Privinia.Partners.SeltaZa.Sdx
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddGLTransSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddGLTransService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback AddGLTransOperationCompleted;

        public AddGLTransService(string baseUrl)
        {
            baseUrl += baseUrl.EndsWith("/") ? string.Empty : "/";
            this.Url = baseUrl + "ws/AddGLTrans";
        }
        
        public event AddGLTransCompletedEventHandler AddGLTransCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://spectrum14-sandbox.dexterchaney.com:8482/ws/AddGLTrans", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddGLTrans([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Current_Record_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Total_Record_Count, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string IsBatchFlag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Journal_Desc, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Journal_Remarks, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Account, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Line_Reference, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Cost_Category, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Work_Order, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Debit_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Credit_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Equipment, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Component, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Contract, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Sellprice, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center) {
            object[] results = this.Invoke("AddGLTrans", new object[] {
                        Authorization_ID,
                        GUID,
                        Current_Record_Number,
                        Total_Record_Count,
                        IsBatchFlag,
                        Company_Code,
                        Transaction_Date,
                        Journal_Desc,
                        Journal_Remarks,
                        GL_Account,
                        Line_Reference,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Equipment_Code,
                        Equipment_Cost_Category,
                        Equipment_Work_Order,
                        GL_Debit_Amount,
                        GL_Credit_Amount,
                        WO_Number,
                        WO_Equipment,
                        WO_Component,
                        WO_Contract,
                        WO_Sellprice,
                        Cost_Center});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginAddGLTrans(string Authorization_ID, string GUID, string Current_Record_Number, string Total_Record_Count, string IsBatchFlag, string Company_Code, string Transaction_Date, string Journal_Desc, string Journal_Remarks, string GL_Account, string Line_Reference, string Job_Number, string Phase_Code, string Cost_Type, string Equipment_Code, string Equipment_Cost_Category, string Equipment_Work_Order, string GL_Debit_Amount, string GL_Credit_Amount, string WO_Number, string WO_Equipment, string WO_Component, string WO_Contract, string WO_Sellprice, string Cost_Center, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddGLTrans", new object[] {
                        Authorization_ID,
                        GUID,
                        Current_Record_Number,
                        Total_Record_Count,
                        IsBatchFlag,
                        Company_Code,
                        Transaction_Date,
                        Journal_Desc,
                        Journal_Remarks,
                        GL_Account,
                        Line_Reference,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Equipment_Code,
                        Equipment_Cost_Category,
                        Equipment_Work_Order,
                        GL_Debit_Amount,
                        GL_Credit_Amount,
                        WO_Number,
                        WO_Equipment,
                        WO_Component,
                        WO_Contract,
                        WO_Sellprice,
                        Cost_Center}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndAddGLTrans(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }

        public void AddGLTransAsync(string Authorization_ID, string GUID, string Current_Record_Number, string Total_Record_Count, string IsBatchFlag, string Company_Code, string Transaction_Date, string Journal_Desc, string Journal_Remarks, string GL_Account, string Line_Reference, string Job_Number, string Phase_Code, string Cost_Type, string Equipment_Code, string Equipment_Cost_Category, string Equipment_Work_Order, string GL_Debit_Amount, string GL_Credit_Amount, string WO_Number, string WO_Equipment, string WO_Component, string WO_Contract, string WO_Sellprice, string Cost_Center) {
            this.AddGLTransAsync(Authorization_ID, GUID, Current_Record_Number, Total_Record_Count, IsBatchFlag, Company_Code, Transaction_Date, Journal_Desc, Journal_Remarks, GL_Account, Line_Reference, Job_Number, Phase_Code, Cost_Type, Equipment_Code, Equipment_Cost_Category, Equipment_Work_Order, GL_Debit_Amount, GL_Credit_Amount, WO_Number, WO_Equipment, WO_Component, WO_Contract, WO_Sellprice, Cost_Center, null);
        }
        
        public void AddGLTransAsync(string Authorization_ID, string GUID, string Current_Record_Number, string Total_Record_Count, string IsBatchFlag, string Company_Code, string Transaction_Date, string Journal_Desc, string Journal_Remarks, string GL_Account, string Line_Reference, string Job_Number, string Phase_Code, string Cost_Type, string Equipment_Code, string Equipment_Cost_Category, string Equipment_Work_Order, string GL_Debit_Amount, string GL_Credit_Amount, string WO_Number, string WO_Equipment, string WO_Component, string WO_Contract, string WO_Sellprice, string Cost_Center, object userState) {
            if ((this.AddGLTransOperationCompleted == null)) {
                this.AddGLTransOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddGLTransOperationCompleted);
            }
            this.InvokeAsync("AddGLTrans", new object[] {
                        Authorization_ID,
                        GUID,
                        Current_Record_Number,
                        Total_Record_Count,
                        IsBatchFlag,
                        Company_Code,
                        Transaction_Date,
                        Journal_Desc,
                        Journal_Remarks,
                        GL_Account,
                        Line_Reference,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Equipment_Code,
                        Equipment_Cost_Category,
                        Equipment_Work_Order,
                        GL_Debit_Amount,
                        GL_Credit_Amount,
                        WO_Number,
                        WO_Equipment,
                        WO_Component,
                        WO_Contract,
                        WO_Sellprice,
                        Cost_Center}, this.AddGLTransOperationCompleted, userState);
        }
        
        private void OnAddGLTransOperationCompleted(object arg) {
            if ((this.AddGLTransCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddGLTransCompleted(this, new AddGLTransCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddGLTransCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AddGLTransCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
