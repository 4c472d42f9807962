namespace Velrilin.Attachments.Spectrum.DataExchange.EC.Equipment {
					[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
					[System.Diagnostics.DebuggerStepThroughAttribute()]
					[System.ComponentModel.DesignerCategoryAttribute("code")]
					[System.Web.Services.WebServiceBindingAttribute(Name="AddEquip_ReqSoapBinding", Namespace="http://www.northgate-is.com/proiv/webservices/wsdl")]
					public class AddEquip_ReqService : System.Web.Services.Protocols.SoapHttpClientProtocol, IAuthenticatedService {
    
					    private System.Threading.SendOrPostCallback AddEquip_ReqOperationCompleted;
					    
						public AddEquip_ReqService(string rootUrl) {
							this.Url = rootUrl?.Trim() + "/ws/AddEquip_Req";
						}

						public string AuthenticationToken { get; set; }
						public void SetAuthenticationHeader(System.Net.WebHeaderCollection headers) {
							headers.Add("Authorization", "Bearer " + AuthenticationToken);
						}
						
						protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
							System.Net.WebRequest request = base.GetWebRequest(uri);
							this.SetAuthenticationHeader(request.Headers);
							return request;
						}
    
					    public event AddEquip_ReqCompletedEventHandler AddEquip_ReqCompleted;
					    
					    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://erp-sandbox.example:8482/ws/AddEquip_Req", RequestNamespace="http://www.northgate-is.com/proiv/webservices/types", ResponseNamespace="http://www.northgate-is.com/proiv/webservices/types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
					    [return: System.Xml.Serialization.XmlArrayAttribute("returnArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
					    [return: System.Xml.Serialization.XmlArrayItemAttribute("returnData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
					    public System.Xml.XmlElement[] AddEquip_Req([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Authorization_ID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string GUID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Company_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Division_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Description, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Year, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Make, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Model, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Serial_Number, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string On_Road_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Meter_Type, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Fuel_Oil_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Capacity, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Gross_Weight, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Scale_Weight, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Owned_Flag, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Condition_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Billing_Rate_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Last_Job, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Wage_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Union_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Status, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Purchase_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Purchased_From, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Purchase_Cost, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Last_Meter, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Last_Meter_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Engine_Make, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Engine_Model, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transmission_Make, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Transmission_Model, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Power_Axle_Make, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Power_Axle_Model, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Tire_Code_1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Tire_Code_2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Yard_Code, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Location, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_RFID, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_GPS, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Meter_Type2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Meter_Type3, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Meter_Type4, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Meter_Desc1, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Meter_Desc2, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Meter_Desc3, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Meter_Desc4, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Engine_Yr, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Trans_Yr, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Power_Axle1_Yr, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Power_Axle2_Yr, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Power_Axle2_Make, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Power_Axle2_Model, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Power_Axle3_Yr, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Power_Axle3_Make, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Power_Axle3_Model, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Height, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Width, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Length, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Dim_UOM, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Weight_UOM, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Weight_Class, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Retired, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Sold, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Sell_Price, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Sell_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Equipment_Sell_To, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Market_Value, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Entry_Date, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string Cost_Center) {
					        object[] results = this.Invoke("AddEquip_Req", new object[] {
					                    Authorization_ID,
					                    GUID,
					                    Company_Code,
					                    Equipment_Code,
					                    Division_Code,
					                    Equipment_Type,
					                    Description,
					                    Year,
					                    Equipment_Make,
					                    Equipment_Model,
					                    Serial_Number,
					                    On_Road_Code,
					                    Meter_Type,
					                    Fuel_Oil_Code,
					                    Capacity,
					                    Gross_Weight,
					                    Scale_Weight,
					                    Owned_Flag,
					                    Condition_Code,
					                    Billing_Rate_Code,
					                    Last_Job,
					                    Wage_Code,
					                    Union_Code,
					                    Equipment_Status,
					                    Purchase_Date,
					                    Purchased_From,
					                    Purchase_Cost,
					                    Last_Meter,
					                    Last_Meter_Date,
					                    Engine_Make,
					                    Engine_Model,
					                    Transmission_Make,
					                    Transmission_Model,
					                    Power_Axle_Make,
					                    Power_Axle_Model,
					                    Tire_Code_1,
					                    Tire_Code_2,
					                    Yard_Code,
					                    Location,
					                    Equipment_RFID,
					                    Equipment_GPS,
					                    Equipment_Meter_Type2,
					                    Equipment_Meter_Type3,
					                    Equipment_Meter_Type4,
					                    Equipment_Meter_Desc1,
					                    Equipment_Meter_Desc2,
					                    Equipment_Meter_Desc3,
					                    Equipment_Meter_Desc4,
					                    Equipment_Engine_Yr,
					                    Equipment_Trans_Yr,
					                    Equipment_Power_Axle1_Yr,
					                    Equipment_Power_Axle2_Yr,
					                    Equipment_Power_Axle2_Make,
					                    Equipment_Power_Axle2_Model,
					                    Equipment_Power_Axle3_Yr,
					                    Equipment_Power_Axle3_Make,
					                    Equipment_Power_Axle3_Model,
					                    Equipment_Height,
					                    Equipment_Width,
					                    Equipment_Length,
					                    Equipment_Dim_UOM,
					                    Equipment_Weight_UOM,
					                    Equipment_Weight_Class,
					                    Equipment_Retired,
					                    Equipment_Sold,
					                    Equipment_Sell_Price,
					                    Equipment_Sell_Date,
					                    Equipment_Sell_To,
					                    Market_Value,
					                    Entry_Date,
					                    Cost_Center});
					        return ((System.Xml.XmlElement[])(results[0]));
					    }
    
					    public System.IAsyncResult BeginAddEquip_Req(string Authorization_ID, string GUID, string Company_Code, string Equipment_Code, string Division_Code, string Equipment_Type, string Description, string Year, string Equipment_Make, string Equipment_Model, string Serial_Number, string On_Road_Code, string Meter_Type, string Fuel_Oil_Code, string Capacity, string Gross_Weight, string Scale_Weight, string Owned_Flag, string Condition_Code, string Billing_Rate_Code, string Last_Job, string Wage_Code, string Union_Code, string Equipment_Status, string Purchase_Date, string Purchased_From, string Purchase_Cost, string Last_Meter, string Last_Meter_Date, string Engine_Make, string Engine_Model, string Transmission_Make, string Transmission_Model, string Power_Axle_Make, string Power_Axle_Model, string Tire_Code_1, string Tire_Code_2, string Yard_Code, string Location, string Equipment_RFID, string Equipment_GPS, string Equipment_Meter_Type2, string Equipment_Meter_Type3, string Equipment_Meter_Type4, string Equipment_Meter_Desc1, string Equipment_Meter_Desc2, string Equipment_Meter_Desc3, string Equipment_Meter_Desc4, string Equipment_Engine_Yr, string Equipment_Trans_Yr, string Equipment_Power_Axle1_Yr, string Equipment_Power_Axle2_Yr, string Equipment_Power_Axle2_Make, string Equipment_Power_Axle2_Model, string Equipment_Power_Axle3_Yr, string Equipment_Power_Axle3_Make, string Equipment_Power_Axle3_Model, string Equipment_Height, string Equipment_Width, string Equipment_Length, string Equipment_Dim_UOM, string Equipment_Weight_UOM, string Equipment_Weight_Class, string Equipment_Retired, string Equipment_Sold, string Equipment_Sell_Price, string Equipment_Sell_Date, string Equipment_Sell_To, string Market_Value, string Entry_Date, string Cost_Center, System.AsyncCallback callback, object asyncState) {
					        return this.BeginInvoke("AddEquip_Req", new object[] {
					                    Authorization_ID,
					                    GUID,
					                    Company_Code,
					                    Equipment_Code,
					                    Division_Code,
					                    Equipment_Type,
					                    Description,
					                    Year,
					                    Equipment_Make,
					                    Equipment_Model,
					                    Serial_Number,
					                    On_Road_Code,
					                    Meter_Type,
					                    Fuel_Oil_Code,
					                    Capacity,
					                    Gross_Weight,
					                    Scale_Weight,
					                    Owned_Flag,
					                    Condition_Code,
					                    Billing_Rate_Code,
					                    Last_Job,
					                    Wage_Code,
					                    Union_Code,
					                    Equipment_Status,
					                    Purchase_Date,
					                    Purchased_From,
					                    Purchase_Cost,
					                    Last_Meter,
					                    Last_Meter_Date,
					                    Engine_Make,
					                    Engine_Model,
					                    Transmission_Make,
					                    Transmission_Model,
					                    Power_Axle_Make,
					                    Power_Axle_Model,
					                    Tire_Code_1,
					                    Tire_Code_2,
					                    Yard_Code,
					                    Location,
					                    Equipment_RFID,
					                    Equipment_GPS,
					                    Equipment_Meter_Type2,
					                    Equipment_Meter_Type3,
					                    Equipment_Meter_Type4,
					                    Equipment_Meter_Desc1,
					                    Equipment_Meter_Desc2,
					                    Equipment_Meter_Desc3,
					                    Equipment_Meter_Desc4,
					                    Equipment_Engine_Yr,
					                    Equipment_Trans_Yr,
					                    Equipment_Power_Axle1_Yr,
					                    Equipment_Power_Axle2_Yr,
					                    Equipment_Power_Axle2_Make,
					                    Equipment_Power_Axle2_Model,
					                    Equipment_Power_Axle3_Yr,
					                    Equipment_Power_Axle3_Make,
					                    Equipment_Power_Axle3_Model,
					                    Equipment_Height,
					                    Equipment_Width,
					                    Equipment_Length,
					                    Equipment_Dim_UOM,
					                    Equipment_Weight_UOM,
					                    Equipment_Weight_Class,
					                    Equipment_Retired,
					                    Equipment_Sold,
					                    Equipment_Sell_Price,
					                    Equipment_Sell_Date,
					                    Equipment_Sell_To,
					                    Market_Value,
					                    Entry_Date,
					                    Cost_Center}, callback, asyncState);
					    }
    
					    public System.Xml.XmlElement[] EndAddEquip_Req(System.IAsyncResult asyncResult) {
					        object[] results = this.EndInvoke(asyncResult);
					        return ((System.Xml.XmlElement[])(results[0]));
					    }
    
					    public void AddEquip_ReqAsync(string Authorization_ID, string GUID, string Company_Code, string Equipment_Code, string Division_Code, string Equipment_Type, string Description, string Year, string Equipment_Make, string Equipment_Model, string Serial_Number, string On_Road_Code, string Meter_Type, string Fuel_Oil_Code, string Capacity, string Gross_Weight, string Scale_Weight, string Owned_Flag, string Condition_Code, string Billing_Rate_Code, string Last_Job, string Wage_Code, string Union_Code, string Equipment_Status, string Purchase_Date, string Purchased_From, string Purchase_Cost, string Last_Meter, string Last_Meter_Date, string Engine_Make, string Engine_Model, string Transmission_Make, string Transmission_Model, string Power_Axle_Make, string Power_Axle_Model, string Tire_Code_1, string Tire_Code_2, string Yard_Code, string Location, string Equipment_RFID, string Equipment_GPS, string Equipment_Meter_Type2, string Equipment_Meter_Type3, string Equipment_Meter_Type4, string Equipment_Meter_Desc1, string Equipment_Meter_Desc2, string Equipment_Meter_Desc3, string Equipment_Meter_Desc4, string Equipment_Engine_Yr, string Equipment_Trans_Yr, string Equipment_Power_Axle1_Yr, string Equipment_Power_Axle2_Yr, string Equipment_Power_Axle2_Make, string Equipment_Power_Axle2_Model, string Equipment_Power_Axle3_Yr, string Equipment_Power_Axle3_Make, string Equipment_Power_Axle3_Model, string Equipment_Height, string Equipment_Width, string Equipment_Length, string Equipment_Dim_UOM, string Equipment_Weight_UOM, string Equipment_Weight_Class, string Equipment_Retired, string Equipment_Sold, string Equipment_Sell_Price, string Equipment_Sell_Date, string Equipment_Sell_To, string Market_Value, string Entry_Date, string Cost_Center) {
					        this.AddEquip_ReqAsync(Authorization_ID, GUID, Company_Code, Equipment_Code, Division_Code, Equipment_Type, Description, Year, Equipment_Make, Equipment_Model, Serial_Number, On_Road_Code, Meter_Type, Fuel_Oil_Code, Capacity, Gross_Weight, Scale_Weight, Owned_Flag, Condition_Code, Billing_Rate_Code, Last_Job, Wage_Code, Union_Code, Equipment_Status, Purchase_Date, Purchased_From, Purchase_Cost, Last_Meter, Last_Meter_Date, Engine_Make, Engine_Model, Transmission_Make, Transmission_Model, Power_Axle_Make, Power_Axle_Model, Tire_Code_1, Tire_Code_2, Yard_Code, Location, Equipment_RFID, Equipment_GPS, Equipment_Meter_Type2, Equipment_Meter_Type3, Equipment_Meter_Type4, Equipment_Meter_Desc1, Equipment_Meter_Desc2, Equipment_Meter_Desc3, Equipment_Meter_Desc4, Equipment_Engine_Yr, Equipment_Trans_Yr, Equipment_Power_Axle1_Yr, Equipment_Power_Axle2_Yr, Equipment_Power_Axle2_Make, Equipment_Power_Axle2_Model, Equipment_Power_Axle3_Yr, Equipment_Power_Axle3_Make, Equipment_Power_Axle3_Model, Equipment_Height, Equipment_Width, Equipment_Length, Equipment_Dim_UOM, Equipment_Weight_UOM, Equipment_Weight_Class, Equipment_Retired, Equipment_Sold, Equipment_Sell_Price, Equipment_Sell_Date, Equipment_Sell_To, Market_Value, Entry_Date, Cost_Center, null);
					    }
    
					    public void AddEquip_ReqAsync(string Authorization_ID, string GUID, string Company_Code, string Equipment_Code, string Division_Code, string Equipment_Type, string Description, string Year, string Equipment_Make, string Equipment_Model, string Serial_Number, string On_Road_Code, string Meter_Type, string Fuel_Oil_Code, string Capacity, string Gross_Weight, string Scale_Weight, string Owned_Flag, string Condition_Code, string Billing_Rate_Code, string Last_Job, string Wage_Code, string Union_Code, string Equipment_Status, string Purchase_Date, string Purchased_From, string Purchase_Cost, string Last_Meter, string Last_Meter_Date, string Engine_Make, string Engine_Model, string Transmission_Make, string Transmission_Model, string Power_Axle_Make, string Power_Axle_Model, string Tire_Code_1, string Tire_Code_2, string Yard_Code, string Location, string Equipment_RFID, string Equipment_GPS, string Equipment_Meter_Type2, string Equipment_Meter_Type3, string Equipment_Meter_Type4, string Equipment_Meter_Desc1, string Equipment_Meter_Desc2, string Equipment_Meter_Desc3, string Equipment_Meter_Desc4, string Equipment_Engine_Yr, string Equipment_Trans_Yr, string Equipment_Power_Axle1_Yr, string Equipment_Power_Axle2_Yr, string Equipment_Power_Axle2_Make, string Equipment_Power_Axle2_Model, string Equipment_Power_Axle3_Yr, string Equipment_Power_Axle3_Make, string Equipment_Power_Axle3_Model, string Equipment_Height, string Equipment_Width, string Equipment_Length, string Equipment_Dim_UOM, string Equipment_Weight_UOM, string Equipment_Weight_Class, string Equipment_Retired, string Equipment_Sold, string Equipment_Sell_Price, string Equipment_Sell_Date, string Equipment_Sell_To, string Market_Value, string Entry_Date, string Cost_Center, object userState) {
					        if ((this.AddEquip_ReqOperationCompleted == null)) {
					            this.AddEquip_ReqOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddEquip_ReqOperationCompleted);
					        }
					        this.InvokeAsync("AddEquip_Req", new object[] {
					                    Authorization_ID,
					                    GUID,
					                    Company_Code,
					                    Equipment_Code,
					                    Division_Code,
					                    Equipment_Type,
					                    Description,
					                    Year,
					                    Equipment_Make,
					                    Equipment_Model,
					                    Serial_Number,
					                    On_Road_Code,
					                    Meter_Type,
					                    Fuel_Oil_Code,
					                    Capacity,
					                    Gross_Weight,
					                    Scale_Weight,
					                    Owned_Flag,
					                    Condition_Code,
					                    Billing_Rate_Code,
					                    Last_Job,
					                    Wage_Code,
					                    Union_Code,
					                    Equipment_Status,
					                    Purchase_Date,
					                    Purchased_From,
					                    Purchase_Cost,
					                    Last_Meter,
					                    Last_Meter_Date,
					                    Engine_Make,
					                    Engine_Model,
					                    Transmission_Make,
					                    Transmission_Model,
					                    Power_Axle_Make,
					                    Power_Axle_Model,
					                    Tire_Code_1,
					                    Tire_Code_2,
					                    Yard_Code,
					                    Location,
					                    Equipment_RFID,
					                    Equipment_GPS,
					                    Equipment_Meter_Type2,
					                    Equipment_Meter_Type3,
					                    Equipment_Meter_Type4,
					                    Equipment_Meter_Desc1,
					                    Equipment_Meter_Desc2,
					                    Equipment_Meter_Desc3,
					                    Equipment_Meter_Desc4,
					                    Equipment_Engine_Yr,
					                    Equipment_Trans_Yr,
					                    Equipment_Power_Axle1_Yr,
					                    Equipment_Power_Axle2_Yr,
					                    Equipment_Power_Axle2_Make,
					                    Equipment_Power_Axle2_Model,
					                    Equipment_Power_Axle3_Yr,
					                    Equipment_Power_Axle3_Make,
					                    Equipment_Power_Axle3_Model,
					                    Equipment_Height,
					                    Equipment_Width,
					                    Equipment_Length,
					                    Equipment_Dim_UOM,
					                    Equipment_Weight_UOM,
					                    Equipment_Weight_Class,
					                    Equipment_Retired,
					                    Equipment_Sold,
					                    Equipment_Sell_Price,
					                    Equipment_Sell_Date,
					                    Equipment_Sell_To,
					                    Market_Value,
					                    Entry_Date,
					                    Cost_Center}, this.AddEquip_ReqOperationCompleted, userState);
					    }
					    
					    private void OnAddEquip_ReqOperationCompleted(object arg) {
					        if ((this.AddEquip_ReqCompleted != null)) {
					            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
					            this.AddEquip_ReqCompleted(this, new AddEquip_ReqCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
					        }
					    }
    
					    public new void CancelAsync(object userState) {
					        base.CancelAsync(userState);
					    }
					}
}
