using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.ComponentModel;
using System.Xml;

namespace PriviNia.Partners.SeltaZa.Sdx
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PreTimeCardSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class PreTimeCardService : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        private System.Threading.SendOrPostCallback PreTimeCardOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        public PreTimeCardService(string baseUrl)
        {
            baseUrl += baseUrl.EndsWith("/") ? string.Empty : "/";
            this.Url = baseUrl + "ws/PreTimeCard";
        }

        public event PreTimeCardCompletedEventHandler PreTimeCardCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://spectrum14-sandbox.example:8482/ws/PreTimeCard", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] PreTimeCard([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Batch_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Department_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Hours_Employee, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Message, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_Rate_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Wage_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Union_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Worker_Comp_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_County, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_Locality, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Hours, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Additional_JTD_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Inter_Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_Rate, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Category_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Crew_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Equipment, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Component, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string SC_Contract, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string PM_Work_Order, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center) {
            object[] results = this.Invoke("PreTimeCard", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Batch_Code,
                        Employee_Code,
                        Department_Code,
                        Pay_Type,
                        Hours_Employee,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Work_Date,
                        Message,
                        Pay_Rate_Code,
                        Wage_Code,
                        Union_Code,
                        Worker_Comp_Code,
                        State,
                        Work_County,
                        Work_Locality,
                        Equipment_Code,
                        Equipment_Hours,
                        Additional_JTD_Quantity,
                        Inter_Company_Code,
                        Pay_Rate,
                        Cost_Category_Code,
                        Crew_Number,
                        WO_Number,
                        WO_Equipment,
                        WO_Component,
                        SC_Contract,
                        PM_Work_Order,
                        Cost_Center});
            return ((System.Xml.XmlElement[])(results[0]));
        }

        public void PreTimeCardAsync(string Authorization_ID, string GUID, string Company_Code, string Batch_Code, string Employee_Code, string Department_Code, string Pay_Type, string Hours_Employee, string Job_Number, string Phase_Code, string Cost_Type, string Work_Date, string Message, string Pay_Rate_Code, string Wage_Code, string Union_Code, string Worker_Comp_Code, string State, string Work_County, string Work_Locality, string Equipment_Code, string Equipment_Hours, string Additional_JTD_Quantity, string Inter_Company_Code, string Pay_Rate, string Cost_Category_Code, string Crew_Number, string WO_Number, string WO_Equipment, string WO_Component, string SC_Contract, string PM_Work_Order, string Cost_Center) {
            this.PreTimeCardAsync(Authorization_ID, GUID, Company_Code, Batch_Code, Employee_Code, Department_Code, Pay_Type, Hours_Employee, Job_Number, Phase_Code, Cost_Type, Work_Date, Message, Pay_Rate_Code, Wage_Code, Union_Code, Worker_Comp_Code, State, Work_County, Work_Locality, Equipment_Code, Equipment_Hours, Additional_JTD_Quantity, Inter_Company_Code, Pay_Rate, Cost_Category_Code, Crew_Number, WO_Number, WO_Equipment, WO_Component, SC_Contract, PM_Work_Order, Cost_Center, null);
        }

        public void PreTimeCardAsync(string Authorization_ID, string GUID, string Company_Code, string Batch_Code, string Employee_Code, string Department_Code, string Pay_Type, string Hours_Employee, string Job_Number, string Phase_Code, string Cost_Type, string Work_Date, string Message, string Pay_Rate_Code, string Wage_Code, string Union_Code, string Worker_Comp_Code, string State, string Work_County, string Work_Locality, string Equipment_Code, string Equipment_Hours, string Additional_JTD_Quantity, string Inter_Company_Code, string Pay_Rate, string Cost_Category_Code, string Crew_Number, string WO_Number, string WO_Equipment, string WO_Component, string SC_Contract, string PM_Work_Order, string Cost_Center, object userState) {
            if ((this.PreTimeCardOperationCompleted == null)) {
                this.PreTimeCardOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPreTimeCardOperationCompleted);
            }
            this.InvokeAsync("PreTimeCard", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Batch_Code,
                        Employee_Code,
                        Department_Code,
                        Pay_Type,
                        Hours_Employee,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Work_Date,
                        Message,
                        Pay_Rate_Code,
                        Wage_Code,
                        Union_Code,
                        Worker_Comp_Code,
                        State,
                        Work_County,
                        Work_Locality,
                        Equipment_Code,
                        Equipment_Hours,
                        Additional_JTD_Quantity,
                        Inter_Company_Code,
                        Pay_Rate,
                        Cost_Category_Code,
                        Crew_Number,
                        WO_Number,
                        WO_Equipment,
                        WO_Component,
                        SC_Contract,
                        PM_Work_Order,
                        Cost_Center}, this.PreTimeCardOperationCompleted, userState);
        }

        private void OnPreTimeCardOperationCompleted(object arg) {
            if ((this.PreTimeCardCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PreTimeCardCompleted(this, new PreTimeCardCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PreTimeCardCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PreTimeCardCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
