using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Velrilin.Attachments.Spectrum.DataExchange.IC.JobRequisitions
{
    /// <remarks />
    [GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "AddJob_ReqsSoapBinding", Namespace = "http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddJob_ReqsService : SoapHttpClientProtocol, IAuthenticatedService
    {
        private System.Threading.SendOrPostCallback AddJob_ReqsOperationCompleted;

        /// <remarks />
        public AddJob_ReqsService(string rootUrl)
        {
            this.Url = this.Url = $"{rootUrl?.Trim()}/ws/AddJob_Reqs";
        }
        
        public string AuthenticationToken { get; set; }
        public void SetAuthenticationHeader(WebHeaderCollection headers)
        {
            headers.Add("Authorization", $"Bearer {AuthenticationToken}");
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            var webRequest = base.GetWebRequest(uri);
            SetAuthenticationHeader(webRequest.Headers);
            return webRequest;
        }

        public event AddJob_ReqsCompletedEventHandler AddJob_ReqsCompleted;

        /// <remarks />
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://erp14-sandbox.vendorhost.example:8482/ws/AddJob_Reqs", RequestNamespace = "http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace = "http://www.northgate-is.com/proiv/webservices/types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public System.Xml.XmlElement[] AddJob_Reqs([System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Batch_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Operator, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Reference, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Req_Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Default_Job, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Status, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Special_Instructions, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Date, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Ship_Date, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Ship_Via, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string From_Warehouse, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Item_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Item_Category, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Warehouse, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Markup_Percent, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Ship_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Reason, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Department, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Debit_Account, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Use_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Standard_Cost, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Non_Stock_Description)
        {
            object[] results = this.Invoke("AddJob_Reqs", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Batch_Code,
                        Operator,
                        Transaction_Reference,
                        Req_Company_Code,
                        Default_Job,
                        Status,
                        Special_Instructions,
                        Transaction_Date,
                        Ship_Date,
                        Ship_Via,
                        From_Warehouse,
                        Item_Code,
                        Item_Category,
                        Warehouse,
                        Markup_Percent,
                        Transaction_Quantity,
                        Ship_Quantity,
                        Reason,
                        GL_Department,
                        GL_Debit_Account,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Use_Tax_Code,
                        Standard_Cost,
                        Non_Stock_Description});
            return ((System.Xml.XmlElement[])(results[0]));
        }

        /// <remarks />
        public System.IAsyncResult BeginAddJob_Reqs(string Authorization_ID, string GUID, string Company_Code, string Batch_Code, string Operator, string Transaction_Reference, string Req_Company_Code, string Default_Job, string Status, string Special_Instructions, string Transaction_Date, string Ship_Date, string Ship_Via, string From_Warehouse, string Item_Code, string Item_Category, string Warehouse, string Markup_Percent, string Transaction_Quantity, string Ship_Quantity, string Reason, string GL_Department, string GL_Debit_Account, string Job_Number, string Phase_Code, string Cost_Type, string Use_Tax_Code, string Standard_Cost, string Non_Stock_Description, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("AddJob_Reqs", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Batch_Code,
                        Operator,
                        Transaction_Reference,
                        Req_Company_Code,
                        Default_Job,
                        Status,
                        Special_Instructions,
                        Transaction_Date,
                        Ship_Date,
                        Ship_Via,
                        From_Warehouse,
                        Item_Code,
                        Item_Category,
                        Warehouse,
                        Markup_Percent,
                        Transaction_Quantity,
                        Ship_Quantity,
                        Reason,
                        GL_Department,
                        GL_Debit_Account,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Use_Tax_Code,
                        Standard_Cost,
                        Non_Stock_Description}, callback, asyncState);
        }

        /// <remarks />
        public System.Xml.XmlElement[] EndAddJob_Reqs(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }

        /// <remarks />
        public void AddJob_ReqsAsync(string Authorization_ID, string GUID, string Company_Code, string Batch_Code, string Operator, string Transaction_Reference, string Req_Company_Code, string Default_Job, string Status, string Special_Instructions, string Transaction_Date, string Ship_Date, string Ship_Via, string From_Warehouse, string Item_Code, string Item_Category, string Warehouse, string Markup_Percent, string Transaction_Quantity, string Ship_Quantity, string Reason, string GL_Department, string GL_Debit_Account, string Job_Number, string Phase_Code, string Cost_Type, string Use_Tax_Code, string Standard_Cost, string Non_Stock_Description)
        {
            this.AddJob_ReqsAsync(Authorization_ID, GUID, Company_Code, Batch_Code, Operator, Transaction_Reference, Req_Company_Code, Default_Job, Status, Special_Instructions, Transaction_Date, Ship_Date, Ship_Via, From_Warehouse, Item_Code, Item_Category, Warehouse, Markup_Percent, Transaction_Quantity, Ship_Quantity, Reason, GL_Department, GL_Debit_Account, Job_Number, Phase_Code, Cost_Type, Use_Tax_Code, Standard_Cost, Non_Stock_Description, null);
        }

        /// <remarks />
        public void AddJob_ReqsAsync(string Authorization_ID, string GUID, string Company_Code, string Batch_Code, string Operator, string Transaction_Reference, string Req_Company_Code, string Default_Job, string Status, string Special_Instructions, string Transaction_Date, string Ship_Date, string Ship_Via, string From_Warehouse, string Item_Code, string Item_Category, string Warehouse, string Markup_Percent, string Transaction_Quantity, string Ship_Quantity, string Reason, string GL_Department, string GL_Debit_Account, string Job_Number, string Phase_Code, string Cost_Type, string Use_Tax_Code, string Standard_Cost, string Non_Stock_Description, object userState)
        {
            if ((this.AddJob_ReqsOperationCompleted == null))
            {
                this.AddJob_ReqsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddJob_ReqsOperationCompleted);
            }
            this.InvokeAsync("AddJob_Reqs", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Batch_Code,
                        Operator,
                        Transaction_Reference,
                        Req_Company_Code,
                        Default_Job,
                        Status,
                        Special_Instructions,
                        Transaction_Date,
                        Ship_Date,
                        Ship_Via,
                        From_Warehouse,
                        Item_Code,
                        Item_Category,
                        Warehouse,
                        Markup_Percent,
                        Transaction_Quantity,
                        Ship_Quantity,
                        Reason,
                        GL_Department,
                        GL_Debit_Account,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Use_Tax_Code,
                        Standard_Cost,
                        Non_Stock_Description}, this.AddJob_ReqsOperationCompleted, userState);
        }

        private void OnAddJob_ReqsOperationCompleted(object arg)
        {
            if ((this.AddJob_ReqsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddJob_ReqsCompleted(this, new AddJob_ReqsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks />
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    /// <remarks />
    [GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class AddJob_ReqsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;
        internal AddJob_ReqsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <remarks />
        public System.Xml.XmlElement[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlElement[])(this.results[0]));
            }
        }
    }
}
