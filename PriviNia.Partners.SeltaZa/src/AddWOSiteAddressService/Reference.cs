#pragma warning disable 1591

namespace PriviNia.Partners.SeltaZa.AddWOSiteAddressService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddWOSiteAddressSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddWOSiteAddressService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback AddWOSiteAddressOperationCompleted;
        
        public AddWOSiteAddressService(string baseUrl) {
            baseUrl += baseUrl.EndsWith("/") ? string.Empty : "/";
            this.Url = baseUrl + "ws/AddWOSiteAddress";
        }
        
        public event AddWOSiteAddressCompletedEventHandler AddWOSiteAddressCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://spectrum14-sandbox.dexterchaney.com:8482/ws/AddWOSiteAddress", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddWOSiteAddress([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_Address1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_Address2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_City, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_State, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_Zip_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_Phone1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Telephone_Ext_1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_Phone2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Telephone_Ext_2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_Contact_Person, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Lead_Source, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Requested_Tech, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Zone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Special_Instructions, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Show_Notes, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sales_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Taxable_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Labor_Taxable, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Material_Taxable, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_Comp_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Wage_Rate_Level, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_State_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_County_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_Local_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_Site_Email, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Site_Case_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Job, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Latitude, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Longitude, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Markup_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Alternate_Address, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Billto_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center) {
            object[] results = this.Invoke("AddWOSiteAddress", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Site_ID,
                        Site_Name,
                        Site_Address1,
                        Site_Address2,
                        Site_City,
                        Site_State,
                        Site_Zip_Code,
                        Site_Phone1,
                        Telephone_Ext_1,
                        Site_Phone2,
                        Telephone_Ext_2,
                        Site_Contact_Person,
                        Site_Customer_Code,
                        Lead_Source,
                        Requested_Tech,
                        WO_Type,
                        Zone,
                        Special_Instructions,
                        Show_Notes,
                        Sales_Tax_Code,
                        Taxable_Flag,
                        Labor_Taxable,
                        Material_Taxable,
                        Work_Comp_Code,
                        Wage_Rate_Level,
                        Work_State_Tax_Code,
                        Work_County_Tax_Code,
                        Work_Local_Tax_Code,
                        Work_Site_Email,
                        Site_Case_Type,
                        Customer_Job,
                        Latitude,
                        Longitude,
                        Markup_Code,
                        Alternate_Address,
                        Billto_Code,
                        Cost_Center});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginAddWOSiteAddress(string Authorization_ID, string GUID, string Company_Code, string Site_ID, string Site_Name, string Site_Address1, string Site_Address2, string Site_City, string Site_State, string Site_Zip_Code, string Site_Phone1, string Telephone_Ext_1, string Site_Phone2, string Telephone_Ext_2, string Site_Contact_Person, string Site_Customer_Code, string Lead_Source, string Requested_Tech, string WO_Type, string Zone, string Special_Instructions, string Show_Notes, string Sales_Tax_Code, string Taxable_Flag, string Labor_Taxable, string Material_Taxable, string Work_Comp_Code, string Wage_Rate_Level, string Work_State_Tax_Code, string Work_County_Tax_Code, string Work_Local_Tax_Code, string Work_Site_Email, string Site_Case_Type, string Customer_Job, string Latitude, string Longitude, string Markup_Code, string Alternate_Address, string Billto_Code, string Cost_Center, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddWOSiteAddress", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Site_ID,
                        Site_Name,
                        Site_Address1,
                        Site_Address2,
                        Site_City,
                        Site_State,
                        Site_Zip_Code,
                        Site_Phone1,
                        Telephone_Ext_1,
                        Site_Phone2,
                        Telephone_Ext_2,
                        Site_Contact_Person,
                        Site_Customer_Code,
                        Lead_Source,
                        Requested_Tech,
                        WO_Type,
                        Zone,
                        Special_Instructions,
                        Show_Notes,
                        Sales_Tax_Code,
                        Taxable_Flag,
                        Labor_Taxable,
                        Material_Taxable,
                        Work_Comp_Code,
                        Wage_Rate_Level,
                        Work_State_Tax_Code,
                        Work_County_Tax_Code,
                        Work_Local_Tax_Code,
                        Work_Site_Email,
                        Site_Case_Type,
                        Customer_Job,
                        Latitude,
                        Longitude,
                        Markup_Code,
                        Alternate_Address,
                        Billto_Code,
                        Cost_Center}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndAddWOSiteAddress(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void AddWOSiteAddressAsync(string Authorization_ID, string GUID, string Company_Code, string Site_ID, string Site_Name, string Site_Address1, string Site_Address2, string Site_City, string Site_State, string Site_Zip_Code, string Site_Phone1, string Telephone_Ext_1, string Site_Phone2, string Telephone_Ext_2, string Site_Contact_Person, string Site_Customer_Code, string Lead_Source, string Requested_Tech, string WO_Type, string Zone, string Special_Instructions, string Show_Notes, string Sales_Tax_Code, string Taxable_Flag, string Labor_Taxable, string Material_Taxable, string Work_Comp_Code, string Wage_Rate_Level, string Work_State_Tax_Code, string Work_County_Tax_Code, string Work_Local_Tax_Code, string Work_Site_Email, string Site_Case_Type, string Customer_Job, string Latitude, string Longitude, string Markup_Code, string Alternate_Address, string Billto_Code, string Cost_Center) {
            this.AddWOSiteAddressAsync(Authorization_ID, GUID, Company_Code, Site_ID, Site_Name, Site_Address1, Site_Address2, Site_City, Site_State, Site_Zip_Code, Site_Phone1, Telephone_Ext_1, Site_Phone2, Telephone_Ext_2, Site_Contact_Person, Site_Customer_Code, Lead_Source, Requested_Tech, WO_Type, Zone, Special_Instructions, Show_Notes, Sales_Tax_Code, Taxable_Flag, Labor_Taxable, Material_Taxable, Work_Comp_Code, Wage_Rate_Level, Work_State_Tax_Code, Work_County_Tax_Code, Work_Local_Tax_Code, Work_Site_Email, Site_Case_Type, Customer_Job, Latitude, Longitude, Markup_Code, Alternate_Address, Billto_Code, Cost_Center, null);
        }
        
        public void AddWOSiteAddressAsync(string Authorization_ID, string GUID, string Company_Code, string Site_ID, string Site_Name, string Site_Address1, string Site_Address2, string Site_City, string Site_State, string Site_Zip_Code, string Site_Phone1, string Telephone_Ext_1, string Site_Phone2, string Telephone_Ext_2, string Site_Contact_Person, string Site_Customer_Code, string Lead_Source, string Requested_Tech, string WO_Type, string Zone, string Special_Instructions, string Show_Notes, string Sales_Tax_Code, string Taxable_Flag, string Labor_Taxable, string Material_Taxable, string Work_Comp_Code, string Wage_Rate_Level, string Work_State_Tax_Code, string Work_County_Tax_Code, string Work_Local_Tax_Code, string Work_Site_Email, string Site_Case_Type, string Customer_Job, string Latitude, string Longitude, string Markup_Code, string Alternate_Address, string Billto_Code, string Cost_Center, object userState) {
            if ((this.AddWOSiteAddressOperationCompleted == null)) {
                this.AddWOSiteAddressOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddWOSiteAddressOperationCompleted);
            }
            this.InvokeAsync("AddWOSiteAddress", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Site_ID,
                        Site_Name,
                        Site_Address1,
                        Site_Address2,
                        Site_City,
                        Site_State,
                        Site_Zip_Code,
                        Site_Phone1,
                        Telephone_Ext_1,
                        Site_Phone2,
                        Telephone_Ext_2,
                        Site_Contact_Person,
                        Site_Customer_Code,
                        Lead_Source,
                        Requested_Tech,
                        WO_Type,
                        Zone,
                        Special_Instructions,
                        Show_Notes,
                        Sales_Tax_Code,
                        Taxable_Flag,
                        Labor_Taxable,
                        Material_Taxable,
                        Work_Comp_Code,
                        Wage_Rate_Level,
                        Work_State_Tax_Code,
                        Work_County_Tax_Code,
                        Work_Local_Tax_Code,
                        Work_Site_Email,
                        Site_Case_Type,
                        Customer_Job,
                        Latitude,
                        Longitude,
                        Markup_Code,
                        Alternate_Address,
                        Billto_Code,
                        Cost_Center}, this.AddWOSiteAddressOperationCompleted, userState);
        }
        
        private void OnAddWOSiteAddressOperationCompleted(object arg) {
            if ((this.AddWOSiteAddressCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddWOSiteAddressCompleted(this, new AddWOSiteAddressCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddWOSiteAddressCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AddWOSiteAddressCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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

#pragma warning restore 1591
