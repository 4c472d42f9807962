namespace PriviNia.Partners.SeltaZa.Sdx {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddEmp_ReqSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public partial class AddEmp_ReqService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback AddEmp_ReqOperationCompleted;

        public AddEmp_ReqService() {
            this.Url = "https://erp-sandbox.example:8482/ws/AddEmp_Req";
        }

        public AddEmp_ReqService(string baseUrl)
        {
            baseUrl = baseUrl + ((baseUrl.EndsWith("/")) ? string.Empty : "/");

            this.Url = baseUrl + "ws/AddEmp_Req";
        }

        public event AddEmp_ReqCompletedEventHandler AddEmp_ReqCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://erp-sandbox.example:8482/ws/AddEmp_Req", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddEmp_Req([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Alpha_Sort, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string First_Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Middle_Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Last_Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Suffix, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Worker_Comp_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Department_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employment_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Termination_Date_List3, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_Frequency_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Hourly_Rate, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Salary_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Standard_Work_Hours, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Emp_Foreign, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fed_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_Fed_Tax, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_FICA_Fed, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_FUTA_Fed, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fed_Filing_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fed_Exemptions, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fed_Tax_Override, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fed_Tax_Override_Cont, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_State_Tax, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_SDI_State, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_SUTA_State, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State_Filing_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State_Exemptions, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State_Tax_Override, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State_Tax_Override_Cont, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Termination_Reason, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Rehire_Rating) {
            object[] results = this.Invoke("AddEmp_Req", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Alpha_Sort,
                        First_Name,
                        Middle_Name,
                        Last_Name,
                        Employee_Suffix,
                        Worker_Comp_Code,
                        Department_Code,
                        Employment_Status,
                        Termination_Date_List3,
                        Pay_Type,
                        Pay_Frequency_Flag,
                        Hourly_Rate,
                        Salary_Amount,
                        Standard_Work_Hours,
                        Emp_Foreign,
                        Fed_Tax_Code,
                        Subject_to_Fed_Tax,
                        Subject_to_FICA_Fed,
                        Subject_to_FUTA_Fed,
                        Fed_Filing_Status,
                        Fed_Exemptions,
                        Fed_Tax_Override,
                        Fed_Tax_Override_Cont,
                        State_Tax_Code,
                        Subject_to_State_Tax,
                        Subject_to_SDI_State,
                        Subject_to_SUTA_State,
                        State_Filing_Status,
                        State_Exemptions,
                        State_Tax_Override,
                        State_Tax_Override_Cont,
                        Cost_Center,
                        Employee_Termination_Reason,
                        Employee_Rehire_Rating});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginAddEmp_Req(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Alpha_Sort, string First_Name, string Middle_Name, string Last_Name, string Employee_Suffix, string Worker_Comp_Code, string Department_Code, string Employment_Status, string Termination_Date_List3, string Pay_Type, string Pay_Frequency_Flag, string Hourly_Rate, string Salary_Amount, string Standard_Work_Hours, string Emp_Foreign, string Fed_Tax_Code, string Subject_to_Fed_Tax, string Subject_to_FICA_Fed, string Subject_to_FUTA_Fed, string Fed_Filing_Status, string Fed_Exemptions, string Fed_Tax_Override, string Fed_Tax_Override_Cont, string State_Tax_Code, string Subject_to_State_Tax, string Subject_to_SDI_State, string Subject_to_SUTA_State, string State_Filing_Status, string State_Exemptions, string State_Tax_Override, string State_Tax_Override_Cont, string Cost_Center, string Employee_Termination_Reason, string Employee_Rehire_Rating, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddEmp_Req", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Alpha_Sort,
                        First_Name,
                        Middle_Name,
                        Last_Name,
                        Employee_Suffix,
                        Worker_Comp_Code,
                        Department_Code,
                        Employment_Status,
                        Termination_Date_List3,
                        Pay_Type,
                        Pay_Frequency_Flag,
                        Hourly_Rate,
                        Salary_Amount,
                        Standard_Work_Hours,
                        Emp_Foreign,
                        Fed_Tax_Code,
                        Subject_to_Fed_Tax,
                        Subject_to_FICA_Fed,
                        Subject_to_FUTA_Fed,
                        Fed_Filing_Status,
                        Fed_Exemptions,
                        Fed_Tax_Override,
                        Fed_Tax_Override_Cont,
                        State_Tax_Code,
                        Subject_to_State_Tax,
                        Subject_to_SDI_State,
                        Subject_to_SUTA_State,
                        State_Filing_Status,
                        State_Exemptions,
                        State_Tax_Override,
                        State_Tax_Override_Cont,
                        Cost_Center,
                        Employee_Termination_Reason,
                        Employee_Rehire_Rating}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndAddEmp_Req(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void AddEmp_ReqAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Alpha_Sort, string First_Name, string Middle_Name, string Last_Name, string Employee_Suffix, string Worker_Comp_Code, string Department_Code, string Employment_Status, string Termination_Date_List3, string Pay_Type, string Pay_Frequency_Flag, string Hourly_Rate, string Salary_Amount, string Standard_Work_Hours, string Emp_Foreign, string Fed_Tax_Code, string Subject_to_Fed_Tax, string Subject_to_FICA_Fed, string Subject_to_FUTA_Fed, string Fed_Filing_Status, string Fed_Exemptions, string Fed_Tax_Override, string Fed_Tax_Override_Cont, string State_Tax_Code, string Subject_to_State_Tax, string Subject_to_SDI_State, string Subject_to_SUTA_State, string State_Filing_Status, string State_Exemptions, string State_Tax_Override, string State_Tax_Override_Cont, string Cost_Center, string Employee_Termination_Reason, string Employee_Rehire_Rating) {
            this.AddEmp_ReqAsync(Authorization_ID, GUID, Company_Code, Employee_Code, Alpha_Sort, First_Name, Middle_Name, Last_Name, Employee_Suffix, Worker_Comp_Code, Department_Code, Employment_Status, Termination_Date_List3, Pay_Type, Pay_Frequency_Flag, Hourly_Rate, Salary_Amount, Standard_Work_Hours, Emp_Foreign, Fed_Tax_Code, Subject_to_Fed_Tax, Subject_to_FICA_Fed, Subject_to_FUTA_Fed, Fed_Filing_Status, Fed_Exemptions, Fed_Tax_Override, Fed_Tax_Override_Cont, State_Tax_Code, Subject_to_State_Tax, Subject_to_SDI_State, Subject_to_SUTA_State, State_Filing_Status, State_Exemptions, State_Tax_Override, State_Tax_Override_Cont, Cost_Center, Employee_Termination_Reason, Employee_Rehire_Rating, null);
        }
        
        public void AddEmp_ReqAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Alpha_Sort, string First_Name, string Middle_Name, string Last_Name, string Employee_Suffix, string Worker_Comp_Code, string Department_Code, string Employment_Status, string Termination_Date_List3, string Pay_Type, string Pay_Frequency_Flag, string Hourly_Rate, string Salary_Amount, string Standard_Work_Hours, string Emp_Foreign, string Fed_Tax_Code, string Subject_to_Fed_Tax, string Subject_to_FICA_Fed, string Subject_to_FUTA_Fed, string Fed_Filing_Status, string Fed_Exemptions, string Fed_Tax_Override, string Fed_Tax_Override_Cont, string State_Tax_Code, string Subject_to_State_Tax, string Subject_to_SDI_State, string Subject_to_SUTA_State, string State_Filing_Status, string State_Exemptions, string State_Tax_Override, string State_Tax_Override_Cont, string Cost_Center, string Employee_Termination_Reason, string Employee_Rehire_Rating, object userState) {
            if ((this.AddEmp_ReqOperationCompleted == null)) {
                this.AddEmp_ReqOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddEmp_ReqOperationCompleted);
            }
            this.InvokeAsync("AddEmp_Req", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Alpha_Sort,
                        First_Name,
                        Middle_Name,
                        Last_Name,
                        Employee_Suffix,
                        Worker_Comp_Code,
                        Department_Code,
                        Employment_Status,
                        Termination_Date_List3,
                        Pay_Type,
                        Pay_Frequency_Flag,
                        Hourly_Rate,
                        Salary_Amount,
                        Standard_Work_Hours,
                        Emp_Foreign,
                        Fed_Tax_Code,
                        Subject_to_Fed_Tax,
                        Subject_to_FICA_Fed,
                        Subject_to_FUTA_Fed,
                        Fed_Filing_Status,
                        Fed_Exemptions,
                        Fed_Tax_Override,
                        Fed_Tax_Override_Cont,
                        State_Tax_Code,
                        Subject_to_State_Tax,
                        Subject_to_SDI_State,
                        Subject_to_SUTA_State,
                        State_Filing_Status,
                        State_Exemptions,
                        State_Tax_Override,
                        State_Tax_Override_Cont,
                        Cost_Center,
                        Employee_Termination_Reason,
                        Employee_Rehire_Rating}, this.AddEmp_ReqOperationCompleted, userState);
        }
        
        private void OnAddEmp_ReqOperationCompleted(object arg) {
            if ((this.AddEmp_ReqCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddEmp_ReqCompleted(this, new AddEmp_ReqCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
