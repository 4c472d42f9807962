namespace Velrilin.Attachments.Spectrum.DataExchange.PR.Employees {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Xml;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Update_Empl_Vol_DedSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class Update_Empl_Vol_DedService : System.Web.Services.Protocols.SoapHttpClientProtocol, IAuthenticatedService {
        /// <remarks/>
        public Update_Empl_Vol_DedService(string rootUrl)
        {
            rootUrl = rootUrl.TrimEnd('/');
            Url = rootUrl + "/ws/Update_Empl_Vol_Ded";
        }
        
        public string AuthenticationToken { get; set; }
        
        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers)
        {
            headers.Add("Authorization", "Bearer " + AuthenticationToken);
        }

        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.WebRequest request = base.GetWebRequest(uri);
            SetAuthenticationHeader(request.Headers);
            return request;
        }

        private System.Threading.SendOrPostCallback Update_Empl_Vol_DedOperationCompleted;

        /// <remarks/>
        public event Update_Empl_Vol_DedCompletedEventHandler Update_Empl_Vol_DedCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://erp-sandbox.example:8482/ws/Update_Empl_Vol_Ded", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] Update_Empl_Vol_Ded([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vol_Deduct_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vol_Deduct_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Formula_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vol_Deduct_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vol_Deduct_Percent, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vol_Deduct_Limit, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Monthly_Limit, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cycle_Amount_Limit, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cycle_Percent_Limit, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Formula_Value_1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Formula_Value_2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Formula_Value_3, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vendor_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AP_Remark) {
            object[] results = this.Invoke("Update_Empl_Vol_Ded", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Vol_Deduct_Code,
                        Vol_Deduct_Status,
                        Formula_Code,
                        Vol_Deduct_Amount,
                        Vol_Deduct_Percent,
                        Vol_Deduct_Limit,
                        Monthly_Limit,
                        Cycle_Amount_Limit,
                        Cycle_Percent_Limit,
                        Formula_Value_1,
                        Formula_Value_2,
                        Formula_Value_3,
                        Vendor_Code,
                        AP_Remark});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdate_Empl_Vol_Ded(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Vol_Deduct_Code, string Vol_Deduct_Status, string Formula_Code, string Vol_Deduct_Amount, string Vol_Deduct_Percent, string Vol_Deduct_Limit, string Monthly_Limit, string Cycle_Amount_Limit, string Cycle_Percent_Limit, string Formula_Value_1, string Formula_Value_2, string Formula_Value_3, string Vendor_Code, string AP_Remark, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Update_Empl_Vol_Ded", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Vol_Deduct_Code,
                        Vol_Deduct_Status,
                        Formula_Code,
                        Vol_Deduct_Amount,
                        Vol_Deduct_Percent,
                        Vol_Deduct_Limit,
                        Monthly_Limit,
                        Cycle_Amount_Limit,
                        Cycle_Percent_Limit,
                        Formula_Value_1,
                        Formula_Value_2,
                        Formula_Value_3,
                        Vendor_Code,
                        AP_Remark}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Xml.XmlElement[] EndUpdate_Empl_Vol_Ded(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        /// <remarks/>
        public void Update_Empl_Vol_DedAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Vol_Deduct_Code, string Vol_Deduct_Status, string Formula_Code, string Vol_Deduct_Amount, string Vol_Deduct_Percent, string Vol_Deduct_Limit, string Monthly_Limit, string Cycle_Amount_Limit, string Cycle_Percent_Limit, string Formula_Value_1, string Formula_Value_2, string Formula_Value_3, string Vendor_Code, string AP_Remark) {
            this.Update_Empl_Vol_DedAsync(Authorization_ID, GUID, Company_Code, Employee_Code, Vol_Deduct_Code, Vol_Deduct_Status, Formula_Code, Vol_Deduct_Amount, Vol_Deduct_Percent, Vol_Deduct_Limit, Monthly_Limit, Cycle_Amount_Limit, Cycle_Percent_Limit, Formula_Value_1, Formula_Value_2, Formula_Value_3, Vendor_Code, AP_Remark, null);
        }
        
        /// <remarks/>
        public void Update_Empl_Vol_DedAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Vol_Deduct_Code, string Vol_Deduct_Status, string Formula_Code, string Vol_Deduct_Amount, string Vol_Deduct_Percent, string Vol_Deduct_Limit, string Monthly_Limit, string Cycle_Amount_Limit, string Cycle_Percent_Limit, string Formula_Value_1, string Formula_Value_2, string Formula_Value_3, string Vendor_Code, string AP_Remark, object userState) {
            if ((this.Update_Empl_Vol_DedOperationCompleted == null)) {
                this.Update_Empl_Vol_DedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdate_Empl_Vol_DedOperationCompleted);
            }
            this.InvokeAsync("Update_Empl_Vol_Ded", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Vol_Deduct_Code,
                        Vol_Deduct_Status,
                        Formula_Code,
                        Vol_Deduct_Amount,
                        Vol_Deduct_Percent,
                        Vol_Deduct_Limit,
                        Monthly_Limit,
                        Cycle_Amount_Limit,
                        Cycle_Percent_Limit,
                        Formula_Value_1,
                        Formula_Value_2,
                        Formula_Value_3,
                        Vendor_Code,
                        AP_Remark}, this.Update_Empl_Vol_DedOperationCompleted, userState);
        }
        
        private void OnUpdate_Empl_Vol_DedOperationCompleted(object arg) {
            if ((this.Update_Empl_Vol_DedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Update_Empl_Vol_DedCompleted(this, new Update_Empl_Vol_DedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
