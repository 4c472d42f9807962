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
    /// proxies. Its parameters are those of the AddCustomer service (as SeltaZa's AddCustomerService has them)
    /// but the trailing Picture array, which InvokeFromJObject cannot fill; it fills the others by name from the request.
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
        public System.Xml.XmlElement[] AddCustomer([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Alpha_Sort, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Market_Segment_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Address_1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Address_2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string City, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Zip_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fax_Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Contact, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Credit_Limit, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Credit_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Salesperson_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Terms_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Taxable_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string EXT_Tax_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sales_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string EXT_Tax_Exempt_No, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Division, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Delete_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Ext_Prime_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Last_Change_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Parent_Customer, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Parent_Company, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Delinquent_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Invoice_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Email, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center) {
            object[] results = this.Invoke("AddCustomer", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Customer_Code,
                        Name,
                        Alpha_Sort,
                        Market_Segment_Code,
                        Address_1,
                        Address_2,
                        City,
                        State,
                        Zip_Code,
                        Phone,
                        Fax_Phone,
                        Contact,
                        Credit_Limit,
                        Credit_Status,
                        Salesperson_Code,
                        Terms_Code,
                        Taxable_Flag,
                        EXT_Tax_Flag,
                        Sales_Tax_Code,
                        EXT_Tax_Exempt_No,
                        Division,
                        Delete_Flag,
                        Ext_Prime_Flag,
                        Last_Change_Date,
                        Parent_Customer,
                        Parent_Company,
                        Delinquent_Flag,
                        Invoice_Flag,
                        Customer_Email,
                        Cost_Center});
            return ((System.Xml.XmlElement[])(results[0]));
        }
    }
}
