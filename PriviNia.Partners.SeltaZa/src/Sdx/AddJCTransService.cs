namespace PriviNia.Partners.SeltaZa.Sdx
{
    using System;

    /// <summary>
    /// Client of the Spectrum "AddJCTrans" web service, in the form wsdl.exe gives the other
    /// services here (the generated file is not in the source): the same binding, base URL rule
    /// and reply shape, with the one call the callers make.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddJCTransSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddJCTransService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public AddJCTransService(string baseUrl) {
            baseUrl += baseUrl.EndsWith("/") ? string.Empty : "/";
            this.Url = baseUrl + "ws/AddJCTrans";
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://spectrum14-sandbox.dexterchaney.com:8482/ws/AddJCTrans", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddJCTrans([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Tran_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Batch_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Reference_1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Total_Hours, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Tran_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Debit_Account, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Credit_Account, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center_Credit) {
            object[] results = this.Invoke("AddJCTrans", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Tran_Date,
                        Batch_Code,
                        Reference_1,
                        Description,
                        Job_Number,
                        Phase_Code,
                        Cost_Type,
                        Total_Hours,
                        Tran_Amount,
                        GL_Debit_Account,
                        GL_Credit_Account,
                        Cost_Center_Credit});
            return ((System.Xml.XmlElement[])(results[0]));
        }
    }
}
