namespace Velrilin.Attachments.Spectrum.DataExchange {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ARChangeRequestSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class ARChangeRequestService : System.Web.Services.Protocols.SoapHttpClientProtocol, Velrilin.Attachments.Spectrum.DataExchange.IAuthenticatedService {
        public ARChangeRequestService(string rootUrl) {
            this.Url = rootUrl?.Trim() + "/ws/ARChangeRequest";
        }
        public string AuthenticationToken { get; set; }
        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers) {
            headers.Add("Authorization", "Bearer " + AuthenticationToken);
        }
    
        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            var r = base.GetWebRequest(uri);
            SetAuthenticationHeader(r.Headers);
            return r;
        }
    
        private System.Threading.SendOrPostCallback ARChangeRequestOperationCompleted;
        
        public event ARChangeRequestCompletedEventHandler ARChangeRequestCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://erp-sandbox.example:8482/ws/ARChangeRequest", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] ARChangeRequest([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Change_Request_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Reimbursable_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Origination_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Approved_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fee_Percent, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fee_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Change_Request_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Change_Request_Hours, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Change_Request_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subcontractor_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Subcontract_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Bid_Group_Item_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Bid_Item_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Change_Order_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Change_Order_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Signed_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Proposal_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Sent_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Due_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sub_Comments, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Markup_Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Markup_Percent, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Markup_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pricing_Addon_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pricing_Addon_MU_Percent, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pricing_Addon_MU_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pricing_Addon_Phase, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Pricing_Addon_Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Billing_Group_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Billing_Item_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Billing_Item_Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Additional_Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Unit_Price, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CR_Revenue, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Proceed_Submitted_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Proceed_Received_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Rough_Estimate, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Quotation_Submitted_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Quotation_Due_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Requested_Days, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Approved_Days, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Default_Billing_Total) {
            object[] results = this.Invoke("ARChangeRequest", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Job_Number,
                        Customer_Code,
                        Change_Request_Number,
                        CR_Description,
                        CR_Status,
                        Cost_Reimbursable_Flag,
                        Origination_Date,
                        Approved_Date,
                        Fee_Percent,
                        Fee_Amount,
                        CR_Phase_Code,
                        CR_Cost_Type,
                        Change_Request_Quantity,
                        Change_Request_Hours,
                        Change_Request_Amount,
                        Subcontractor_Code,
                        Subcontract_Number,
                        Sub_Amount,
                        Sub_Bid_Group_Item_Code,
                        Sub_Bid_Item_Code,
                        Sub_Status,
                        Sub_Change_Order_Number,
                        Sub_Change_Order_Date,
                        Sub_Signed_Date,
                        Sub_Description,
                        Sub_Type,
                        Sub_Proposal_Date,
                        Sub_Sent_Date,
                        Sub_Due_Date,
                        Sub_Comments,
                        Markup_Cost_Type,
                        Markup_Percent,
                        Markup_Amount,
                        Pricing_Addon_Code,
                        Pricing_Addon_MU_Percent,
                        Pricing_Addon_MU_Amount,
                        Pricing_Addon_Phase,
                        Pricing_Addon_Cost_Type,
                        CR_Billing_Group_Code,
                        CR_Billing_Item_Code,
                        CR_Billing_Item_Description,
                        CR_Additional_Description,
                        CR_Unit_Price,
                        CR_Quantity,
                        CR_Revenue,
                        Proceed_Submitted_Date,
                        Proceed_Received_Date,
                        Rough_Estimate,
                        Quotation_Submitted_Date,
                        Quotation_Due_Date,
                        Requested_Days,
                        Approved_Days,
                        Default_Billing_Total});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginARChangeRequest(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Customer_Code, string Change_Request_Number, string CR_Description, string CR_Status, string Cost_Reimbursable_Flag, string Origination_Date, string Approved_Date, string Fee_Percent, string Fee_Amount, string CR_Phase_Code, string CR_Cost_Type, string Change_Request_Quantity, string Change_Request_Hours, string Change_Request_Amount, string Subcontractor_Code, string Subcontract_Number, string Sub_Amount, string Sub_Bid_Group_Item_Code, string Sub_Bid_Item_Code, string Sub_Status, string Sub_Change_Order_Number, string Sub_Change_Order_Date, string Sub_Signed_Date, string Sub_Description, string Sub_Type, string Sub_Proposal_Date, string Sub_Sent_Date, string Sub_Due_Date, string Sub_Comments, string Markup_Cost_Type, string Markup_Percent, string Markup_Amount, string Pricing_Addon_Code, string Pricing_Addon_MU_Percent, string Pricing_Addon_MU_Amount, string Pricing_Addon_Phase, string Pricing_Addon_Cost_Type, string CR_Billing_Group_Code, string CR_Billing_Item_Code, string CR_Billing_Item_Description, string CR_Additional_Description, string CR_Unit_Price, string CR_Quantity, string CR_Revenue, string Proceed_Submitted_Date, string Proceed_Received_Date, string Rough_Estimate, string Quotation_Submitted_Date, string Quotation_Due_Date, string Requested_Days, string Approved_Days, string Default_Billing_Total, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ARChangeRequest", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Job_Number,
                        Customer_Code,
                        Change_Request_Number,
                        CR_Description,
                        CR_Status,
                        Cost_Reimbursable_Flag,
                        Origination_Date,
                        Approved_Date,
                        Fee_Percent,
                        Fee_Amount,
                        CR_Phase_Code,
                        CR_Cost_Type,
                        Change_Request_Quantity,
                        Change_Request_Hours,
                        Change_Request_Amount,
                        Subcontractor_Code,
                        Subcontract_Number,
                        Sub_Amount,
                        Sub_Bid_Group_Item_Code,
                        Sub_Bid_Item_Code,
                        Sub_Status,
                        Sub_Change_Order_Number,
                        Sub_Change_Order_Date,
                        Sub_Signed_Date,
                        Sub_Description,
                        Sub_Type,
                        Sub_Proposal_Date,
                        Sub_Sent_Date,
                        Sub_Due_Date,
                        Sub_Comments,
                        Markup_Cost_Type,
                        Markup_Percent,
                        Markup_Amount,
                        Pricing_Addon_Code,
                        Pricing_Addon_MU_Percent,
                        Pricing_Addon_MU_Amount,
                        Pricing_Addon_Phase,
                        Pricing_Addon_Cost_Type,
                        CR_Billing_Group_Code,
                        CR_Billing_Item_Code,
                        CR_Billing_Item_Description,
                        CR_Additional_Description,
                        CR_Unit_Price,
                        CR_Quantity,
                        CR_Revenue,
                        Proceed_Submitted_Date,
                        Proceed_Received_Date,
                        Rough_Estimate,
                        Quotation_Submitted_Date,
                        Quotation_Due_Date,
                        Requested_Days,
                        Approved_Days,
                        Default_Billing_Total}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndARChangeRequest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void ARChangeRequestAsync(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Customer_Code, string Change_Request_Number, string CR_Description, string CR_Status, string Cost_Reimbursable_Flag, string Origination_Date, string Approved_Date, string Fee_Percent, string Fee_Amount, string CR_Phase_Code, string CR_Cost_Type, string Change_Request_Quantity, string Change_Request_Hours, string Change_Request_Amount, string Subcontractor_Code, string Subcontract_Number, string Sub_Amount, string Sub_Bid_Group_Item_Code, string Sub_Bid_Item_Code, string Sub_Status, string Sub_Change_Order_Number, string Sub_Change_Order_Date, string Sub_Signed_Date, string Sub_Description, string Sub_Type, string Sub_Proposal_Date, string Sub_Sent_Date, string Sub_Due_Date, string Sub_Comments, string Markup_Cost_Type, string Markup_Percent, string Markup_Amount, string Pricing_Addon_Code, string Pricing_Addon_MU_Percent, string Pricing_Addon_MU_Amount, string Pricing_Addon_Phase, string Pricing_Addon_Cost_Type, string CR_Billing_Group_Code, string CR_Billing_Item_Code, string CR_Billing_Item_Description, string CR_Additional_Description, string CR_Unit_Price, string CR_Quantity, string CR_Revenue, string Proceed_Submitted_Date, string Proceed_Received_Date, string Rough_Estimate, string Quotation_Submitted_Date, string Quotation_Due_Date, string Requested_Days, string Approved_Days, string Default_Billing_Total) {
            this.ARChangeRequestAsync(Authorization_ID, GUID, Company_Code, Job_Number, Customer_Code, Change_Request_Number, CR_Description, CR_Status, Cost_Reimbursable_Flag, Origination_Date, Approved_Date, Fee_Percent, Fee_Amount, CR_Phase_Code, CR_Cost_Type, Change_Request_Quantity, Change_Request_Hours, Change_Request_Amount, Subcontractor_Code, Subcontract_Number, Sub_Amount, Sub_Bid_Group_Item_Code, Sub_Bid_Item_Code, Sub_Status, Sub_Change_Order_Number, Sub_Change_Order_Date, Sub_Signed_Date, Sub_Description, Sub_Type, Sub_Proposal_Date, Sub_Sent_Date, Sub_Due_Date, Sub_Comments, Markup_Cost_Type, Markup_Percent, Markup_Amount, Pricing_Addon_Code, Pricing_Addon_MU_Percent, Pricing_Addon_MU_Amount, Pricing_Addon_Phase, Pricing_Addon_Cost_Type, CR_Billing_Group_Code, CR_Billing_Item_Code, CR_Billing_Item_Description, CR_Additional_Description, CR_Unit_Price, CR_Quantity, CR_Revenue, Proceed_Submitted_Date, Proceed_Received_Date, Rough_Estimate, Quotation_Submitted_Date, Quotation_Due_Date, Requested_Days, Approved_Days, Default_Billing_Total, null);
        }
        
        public void ARChangeRequestAsync(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Customer_Code, string Change_Request_Number, string CR_Description, string CR_Status, string Cost_Reimbursable_Flag, string Origination_Date, string Approved_Date, string Fee_Percent, string Fee_Amount, string CR_Phase_Code, string CR_Cost_Type, string Change_Request_Quantity, string Change_Request_Hours, string Change_Request_Amount, string Subcontractor_Code, string Subcontract_Number, string Sub_Amount, string Sub_Bid_Group_Item_Code, string Sub_Bid_Item_Code, string Sub_Status, string Sub_Change_Order_Number, string Sub_Change_Order_Date, string Sub_Signed_Date, string Sub_Description, string Sub_Type, string Sub_Proposal_Date, string Sub_Sent_Date, string Sub_Due_Date, string Sub_Comments, string Markup_Cost_Type, string Markup_Percent, string Markup_Amount, string Pricing_Addon_Code, string Pricing_Addon_MU_Percent, string Pricing_Addon_MU_Amount, string Pricing_Addon_Phase, string Pricing_Addon_Cost_Type, string CR_Billing_Group_Code, string CR_Billing_Item_Code, string CR_Billing_Item_Description, string CR_Additional_Description, string CR_Unit_Price, string CR_Quantity, string CR_Revenue, string Proceed_Submitted_Date, string Proceed_Received_Date, string Rough_Estimate, string Quotation_Submitted_Date, string Quotation_Due_Date, string Requested_Days, string Approved_Days, string Default_Billing_Total, object userState) {
            if ((this.ARChangeRequestOperationCompleted == null)) {
                this.ARChangeRequestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnARChangeRequestOperationCompleted);
            }
            this.InvokeAsync("ARChangeRequest", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Job_Number,
                        Customer_Code,
                        Change_Request_Number,
                        CR_Description,
                        CR_Status,
                        Cost_Reimbursable_Flag,
                        Origination_Date,
                        Approved_Date,
                        Fee_Percent,
                        Fee_Amount,
                        CR_Phase_Code,
                        CR_Cost_Type,
                        Change_Request_Quantity,
                        Change_Request_Hours,
                        Change_Request_Amount,
                        Subcontractor_Code,
                        Subcontract_Number,
                        Sub_Amount,
                        Sub_Bid_Group_Item_Code,
                        Sub_Bid_Item_Code,
                        Sub_Status,
                        Sub_Change_Order_Number,
                        Sub_Change_Order_Date,
                        Sub_Signed_Date,
                        Sub_Description,
                        Sub_Type,
                        Sub_Proposal_Date,
                        Sub_Sent_Date,
                        Sub_Due_Date,
                        Sub_Comments,
                        Markup_Cost_Type,
                        Markup_Percent,
                        Markup_Amount,
                        Pricing_Addon_Code,
                        Pricing_Addon_MU_Percent,
                        Pricing_Addon_MU_Amount,
                        Pricing_Addon_Phase,
                        Pricing_Addon_Cost_Type,
                        CR_Billing_Group_Code,
                        CR_Billing_Item_Code,
                        CR_Billing_Item_Description,
                        CR_Additional_Description,
                        CR_Unit_Price,
                        CR_Quantity,
                        CR_Revenue,
                        Proceed_Submitted_Date,
                        Proceed_Received_Date,
                        Rough_Estimate,
                        Quotation_Submitted_Date,
                        Quotation_Due_Date,
                        Requested_Days,
                        Approved_Days,
                        Default_Billing_Total}, this.ARChangeRequestOperationCompleted, userState);
        }
        
        private void OnARChangeRequestOperationCompleted(object arg) {
            if ((this.ARChangeRequestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ARChangeRequestCompleted(this, new ARChangeRequestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ARChangeRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal ARChangeRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CustomerBilltoSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class CustomerBilltoService : System.Web.Services.Protocols.SoapHttpClientProtocol, Velrilin.Attachments.Spectrum.DataExchange.IAuthenticatedService {
        public CustomerBilltoService(string rootUrl) {
            this.Url = rootUrl?.Trim() + "/ws/CustomerBillto";
        }
        public string AuthenticationToken { get; set; }
        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers) {
            headers.Add("Authorization", "Bearer " + AuthenticationToken);
        }
    
        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            var r = base.GetWebRequest(uri);
            SetAuthenticationHeader(r.Headers);
            return r;
        }
    
        private System.Threading.SendOrPostCallback CustomerBilltoOperationCompleted;
        
        public event CustomerBilltoCompletedEventHandler CustomerBilltoCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://erp-sandbox.example:8482/ws/CustomerBillto", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] CustomerBillto([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Billto_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltName, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltPhone, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltFax, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltAddr1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltAddr2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltCity, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltState, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltZip, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltCountry, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltContact, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string AltEmail, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Remark, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Status) {
            object[] results = this.Invoke("CustomerBillto", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Customer_Code,
                        Billto_Code,
                        AltName,
                        AltPhone,
                        AltFax,
                        AltAddr1,
                        AltAddr2,
                        AltCity,
                        AltState,
                        AltZip,
                        AltCountry,
                        AltContact,
                        AltEmail,
                        Remark,
                        Status});
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public System.IAsyncResult BeginCustomerBillto(string Authorization_ID, string GUID, string Company_Code, string Customer_Code, string Billto_Code, string AltName, string AltPhone, string AltFax, string AltAddr1, string AltAddr2, string AltCity, string AltState, string AltZip, string AltCountry, string AltContact, string AltEmail, string Remark, string Status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CustomerBillto", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Customer_Code,
                        Billto_Code,
                        AltName,
                        AltPhone,
                        AltFax,
                        AltAddr1,
                        AltAddr2,
                        AltCity,
                        AltState,
                        AltZip,
                        AltCountry,
                        AltContact,
                        AltEmail,
                        Remark,
                        Status}, callback, asyncState);
        }
        
        public System.Xml.XmlElement[] EndCustomerBillto(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }
        
        public void CustomerBilltoAsync(string Authorization_ID, string GUID, string Company_Code, string Customer_Code, string Billto_Code, string AltName, string AltPhone, string AltFax, string AltAddr1, string AltAddr2, string AltCity, string AltState, string AltZip, string AltCountry, string AltContact, string AltEmail, string Remark, string Status) {
            this.CustomerBilltoAsync(Authorization_ID, GUID, Company_Code, Customer_Code, Billto_Code, AltName, AltPhone, AltFax, AltAddr1, AltAddr2, AltCity, AltState, AltZip, AltCountry, AltContact, AltEmail, Remark, Status, null);
        }
        
        public void CustomerBilltoAsync(string Authorization_ID, string GUID, string Company_Code, string Customer_Code, string Billto_Code, string AltName, string AltPhone, string AltFax, string AltAddr1, string AltAddr2, string AltCity, string AltState, string AltZip, string AltCountry, string AltContact, string AltEmail, string Remark, string Status, object userState) {
            if ((this.CustomerBilltoOperationCompleted == null)) {
                this.CustomerBilltoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCustomerBilltoOperationCompleted);
            }
            this.InvokeAsync("CustomerBillto", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Customer_Code,
                        Billto_Code,
                        AltName,
                        AltPhone,
                        AltFax,
                        AltAddr1,
                        AltAddr2,
                        AltCity,
                        AltState,
                        AltZip,
                        AltCountry,
                        AltContact,
                        AltEmail,
                        Remark,
                        Status}, this.CustomerBilltoOperationCompleted, userState);
        }
        
        private void OnCustomerBilltoOperationCompleted(object arg) {
            if ((this.CustomerBilltoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CustomerBilltoCompleted(this, new CustomerBilltoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerBilltoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal CustomerBilltoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
