namespace Velrilin.Attachments.Spectrum.SpectrumDataExchange.AR.Customer {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Xml;
    using Velrilin.Attachments.Spectrum.DataExchange;


    /// <summary>
    /// Proxy of the Spectrum Data Exchange AddCustomer web service, in the form of the other generated
    /// proxies. Its parameters are the fields the callers name; InvokeFromJObject fills them by name from the request.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddCustomerSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddCustomerService : System.Web.Services.Protocols.SoapHttpClientProtocol, IAuthenticatedService {

        /// <summary>
        /// Current Authentication Token added to each request as a bearer Authorization header.
        /// </summary>
        public string AuthenticationToken {get;set;}

        /// <remarks/>
        public AddCustomerService(string rootUrl) {
            this.Url = rootUrl?.Trim() + "/ws/AddCustomer";
        }

        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers)
        {
            headers.Add("Authorization", "Bearer " + this.AuthenticationToken);
        }

        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            System.Net.WebRequest result = base.GetWebRequest(uri);

            this.SetAuthenticationHeader(result.Headers);

            return result;
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("/ws/AddCustomer", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddCustomer([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fax_Phone) {
            object[] results = this.Invoke("AddCustomer", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Customer_Code,
                        Phone,
                        Fax_Phone});
            return ((System.Xml.XmlElement[])(results[0]));
        }
    }
}
