namespace Velrilin.Attachments.Spectrum.DataExchange.AR.ChangeOrder {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ARChangeOrderSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class ARChangeOrderService : System.Web.Services.Protocols.SoapHttpClientProtocol, IAuthenticatedService {
        private System.Threading.SendOrPostCallback ARChangeOrderOperationCompleted;

        public ARChangeOrderService(string rootUrl) {
            this.Url = rootUrl?.Trim() + "/ws/ARChangeOrder";
        }

        public string AuthenticationToken { get; set; }

        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers) {
            headers.Add("Authorization", "Bearer " + AuthenticationToken);
        }

        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            var req = base.GetWebRequest(uri);
            SetAuthenticationHeader(req.Headers);
            return req;
        }

        public event ARChangeOrderCompletedEventHandler ARChangeOrderCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum14-sandbox.dexterchaney.com:8482/ws/ARChangeOrder", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlElement[] ARChangeOrder([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Change_Order_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Status_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Change_Order_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Approved_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Approved_Days, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fee_Percent, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fee_Amount, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Change_Request_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CO_Billing_Group_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string CO_Billing_Item_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Additional_Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Unit_Price, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Quantity, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Revenue) {
            object[] results = this.Invoke("ARChangeOrder", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Job_Number,
                        Customer_Code,
                        Change_Order_Number,
                        Description,
                        Status_Code,
                        Change_Order_Date,
                        Approved_Date,
                        Approved_Days,
                        Fee_Percent,
                        Fee_Amount,
                        Change_Request_Number,
                        CO_Billing_Group_Code,
                        CO_Billing_Item_Code,
                        Additional_Description,
                        Unit_Price,
                        Quantity,
                        Revenue});
            return ((System.Xml.XmlElement[])(results[0]));
        }

        public System.IAsyncResult BeginARChangeOrder(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Customer_Code, string Change_Order_Number, string Description, string Status_Code, string Change_Order_Date, string Approved_Date, string Approved_Days, string Fee_Percent, string Fee_Amount, string Change_Request_Number, string CO_Billing_Group_Code, string CO_Billing_Item_Code, string Additional_Description, string Unit_Price, string Quantity, string Revenue, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ARChangeOrder", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Job_Number,
                        Customer_Code,
                        Change_Order_Number,
                        Description,
                        Status_Code,
                        Change_Order_Date,
                        Approved_Date,
                        Approved_Days,
                        Fee_Percent,
                        Fee_Amount,
                        Change_Request_Number,
                        CO_Billing_Group_Code,
                        CO_Billing_Item_Code,
                        Additional_Description,
                        Unit_Price,
                        Quantity,
                        Revenue}, callback, asyncState);
        }

        public System.Xml.XmlElement[] EndARChangeOrder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }

        public void ARChangeOrderAsync(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Customer_Code, string Change_Order_Number, string Description, string Status_Code, string Change_Order_Date, string Approved_Date, string Approved_Days, string Fee_Percent, string Fee_Amount, string Change_Request_Number, string CO_Billing_Group_Code, string CO_Billing_Item_Code, string Additional_Description, string Unit_Price, string Quantity, string Revenue) {
            this.ARChangeOrderAsync(Authorization_ID, GUID, Company_Code, Job_Number, Customer_Code, Change_Order_Number, Description, Status_Code, Change_Order_Date, Approved_Date, Approved_Days, Fee_Percent, Fee_Amount, Change_Request_Number, CO_Billing_Group_Code, CO_Billing_Item_Code, Additional_Description, Unit_Price, Quantity, Revenue, null);
        }

        public void ARChangeOrderAsync(string Authorization_ID, string GUID, string Company_Code, string Job_Number, string Customer_Code, string Change_Order_Number, string Description, string Status_Code, string Change_Order_Date, string Approved_Date, string Approved_Days, string Fee_Percent, string Fee_Amount, string Change_Request_Number, string CO_Billing_Group_Code, string CO_Billing_Item_Code, string Additional_Description, string Unit_Price, string Quantity, string Revenue, object userState) {
            if ((this.ARChangeOrderOperationCompleted == null)) {
                this.ARChangeOrderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnARChangeOrderOperationCompleted);
            }
            this.InvokeAsync("ARChangeOrder", new object[] {
                        Authorization_ID,
                        GUID,
                        Company_Code,
                        Job_Number,
                        Customer_Code,
                        Change_Order_Number,
                        Description,
                        Status_Code,
                        Change_Order_Date,
                        Approved_Date,
                        Approved_Days,
                        Fee_Percent,
                        Fee_Amount,
                        Change_Request_Number,
                        CO_Billing_Group_Code,
                        CO_Billing_Item_Code,
                        Additional_Description,
                        Unit_Price,
                        Quantity,
                        Revenue}, this.ARChangeOrderOperationCompleted, userState);
        }

        private void OnARChangeOrderOperationCompleted(object arg) {
            if ((this.ARChangeOrderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ARChangeOrderCompleted(this, new ARChangeOrderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ARChangeOrderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal ARChangeOrderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
