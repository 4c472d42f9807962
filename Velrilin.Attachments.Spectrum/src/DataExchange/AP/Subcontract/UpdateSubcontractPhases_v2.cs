using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Velrilin.Attachments.Spectrum.DataExchange.AP.Subcontract
{
    /// <remarks />
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "UpdateSubcontractPhasesSoapBinding", Namespace = "http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class UpdateSubcontractPhasesService : SoapHttpClientProtocol, IAuthenticatedService
    {
        public string AuthenticationToken { get; set; }
        private System.Threading.SendOrPostCallback UpdateSubcontractPhasesOperationCompleted;
        public void SetAuthenticationHeader(WebHeaderCollection headers)
        {
            headers.Add("Authorization", $"Bearer {AuthenticationToken}");
        }

        /// <remarks />
        public UpdateSubcontractPhasesService(string rootUrl)
        {
            this.Url = $"{rootUrl?.Trim()}/ws/UpdateSubcontractPhases";
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            var webRequest = base.GetWebRequest(uri);
            SetAuthenticationHeader(webRequest.Headers);
            return webRequest;
        }

        public event UpdateSubcontractPhasesCompletedEventHandler UpdateSubcontractPhasesCompleted;
        /// <remarks />
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://erp14-sandbox.vendorhost.example:8482/ws/UpdateSubcontractPhases", RequestNamespace = "http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace = "http://www.northgate-is.com/proiv/webservices/types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public System.Xml.XmlElement[] UpdateSubcontractPhases([System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vendor_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subcontract_Number, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bid_Item_Number, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bill_Description, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Unit_Of_Measure, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Retention_Flag, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Unit_Price, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Original_Contract_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Original_Contract_Amount)
        {
            object[] results = this.Invoke("UpdateSubcontractPhases", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Vendor_Code,
                        Subcontract_Number,
                        Phase_Code,
                        Cost_Type,
                        Bid_Item_Number,
                        Bill_Description,
                        Unit_Of_Measure,
                        Retention_Flag,
                        Unit_Price,
                        Original_Contract_Quantity,
                        Original_Contract_Amount});
            return ((System.Xml.XmlElement[])(results[0]));
        }

        /// <remarks />
        public System.IAsyncResult BeginUpdateSubcontractPhases(string Authorization_ID, string GUID, string Company_Code, string Vendor_Code, string Subcontract_Number, string Phase_Code, string Cost_Type, string Bid_Item_Number, string Bill_Description, string Unit_Of_Measure, string Retention_Flag, string Unit_Price, string Original_Contract_Quantity, string Original_Contract_Amount, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("UpdateSubcontractPhases", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Vendor_Code,
                        Subcontract_Number,
                        Phase_Code,
                        Cost_Type,
                        Bid_Item_Number,
                        Bill_Description,
                        Unit_Of_Measure,
                        Retention_Flag,
                        Unit_Price,
                        Original_Contract_Quantity,
                        Original_Contract_Amount}, callback, asyncState);
        }

        /// <remarks />
        public System.Xml.XmlElement[] EndUpdateSubcontractPhases(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }

        /// <remarks />
        public void UpdateSubcontractPhasesAsync(string Authorization_ID, string GUID, string Company_Code, string Vendor_Code, string Subcontract_Number, string Phase_Code, string Cost_Type, string Bid_Item_Number, string Bill_Description, string Unit_Of_Measure, string Retention_Flag, string Unit_Price, string Original_Contract_Quantity, string Original_Contract_Amount)
        {
            this.UpdateSubcontractPhasesAsync(Authorization_ID, GUID, Company_Code, Vendor_Code, Subcontract_Number, Phase_Code, Cost_Type, Bid_Item_Number, Bill_Description, Unit_Of_Measure, Retention_Flag, Unit_Price, Original_Contract_Quantity, Original_Contract_Amount, null);
        }

        /// <remarks />
        public void UpdateSubcontractPhasesAsync(string Authorization_ID, string GUID, string Company_Code, string Vendor_Code, string Subcontract_Number, string Phase_Code, string Cost_Type, string Bid_Item_Number, string Bill_Description, string Unit_Of_Measure, string Retention_Flag, string Unit_Price, string Original_Contract_Quantity, string Original_Contract_Amount, object userState)
        {
            if ((this.UpdateSubcontractPhasesOperationCompleted == null))
            {
                this.UpdateSubcontractPhasesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSubcontractPhasesOperationCompleted);
            }
            this.InvokeAsync("UpdateSubcontractPhases", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Vendor_Code,
                        Subcontract_Number,
                        Phase_Code,
                        Cost_Type,
                        Bid_Item_Number,
                        Bill_Description,
                        Unit_Of_Measure,
                        Retention_Flag,
                        Unit_Price,
                        Original_Contract_Quantity,
                        Original_Contract_Amount}, this.UpdateSubcontractPhasesOperationCompleted, userState);
        }

        private void OnUpdateSubcontractPhasesOperationCompleted(object arg)
        {
            if ((this.UpdateSubcontractPhasesCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateSubcontractPhasesCompleted(this, new UpdateSubcontractPhasesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks />
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    /// <remarks />
    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class UpdateSubcontractPhasesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;
        internal UpdateSubcontractPhasesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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
