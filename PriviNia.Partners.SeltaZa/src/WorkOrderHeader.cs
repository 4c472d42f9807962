using System;
using System.Data.Entity.Validation;
using System.Diagnostics;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using System.Web;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WorkOrderHeaderSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class WorkOrderHeaderService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback WorkOrderHeaderOperationCompleted;

        public WorkOrderHeaderService(string baseUrl)
        {
            baseUrl += baseUrl.EndsWith("/") ? string.Empty : "/";
            this.Url = baseUrl + "ws/WorkOrderHeader";
        }
        
        public event WorkOrderHeaderCompletedEventHandler WorkOrderHeaderCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://spectrum14-sandbox.dexterchaney.com:8482/ws/WorkOrderHeader", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] WorkOrderHeader([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Reference_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Job_Division, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bill_Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Contract_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_PO_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Job, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Phone1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Phone2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bill_Contract, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Zone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Priority_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Case_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Total_Quote_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Projected_Hours, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Est_Arrival, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Dispatch_Status_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Summary_Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Ordered_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Time_Entered, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Requested_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Estimated_Complete_Time, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Scheduled_Start_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Scheduled_Start_Time, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Date_Assigned, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Time_Assigned, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Arrival_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Arrival_Time, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Complete_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Complete_Time, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Lead_Source, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sales_Person, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Taken_By, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AR_Terms_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sales_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Taxable_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Department, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Billto_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Override_ERO_Markup, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Material_Price_Level, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_Level, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Markup_Code) {
            object[] results = this.Invoke("WorkOrderHeader", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        WO_Number,
                        WO_Reference_Code,
                        WO_Job_Number,
                        WO_Job_Division,
                        Bill_Customer_Code,
                        Contract_Number,
                        Customer_PO_Number,
                        Customer_Job,
                        WO_Phone1,
                        WO_Phone2,
                        Bill_Contract,
                        Zone,
                        Priority_Code,
                        WO_Case_Type,
                        Price_Type,
                        Total_Quote_Amount,
                        Projected_Hours,
                        Est_Arrival,
                        Dispatch_Status_Code,
                        Summary_Description,
                        Ordered_Date,
                        Time_Entered,
                        Requested_Date,
                        Estimated_Complete_Time,
                        Scheduled_Start_Date,
                        Scheduled_Start_Time,
                        Date_Assigned,
                        Time_Assigned,
                        Arrival_Date,
                        Arrival_Time,
                        Complete_Date,
                        Complete_Time,
                        Lead_Source,
                        Sales_Person,
                        Taken_By,
                        AR_Terms_Code,
                        Sales_Tax_Code,
                        Taxable_Flag,
                        GL_Department,
                        Cost_Center,
                        Billto_Code,
                        Override_ERO_Markup,
                        Material_Price_Level,
                        Price_Level,
                        Markup_Code});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginWorkOrderHeader(string Authorization_ID, string GUID, string Company_Code, string WO_Number, string WO_Reference_Code, string WO_Job_Number, string WO_Job_Division, string Bill_Customer_Code, string Contract_Number, string Customer_PO_Number, string Customer_Job, string WO_Phone1, string WO_Phone2, string Bill_Contract, string Zone, string Priority_Code, string WO_Case_Type, string Price_Type, string Total_Quote_Amount, string Projected_Hours, string Est_Arrival, string Dispatch_Status_Code, string Summary_Description, string Ordered_Date, string Time_Entered, string Requested_Date, string Estimated_Complete_Time, string Scheduled_Start_Date, string Scheduled_Start_Time, string Date_Assigned, string Time_Assigned, string Arrival_Date, string Arrival_Time, string Complete_Date, string Complete_Time, string Lead_Source, string Sales_Person, string Taken_By, string AR_Terms_Code, string Sales_Tax_Code, string Taxable_Flag, string GL_Department, string Cost_Center, string Billto_Code, string Override_ERO_Markup, string Material_Price_Level, string Price_Level, string Markup_Code, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("WorkOrderHeader", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        WO_Number,
                        WO_Reference_Code,
                        WO_Job_Number,
                        WO_Job_Division,
                        Bill_Customer_Code,
                        Contract_Number,
                        Customer_PO_Number,
                        Customer_Job,
                        WO_Phone1,
                        WO_Phone2,
                        Bill_Contract,
                        Zone,
                        Priority_Code,
                        WO_Case_Type,
                        Price_Type,
                        Total_Quote_Amount,
                        Projected_Hours,
                        Est_Arrival,
                        Dispatch_Status_Code,
                        Summary_Description,
                        Ordered_Date,
                        Time_Entered,
                        Requested_Date,
                        Estimated_Complete_Time,
                        Scheduled_Start_Date,
                        Scheduled_Start_Time,
                        Date_Assigned,
                        Time_Assigned,
                        Arrival_Date,
                        Arrival_Time,
                        Complete_Date,
                        Complete_Time,
                        Lead_Source,
                        Sales_Person,
                        Taken_By,
                        AR_Terms_Code,
                        Sales_Tax_Code,
                        Taxable_Flag,
                        GL_Department,
                        Cost_Center,
                        Billto_Code,
                        Override_ERO_Markup,
                        Material_Price_Level,
                        Price_Level,
                        Markup_Code}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndWorkOrderHeader(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void WorkOrderHeaderAsync(string Authorization_ID, string GUID, string Company_Code, string WO_Number, string WO_Reference_Code, string WO_Job_Number, string WO_Job_Division, string Bill_Customer_Code, string Contract_Number, string Customer_PO_Number, string Customer_Job, string WO_Phone1, string WO_Phone2, string Bill_Contract, string Zone, string Priority_Code, string WO_Case_Type, string Price_Type, string Total_Quote_Amount, string Projected_Hours, string Est_Arrival, string Dispatch_Status_Code, string Summary_Description, string Ordered_Date, string Time_Entered, string Requested_Date, string Estimated_Complete_Time, string Scheduled_Start_Date, string Scheduled_Start_Time, string Date_Assigned, string Time_Assigned, string Arrival_Date, string Arrival_Time, string Complete_Date, string Complete_Time, string Lead_Source, string Sales_Person, string Taken_By, string AR_Terms_Code, string Sales_Tax_Code, string Taxable_Flag, string GL_Department, string Cost_Center, string Billto_Code, string Override_ERO_Markup, string Material_Price_Level, string Price_Level, string Markup_Code) {
            this.WorkOrderHeaderAsync(Authorization_ID, GUID, Company_Code, WO_Number, WO_Reference_Code, WO_Job_Number, WO_Job_Division, Bill_Customer_Code, Contract_Number, Customer_PO_Number, Customer_Job, WO_Phone1, WO_Phone2, Bill_Contract, Zone, Priority_Code, WO_Case_Type, Price_Type, Total_Quote_Amount, Projected_Hours, Est_Arrival, Dispatch_Status_Code, Summary_Description, Ordered_Date, Time_Entered, Requested_Date, Estimated_Complete_Time, Scheduled_Start_Date, Scheduled_Start_Time, Date_Assigned, Time_Assigned, Arrival_Date, Arrival_Time, Complete_Date, Complete_Time, Lead_Source, Sales_Person, Taken_By, AR_Terms_Code, Sales_Tax_Code, Taxable_Flag, GL_Department, Cost_Center, Billto_Code, Override_ERO_Markup, Material_Price_Level, Price_Level, Markup_Code, null);
        }
        
        public void WorkOrderHeaderAsync(string Authorization_ID, string GUID, string Company_Code, string WO_Number, string WO_Reference_Code, string WO_Job_Number, string WO_Job_Division, string Bill_Customer_Code, string Contract_Number, string Customer_PO_Number, string Customer_Job, string WO_Phone1, string WO_Phone2, string Bill_Contract, string Zone, string Priority_Code, string WO_Case_Type, string Price_Type, string Total_Quote_Amount, string Projected_Hours, string Est_Arrival, string Dispatch_Status_Code, string Summary_Description, string Ordered_Date, string Time_Entered, string Requested_Date, string Estimated_Complete_Time, string Scheduled_Start_Date, string Scheduled_Start_Time, string Date_Assigned, string Time_Assigned, string Arrival_Date, string Arrival_Time, string Complete_Date, string Complete_Time, string Lead_Source, string Sales_Person, string Taken_By, string AR_Terms_Code, string Sales_Tax_Code, string Taxable_Flag, string GL_Department, string Cost_Center, string Billto_Code, string Override_ERO_Markup, string Material_Price_Level, string Price_Level, string Markup_Code, object userState) {
            if ((this.WorkOrderHeaderOperationCompleted == null)) {
                this.WorkOrderHeaderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnWorkOrderHeaderOperationCompleted);
            }
            this.InvokeAsync("WorkOrderHeader", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        WO_Number,
                        WO_Reference_Code,
                        WO_Job_Number,
                        WO_Job_Division,
                        Bill_Customer_Code,
                        Contract_Number,
                        Customer_PO_Number,
                        Customer_Job,
                        WO_Phone1,
                        WO_Phone2,
                        Bill_Contract,
                        Zone,
                        Priority_Code,
                        WO_Case_Type,
                        Price_Type,
                        Total_Quote_Amount,
                        Projected_Hours,
                        Est_Arrival,
                        Dispatch_Status_Code,
                        Summary_Description,
                        Ordered_Date,
                        Time_Entered,
                        Requested_Date,
                        Estimated_Complete_Time,
                        Scheduled_Start_Date,
                        Scheduled_Start_Time,
                        Date_Assigned,
                        Time_Assigned,
                        Arrival_Date,
                        Arrival_Time,
                        Complete_Date,
                        Complete_Time,
                        Lead_Source,
                        Sales_Person,
                        Taken_By,
                        AR_Terms_Code,
                        Sales_Tax_Code,
                        Taxable_Flag,
                        GL_Department,
                        Cost_Center,
                        Billto_Code,
                        Override_ERO_Markup,
                        Material_Price_Level,
                        Price_Level,
                        Markup_Code}, this.WorkOrderHeaderOperationCompleted, userState);
        }
        
        private void OnWorkOrderHeaderOperationCompleted(object arg) {
            if ((this.WorkOrderHeaderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.WorkOrderHeaderCompleted(this, new WorkOrderHeaderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WorkOrderHeaderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal WorkOrderHeaderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
