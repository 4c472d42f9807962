namespace Velrilin.Attachments.Spectrum.DataExchange.PR.Employees
{
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Xml;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "UpdateEmp_PR_TaxSoapBinding", Namespace = "http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class UpdateEmp_PR_TaxService : System.Web.Services.Protocols.SoapHttpClientProtocol, IAuthenticatedService
    {
        private System.Threading.SendOrPostCallback UpdateEmp_PR_TaxOperationCompleted;

        public string AuthenticationToken { get; set; }

        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers)
        {
            headers.Add("Authorization", "Bearer " + this.AuthenticationToken);
        }

        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            var request = base.GetWebRequest(uri);
            this.SetAuthenticationHeader(request.Headers);
            return request;
        }

        public UpdateEmp_PR_TaxService(string rootUrl)
        {
            rootUrl = rootUrl.TrimEnd('/');
            this.Url = rootUrl + "/ws/UpdateEmp_PR_Tax";
        }

        public event UpdateEmp_PR_TaxCompletedEventHandler UpdateEmp_PR_TaxCompleted;


        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.example:8482/ws/UpdateEmp_PR_Tax", RequestNamespace = "http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace = "http://www.northgate-is.com/proiv/webservices/types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public System.Xml.XmlElement[] UpdateEmp_PR_Tax([System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Employee_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Allocation, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Number, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Type, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string ABA_Number, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Flag, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Rate1, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Number_2, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Type_2, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string ABA_Number_2, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Flag_2, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Rate2, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Number_3, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Type_3, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string ABA_Number_3, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Flag_3, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Rate3, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Number_4, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Type_4, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string ABA_Number_4, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Flag_4, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Rate4, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Number_5, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Bank_Account_Type_5, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string ABA_Number_5, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Flag_5, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Auto_Deposit_Rate5, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Part_time_Casual_Flag, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Billing_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Special_Pay_Rate, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Special_Pay_Amount, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Misc_Allowance_Rate, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Prevail_Wage_Fringe_Rate, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Perm_wk_State_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_Perm_wk_State_Tax, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_SDI_Perm_wk, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_SUTA_Perm_wk, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Perm_wk_State_Filing_Status, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Perm_wk_State_Exemptions, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Perm_wk_State_Tax_Override, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Perm_wk_State_Tax_Override_Cont, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_County_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_Res_County_Tax, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_FICA_Res_County, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_FUTA_Res_County, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_County_Filing_Status, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_County_Exemptions, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_County_Tax_Override, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_County_Tax_Override_Cont, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_Local_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_Res_Local_Tax, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_FICA_Res_Local, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subject_to_FUTA_Res_Local, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_Local_Filing_Status, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_Local_Exemptions, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_Local_Tax_Override, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Res_Local_Tax_Override_Cont, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Permanent_Unemployment_State, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Apprentice_ID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Apprentice_Wage_Percent, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Summary_Post_Flag, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Suppress_Post_Flag)
        {
            return ((System.Xml.XmlElement[])(this.Invoke("UpdateEmp_PR_Tax", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Auto_Deposit_Allocation,
                        Bank_Account_Number,
                        Bank_Account_Type,
                        ABA_Number,
                        Auto_Deposit_Flag,
                        Auto_Deposit_Rate1,
                        Bank_Account_Number_2,
                        Bank_Account_Type_2,
                        ABA_Number_2,
                        Auto_Deposit_Flag_2,
                        Auto_Deposit_Rate2,
                        Bank_Account_Number_3,
                        Bank_Account_Type_3,
                        ABA_Number_3,
                        Auto_Deposit_Flag_3,
                        Auto_Deposit_Rate3,
                        Bank_Account_Number_4,
                        Bank_Account_Type_4,
                        ABA_Number_4,
                        Auto_Deposit_Flag_4,
                        Auto_Deposit_Rate4,
                        Bank_Account_Number_5,
                        Bank_Account_Type_5,
                        ABA_Number_5,
                        Auto_Deposit_Flag_5,
                        Auto_Deposit_Rate5,
                        Part_time_Casual_Flag,
                        Billing_Code,
                        Special_Pay_Rate,
                        Special_Pay_Amount,
                        Misc_Allowance_Rate,
                        Prevail_Wage_Fringe_Rate,
                        Perm_wk_State_Tax_Code,
                        Subject_to_Perm_wk_State_Tax,
                        Subject_to_SDI_Perm_wk,
                        Subject_to_SUTA_Perm_wk,
                        Perm_wk_State_Filing_Status,
                        Perm_wk_State_Exemptions,
                        Perm_wk_State_Tax_Override,
                        Perm_wk_State_Tax_Override_Cont,
                        Res_County_Tax_Code,
                        Subject_to_Res_County_Tax,
                        Subject_to_FICA_Res_County,
                        Subject_to_FUTA_Res_County,
                        Res_County_Filing_Status,
                        Res_County_Exemptions,
                        Res_County_Tax_Override,
                        Res_County_Tax_Override_Cont,
                        Res_Local_Tax_Code,
                        Subject_to_Res_Local_Tax,
                        Subject_to_FICA_Res_Local,
                        Subject_to_FUTA_Res_Local,
                        Res_Local_Filing_Status,
                        Res_Local_Exemptions,
                        Res_Local_Tax_Override,
                        Res_Local_Tax_Override_Cont,
                        Permanent_Unemployment_State,
                        Apprentice_ID,
                        Apprentice_Wage_Percent,
                        Summary_Post_Flag,
                        Suppress_Post_Flag})[0]));
        }

        public System.IAsyncResult BeginUpdateEmp_PR_Tax(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Auto_Deposit_Allocation, string Bank_Account_Number, string Bank_Account_Type, string ABA_Number, string Auto_Deposit_Flag, string Auto_Deposit_Rate1, string Bank_Account_Number_2, string Bank_Account_Type_2, string ABA_Number_2, string Auto_Deposit_Flag_2, string Auto_Deposit_Rate2, string Bank_Account_Number_3, string Bank_Account_Type_3, string ABA_Number_3, string Auto_Deposit_Flag_3, string Auto_Deposit_Rate3, string Bank_Account_Number_4, string Bank_Account_Type_4, string ABA_Number_4, string Auto_Deposit_Flag_4, string Auto_Deposit_Rate4, string Bank_Account_Number_5, string Bank_Account_Type_5, string ABA_Number_5, string Auto_Deposit_Flag_5, string Auto_Deposit_Rate5, string Part_time_Casual_Flag, string Billing_Code, string Special_Pay_Rate, string Special_Pay_Amount, string Misc_Allowance_Rate, string Prevail_Wage_Fringe_Rate, string Perm_wk_State_Tax_Code, string Subject_to_Perm_wk_State_Tax, string Subject_to_SDI_Perm_wk, string Subject_to_SUTA_Perm_wk, string Perm_wk_State_Filing_Status, string Perm_wk_State_Exemptions, string Perm_wk_State_Tax_Override, string Perm_wk_State_Tax_Override_Cont, string Res_County_Tax_Code, string Subject_to_Res_County_Tax, string Subject_to_FICA_Res_County, string Subject_to_FUTA_Res_County, string Res_County_Filing_Status, string Res_County_Exemptions, string Res_County_Tax_Override, string Res_County_Tax_Override_Cont, string Res_Local_Tax_Code, string Subject_to_Res_Local_Tax, string Subject_to_FICA_Res_Local, string Subject_to_FUTA_Res_Local, string Res_Local_Filing_Status, string Res_Local_Exemptions, string Res_Local_Tax_Override, string Res_Local_Tax_Override_Cont, string Permanent_Unemployment_State, string Apprentice_ID, string Apprentice_Wage_Percent, string Summary_Post_Flag, string Suppress_Post_Flag, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("UpdateEmp_PR_Tax", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Auto_Deposit_Allocation,
                        Bank_Account_Number,
                        Bank_Account_Type,
                        ABA_Number,
                        Auto_Deposit_Flag,
                        Auto_Deposit_Rate1,
                        Bank_Account_Number_2,
                        Bank_Account_Type_2,
                        ABA_Number_2,
                        Auto_Deposit_Flag_2,
                        Auto_Deposit_Rate2,
                        Bank_Account_Number_3,
                        Bank_Account_Type_3,
                        ABA_Number_3,
                        Auto_Deposit_Flag_3,
                        Auto_Deposit_Rate3,
                        Bank_Account_Number_4,
                        Bank_Account_Type_4,
                        ABA_Number_4,
                        Auto_Deposit_Flag_4,
                        Auto_Deposit_Rate4,
                        Bank_Account_Number_5,
                        Bank_Account_Type_5,
                        ABA_Number_5,
                        Auto_Deposit_Flag_5,
                        Auto_Deposit_Rate5,
                        Part_time_Casual_Flag,
                        Billing_Code,
                        Special_Pay_Rate,
                        Special_Pay_Amount,
                        Misc_Allowance_Rate,
                        Prevail_Wage_Fringe_Rate,
                        Perm_wk_State_Tax_Code,
                        Subject_to_Perm_wk_State_Tax,
                        Subject_to_SDI_Perm_wk,
                        Subject_to_SUTA_Perm_wk,
                        Perm_wk_State_Filing_Status,
                        Perm_wk_State_Exemptions,
                        Perm_wk_State_Tax_Override,
                        Perm_wk_State_Tax_Override_Cont,
                        Res_County_Tax_Code,
                        Subject_to_Res_County_Tax,
                        Subject_to_FICA_Res_County,
                        Subject_to_FUTA_Res_County,
                        Res_County_Filing_Status,
                        Res_County_Exemptions,
                        Res_County_Tax_Override,
                        Res_County_Tax_Override_Cont,
                        Res_Local_Tax_Code,
                        Subject_to_Res_Local_Tax,
                        Subject_to_FICA_Res_Local,
                        Subject_to_FUTA_Res_Local,
                        Res_Local_Filing_Status,
                        Res_Local_Exemptions,
                        Res_Local_Tax_Override,
                        Res_Local_Tax_Override_Cont,
                        Permanent_Unemployment_State,
                        Apprentice_ID,
                        Apprentice_Wage_Percent,
                        Summary_Post_Flag,
                        Suppress_Post_Flag}, callback, asyncState);
        }

        public System.Xml.XmlElement[] EndUpdateEmp_PR_Tax(System.IAsyncResult asyncResult)
        {
            return ((System.Xml.XmlElement[])(this.EndInvoke(asyncResult)[0]));
        }

        public void UpdateEmp_PR_TaxAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Auto_Deposit_Allocation, string Bank_Account_Number, string Bank_Account_Type, string ABA_Number, string Auto_Deposit_Flag, string Auto_Deposit_Rate1, string Bank_Account_Number_2, string Bank_Account_Type_2, string ABA_Number_2, string Auto_Deposit_Flag_2, string Auto_Deposit_Rate2, string Bank_Account_Number_3, string Bank_Account_Type_3, string ABA_Number_3, string Auto_Deposit_Flag_3, string Auto_Deposit_Rate3, string Bank_Account_Number_4, string Bank_Account_Type_4, string ABA_Number_4, string Auto_Deposit_Flag_4, string Auto_Deposit_Rate4, string Bank_Account_Number_5, string Bank_Account_Type_5, string ABA_Number_5, string Auto_Deposit_Flag_5, string Auto_Deposit_Rate5, string Part_time_Casual_Flag, string Billing_Code, string Special_Pay_Rate, string Special_Pay_Amount, string Misc_Allowance_Rate, string Prevail_Wage_Fringe_Rate, string Perm_wk_State_Tax_Code, string Subject_to_Perm_wk_State_Tax, string Subject_to_SDI_Perm_wk, string Subject_to_SUTA_Perm_wk, string Perm_wk_State_Filing_Status, string Perm_wk_State_Exemptions, string Perm_wk_State_Tax_Override, string Perm_wk_State_Tax_Override_Cont, string Res_County_Tax_Code, string Subject_to_Res_County_Tax, string Subject_to_FICA_Res_County, string Subject_to_FUTA_Res_County, string Res_County_Filing_Status, string Res_County_Exemptions, string Res_County_Tax_Override, string Res_County_Tax_Override_Cont, string Res_Local_Tax_Code, string Subject_to_Res_Local_Tax, string Subject_to_FICA_Res_Local, string Subject_to_FUTA_Res_Local, string Res_Local_Filing_Status, string Res_Local_Exemptions, string Res_Local_Tax_Override, string Res_Local_Tax_Override_Cont, string Permanent_Unemployment_State, string Apprentice_ID, string Apprentice_Wage_Percent, string Summary_Post_Flag, string Suppress_Post_Flag)
        {
            this.UpdateEmp_PR_TaxAsync(Authorization_ID, GUID, Company_Code, Employee_Code, Auto_Deposit_Allocation, Bank_Account_Number, Bank_Account_Type, ABA_Number, Auto_Deposit_Flag, Auto_Deposit_Rate1, Bank_Account_Number_2, Bank_Account_Type_2, ABA_Number_2, Auto_Deposit_Flag_2, Auto_Deposit_Rate2, Bank_Account_Number_3, Bank_Account_Type_3, ABA_Number_3, Auto_Deposit_Flag_3, Auto_Deposit_Rate3, Bank_Account_Number_4, Bank_Account_Type_4, ABA_Number_4, Auto_Deposit_Flag_4, Auto_Deposit_Rate4, Bank_Account_Number_5, Bank_Account_Type_5, ABA_Number_5, Auto_Deposit_Flag_5, Auto_Deposit_Rate5, Part_time_Casual_Flag, Billing_Code, Special_Pay_Rate, Special_Pay_Amount, Misc_Allowance_Rate, Prevail_Wage_Fringe_Rate, Perm_wk_State_Tax_Code, Subject_to_Perm_wk_State_Tax, Subject_to_SDI_Perm_wk, Subject_to_SUTA_Perm_wk, Perm_wk_State_Filing_Status, Perm_wk_State_Exemptions, Perm_wk_State_Tax_Override, Perm_wk_State_Tax_Override_Cont, Res_County_Tax_Code, Subject_to_Res_County_Tax, Subject_to_FICA_Res_County, Subject_to_FUTA_Res_County, Res_County_Filing_Status, Res_County_Exemptions, Res_County_Tax_Override, Res_County_Tax_Override_Cont, Res_Local_Tax_Code, Subject_to_Res_Local_Tax, Subject_to_FICA_Res_Local, Subject_to_FUTA_Res_Local, Res_Local_Filing_Status, Res_Local_Exemptions, Res_Local_Tax_Override, Res_Local_Tax_Override_Cont, Permanent_Unemployment_State, Apprentice_ID, Apprentice_Wage_Percent, Summary_Post_Flag, Suppress_Post_Flag, null);
        }

        public void UpdateEmp_PR_TaxAsync(string Authorization_ID, string GUID, string Company_Code, string Employee_Code, string Auto_Deposit_Allocation, string Bank_Account_Number, string Bank_Account_Type, string ABA_Number, string Auto_Deposit_Flag, string Auto_Deposit_Rate1, string Bank_Account_Number_2, string Bank_Account_Type_2, string ABA_Number_2, string Auto_Deposit_Flag_2, string Auto_Deposit_Rate2, string Bank_Account_Number_3, string Bank_Account_Type_3, string ABA_Number_3, string Auto_Deposit_Flag_3, string Auto_Deposit_Rate3, string Bank_Account_Number_4, string Bank_Account_Type_4, string ABA_Number_4, string Auto_Deposit_Flag_4, string Auto_Deposit_Rate4, string Bank_Account_Number_5, string Bank_Account_Type_5, string ABA_Number_5, string Auto_Deposit_Flag_5, string Auto_Deposit_Rate5, string Part_time_Casual_Flag, string Billing_Code, string Special_Pay_Rate, string Special_Pay_Amount, string Misc_Allowance_Rate, string Prevail_Wage_Fringe_Rate, string Perm_wk_State_Tax_Code, string Subject_to_Perm_wk_State_Tax, string Subject_to_SDI_Perm_wk, string Subject_to_SUTA_Perm_wk, string Perm_wk_State_Filing_Status, string Perm_wk_State_Exemptions, string Perm_wk_State_Tax_Override, string Perm_wk_State_Tax_Override_Cont, string Res_County_Tax_Code, string Subject_to_Res_County_Tax, string Subject_to_FICA_Res_County, string Subject_to_FUTA_Res_County, string Res_County_Filing_Status, string Res_County_Exemptions, string Res_County_Tax_Override, string Res_County_Tax_Override_Cont, string Res_Local_Tax_Code, string Subject_to_Res_Local_Tax, string Subject_to_FICA_Res_Local, string Subject_to_FUTA_Res_Local, string Res_Local_Filing_Status, string Res_Local_Exemptions, string Res_Local_Tax_Override, string Res_Local_Tax_Override_Cont, string Permanent_Unemployment_State, string Apprentice_ID, string Apprentice_Wage_Percent, string Summary_Post_Flag, string Suppress_Post_Flag, object userState)
        {
            if ((this.UpdateEmp_PR_TaxOperationCompleted == null))
            {
                this.UpdateEmp_PR_TaxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateEmp_PR_TaxOperationCompleted);
            }
            this.InvokeAsync("UpdateEmp_PR_Tax", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Employee_Code,
                        Auto_Deposit_Allocation,
                        Bank_Account_Number,
                        Bank_Account_Type,
                        ABA_Number,
                        Auto_Deposit_Flag,
                        Auto_Deposit_Rate1,
                        Bank_Account_Number_2,
                        Bank_Account_Type_2,
                        ABA_Number_2,
                        Auto_Deposit_Flag_2,
                        Auto_Deposit_Rate2,
                        Bank_Account_Number_3,
                        Bank_Account_Type_3,
                        ABA_Number_3,
                        Auto_Deposit_Flag_3,
                        Auto_Deposit_Rate3,
                        Bank_Account_Number_4,
                        Bank_Account_Type_4,
                        ABA_Number_4,
                        Auto_Deposit_Flag_4,
                        Auto_Deposit_Rate4,
                        Bank_Account_Number_5,
                        Bank_Account_Type_5,
                        ABA_Number_5,
                        Auto_Deposit_Flag_5,
                        Auto_Deposit_Rate5,
                        Part_time_Casual_Flag,
                        Billing_Code,
                        Special_Pay_Rate,
                        Special_Pay_Amount,
                        Misc_Allowance_Rate,
                        Prevail_Wage_Fringe_Rate,
                        Perm_wk_State_Tax_Code,
                        Subject_to_Perm_wk_State_Tax,
                        Subject_to_SDI_Perm_wk,
                        Subject_to_SUTA_Perm_wk,
                        Perm_wk_State_Filing_Status,
                        Perm_wk_State_Exemptions,
                        Perm_wk_State_Tax_Override,
                        Perm_wk_State_Tax_Override_Cont,
                        Res_County_Tax_Code,
                        Subject_to_Res_County_Tax,
                        Subject_to_FICA_Res_County,
                        Subject_to_FUTA_Res_County,
                        Res_County_Filing_Status,
                        Res_County_Exemptions,
                        Res_County_Tax_Override,
                        Res_County_Tax_Override_Cont,
                        Res_Local_Tax_Code,
                        Subject_to_Res_Local_Tax,
                        Subject_to_FICA_Res_Local,
                        Subject_to_FUTA_Res_Local,
                        Res_Local_Filing_Status,
                        Res_Local_Exemptions,
                        Res_Local_Tax_Override,
                        Res_Local_Tax_Override_Cont,
                        Permanent_Unemployment_State,
                        Apprentice_ID,
                        Apprentice_Wage_Percent,
                        Summary_Post_Flag,
                        Suppress_Post_Flag}, this.UpdateEmp_PR_TaxOperationCompleted, userState);
        }

        private void OnUpdateEmp_PR_TaxOperationCompleted(object arg)
        {
            if ((this.UpdateEmp_PR_TaxCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateEmp_PR_TaxCompleted(this, new UpdateEmp_PR_TaxCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }
}
