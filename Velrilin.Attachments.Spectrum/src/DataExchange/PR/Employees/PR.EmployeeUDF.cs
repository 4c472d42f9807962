namespace Velrilin.Attachments.Spectrum.DataExchange.PR.Employees
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;

    /// <remarks/>
    [GeneratedCode("wsdl", "4.8.3928.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "UpdateEmp_UDFSoapBinding", Namespace = "http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class UpdateEmp_UDFService : SoapHttpClientProtocol, IAuthenticatedService
    {

        private System.Threading.SendOrPostCallback UpdateEmp_UDFOperationCompleted;
        /// <remarks/>
        public UpdateEmp_UDFService(string rootUrl)
        {
            rootUrl = rootUrl.TrimEnd('/');
            this.Url = rootUrl + "/ws/UpdateEmp_UDF";
        }
        public string AuthenticationToken { get; set; }

        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers)
        {
            // Add bearer authentication header
            headers.Add("Authorization", "Bearer " + AuthenticationToken);
        }

        protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
        {
            System.Net.WebRequest request = base.GetWebRequest(uri);
            SetAuthenticationHeader(request.Headers);
            return request;
        }


        /// <remarks/>
        public event UpdateEmp_UDFCompletedEventHandler UpdateEmp_UDFCompleted;

        /// <remarks/>
        [SoapDocumentMethod("https://erp-sandbox.example:8482/ws/UpdateEmp_UDF", RequestNamespace = "http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace = "http://www.northgate-is.com/proiv/webservices/types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public System.Xml.XmlElement[] UpdateEmp_UDF([System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Code, [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified), System.Xml.Serialization.XmlArrayItemAttribute("UDF_EL", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)] string[] UDF)
        {
            object[] results = this.Invoke("UpdateEmp_UDF", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Employee_Code,
                    UDF});
            return ((System.Xml.XmlElement[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginUpdateEmp_UDF(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string[] UDF, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("UpdateEmp_UDF", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Employee_Code,
                    UDF}, callback, asyncState);
        }

        /// <remarks/>
        public System.Xml.XmlElement[] EndUpdateEmp_UDF(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }

        /// <remarks/>
        public void UpdateEmp_UDFAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string[] UDF)
        {
            this.UpdateEmp_UDFAsync(Authorization_ID, GUID, Company_Code, Employee_Code, UDF, null);
        }

        /// <remarks/>
        public void UpdateEmp_UDFAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string[] UDF, object userState)
        {
            if ((this.UpdateEmp_UDFOperationCompleted == null))
            {
                this.UpdateEmp_UDFOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateEmp_UDFOperationCompleted);
            }
            this.InvokeAsync("UpdateEmp_UDF", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Employee_Code,
                    UDF}, this.UpdateEmp_UDFOperationCompleted, userState);
        }

        private void OnUpdateEmp_UDFOperationCompleted(object arg)
        {
            if ((this.UpdateEmp_UDFCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateEmp_UDFCompleted(this, new UpdateEmp_UDFCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        new public void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    /// <remarks/>
    [GeneratedCode("wsdl", "4.8.3928.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class UpdateEmp_UDFCompletedEventArgs : AsyncCompletedEventArgs
    {

        private object[] results;
        internal UpdateEmp_UDFCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <remarks/>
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
