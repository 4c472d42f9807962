namespace Velrilin.Attachments.Spectrum.UpdateSubcontractService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateSubcontractSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class UpdateSubcontractService : System.Web.Services.Protocols.SoapHttpClientProtocol, global::Velrilin.Attachments.Spectrum.DataExchange.IAuthenticatedService {
        
        private System.Threading.SendOrPostCallback UpdateSubcontractOperationCompleted;
        
        /// <remarks/>
        public UpdateSubcontractService(string rootUrl) {
            this.Url = rootUrl?.Trim() + "/ws/UpdateSubcontract";
        }
        
        public string AuthenticationToken { get; set; }
        
        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers) {
            headers.Add("Authorization", "Bearer " + this.AuthenticationToken);
        }
        
        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            System.Net.WebRequest request = base.GetWebRequest(uri);
            this.SetAuthenticationHeader(request.Headers);
            return request;
        }
        
        /// <remarks/>
        public event UpdateSubcontractCompletedEventHandler UpdateSubcontractCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/UpdateSubcontract", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] UpdateSubcontract([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vendor_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subcontract_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Default_Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Default_Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Status_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Contract_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Insurance_Cert_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sent_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Date_Issued, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Contact_Person, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Unit_Price_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Comment, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Routing_Code1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Routing_Limit, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Routing_Code2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Account, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Retention_Percent, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Next_Payment_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_Override, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_Terms, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_Days, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Disc_Override, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Disc_Terms, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Disc_Days, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Disc_Perc, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_When_Paid) {
            object[] results = this.Invoke("UpdateSubcontract", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Vendor_Code,
                        Subcontract_Number,
                        Job_Number,
                        Default_Phase_Code,
                        Default_Cost_Type,
                        Status_Code,
                        Contract_Type,
                        Insurance_Cert_Flag,
                        Sent_Date,
                        Date_Issued,
                        Contact_Person,
                        Unit_Price_Flag,
                        Comment,
                        Routing_Code1,
                        Routing_Limit,
                        Routing_Code2,
                        GL_Account,
                        Retention_Percent,
                        Next_Payment_Number,
                        Pay_Override,
                        Pay_Terms,
                        Pay_Days,
                        Disc_Override,
                        Disc_Terms,
                        Disc_Days,
                        Disc_Perc,
                        Pay_When_Paid});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateSubcontract(string Authorization_ID, string GUID, string Company_Code, string Vendor_Code, string Subcontract_Number, string Job_Number, string Default_Phase_Code, string Default_Cost_Type, string Status_Code, string Contract_Type, string Insurance_Cert_Flag, string Sent_Date, string Date_Issued, string Contact_Person, string Unit_Price_Flag, string Comment, string Routing_Code1, string Routing_Limit, string Routing_Code2, string GL_Account, string Retention_Percent, string Next_Payment_Number, string Pay_Override, string Pay_Terms, string Pay_Days, string Disc_Override, string Disc_Terms, string Disc_Days, string Disc_Perc, string Pay_When_Paid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSubcontract", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Vendor_Code,
                        Subcontract_Number,
                        Job_Number,
                        Default_Phase_Code,
                        Default_Cost_Type,
                        Status_Code,
                        Contract_Type,
                        Insurance_Cert_Flag,
                        Sent_Date,
                        Date_Issued,
                        Contact_Person,
                        Unit_Price_Flag,
                        Comment,
                        Routing_Code1,
                        Routing_Limit,
                        Routing_Code2,
                        GL_Account,
                        Retention_Percent,
                        Next_Payment_Number,
                        Pay_Override,
                        Pay_Terms,
                        Pay_Days,
                        Disc_Override,
                        Disc_Terms,
                        Disc_Days,
                        Disc_Perc,
                        Pay_When_Paid}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Xml.XmlElement[] EndUpdateSubcontract(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        /// <remarks/>
        public void UpdateSubcontractAsync(string Authorization_ID, string GUID, string Company_Code, string Vendor_Code, string Subcontract_Number, string Job_Number, string Default_Phase_Code, string Default_Cost_Type, string Status_Code, string Contract_Type, string Insurance_Cert_Flag, string Sent_Date, string Date_Issued, string Contact_Person, string Unit_Price_Flag, string Comment, string Routing_Code1, string Routing_Limit, string Routing_Code2, string GL_Account, string Retention_Percent, string Next_Payment_Number, string Pay_Override, string Pay_Terms, string Pay_Days, string Disc_Override, string Disc_Terms, string Disc_Days, string Disc_Perc, string Pay_When_Paid) {
            this.UpdateSubcontractAsync(Authorization_ID, GUID, Company_Code, Vendor_Code, Subcontract_Number, Job_Number, Default_Phase_Code, Default_Cost_Type, Status_Code, Contract_Type, Insurance_Cert_Flag, Sent_Date, Date_Issued, Contact_Person, Unit_Price_Flag, Comment, Routing_Code1, Routing_Limit, Routing_Code2, GL_Account, Retention_Percent, Next_Payment_Number, Pay_Override, Pay_Terms, Pay_Days, Disc_Override, Disc_Terms, Disc_Days, Disc_Perc, Pay_When_Paid, null);
        }
        
        /// <remarks/>
        public void UpdateSubcontractAsync(string Authorization_ID, string GUID, string Company_Code, string Vendor_Code, string Subcontract_Number, string Job_Number, string Default_Phase_Code, string Default_Cost_Type, string Status_Code, string Contract_Type, string Insurance_Cert_Flag, string Sent_Date, string Date_Issued, string Contact_Person, string Unit_Price_Flag, string Comment, string Routing_Code1, string Routing_Limit, string Routing_Code2, string GL_Account, string Retention_Percent, string Next_Payment_Number, string Pay_Override, string Pay_Terms, string Pay_Days, string Disc_Override, string Disc_Terms, string Disc_Days, string Disc_Perc, string Pay_When_Paid, object userState) {
            if ((this.UpdateSubcontractOperationCompleted == null)) {
                this.UpdateSubcontractOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSubcontractOperationCompleted);
            }
            this.InvokeAsync("UpdateSubcontract", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Vendor_Code,
                        Subcontract_Number,
                        Job_Number,
                        Default_Phase_Code,
                        Default_Cost_Type,
                        Status_Code,
                        Contract_Type,
                        Insurance_Cert_Flag,
                        Sent_Date,
                        Date_Issued,
                        Contact_Person,
                        Unit_Price_Flag,
                        Comment,
                        Routing_Code1,
                        Routing_Limit,
                        Routing_Code2,
                        GL_Account,
                        Retention_Percent,
                        Next_Payment_Number,
                        Pay_Override,
                        Pay_Terms,
                        Pay_Days,
                        Disc_Override,
                        Disc_Terms,
                        Disc_Days,
                        Disc_Perc,
                        Pay_When_Paid}, this.UpdateSubcontractOperationCompleted, userState);
        }
        
        private void OnUpdateSubcontractOperationCompleted(object arg) {
            if ((this.UpdateSubcontractCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateSubcontractCompleted(this, new UpdateSubcontractCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
