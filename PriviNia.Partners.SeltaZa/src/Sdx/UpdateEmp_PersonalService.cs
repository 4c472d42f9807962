namespace PriviNia.Partners.SeltaZa.Sdx {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateEmp_PersonalSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class UpdateEmp_PersonalService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback UpdateEmp_PersonalOperationCompleted;

        public UpdateEmp_PersonalService() {
            this.Url = "https://erp-sandbox.example:8482/ws/UpdateEmp_Personal";
        }

        public UpdateEmp_PersonalService(string baseUrl) {
            baseUrl += baseUrl.EndsWith("/") ? string.Empty : "/";
            this.Url = baseUrl + "ws/UpdateEmp_Personal";
        }
        
        public event UpdateEmp_PersonalCompletedEventHandler UpdateEmp_PersonalCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://erp-sandbox.example:8482/ws/UpdateEmp_Personal", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] UpdateEmp_Personal([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employment_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Termination_Date_List3, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Street_Address, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Street_Address2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string City_Address, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string State, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Zip_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Domicile_Address, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Domicile_Address2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Domicile_City, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Domicile_State, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Domicile_Zip_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Fax, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Email, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Emergency_Contact, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Emergency_Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Emergency_Relationship, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Supervisor_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Location, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Union_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Wage_Class, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Work_Class, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pay_Rate_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string EEO_Class_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Social_Security, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Title, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sex, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Race, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Number_Of_Dependents, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Certified_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Marital_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Delete_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Months_To_Next_Review, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Hire_Date_List1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Birth_Date_List4, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Rehire_Date_List2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Last_Review_Date_List7, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Spouse_Birth_Date_List6, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Spouse_Name, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Driver_License, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Driver_License_Expire, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vacation_Hours_Balance, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vacation_Hours_YTD, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vacation_Control_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Holiday_Hours_Balance, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Holiday_Hours_YTD, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Holiday_Control_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sick_Hours_Balance, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sick_Hours_YTD, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sick_Control_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string I9_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string I9_Expire_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Mobile_Phone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Extension, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Termination_Reason, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Rehire_Rating) {
            object[] results = this.Invoke("UpdateEmp_Personal", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Employment_Status,
                        Termination_Date_List3,
                        Street_Address,
                        Street_Address2,
                        City_Address,
                        State,
                        Zip_Code,
                        Domicile_Address,
                        Domicile_Address2,
                        Domicile_City,
                        Domicile_State,
                        Domicile_Zip_Code,
                        Phone,
                        Employee_Fax,
                        Employee_Email,
                        Emergency_Contact,
                        Emergency_Phone,
                        Emergency_Relationship,
                        Supervisor_Code,
                        Employee_Location,
                        Union_Code,
                        Wage_Class,
                        Employee_Work_Class,
                        Pay_Rate_Code,
                        EEO_Class_Code,
                        Social_Security,
                        Title,
                        Sex,
                        Race,
                        Number_Of_Dependents,
                        Certified_Flag,
                        Marital_Status,
                        Delete_Flag,
                        Months_To_Next_Review,
                        Hire_Date_List1,
                        Birth_Date_List4,
                        Rehire_Date_List2,
                        Last_Review_Date_List7,
                        Spouse_Birth_Date_List6,
                        Spouse_Name,
                        Driver_License,
                        Employee_Driver_License_Expire,
                        Vacation_Hours_Balance,
                        Vacation_Hours_YTD,
                        Vacation_Control_Code,
                        Holiday_Hours_Balance,
                        Holiday_Hours_YTD,
                        Holiday_Control_Code,
                        Sick_Hours_Balance,
                        Sick_Hours_YTD,
                        Sick_Control_Code,
                        I9_Flag,
                        I9_Expire_Date,
                        Employee_Mobile_Phone,
                        Employee_Extension,
                        Employee_Termination_Reason,
                        Employee_Rehire_Rating});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginUpdateEmp_Personal(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Employment_Status, string Termination_Date_List3, string Street_Address, string Street_Address2, string City_Address, string State, string Zip_Code, string Domicile_Address, string Domicile_Address2, string Domicile_City, string Domicile_State, string Domicile_Zip_Code, string Phone, string Employee_Fax, string Employee_Email, string Emergency_Contact, string Emergency_Phone, string Emergency_Relationship, string Supervisor_Code, string Employee_Location, string Union_Code, string Wage_Class, string Employee_Work_Class, string Pay_Rate_Code, string EEO_Class_Code, string Social_Security, string Title, string Sex, string Race, string Number_Of_Dependents, string Certified_Flag, string Marital_Status, string Delete_Flag, string Months_To_Next_Review, string Hire_Date_List1, string Birth_Date_List4, string Rehire_Date_List2, string Last_Review_Date_List7, string Spouse_Birth_Date_List6, string Spouse_Name, string Driver_License, string Employee_Driver_License_Expire, string Vacation_Hours_Balance, string Vacation_Hours_YTD, string Vacation_Control_Code, string Holiday_Hours_Balance, string Holiday_Hours_YTD, string Holiday_Control_Code, string Sick_Hours_Balance, string Sick_Hours_YTD, string Sick_Control_Code, string I9_Flag, string I9_Expire_Date, string Employee_Mobile_Phone, string Employee_Extension, string Employee_Termination_Reason, string Employee_Rehire_Rating, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateEmp_Personal", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Employment_Status,
                        Termination_Date_List3,
                        Street_Address,
                        Street_Address2,
                        City_Address,
                        State,
                        Zip_Code,
                        Domicile_Address,
                        Domicile_Address2,
                        Domicile_City,
                        Domicile_State,
                        Domicile_Zip_Code,
                        Phone,
                        Employee_Fax,
                        Employee_Email,
                        Emergency_Contact,
                        Emergency_Phone,
                        Emergency_Relationship,
                        Supervisor_Code,
                        Employee_Location,
                        Union_Code,
                        Wage_Class,
                        Employee_Work_Class,
                        Pay_Rate_Code,
                        EEO_Class_Code,
                        Social_Security,
                        Title,
                        Sex,
                        Race,
                        Number_Of_Dependents,
                        Certified_Flag,
                        Marital_Status,
                        Delete_Flag,
                        Months_To_Next_Review,
                        Hire_Date_List1,
                        Birth_Date_List4,
                        Rehire_Date_List2,
                        Last_Review_Date_List7,
                        Spouse_Birth_Date_List6,
                        Spouse_Name,
                        Driver_License,
                        Employee_Driver_License_Expire,
                        Vacation_Hours_Balance,
                        Vacation_Hours_YTD,
                        Vacation_Control_Code,
                        Holiday_Hours_Balance,
                        Holiday_Hours_YTD,
                        Holiday_Control_Code,
                        Sick_Hours_Balance,
                        Sick_Hours_YTD,
                        Sick_Control_Code,
                        I9_Flag,
                        I9_Expire_Date,
                        Employee_Mobile_Phone,
                        Employee_Extension,
                        Employee_Termination_Reason,
                        Employee_Rehire_Rating}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndUpdateEmp_Personal(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void UpdateEmp_PersonalAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Employment_Status, string Termination_Date_List3, string Street_Address, string Street_Address2, string City_Address, string State, string Zip_Code, string Domicile_Address, string Domicile_Address2, string Domicile_City, string Domicile_State, string Domicile_Zip_Code, string Phone, string Employee_Fax, string Employee_Email, string Emergency_Contact, string Emergency_Phone, string Emergency_Relationship, string Supervisor_Code, string Employee_Location, string Union_Code, string Wage_Class, string Employee_Work_Class, string Pay_Rate_Code, string EEO_Class_Code, string Social_Security, string Title, string Sex, string Race, string Number_Of_Dependents, string Certified_Flag, string Marital_Status, string Delete_Flag, string Months_To_Next_Review, string Hire_Date_List1, string Birth_Date_List4, string Rehire_Date_List2, string Last_Review_Date_List7, string Spouse_Birth_Date_List6, string Spouse_Name, string Driver_License, string Employee_Driver_License_Expire, string Vacation_Hours_Balance, string Vacation_Hours_YTD, string Vacation_Control_Code, string Holiday_Hours_Balance, string Holiday_Hours_YTD, string Holiday_Control_Code, string Sick_Hours_Balance, string Sick_Hours_YTD, string Sick_Control_Code, string I9_Flag, string I9_Expire_Date, string Employee_Mobile_Phone, string Employee_Extension, string Employee_Termination_Reason, string Employee_Rehire_Rating) {
            this.UpdateEmp_PersonalAsync(Authorization_ID, GUID, Company_Code, Employee_Code, Employment_Status, Termination_Date_List3, Street_Address, Street_Address2, City_Address, State, Zip_Code, Domicile_Address, Domicile_Address2, Domicile_City, Domicile_State, Domicile_Zip_Code, Phone, Employee_Fax, Employee_Email, Emergency_Contact, Emergency_Phone, Emergency_Relationship, Supervisor_Code, Employee_Location, Union_Code, Wage_Class, Employee_Work_Class, Pay_Rate_Code, EEO_Class_Code, Social_Security, Title, Sex, Race, Number_Of_Dependents, Certified_Flag, Marital_Status, Delete_Flag, Months_To_Next_Review, Hire_Date_List1, Birth_Date_List4, Rehire_Date_List2, Last_Review_Date_List7, Spouse_Birth_Date_List6, Spouse_Name, Driver_License, Employee_Driver_License_Expire, Vacation_Hours_Balance, Vacation_Hours_YTD, Vacation_Control_Code, Holiday_Hours_Balance, Holiday_Hours_YTD, Holiday_Control_Code, Sick_Hours_Balance, Sick_Hours_YTD, Sick_Control_Code, I9_Flag, I9_Expire_Date, Employee_Mobile_Phone, Employee_Extension, Employee_Termination_Reason, Employee_Rehire_Rating, null);
        }
        
        public void UpdateEmp_PersonalAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Employment_Status, string Termination_Date_List3, string Street_Address, string Street_Address2, string City_Address, string State, string Zip_Code, string Domicile_Address, string Domicile_Address2, string Domicile_City, string Domicile_State, string Domicile_Zip_Code, string Phone, string Employee_Fax, string Employee_Email, string Emergency_Contact, string Emergency_Phone, string Emergency_Relationship, string Supervisor_Code, string Employee_Location, string Union_Code, string Wage_Class, string Employee_Work_Class, string Pay_Rate_Code, string EEO_Class_Code, string Social_Security, string Title, string Sex, string Race, string Number_Of_Dependents, string Certified_Flag, string Marital_Status, string Delete_Flag, string Months_To_Next_Review, string Hire_Date_List1, string Birth_Date_List4, string Rehire_Date_List2, string Last_Review_Date_List7, string Spouse_Birth_Date_List6, string Spouse_Name, string Driver_License, string Employee_Driver_License_Expire, string Vacation_Hours_Balance, string Vacation_Hours_YTD, string Vacation_Control_Code, string Holiday_Hours_Balance, string Holiday_Hours_YTD, string Holiday_Control_Code, string Sick_Hours_Balance, string Sick_Hours_YTD, string Sick_Control_Code, string I9_Flag, string I9_Expire_Date, string Employee_Mobile_Phone, string Employee_Extension, string Employee_Termination_Reason, string Employee_Rehire_Rating, object userState) {
            if ((this.UpdateEmp_PersonalOperationCompleted == null)) {
                this.UpdateEmp_PersonalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateEmp_PersonalOperationCompleted);
            }
            this.InvokeAsync("UpdateEmp_Personal", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Employment_Status,
                        Termination_Date_List3,
                        Street_Address,
                        Street_Address2,
                        City_Address,
                        State,
                        Zip_Code,
                        Domicile_Address,
                        Domicile_Address2,
                        Domicile_City,
                        Domicile_State,
                        Domicile_Zip_Code,
                        Phone,
                        Employee_Fax,
                        Employee_Email,
                        Emergency_Contact,
                        Emergency_Phone,
                        Emergency_Relationship,
                        Supervisor_Code,
                        Employee_Location,
                        Union_Code,
                        Wage_Class,
                        Employee_Work_Class,
                        Pay_Rate_Code,
                        EEO_Class_Code,
                        Social_Security,
                        Title,
                        Sex,
                        Race,
                        Number_Of_Dependents,
                        Certified_Flag,
                        Marital_Status,
                        Delete_Flag,
                        Months_To_Next_Review,
                        Hire_Date_List1,
                        Birth_Date_List4,
                        Rehire_Date_List2,
                        Last_Review_Date_List7,
                        Spouse_Birth_Date_List6,
                        Spouse_Name,
                        Driver_License,
                        Employee_Driver_License_Expire,
                        Vacation_Hours_Balance,
                        Vacation_Hours_YTD,
                        Vacation_Control_Code,
                        Holiday_Hours_Balance,
                        Holiday_Hours_YTD,
                        Holiday_Control_Code,
                        Sick_Hours_Balance,
                        Sick_Hours_YTD,
                        Sick_Control_Code,
                        I9_Flag,
                        I9_Expire_Date,
                        Employee_Mobile_Phone,
                        Employee_Extension,
                        Employee_Termination_Reason,
                        Employee_Rehire_Rating}, this.UpdateEmp_PersonalOperationCompleted, userState);
        }
        
        private void OnUpdateEmp_PersonalOperationCompleted(object arg) {
            if ((this.UpdateEmp_PersonalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateEmp_PersonalCompleted(this, new UpdateEmp_PersonalCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
