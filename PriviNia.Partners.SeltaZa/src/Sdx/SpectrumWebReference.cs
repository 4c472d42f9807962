namespace PriviNia.Partners.SeltaZa.Sdx {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AddARInvoiceSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddARInvoiceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback AddARInvoiceOperationCompleted;

        /// <remarks/>
        public AddARInvoiceService(string baseUrl) {
            baseUrl += (baseUrl.EndsWith("/") ? string.Empty : "/");
            this.Url = baseUrl + "ws/AddARInvoice";
        }
        /// <remarks/>
        public event AddARInvoiceCompletedEventHandler AddARInvoiceCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/AddARInvoice", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] AddARInvoice([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Batch_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Invoice_Or_Transaction, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Invoice_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Terms_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Salesperson_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sales_Tax_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Taxable_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Retention_Percent, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Print_Job_Address_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Remarks, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_PO, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AR_GL_Account, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Detail_Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Line_Extension, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Account, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sales_Tax_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Retention_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string VAT_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Total_VAT_Amt, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Asset_Cost_Center, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Income_Cost_Center) {
            object[] results = this.Invoke("AddARInvoice", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        GL_Date,
                        Batch_Code,
                        Customer_Code,
                        Job_Number,
                        Invoice_Or_Transaction,
                        Transaction_Type,
                        Invoice_Date,
                        Terms_Code,
                        Salesperson_Code,
                        Sales_Tax_Code,
                        Taxable_Flag,
                        Retention_Percent,
                        Print_Job_Address_Flag,
                        Remarks,
                        Customer_PO,
                        AR_GL_Account,
                        Detail_Description,
                        Line_Extension,
                        GL_Account,
                        Sales_Tax_Amount,
                        Retention_Amount,
                        VAT_Code,
                        Total_VAT_Amt,
                        Asset_Cost_Center,
                        Income_Cost_Center});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddARInvoice(string Authorization_ID, string GUID, string Company_Code, string GL_Date, string Batch_Code, string Customer_Code, string Job_Number, string Invoice_Or_Transaction, string Transaction_Type, string Invoice_Date, string Terms_Code, string Salesperson_Code, string Sales_Tax_Code, string Taxable_Flag, string Retention_Percent, string Print_Job_Address_Flag, string Remarks, string Customer_PO, string AR_GL_Account, string Detail_Description, string Line_Extension, string GL_Account, string Sales_Tax_Amount, string Retention_Amount, string VAT_Code, string Total_VAT_Amt, string Asset_Cost_Center, string Income_Cost_Center, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddARInvoice", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        GL_Date,
                        Batch_Code,
                        Customer_Code,
                        Job_Number,
                        Invoice_Or_Transaction,
                        Transaction_Type,
                        Invoice_Date,
                        Terms_Code,
                        Salesperson_Code,
                        Sales_Tax_Code,
                        Taxable_Flag,
                        Retention_Percent,
                        Print_Job_Address_Flag,
                        Remarks,
                        Customer_PO,
                        AR_GL_Account,
                        Detail_Description,
                        Line_Extension,
                        GL_Account,
                        Sales_Tax_Amount,
                        Retention_Amount,
                        VAT_Code,
                        Total_VAT_Amt,
                        Asset_Cost_Center,
                        Income_Cost_Center}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Xml.XmlElement[] EndAddARInvoice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        /// <remarks/>
        public void AddARInvoiceAsync(string Authorization_ID, string GUID, string Company_Code, string GL_Date, string Batch_Code, string Customer_Code, string Job_Number, string Invoice_Or_Transaction, string Transaction_Type, string Invoice_Date, string Terms_Code, string Salesperson_Code, string Sales_Tax_Code, string Taxable_Flag, string Retention_Percent, string Print_Job_Address_Flag, string Remarks, string Customer_PO, string AR_GL_Account, string Detail_Description, string Line_Extension, string GL_Account, string Sales_Tax_Amount, string Retention_Amount, string VAT_Code, string Total_VAT_Amt, string Asset_Cost_Center, string Income_Cost_Center) {
            this.AddARInvoiceAsync(Authorization_ID, GUID, Company_Code, GL_Date, Batch_Code, Customer_Code, Job_Number, Invoice_Or_Transaction, Transaction_Type, Invoice_Date, Terms_Code, Salesperson_Code, Sales_Tax_Code, Taxable_Flag, Retention_Percent, Print_Job_Address_Flag, Remarks, Customer_PO, AR_GL_Account, Detail_Description, Line_Extension, GL_Account, Sales_Tax_Amount, Retention_Amount, VAT_Code, Total_VAT_Amt, Asset_Cost_Center, Income_Cost_Center, null);
        }
        
        /// <remarks/>
        public void AddARInvoiceAsync(string Authorization_ID, string GUID, string Company_Code, string GL_Date, string Batch_Code, string Customer_Code, string Job_Number, string Invoice_Or_Transaction, string Transaction_Type, string Invoice_Date, string Terms_Code, string Salesperson_Code, string Sales_Tax_Code, string Taxable_Flag, string Retention_Percent, string Print_Job_Address_Flag, string Remarks, string Customer_PO, string AR_GL_Account, string Detail_Description, string Line_Extension, string GL_Account, string Sales_Tax_Amount, string Retention_Amount, string VAT_Code, string Total_VAT_Amt, string Asset_Cost_Center, string Income_Cost_Center, object userState) {
            if ((this.AddARInvoiceOperationCompleted == null)) {
                this.AddARInvoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddARInvoiceOperationCompleted);
            }
            this.InvokeAsync("AddARInvoice", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        GL_Date,
                        Batch_Code,
                        Customer_Code,
                        Job_Number,
                        Invoice_Or_Transaction,
                        Transaction_Type,
                        Invoice_Date,
                        Terms_Code,
                        Salesperson_Code,
                        Sales_Tax_Code,
                        Taxable_Flag,
                        Retention_Percent,
                        Print_Job_Address_Flag,
                        Remarks,
                        Customer_PO,
                        AR_GL_Account,
                        Detail_Description,
                        Line_Extension,
                        GL_Account,
                        Sales_Tax_Amount,
                        Retention_Amount,
                        VAT_Code,
                        Total_VAT_Amt,
                        Asset_Cost_Center,
                        Income_Cost_Center}, this.AddARInvoiceOperationCompleted, userState);
        }
        
        private void OnAddARInvoiceOperationCompleted(object arg) {
            if ((this.AddARInvoiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddARInvoiceCompleted(this, new AddARInvoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddCustomerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal AddCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public System.Xml.XmlElement[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlElement[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddJCTransCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal AddJCTransCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public System.Xml.XmlElement[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlElement[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddVendorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal AddVendorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public System.Xml.XmlElement[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlElement[])(this.results[0]));
            }
        }
    }
}
