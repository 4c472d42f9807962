using Velrilin.Attachments.Spectrum.DataExchange;

namespace Velrilin.Attachments.Spectrum.Api.IC.InventoryItems
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "AddInv_ReqSoapBinding", Namespace = "http://www.northgate-is.com/proiv/webservices/wsdl")]
    public class AddInv_ReqService : System.Web.Services.Protocols.SoapHttpClientProtocol, IAuthenticatedService
    {
        public string AuthenticationToken { get; set; }

        public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers)
        {
            headers.Add("Authorization", "Bearer " + AuthenticationToken);
        }

        protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
        {
            var webRequest = base.GetWebRequest(uri);

            SetAuthenticationHeader(webRequest.Headers);

            return webRequest;
        }

        private System.Threading.SendOrPostCallback AddInv_ReqOperationCompleted;

        /// <remarks/>
        public AddInv_ReqService(string rootUrl)
        {
            this.Url = rootUrl?.Trim() + "/ws/AddInv_Req";
        }

        /// <remarks/>
        public event AddInv_ReqCompletedEventHandler AddInv_ReqCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://soap-host.example:8482/ws/AddInv_Req", RequestNamespace = "http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace = "http://www.northgate-is.com/proiv/webservices/types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public System.Xml.XmlElement[] AddInv_Req([System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Item_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Item_Description, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Item_Category, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string ABC_Class, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Alternate_Item_Code1, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Standard_Cost, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Unit_Of_Measure_Conversion, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Purchase_Unit_Of_Measure1, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_List1, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_List2, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_List3, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_List4, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_List5, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Price_Per_Factor, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Sell_Unit_Of_Measure2, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vendor_Part_Number, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vendor_Code_List1, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Vendor_Code_List2, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Markup_Price, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Phase_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Type, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Default_Cost_Category, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Discount_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Unit_Weight, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Taxable_Flag, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Use_Tax_Flag, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Commission_Flag, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Mix_Flag, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Status_Discontinue_Flag, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Date_Discontinued, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Warehouse_Code, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Location, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Reorder_Point, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Reorder_Quantity, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Exclude_SI_Ticket, [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string Exclude_SI_Freight)
        {
            object[] results = this.Invoke("AddInv_Req", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Item_Code,
                    Item_Description,
                    Item_Category,
                    ABC_Class,
                    Alternate_Item_Code1,
                    Standard_Cost,
                    Unit_Of_Measure_Conversion,
                    Purchase_Unit_Of_Measure1,
                    Price_List1,
                    Price_List2,
                    Price_List3,
                    Price_List4,
                    Price_List5,
                    Price_Per_Factor,
                    Sell_Unit_Of_Measure2,
                    Vendor_Part_Number,
                    Vendor_Code_List1,
                    Vendor_Code_List2,
                    Markup_Price,
                    Phase_Code,
                    Cost_Type,
                    Default_Cost_Category,
                    Discount_Code,
                    Unit_Weight,
                    Taxable_Flag,
                    Use_Tax_Flag,
                    Commission_Flag,
                    Mix_Flag,
                    Status_Discontinue_Flag,
                    Date_Discontinued,
                    Warehouse_Code,
                    Location,
                    Reorder_Point,
                    Reorder_Quantity,
                    Exclude_SI_Ticket,
                    Exclude_SI_Freight});
            return ((System.Xml.XmlElement[])(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginAddInv_Req(string Authorization_ID, string GUID, string Company_Code, string Item_Code, string Item_Description, string Item_Category, string ABC_Class, string Alternate_Item_Code1, string Standard_Cost, string Unit_Of_Measure_Conversion, string Purchase_Unit_Of_Measure1, string Price_List1, string Price_List2, string Price_List3, string Price_List4, string Price_List5, string Price_Per_Factor, string Sell_Unit_Of_Measure2, string Vendor_Part_Number, string Vendor_Code_List1, string Vendor_Code_List2, string Markup_Price, string Phase_Code, string Cost_Type, string Default_Cost_Category, string Discount_Code, string Unit_Weight, string Taxable_Flag, string Use_Tax_Flag, string Commission_Flag, string Mix_Flag, string Status_Discontinue_Flag, string Date_Discontinued, string Warehouse_Code, string Location, string Reorder_Point, string Reorder_Quantity, string Exclude_SI_Ticket, string Exclude_SI_Freight, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("AddInv_Req", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Item_Code,
                    Item_Description,
                    Item_Category,
                    ABC_Class,
                    Alternate_Item_Code1,
                    Standard_Cost,
                    Unit_Of_Measure_Conversion,
                    Purchase_Unit_Of_Measure1,
                    Price_List1,
                    Price_List2,
                    Price_List3,
                    Price_List4,
                    Price_List5,
                    Price_Per_Factor,
                    Sell_Unit_Of_Measure2,
                    Vendor_Part_Number,
                    Vendor_Code_List1,
                    Vendor_Code_List2,
                    Markup_Price,
                    Phase_Code,
                    Cost_Type,
                    Default_Cost_Category,
                    Discount_Code,
                    Unit_Weight,
                    Taxable_Flag,
                    Use_Tax_Flag,
                    Commission_Flag,
                    Mix_Flag,
                    Status_Discontinue_Flag,
                    Date_Discontinued,
                    Warehouse_Code,
                    Location,
                    Reorder_Point,
                    Reorder_Quantity,
                    Exclude_SI_Ticket,
                    Exclude_SI_Freight}, callback, asyncState);
        }

        /// <remarks/>
        public System.Xml.XmlElement[] EndAddInv_Req(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlElement[])(results[0]));
        }

        /// <remarks/>
        public void AddInv_ReqAsync(string Authorization_ID, string GUID, string Company_Code, string Item_Code, string Item_Description, string Item_Category, string ABC_Class, string Alternate_Item_Code1, string Standard_Cost, string Unit_Of_Measure_Conversion, string Purchase_Unit_Of_Measure1, string Price_List1, string Price_List2, string Price_List3, string Price_List4, string Price_List5, string Price_Per_Factor, string Sell_Unit_Of_Measure2, string Vendor_Part_Number, string Vendor_Code_List1, string Vendor_Code_List2, string Markup_Price, string Phase_Code, string Cost_Type, string Default_Cost_Category, string Discount_Code, string Unit_Weight, string Taxable_Flag, string Use_Tax_Flag, string Commission_Flag, string Mix_Flag, string Status_Discontinue_Flag, string Date_Discontinued, string Warehouse_Code, string Location, string Reorder_Point, string Reorder_Quantity, string Exclude_SI_Ticket, string Exclude_SI_Freight)
        {
            this.AddInv_ReqAsync(Authorization_ID, GUID, Company_Code, Item_Code, Item_Description, Item_Category, ABC_Class, Alternate_Item_Code1, Standard_Cost, Unit_Of_Measure_Conversion, Purchase_Unit_Of_Measure1, Price_List1, Price_List2, Price_List3, Price_List4, Price_List5, Price_Per_Factor, Sell_Unit_Of_Measure2, Vendor_Part_Number, Vendor_Code_List1, Vendor_Code_List2, Markup_Price, Phase_Code, Cost_Type, Default_Cost_Category, Discount_Code, Unit_Weight, Taxable_Flag, Use_Tax_Flag, Commission_Flag, Mix_Flag, Status_Discontinue_Flag, Date_Discontinued, Warehouse_Code, Location, Reorder_Point, Reorder_Quantity, Exclude_SI_Ticket, Exclude_SI_Freight, null);
        }

        /// <remarks/>
        public void AddInv_ReqAsync(string Authorization_ID, string GUID, string Company_Code, string Item_Code, string Item_Description, string Item_Category, string ABC_Class, string Alternate_Item_Code1, string Standard_Cost, string Unit_Of_Measure_Conversion, string Purchase_Unit_Of_Measure1, string Price_List1, string Price_List2, string Price_List3, string Price_List4, string Price_List5, string Price_Per_Factor, string Sell_Unit_Of_Measure2, string Vendor_Part_Number, string Vendor_Code_List1, string Vendor_Code_List2, string Markup_Price, string Phase_Code, string Cost_Type, string Default_Cost_Category, string Discount_Code, string Unit_Weight, string Taxable_Flag, string Use_Tax_Flag, string Commission_Flag, string Mix_Flag, string Status_Discontinue_Flag, string Date_Discontinued, string Warehouse_Code, string Location, string Reorder_Point, string Reorder_Quantity, string Exclude_SI_Ticket, string Exclude_SI_Freight, object userState)
        {
            if ((this.AddInv_ReqOperationCompleted == null))
            {
                this.AddInv_ReqOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddInv_ReqOperationCompleted);
            }
            this.InvokeAsync("AddInv_Req", new object[] {
                    Authorization_ID,
                    GUID,
                    Company_Code,
                    Item_Code,
                    Item_Description,
                    Item_Category,
                    ABC_Class,
                    Alternate_Item_Code1,
                    Standard_Cost,
                    Unit_Of_Measure_Conversion,
                    Purchase_Unit_Of_Measure1,
                    Price_List1,
                    Price_List2,
                    Price_List3,
                    Price_List4,
                    Price_List5,
                    Price_Per_Factor,
                    Sell_Unit_Of_Measure2,
                    Vendor_Part_Number,
                    Vendor_Code_List1,
                    Vendor_Code_List2,
                    Markup_Price,
                    Phase_Code,
                    Cost_Type,
                    Default_Cost_Category,
                    Discount_Code,
                    Unit_Weight,
                    Taxable_Flag,
                    Use_Tax_Flag,
                    Commission_Flag,
                    Mix_Flag,
                    Status_Discontinue_Flag,
                    Date_Discontinued,
                    Warehouse_Code,
                    Location,
                    Reorder_Point,
                    Reorder_Quantity,
                    Exclude_SI_Ticket,
                    Exclude_SI_Freight}, this.AddInv_ReqOperationCompleted, userState);
        }

        private void OnAddInv_ReqOperationCompleted(object arg)
        {
            if ((this.AddInv_ReqCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddInv_ReqCompleted(this, new AddInv_ReqCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddInv_ReqCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal AddInv_ReqCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <remarks/>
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
