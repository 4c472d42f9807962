namespace Velrilin.Attachments.Spectrum.DataExchange.HR.EmployeeDependents {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "HREmployeeDependentsSoapBinding", Namespace = "http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class HREmployeeDependentsService : System.Web.Services.Protocols.SoapHttpClientProtocol, IAuthenticatedService {
        private System.Threading.SendOrPostCallback HREmployeeDependentsOperationCompleted;

        public HREmployeeDependentsService() {
            this.Url = "https://spectrum14-sandbox.dexterchaney.com:8482/ws/HREmployeeDependents";
        }

        public HREmployeeDependentsService(string rootUrl) {
            this.Url = rootUrl?.Trim() + "/ws/HREmployeeDependents";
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

        public event HREmployeeDependentsCompletedEventHandler HREmployeeDependentsCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/HREmployeeDependents", RequestNamespace = "http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace = "http://www.northgate-is.com/proiv/webservices/types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public System.Xml.XmlElement[] HREmployeeDependents([System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Dependent_Type, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Dependent_Name, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Dependent_Sex, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Dependent_Birth, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Dependent_SSN, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Dependent_Notes) {
            object[] results = this.Invoke("HREmployeeDependents", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Employee_Dependent_Type,
                        Employee_Dependent_Name,
                        Employee_Dependent_Sex,
                        Employee_Dependent_Birth,
                        Employee_Dependent_SSN,
                        Employee_Dependent_Notes});
            return ((System.Xml.XmlElement[])(results[0]));
        }

        public System.IAsyncResult BeginHREmployeeDependents(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Employee_Dependent_Type, string Employee_Dependent_Name, string Employee_Dependent_Sex, string Employee_Dependent_Birth, string Employee_Dependent_SSN, string Employee_Dependent_Notes, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HREmployeeDependents", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Employee_Dependent_Type,
                        Employee_Dependent_Name,
                        Employee_Dependent_Sex,
                        Employee_Dependent_Birth,
                        Employee_Dependent_SSN,
                        Employee_Dependent_Notes}, callback, asyncState);
        }

        public System.Xml.XmlElement[] EndHREmployeeDependents(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }

        public void HREmployeeDependentsAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Employee_Dependent_Type, string Employee_Dependent_Name, string Employee_Dependent_Sex, string Employee_Dependent_Birth, string Employee_Dependent_SSN, string Employee_Dependent_Notes) {
            this.HREmployeeDependentsAsync(Authorization_ID, GUID, Company_Code, Employee_Code, Employee_Dependent_Type, Employee_Dependent_Name, Employee_Dependent_Sex, Employee_Dependent_Birth, Employee_Dependent_SSN, Employee_Dependent_Notes, null);
        }

        public void HREmployeeDependentsAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Employee_Dependent_Type, string Employee_Dependent_Name, string Employee_Dependent_Sex, string Employee_Dependent_Birth, string Employee_Dependent_SSN, string Employee_Dependent_Notes, object userState) {
            if ((this.HREmployeeDependentsOperationCompleted == null)) {
                this.HREmployeeDependentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHREmployeeDependentsOperationCompleted);
            }
            this.InvokeAsync("HREmployeeDependents", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Employee_Dependent_Type,
                        Employee_Dependent_Name,
                        Employee_Dependent_Sex,
                        Employee_Dependent_Birth,
                        Employee_Dependent_SSN,
                        Employee_Dependent_Notes}, this.HREmployeeDependentsOperationCompleted, userState);
        }

        private void OnHREmployeeDependentsOperationCompleted(object arg) {
            if ((this.HREmployeeDependentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HREmployeeDependentsCompleted(this, new HREmployeeDependentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HREmployeeDependentsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal HREmployeeDependentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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
