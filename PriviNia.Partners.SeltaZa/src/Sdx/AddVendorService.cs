namespace PriviNia.Partners.SeltaZa.Sdx
{    
    using System;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddVendorSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddVendorService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback AddVendorOperationCompleted;

        public AddVendorService(string baseUrl) {
			baseUrl += baseUrl.EndsWith("/") ? string.Empty : "/";

			this.Url = baseUrl + "ws/AddVendor";
        }
        
        public event AddVendorCompletedEventHandler AddVendorCompleted;
        

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/AddVendor", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddVendor([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vendor_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vendor_Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Alpha_Sort, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Address_1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Address_2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Address_3, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Zip_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fax_Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Contact_Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Our_Account_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Terms_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Terms_Days, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Terms_Disc_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Terms_Disc_Days, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Terms_Disc_Percent, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Insurance_Cert_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Insurance_Exp_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Hold_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Default_GL_Account, [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] [System.Xml.Serialization.XmlArrayItemAttribute("GL_Distribution_Acct_List_EL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] string[] GL_Distribution_Acct_List, [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] [System.Xml.Serialization.XmlArrayItemAttribute("GL_Distrib_Percent_List_EL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] string[] GL_Distrib_Percent_List, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Use_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Send_1099_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Alt_1099_Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fed_1099_Indicator, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Social_Sec_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fed_Id_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Disadv_Business_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Disadv_Business_Type, [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] [System.Xml.Serialization.XmlArrayItemAttribute("Routing_Code_EL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] string[] Routing_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Routing_Limit, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vendor_Email, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Contact_Phone, [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] [System.Xml.Serialization.XmlArrayItemAttribute("UDF_EL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] string[] UDF) {
            object[] results = this.Invoke("AddVendor", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Vendor_Code,
                        Vendor_Name,
                        Alpha_Sort,
                        Type,
                        Address_1,
                        Address_2,
                        Address_3,
                        State,
                        Zip_Code,
                        Phone,
                        Fax_Phone,
                        Contact_Name,
                        Our_Account_Number,
                        Terms_Code,
                        Terms_Days,
                        Terms_Disc_Code,
                        Terms_Disc_Days,
                        Terms_Disc_Percent,
                        Insurance_Cert_Flag,
                        Insurance_Exp_Date,
                        Hold_Flag,
                        Default_GL_Account,
                        GL_Distribution_Acct_List,
                        GL_Distrib_Percent_List,
                        Use_Tax_Code,
                        Send_1099_Flag,
                        Alt_1099_Name,
                        Fed_1099_Indicator,
                        Social_Sec_Number,
                        Fed_Id_Number,
                        Disadv_Business_Flag,
                        Disadv_Business_Type,
                        Routing_Code,
                        Routing_Limit,
                        Vendor_Email,
                        Contact_Phone,
                        UDF});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginAddVendor(string Authorization_ID, string GUID, string Company_Code, string Vendor_Code, string Vendor_Name, string Alpha_Sort, string Type, string Address_1, string Address_2, string Address_3, string State, string Zip_Code, string Phone, string Fax_Phone, string Contact_Name, string Our_Account_Number, string Terms_Code, string Terms_Days, string Terms_Disc_Code, string Terms_Disc_Days, string Terms_Disc_Percent, string Insurance_Cert_Flag, string Insurance_Exp_Date, string Hold_Flag, string Default_GL_Account, string[] GL_Distribution_Acct_List, string[] GL_Distrib_Percent_List, string Use_Tax_Code, string Send_1099_Flag, string Alt_1099_Name, string Fed_1099_Indicator, string Social_Sec_Number, string Fed_Id_Number, string Disadv_Business_Flag, string Disadv_Business_Type, string[] Routing_Code, string Routing_Limit, string Vendor_Email, string Contact_Phone, string[] UDF, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddVendor", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Vendor_Code,
                        Vendor_Name,
                        Alpha_Sort,
                        Type,
                        Address_1,
                        Address_2,
                        Address_3,
                        State,
                        Zip_Code,
                        Phone,
                        Fax_Phone,
                        Contact_Name,
                        Our_Account_Number,
                        Terms_Code,
                        Terms_Days,
                        Terms_Disc_Code,
                        Terms_Disc_Days,
                        Terms_Disc_Percent,
                        Insurance_Cert_Flag,
                        Insurance_Exp_Date,
                        Hold_Flag,
                        Default_GL_Account,
                        GL_Distribution_Acct_List,
                        GL_Distrib_Percent_List,
                        Use_Tax_Code,
                        Send_1099_Flag,
                        Alt_1099_Name,
                        Fed_1099_Indicator,
                        Social_Sec_Number,
                        Fed_Id_Number,
                        Disadv_Business_Flag,
                        Disadv_Business_Type,
                        Routing_Code,
                        Routing_Limit,
                        Vendor_Email,
                        Contact_Phone,
                        UDF}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndAddVendor(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void AddVendorAsync(string Authorization_ID, string GUID, string Company_Code, string Vendor_Code, string Vendor_Name, string Alpha_Sort, string Type, string Address_1, string Address_2, string Address_3, string State, string Zip_Code, string Phone, string Fax_Phone, string Contact_Name, string Our_Account_Number, string Terms_Code, string Terms_Days, string Terms_Disc_Code, string Terms_Disc_Days, string Terms_Disc_Percent, string Insurance_Cert_Flag, string Insurance_Exp_Date, string Hold_Flag, string Default_GL_Account, string[] GL_Distribution_Acct_List, string[] GL_Distrib_Percent_List, string Use_Tax_Code, string Send_1099_Flag, string Alt_1099_Name, string Fed_1099_Indicator, string Social_Sec_Number, string Fed_Id_Number, string Disadv_Business_Flag, string Disadv_Business_Type, string[] Routing_Code, string Routing_Limit, string Vendor_Email, string Contact_Phone, string[] UDF) {
            this.AddVendorAsync(Authorization_ID, GUID, Company_Code, Vendor_Code, Vendor_Name, Alpha_Sort, Type, Address_1, Address_2, Address_3, State, Zip_Code, Phone, Fax_Phone, Contact_Name, Our_Account_Number, Terms_Code, Terms_Days, Terms_Disc_Code, Terms_Disc_Days, Terms_Disc_Percent, Insurance_Cert_Flag, Insurance_Exp_Date, Hold_Flag, Default_GL_Account, GL_Distribution_Acct_List, GL_Distrib_Percent_List, Use_Tax_Code, Send_1099_Flag, Alt_1099_Name, Fed_1099_Indicator, Social_Sec_Number, Fed_Id_Number, Disadv_Business_Flag, Disadv_Business_Type, Routing_Code, Routing_Limit, Vendor_Email, Contact_Phone, UDF, null);
        }
        
        public void AddVendorAsync(string Authorization_ID, string GUID, string Company_Code, string Vendor_Code, string Vendor_Name, string Alpha_Sort, string Type, string Address_1, string Address_2, string Address_3, string State, string Zip_Code, string Phone, string Fax_Phone, string Contact_Name, string Our_Account_Number, string Terms_Code, string Terms_Days, string Terms_Disc_Code, string Terms_Disc_Days, string Terms_Disc_Percent, string Insurance_Cert_Flag, string Insurance_Exp_Date, string Hold_Flag, string Default_GL_Account, string[] GL_Distribution_Acct_List, string[] GL_Distrib_Percent_List, string Use_Tax_Code, string Send_1099_Flag, string Alt_1099_Name, string Fed_1099_Indicator, string Social_Sec_Number, string Fed_Id_Number, string Disadv_Business_Flag, string Disadv_Business_Type, string[] Routing_Code, string Routing_Limit, string Vendor_Email, string Contact_Phone, string[] UDF, object userState) {
            if ((this.AddVendorOperationCompleted == null)) {
                this.AddVendorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddVendorOperationCompleted);
            }
            this.InvokeAsync("AddVendor", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Vendor_Code,
                        Vendor_Name,
                        Alpha_Sort,
                        Type,
                        Address_1,
                        Address_2,
                        Address_3,
                        State,
                        Zip_Code,
                        Phone,
                        Fax_Phone,
                        Contact_Name,
                        Our_Account_Number,
                        Terms_Code,
                        Terms_Days,
                        Terms_Disc_Code,
                        Terms_Disc_Days,
                        Terms_Disc_Percent,
                        Insurance_Cert_Flag,
                        Insurance_Exp_Date,
                        Hold_Flag,
                        Default_GL_Account,
                        GL_Distribution_Acct_List,
                        GL_Distrib_Percent_List,
                        Use_Tax_Code,
                        Send_1099_Flag,
                        Alt_1099_Name,
                        Fed_1099_Indicator,
                        Social_Sec_Number,
                        Fed_Id_Number,
                        Disadv_Business_Flag,
                        Disadv_Business_Type,
                        Routing_Code,
                        Routing_Limit,
                        Vendor_Email,
                        Contact_Phone,
                        UDF}, this.AddVendorOperationCompleted, userState);
        }
        
        private void OnAddVendorOperationCompleted(object arg) {
            if ((this.AddVendorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddVendorCompleted(this, new AddVendorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
