namespace Velrilin.Attachments.Spectrum.DataExchange.HR.EmployeeInsurance {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="HREmployeeInsuranceSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class HREmployeeInsuranceService : System.Web.Services.Protocols.SoapHttpClientProtocol, IAuthenticatedService {
        private System.Threading.SendOrPostCallback HREmployeeInsuranceOperationCompleted;

        public HREmployeeInsuranceService() {
            this.Url = "https://spectrum14-sandbox.dexterchaney.com:8482/ws/HREmployeeInsurance";
        }

        public HREmployeeInsuranceService(string rootUrl) {
            this.Url = rootUrl?.Trim() + "/ws/HREmployeeInsurance";
        }

        public string AuthenticationToken { get; set; }

        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers) {
            headers.Add("Authorization", "Bearer " + AuthenticationToken);
        }

        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            var req = base.GetWebRequest(uri);
            SetAuthenticationHeader(req.Headers);
            return req;
        }

        public event HREmployeeInsuranceCompletedEventHandler HREmployeeInsuranceCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/HREmployeeInsurance", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] HREmployeeInsurance([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Dependent_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Dependent_Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Dependent_Sex, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Insurance_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Insurance_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Policy_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Insurance_Effective_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Insurance_Expiration_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Wipe_Expiration_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Insurance_Cobra_Amt, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Insurance_Memo) {
            object[] results = this.Invoke("HREmployeeInsurance", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Employee_Dependent_Type,
                        Employee_Dependent_Name,
                        Employee_Dependent_Sex,
                        Insurance_Code,
                        Insurance_Status,
                        Policy_Number,
                        Insurance_Effective_Date,
                        Insurance_Expiration_Date,
                        Wipe_Expiration_Date,
                        Insurance_Cobra_Amt,
                        Insurance_Memo});
            return ((System.Xml.XmlElement[])(results[0]));
        }

        public System.IAsyncResult BeginHREmployeeInsurance(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Employee_Dependent_Type, string Employee_Dependent_Name, string Employee_Dependent_Sex, string Insurance_Code, string Insurance_Status, string Policy_Number, string Insurance_Effective_Date, string Insurance_Expiration_Date, string Wipe_Expiration_Date, string Insurance_Cobra_Amt, string Insurance_Memo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HREmployeeInsurance", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Employee_Dependent_Type,
                        Employee_Dependent_Name,
                        Employee_Dependent_Sex,
                        Insurance_Code,
                        Insurance_Status,
                        Policy_Number,
                        Insurance_Effective_Date,
                        Insurance_Expiration_Date,
                        Wipe_Expiration_Date,
                        Insurance_Cobra_Amt,
                        Insurance_Memo}, callback, asyncState);
        }

        public System.Xml.XmlElement[] EndHREmployeeInsurance(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }

        public void HREmployeeInsuranceAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Employee_Dependent_Type, string Employee_Dependent_Name, string Employee_Dependent_Sex, string Insurance_Code, string Insurance_Status, string Policy_Number, string Insurance_Effective_Date, string Insurance_Expiration_Date, string Wipe_Expiration_Date, string Insurance_Cobra_Amt, string Insurance_Memo) {
            this.HREmployeeInsuranceAsync(Authorization_ID, GUID, Company_Code, Employee_Code, Employee_Dependent_Type, Employee_Dependent_Name, Employee_Dependent_Sex, Insurance_Code, Insurance_Status, Policy_Number, Insurance_Effective_Date, Insurance_Expiration_Date, Wipe_Expiration_Date, Insurance_Cobra_Amt, Insurance_Memo, null);
        }

        public void HREmployeeInsuranceAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Employee_Dependent_Type, string Employee_Dependent_Name, string Employee_Dependent_Sex, string Insurance_Code, string Insurance_Status, string Policy_Number, string Insurance_Effective_Date, string Insurance_Expiration_Date, string Wipe_Expiration_Date, string Insurance_Cobra_Amt, string Insurance_Memo, object userState) {
            if ((this.HREmployeeInsuranceOperationCompleted == null)) {
                this.HREmployeeInsuranceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHREmployeeInsuranceOperationCompleted);
            }
            this.InvokeAsync("HREmployeeInsurance", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Employee_Dependent_Type,
                        Employee_Dependent_Name,
                        Employee_Dependent_Sex,
                        Insurance_Code,
                        Insurance_Status,
                        Policy_Number,
                        Insurance_Effective_Date,
                        Insurance_Expiration_Date,
                        Wipe_Expiration_Date,
                        Insurance_Cobra_Amt,
                        Insurance_Memo}, this.HREmployeeInsuranceOperationCompleted, userState);
        }

        private void OnHREmployeeInsuranceOperationCompleted(object arg) {
            if ((this.HREmployeeInsuranceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HREmployeeInsuranceCompleted(this, new HREmployeeInsuranceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HREmployeeInsuranceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal HREmployeeInsuranceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
