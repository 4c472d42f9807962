namespace PriviNia.Partners.SeltaZa.WebServices.AddJob {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddJobSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddJobService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback AddJobOperationCompleted;
        
        public AddJobService(string baseUrl) {
            baseUrl += baseUrl.EndsWith("/") ? String.Empty : "/";
            this.Url = baseUrl + "ws/AddJob";
        }

        public AddJobService() {
            this.Url = "http://spectrum14-sandbox.dexterchaney.com:8482/ws/AddJob";
        }
        
        public event AddJobCompletedEventHandler AddJobCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://spectrum14-sandbox.dexterchaney.com:8482/ws/AddJob", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddJob([System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Description, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Division, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Address_1, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Address_2, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string City, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string State, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Zip_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phone, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fax_Phone, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Site_Phone, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Superintendent, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Estimator, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Project_Manager, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Contract_Number, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Type, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Tax_Class_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Taxable_Flag, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Total_Units, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Unit_of_Measure, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Certified_Flag, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_Comp_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Wage_Rate_Level, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_Method_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Est_Start_Date, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Est_Complete_Date, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Start_Date, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Complete_Date, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_State_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_County_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Work_Local_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Original_Contract, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string WO_Site, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Latitude, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Longitude, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Track_Davis_Bacon, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Track_Prevailing_Wage, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Create_Date, [System.Xml.Serialization.XmlArrayAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] [System.Xml.Serialization.XmlArrayItemAttribute("UDF_EL", Form= System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)] string[] UDF, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Master_Job, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bill_From_Master, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Standard_Phase_Category, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Display_Code, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Major_Group_Start, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Major_Group_End, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Minor_Group_Start, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Minor_Group_End, [System.Xml.Serialization.XmlElementAttribute(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)] string Status_Code) {
            object[] results = this.Invoke("AddJob", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Job_Number,
                        Job_Description,
                        Division,
                        Address_1,
                        Address_2,
                        City,
                        State,
                        Zip_Code,
                        Phone,
                        Fax_Phone,
                        Job_Site_Phone,
                        Superintendent,
                        Estimator,
                        Project_Manager,
                        Customer_Code,
                        Contract_Number,
                        Job_Type,
                        Tax_Class_Code,
                        Taxable_Flag,
                        Total_Units,
                        Unit_of_Measure,
                        Certified_Flag,
                        Work_Comp_Code,
                        Wage_Rate_Level,
                        Price_Method_Code,
                        Est_Start_Date,
                        Est_Complete_Date,
                        Start_Date,
                        Complete_Date,
                        Work_State_Tax_Code,
                        Work_County_Tax_Code,
                        Work_Local_Tax_Code,
                        Original_Contract,
                        WO_Site,
                        Latitude,
                        Longitude,
                        Track_Davis_Bacon,
                        Track_Prevailing_Wage,
                        Create_Date,
                        UDF,
                        Cost_Center,
                        Master_Job,
                        Bill_From_Master,
                        Standard_Phase_Category,
                        Phase_Display_Code,
                        Major_Group_Start,
                        Major_Group_End,
                        Minor_Group_Start,
                        Minor_Group_End,
                        Status_Code});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginAddJob(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Job_Description, string Division, string Address_1, string Address_2, string City, string State, string Zip_Code, string Phone, string Fax_Phone, string Job_Site_Phone, string Superintendent, string Estimator, string Project_Manager, string Customer_Code, string Contract_Number, string Job_Type, string Tax_Class_Code, string Taxable_Flag, string Total_Units, string Unit_of_Measure, string Certified_Flag, string Work_Comp_Code, string Wage_Rate_Level, string Price_Method_Code, string Est_Start_Date, string Est_Complete_Date, string Start_Date, string Complete_Date, string Work_State_Tax_Code, string Work_County_Tax_Code, string Work_Local_Tax_Code, string Original_Contract, string WO_Site, string Latitude, string Longitude, string Track_Davis_Bacon, string Track_Prevailing_Wage, string Create_Date, string[] UDF, string Cost_Center, string Master_Job, string Bill_From_Master, string Standard_Phase_Category, string Phase_Display_Code, string Major_Group_Start, string Major_Group_End, string Minor_Group_Start, string Minor_Group_End, string Status_Code, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddJob", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Job_Number,
                        Job_Description,
                        Division,
                        Address_1,
                        Address_2,
                        City,
                        State,
                        Zip_Code,
                        Phone,
                        Fax_Phone,
                        Job_Site_Phone,
                        Superintendent,
                        Estimator,
                        Project_Manager,
                        Customer_Code,
                        Contract_Number,
                        Job_Type,
                        Tax_Class_Code,
                        Taxable_Flag,
                        Total_Units,
                        Unit_of_Measure,
                        Certified_Flag,
                        Work_Comp_Code,
                        Wage_Rate_Level,
                        Price_Method_Code,
                        Est_Start_Date,
                        Est_Complete_Date,
                        Start_Date,
                        Complete_Date,
                        Work_State_Tax_Code,
                        Work_County_Tax_Code,
                        Work_Local_Tax_Code,
                        Original_Contract,
                        WO_Site,
                        Latitude,
                        Longitude,
                        Track_Davis_Bacon,
                        Track_Prevailing_Wage,
                        Create_Date,
                        UDF,
                        Cost_Center,
                        Master_Job,
                        Bill_From_Master,
                        Standard_Phase_Category,
                        Phase_Display_Code,
                        Major_Group_Start,
                        Major_Group_End,
                        Minor_Group_Start,
                        Minor_Group_End,
                        Status_Code}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndAddJob(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void AddJobAsync(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Job_Description, string Division, string Address_1, string Address_2, string City, string State, string Zip_Code, string Phone, string Fax_Phone, string Job_Site_Phone, string Superintendent, string Estimator, string Project_Manager, string Customer_Code, string Contract_Number, string Job_Type, string Tax_Class_Code, string Taxable_Flag, string Total_Units, string Unit_of_Measure, string Certified_Flag, string Work_Comp_Code, string Wage_Rate_Level, string Price_Method_Code, string Est_Start_Date, string Est_Complete_Date, string Start_Date, string Complete_Date, string Work_State_Tax_Code, string Work_County_Tax_Code, string Work_Local_Tax_Code, string Original_Contract, string WO_Site, string Latitude, string Longitude, string Track_Davis_Bacon, string Track_Prevailing_Wage, string Create_Date, string[] UDF, string Cost_Center, string Master_Job, string Bill_From_Master, string Standard_Phase_Category, string Phase_Display_Code, string Major_Group_Start, string Major_Group_End, string Minor_Group_Start, string Minor_Group_End, string Status_Code) {
            this.AddJobAsync(Authorization_ID, GUID, Company_Code, Job_Number, Job_Description, Division, Address_1, Address_2, City, State, Zip_Code, Phone, Fax_Phone, Job_Site_Phone, Superintendent, Estimator, Project_Manager, Customer_Code, Contract_Number, Job_Type, Tax_Class_Code, Taxable_Flag, Total_Units, Unit_of_Measure, Certified_Flag, Work_Comp_Code, Wage_Rate_Level, Price_Method_Code, Est_Start_Date, Est_Complete_Date, Start_Date, Complete_Date, Work_State_Tax_Code, Work_County_Tax_Code, Work_Local_Tax_Code, Original_Contract, WO_Site, Latitude, Longitude, Track_Davis_Bacon, Track_Prevailing_Wage, Create_Date, UDF, Cost_Center, Master_Job, Bill_From_Master, Standard_Phase_Category, Phase_Display_Code, Major_Group_Start, Major_Group_End, Minor_Group_Start, Minor_Group_End, Status_Code, null);
        }
        
        public void AddJobAsync(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Job_Description, string Division, string Address_1, string Address_2, string City, string State, string Zip_Code, string Phone, string Fax_Phone, string Job_Site_Phone, string Superintendent, string Estimator, string Project_Manager, string Customer_Code, string Contract_Number, string Job_Type, string Tax_Class_Code, string Taxable_Flag, string Total_Units, string Unit_of_Measure, string Certified_Flag, string Work_Comp_Code, string Wage_Rate_Level, string Price_Method_Code, string Est_Start_Date, string Est_Complete_Date, string Start_Date, string Complete_Date, string Work_State_Tax_Code, string Work_County_Tax_Code, string Work_Local_Tax_Code, string Original_Contract, string WO_Site, string Latitude, string Longitude, string Track_Davis_Bacon, string Track_Prevailing_Wage, string Create_Date, string[] UDF, string Cost_Center, string Master_Job, string Bill_From_Master, string Standard_Phase_Category, string Phase_Display_Code, string Major_Group_Start, string Major_Group_End, string Minor_Group_Start, string Minor_Group_End, string Status_Code, object userState) {
            if ((this.AddJobOperationCompleted == null)) {
                this.AddJobOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddJobOperationCompleted);
            }
            this.InvokeAsync("AddJob", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Job_Number,
                        Job_Description,
                        Division,
                        Address_1,
                        Address_2,
                        City,
                        State,
                        Zip_Code,
                        Phone,
                        Fax_Phone,
                        Job_Site_Phone,
                        Superintendent,
                        Estimator,
                        Project_Manager,
                        Customer_Code,
                        Contract_Number,
                        Job_Type,
                        Tax_Class_Code,
                        Taxable_Flag,
                        Total_Units,
                        Unit_of_Measure,
                        Certified_Flag,
                        Work_Comp_Code,
                        Wage_Rate_Level,
                        Price_Method_Code,
                        Est_Start_Date,
                        Est_Complete_Date,
                        Start_Date,
                        Complete_Date,
                        Work_State_Tax_Code,
                        Work_County_Tax_Code,
                        Work_Local_Tax_Code,
                        Original_Contract,
                        WO_Site,
                        Latitude,
                        Longitude,
                        Track_Davis_Bacon,
                        Track_Prevailing_Wage,
                        Create_Date,
                        UDF,
                        Cost_Center,
                        Master_Job,
                        Bill_From_Master,
                        Standard_Phase_Category,
                        Phase_Display_Code,
                        Major_Group_Start,
                        Major_Group_End,
                        Minor_Group_Start,
                        Minor_Group_End,
                        Status_Code}, this.AddJobOperationCompleted, userState);
        }
        
        private void OnAddJobOperationCompleted(object arg) {
            if ((this.AddJobCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddJobCompleted(this, new AddJobCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddJobCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AddJobCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
