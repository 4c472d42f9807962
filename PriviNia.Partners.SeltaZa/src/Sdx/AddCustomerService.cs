namespace PriviNia.Partners.SeltaZa.Sdx
{
    using System;

    /// <summary>
    /// Client of the Spectrum "AddCustomer" web service, in the form wsdl.exe gives the other
    /// services here (the generated file is not in the source): the same binding, base URL rule
    /// and reply shape, with the one call the callers make.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddCustomerSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddCustomerService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public AddCustomerService(string baseUrl) {
            baseUrl += baseUrl.EndsWith("/") ? string.Empty : "/";
            this.Url = baseUrl + "ws/AddCustomer";
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://spectrum14-sandbox.dexterchaney.com:8482/ws/AddCustomer", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddCustomer([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Alpha_Sort, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Market_Segment_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Address_1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Address_2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string City, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Zip_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fax_Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Contact, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Credit_Limit, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Credit_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Salesperson_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Terms_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Taxable_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string EXT_Tax_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sales_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string EXT_Tax_Exempt_No, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Division, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Delete_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Ext_Prime_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Last_Change_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Parent_Customer, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Parent_Company, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Delinquent_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Invoice_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Email, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center, [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] [System.Xml.Serialization.XmlArrayItemAttribute("Picture_EL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] string[] Picture) {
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
                        Cost_Center,
                        Picture});
            return ((System.Xml.XmlElement[])(results[0]));
        }
    }
}
