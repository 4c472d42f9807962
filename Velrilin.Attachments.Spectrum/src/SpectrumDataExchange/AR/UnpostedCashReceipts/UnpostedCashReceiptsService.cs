namespace Velrilin.Attachments.Spectrum.SpectrumDataExchange.AR.UnpostedCashReceipts
{
	using System.Web.Services;
	using System.ComponentModel;
	using System.Web.Services.Protocols;
	using System;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System.Xml;

	using Velrilin.Attachments.Spectrum.DataExchange;


	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name = "AddCash_ReceiptsSoapBinding", Namespace = "http://www.northgate-is.com/proiv/webservices/wsdl")]
	public class UnpostedCashReceiptsAddService : System.Web.Services.Protocols.SoapHttpClientProtocol, IAuthenticatedService
	{
		private System.Threading.SendOrPostCallback AddCash_ReceiptsOperationCompleted;

        public UnpostedCashReceiptsAddService(string rootUrl)
        {
            this.Url = rootUrl?.Trim() + "/ws/AddCash_Receipts";
        }

        public string AuthenticationToken { get; set; }
        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers)
        {
            headers.Add("Authorization", "Bearer " + AuthenticationToken);
        }
        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.WebRequest request = base.GetWebRequest(uri);
            SetAuthenticationHeader(request.Headers);
            return request;
        }

        public event UnpostedCashReceiptsAddCompletedEventHandler AddCash_ReceiptsCompleted;

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://spectrum-sandbox.example:8482/ws/AddCash_Receipts", RequestNamespace = "http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace = "http://www.northgate-is.com/proiv/webservices/types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
		public System.Xml.XmlElement[] AddCash_Receipts(
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Batch_Code,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Customer_Code,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Code,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Reference_Number,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Reference_Date,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transaction_Amount,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string ABA_Number,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Invoice_Number,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Invoice_Type,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Payment_Amount,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Discount_Taken,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center_Header,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Payer_Name,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Misc_Cash_Remark,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GL_Account,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Remark,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Job_Number,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Code,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Category_Code,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string PM_Work_Order,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center_Detail,
				[System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Overpayment_Flag)
		{
			object[] results = this.Invoke("AddCash_Receipts", new object[] {
						Authorization_ID,
						GUID,
						Company_Code,
						Batch_Code,
						Customer_Code,
						Transaction_Code,
						Reference_Number,
						Reference_Date,
						Transaction_Amount,
						ABA_Number,
						Invoice_Number,
						Invoice_Type,
						Payment_Amount,
						Discount_Taken,
						Cost_Center_Header,
						Payer_Name,
						Misc_Cash_Remark,
						GL_Account,
						Remark,
						Job_Number,
						Phase_Code,
						Cost_Type,
						Equipment_Code,
						Cost_Category_Code,
						PM_Work_Order,
						Cost_Center_Detail,
						Overpayment_Flag});
			return ((System.Xml.XmlElement[])(results[0]));
		}

		public System.IAsyncResult BeginAddCash_Receipts(string Authorization_ID, string GUID, string Company_Code, string Batch_Code, string Customer_Code, string Transaction_Code, string Reference_Number, string Reference_Date, string Transaction_Amount, string ABA_Number, string Invoice_Number, string Invoice_Type, string Payment_Amount, string Discount_Taken, string Cost_Center_Header, string Payer_Name, string Misc_Cash_Remark, string GL_Account, string Remark, string Job_Number, string Phase_Code, string Cost_Type, string Equipment_Code, string Cost_Category_Code, string PM_Work_Order, string Cost_Center_Detail, string Overpayment_Flag, System.AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("AddCash_Receipts", new object[] {
						Authorization_ID,
						GUID,
						Company_Code,
						Batch_Code,
						Customer_Code,
						Transaction_Code,
						Reference_Number,
						Reference_Date,
						Transaction_Amount,
						ABA_Number,
						Invoice_Number,
						Invoice_Type,
						Payment_Amount,
						Discount_Taken,
						Cost_Center_Header,
						Payer_Name,
						Misc_Cash_Remark,
						GL_Account,
						Remark,
						Job_Number,
						Phase_Code,
						Cost_Type,
						Equipment_Code,
						Cost_Category_Code,
						PM_Work_Order,
						Cost_Center_Detail,
						Overpayment_Flag}, callback, asyncState);
		}

		public System.Xml.XmlElement[] EndAddCash_Receipts(System.IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return ((System.Xml.XmlElement[])(results[0]));
		}

		public void AddCash_ReceiptsAsync(string Authorization_ID, string GUID, string Company_Code, string Batch_Code, string Customer_Code, string Transaction_Code, string Reference_Number, string Reference_Date, string Transaction_Amount, string ABA_Number, string Invoice_Number, string Invoice_Type, string Payment_Amount, string Discount_Taken, string Cost_Center_Header, string Payer_Name, string Misc_Cash_Remark, string GL_Account, string Remark, string Job_Number, string Phase_Code, string Cost_Type, string Equipment_Code, string Cost_Category_Code, string PM_Work_Order, string Cost_Center_Detail, string Overpayment_Flag)
		{
			this.AddCash_ReceiptsAsync(Authorization_ID, GUID, Company_Code, Batch_Code, Customer_Code, Transaction_Code, Reference_Number, Reference_Date, Transaction_Amount, ABA_Number, Invoice_Number, Invoice_Type, Payment_Amount, Discount_Taken, Cost_Center_Header, Payer_Name, Misc_Cash_Remark, GL_Account, Remark, Job_Number, Phase_Code, Cost_Type, Equipment_Code, Cost_Category_Code, PM_Work_Order, Cost_Center_Detail, Overpayment_Flag, null);
		}

		public void AddCash_ReceiptsAsync(string Authorization_ID, string GUID, string Company_Code, string Batch_Code, string Customer_Code, string Transaction_Code, string Reference_Number, string Reference_Date, string Transaction_Amount, string ABA_Number, string Invoice_Number, string Invoice_Type, string Payment_Amount, string Discount_Taken, string Cost_Center_Header, string Payer_Name, string Misc_Cash_Remark, string GL_Account, string Remark, string Job_Number, string Phase_Code, string Cost_Type, string Equipment_Code, string Cost_Category_Code, string PM_Work_Order, string Cost_Center_Detail, string Overpayment_Flag, object userState)
		{
			if ((this.AddCash_ReceiptsOperationCompleted == null))
			{
				this.AddCash_ReceiptsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddCash_ReceiptsOperationCompleted);
			}
			this.InvokeAsync("AddCash_Receipts", new object[] {
						Authorization_ID,
						GUID,
						Company_Code,
						Batch_Code,
						Customer_Code,
						Transaction_Code,
						Reference_Number,
						Reference_Date,
						Transaction_Amount,
						ABA_Number,
						Invoice_Number,
						Invoice_Type,
						Payment_Amount,
						Discount_Taken,
						Cost_Center_Header,
						Payer_Name,
						Misc_Cash_Remark,
						GL_Account,
						Remark,
						Job_Number,
						Phase_Code,
						Cost_Type,
						Equipment_Code,
						Cost_Category_Code,
						PM_Work_Order,
						Cost_Center_Detail,
						Overpayment_Flag}, this.AddCash_ReceiptsOperationCompleted, userState);
		}

		private void OnAddCash_ReceiptsOperationCompleted(object arg)
		{
            if ((this.AddCash_ReceiptsCompleted != null))
			{
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AddCash_ReceiptsCompleted(this, new UnpostedCashReceiptsAddCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
        
        new public void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
	public delegate void UnpostedCashReceiptsAddCompletedEventHandler(object sender, UnpostedCashReceiptsAddCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class UnpostedCashReceiptsAddCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{

		private object[] results;

		internal UnpostedCashReceiptsAddCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Xml.XmlElement[] Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return ((System.Xml.XmlElement[])(this.results[0]));
			}
		}
	}
}
