/*
 * Turns domain model objects into calls on positional web service proxies and converts each XML
 * reply into a ServiceResponse. Each public extension method takes a service proxy, an
 * authorization id and a session id (a Guid, or a string in one overload). It flattens one model
 * into the long ordered argument list the proxy method expects, fills the unmapped positions with
 * empty strings, empty arrays or fixed codes, and passes the returned XmlElement array to
 * ParseResponse. Employee dates go through ToSpectrumDateFormat and phone-like values through
 * ToSpectrumOnlyNumbers. Other dates and numbers use plain ToString, so their text follows the
 * current culture. The class holds no state, so the methods may be called in any order.
 */
using System;
using System.Web.Services.Protocols;
using PriviNia.Partners.SeltaZa.Sdx;
using System.Linq;
using System.Xml;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Partners.SeltaZa.SdxPartials;

namespace PriviNia.Partners.SeltaZa.Sdx
{
    using AddEquip_RevenueService = PriviNia.Partners.SeltaZa.AddEquip_RevenueService.AddEquip_RevenueService;
    using AddWOSiteAddressService = PriviNia.Partners.SeltaZa.AddWOSiteAddressService.AddWOSiteAddressService;
    using AddJobService = PriviNia.Partners.SeltaZa.WebServices.AddJob.AddJobService;
    using AddPhaseService = PriviNia.Partners.SeltaZa.Webservices.AddPhase.AddPhaseService;
    /// <summary>
    /// Static extension class with no fields. A method's output depends only on its arguments, the
    /// current culture and, in AddPreTimeCard, the UTC clock. Because every proxy argument is
    /// positional, the order of arguments in each call, not any name, decides which remote field a
    /// value fills.
    /// </summary>
    public static class SdxExtensions
    {
        #region Job Cost Transactions

        /// <summary>
        /// Raw overload that forwards all fifteen strings unchanged, with no null substitution or
        /// formatting. Dates, hours and amounts reach the service exactly as the caller wrote them.
        /// </summary>
        public static ServiceResponse AddJobCostTransaction(this AddJCTransService service,
            string authorizationId, string guid, string companyCode, string tranDate,
            string batchCode, string reference1, string description, string jobNumber,
            string phaseCode, string costType, string totalHours, string tranAmount,
            string glDebitAccount, string glCreditAccount, string costCenterCredit)
        {
            // The proxy's XmlElement array goes straight to ParseResponse, which reads only its
            // first element.
            return ParseResponse(service.AddJCTrans(authorizationId, guid, companyCode, tranDate, batchCode,
                reference1, description, jobNumber, phaseCode, costType, totalHours, tranAmount,
                glDebitAccount, glCreditAccount, costCenterCredit));
        }

        /// <summary>
        /// Model-based overload. The Guid is turned into text with Guid.ToString, which gives the
        /// default hyphenated form. The date is formatted with ToShortDateString, so its text
        /// follows the current culture's short date pattern.
        /// </summary>
        public static ServiceResponse AddJobCostTransaction(this AddJCTransService service,
            string authorizationId, Guid guid, JobCostTransaction transaction)
        {
            // Cost type is fixed to "M", and total hours and the credit cost center are sent
            // empty. Amount.ToString uses the current culture, so the decimal separator may vary.
            // The string fields of the transaction are not null-guarded here, unlike in
            // AddEquipmentRevenueTransaction.
            return ParseResponse(service.AddJCTrans(authorizationId, guid.ToString(), transaction.CompanyCode, transaction.TransactionDate.ToShortDateString(), 
                transaction.BatchCode, transaction.ReferenceNumber, transaction.Description, transaction.JobCode,
                transaction.JobPhaseCode, "M", string.Empty, transaction.Amount.ToString(), transaction.GlDebitAccount,
                transaction.GlCreditAccount, string.Empty));
        }

        #endregion

        #region Equipment Revenue Transactions

        /// <summary>
        /// Maps an EquipmentRevenueTransaction onto the proxy's long parameter list, following the
        /// order given in the block comment below. The fixed codes "EU", "J", "F" and "E" take the
        /// positions listed there as idCode, tranType, uom and isEquip. Rate fills the position
        /// listed as hours. Meter, meterDiff and the trailing guid and id positions are left empty.
        /// Every string field of the transaction is coalesced to empty, so a null never reaches the
        /// proxy.
        /// </summary>
        public static ServiceResponse AddEquipmentRevenueTransaction(this AddEquip_RevenueService service,
            string authorizationId, Guid guid, EquipmentRevenueTransaction transaction)
        {
            /*
             *  string authorizationID, string UIGuid, string companyCode, string tranDate,
            string batchCode, string equipCode, string idCode, string tranType,
            string hours, string uom, string meter, string meterDiff, string tranAmount,
            string glDebit, string glCredit, string projID, string phaseID, string isEquip,
            string description, string jcTransGuid, string reworkMemoGuid, string recordID)
             */

            return ParseResponse(service.AddEquip_Revenue(authorizationId, guid.ToString(), transaction.CompanyCode ?? string.Empty, transaction.TransactionDate.ToShortDateString(),
                transaction.BatchCode ?? string.Empty, transaction.EquipmentCode ?? string.Empty, "EU", "J", transaction.Rate.ToString(), "F", 
                string.Empty, string.Empty, transaction.Amount.ToString(), transaction.GlDebitAccount ?? string.Empty,
                transaction.GlCreditAccount ?? string.Empty, transaction.JobCode ?? string.Empty, transaction.JobPhaseCode ?? string.Empty, "E", 
                transaction.Description ?? string.Empty, string.Empty, string.Empty, string.Empty));
        }

        #endregion

        #region Service Response Helper

        /// <summary>
        /// Reads only resp[0]; any further elements are ignored. The array must be non-null and
        /// non-empty, because the index is read before any null test. A null first element gives a
        /// default-constructed ServiceResponse instead of an error. Callers therefore have to
        /// inspect the response fields rather than test it for null.
        /// </summary>
        private static ServiceResponse ParseResponse(XmlElement[] resp)
        {
            // Picks the first element of the reply; any others are not looked at.
            var response = resp[0];
            // OuterXml includes the element's own start and end tags, so XmlDeserializer receives
            // the complete element and not just its children.
            return response == null ?
                new ServiceResponse() : XmlDeserializer.Deserialize<ServiceResponse>(response.OuterXml);
        }

        #endregion

        #region AddCustomer
        /// <summary>
        /// Sends a Customer to AddCustomer. Only Code, Name, address, phone, fax, TermsCode and
        /// SalesTaxCode come from the model; the remaining positions are empty strings and the
        /// final array parameter is an empty string array. Code is not null-guarded, while the
        /// other model fields are coalesced to empty. When adding or moving a mapped field, count
        /// positions against the proxy signature; the block comment may not match the proxy.
        /// </summary>
        public static ServiceResponse AddCustomer(this AddCustomerService service,
            string authorizationId, Guid sessionGuid, string companyCode, Customer customer)
        {
            /*     
            Only first 2 and Code are analyzed for logic...
            AuthorizationID,
            UIGuid,
            CompanyCode,
            Code,
            Name,
            Alpha_Sort,
            Market_Segment_Code,
            Address_1,
            Address_2,
            City,
            State,
            Zip_Code,
            Phone,
            Fax_Phone,
            Contact,
            Credit_Limit,
            Credit_Status,
            Terms_Code,
            EXT_Tax_Flag,
            EXT_Tax_Code,
            EXT_Tax_Exempt_No,
            Division,
            Delete_Flag,
            Ext_Prime_Flag,
            Last_Change_Date,
            Parent_Customer,
            Parent_Company,
            Delinquent_Flag,
            Invoice_Flag,
            Picture)*/

            return ParseResponse(service.AddCustomer(authorizationId, sessionGuid.ToString(), companyCode,
                customer.Code, customer.Name ?? string.Empty, string.Empty, string.Empty, customer.Address1  ?? string.Empty,
                customer.Address2 ?? string.Empty, customer.City ?? string.Empty, customer.State ?? string.Empty, 
                customer.ZipCode ?? string.Empty, customer.Phone ?? string.Empty, customer.FaxPhone ?? string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, customer.TermsCode ?? string.Empty, string.Empty, string.Empty,
                customer.SalesTaxCode ?? string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new string[] {}));
        }
        #endregion

        #region AddVendor
        /// <summary>
        /// Sends a Vendor to AddVendor. The string fields are coalesced to empty, while the terms
        /// code, days, discount code, discount days and discount percent are passed through
        /// ToString. Several positions take empty string arrays rather than empty strings, so each
        /// slot's type must match the proxy. ContactPhone is placed near the end of the list.
        /// </summary>
        public static ServiceResponse AddVendor(this AddVendorService service,
            string authorizationId, Guid sessionGuid, string companyCode, Vendor vendor)
        {
            /*     
                authorizationID
                UIGuid
                CompanyCode
                Code
                Vendor_Name
                Alpha_Sort
                Market_Segment_Code
                Address_1
                Address_2
                Address_3
                State
                Zip_Code
                Phone
                Foreign_Phone
                Contact
                Contact_Extension
                Terms_Code
                Terms_Units
                Terms_Disc_Code
                Terms_Disc_Units
                Terms_Disc_Percent
                Ext_Prime_Flag
                Export_Flag
                WC_State
                Sales_Tax_Exempt_ID
                Meter_Analysis
                WO_Labor_Charge_Rate
                WO_Labor_Sale_Rate
                WO_EQ_Other_Charge_Rate
                WO_EQ_Other_Sale_Rate
                WO_Misc_Parts_Charge_Rate
                WO_Misc_Parts_Sale_Rate
                EQ_RENT_Charge_Rate
                EQ_RENT_Sale_Rate
                Tax_UDFs
                PO_UDFs
                PO_Tax_Code
                PO_VAT_Code
                PO_VAT_Amt
                PO_PF_Code
                PO_SF_Code
                PO_Liability_Cost_Ctr
                PO_Expense_Cost_Ctr
                Delete_Flag
                Recycle_Month_End_Prior_Year
                Recycle_Month_Prior_Year
                Recycle_Month_End_Current_Year
                Recycle_Month_Current_Year
                Recycle_Month_End_1099_Flag
                Last_Change_Date
                Picture_ID
                VP_UDFs*/
            return ParseResponse(service.AddVendor(authorizationId, sessionGuid.ToString(), companyCode,
                vendor.Code, vendor.VendorName ?? string.Empty, 
                string.Empty, string.Empty, vendor.Address1 ?? string.Empty, vendor.Address2 ?? string.Empty, 
                vendor.Address3 ?? string.Empty, vendor.State ?? string.Empty, vendor.ZipCode ?? string.Empty,
                vendor.Phone ?? string.Empty, string.Empty, vendor.ContactName ?? string.Empty, string.Empty,
                vendor.TermsCode.ToString(), vendor.TermsDays.ToString(), vendor.TermsDiscCode.ToString(), vendor.TermsDiscDays.ToString(),
                vendor.TermsDiscPercent.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, new string[] {},
                new string[] {}, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, new string[] {}, string.Empty, string.Empty, vendor.ContactPhone ?? string.Empty, new string[] {} ));
        }
        #endregion



        /// <summary>
        /// Fields are passed with no null guards except Day_Of_Month. When that is null, the
        /// current UTC day of the month is sent. The numeric hours, quantity and rate fields use
        /// culture-dependent ToString.
        /// </summary>
        public static ServiceResponse AddPreTimeCard(this PreTimeCardService service,
            string authorizationId, Guid sessionGuid, string companyCode, PreTimeCard preTimeCard)
        {
            /*     
            authorizationId
            UIGuid
            CompanyCode
            Batch_Code
            Employee_Code
            Department_Code
            Pay_Type
            Hours_Employee
            Job_Number
            Phase_Code
            Cost_Type
            Day_Of_Month
            Message
            Pay_Rate_Code
            Wage_Code
            Union_Code
            Worker_Comp_Code
            State
            Work_County
            Work_Locality
            Equipment_Code
            Equipment_Hours
            Additional_JTD_Quantity
            Company_Code_2
            Pay_Rate
            Cost_Category_Code
            Crew_Number
            WO_Number
            WO_Equipment
            WO_Component
            SC_Contract
            PM_Work_Order
            Cost_Center
            */
            return ParseResponse(service.PreTimeCard(authorizationId, sessionGuid.ToString(), companyCode, preTimeCard.Batch_Code, 
                preTimeCard.Employee_Code, preTimeCard.Department_Code, preTimeCard.Pay_Type, preTimeCard.Hours_Employee.ToString(), 
                preTimeCard.Job_Number, preTimeCard.Phase_Code, preTimeCard.Cost_Type, preTimeCard.Day_Of_Month ?? DateTime.UtcNow.Day.ToString(), 
                preTimeCard.Message, preTimeCard.Pay_Rate_Code, preTimeCard.Wage_Code, preTimeCard.Union_Code, preTimeCard.Worker_Comp_Code, 
                preTimeCard.State, preTimeCard.Work_County, preTimeCard.Work_Locality, preTimeCard.Equipment_Code, preTimeCard.Equipment_Hours.ToString(), 
                preTimeCard.Additional_JTD_Quantity.ToString(), preTimeCard.Company_Code_2, preTimeCard.Pay_Rate.ToString(), preTimeCard.Cost_Category_Code, 
                preTimeCard.Crew_Number, preTimeCard.WO_Number, preTimeCard.WO_Equipment, preTimeCard.WO_Component, preTimeCard.SC_Contract, 
                preTimeCard.PM_Work_Order, preTimeCard.Cost_Center));
        }

        /// <summary>
        /// Sends an ApInvoice to AddAPInvoice with no null coalescing: null string properties are
        /// passed as null. Amounts, Payment_Due_Date, Quantity, WO_Unit_Price and Total_VAT_Amt use
        /// ToString, so their text follows the current culture. GL_Date, Invoice_Date and
        /// Discount_Due_Date go through as they are. Udf is converted with ToArray, so a null Udf
        /// fails before any request is sent.
        /// </summary>
        public static ServiceResponse AddAPInvoice(this AddAPInvoiceService service,
            string authorizationId, Guid sessionGuid, string companyCode, ApInvoice apInvoice)
        {
            /*     
            AuthorizationID
            UIGuid
            CompanyCode
            GL_Date
            Batch_Code
            Vendor_Code
            Contract_Number
            Invoice_Number
            Invoice_Type_Code
            Invoice_Date
            Invoice_Amount
            Sales_Tax_Amount
            Retention_Amount
            PO_Number
            Payment_Due_Date
            Status
            Discount_Due_Date
            Discount_Amount
            Remarks
            AP_GL_Account
            Distribution_GL_Account
            Job_Number
            Phase_Code
            Cost_Type
            Equipment_Code
            Equipment_Category
            Equipment_Work_Order
            WO_Number
            Item_Code
            Quantity
            WO_Equipment
            WO_Component
            WO_SC_Contract
            WO_Unit_Price
            Tax_Code
            VAT_Code
            Total_VAT_Amt
            UDFs
            Liability_Cost_Center
            Expense_Cost_Center
             */
             
            return ParseResponse(service.AddAPInvoice(authorizationId, sessionGuid.ToString(), companyCode, 
                apInvoice.GL_Date, apInvoice.Batch_Code, apInvoice.Vendor_Code,
                apInvoice.Contract_Number, apInvoice.Invoice_Number, apInvoice.Invoice_Type_Code, apInvoice.Invoice_Date,
                apInvoice.Invoice_Amount.ToString(), apInvoice.Sales_Tax_Amount.ToString(), apInvoice.Retention_Amount.ToString(), apInvoice.PO_Number, 
                apInvoice.Payment_Due_Date.ToString(), apInvoice.Status, apInvoice.Discount_Due_Date, apInvoice.Discount_Amount.ToString(), apInvoice.Remarks,
                apInvoice.AP_GL_Account, apInvoice.Distribution_GL_Account, apInvoice.Job_Number, apInvoice.Phase_Code, apInvoice.Cost_Type, apInvoice.Equipment_Code,
                apInvoice.Equipment_Category, apInvoice.Equipment_Work_Order, apInvoice.WO_Number, apInvoice.Item_Code, apInvoice.Quantity.ToString(), apInvoice.WO_Equipment,
                apInvoice.WO_Component, apInvoice.WO_SC_Contract, apInvoice.WO_Unit_Price.ToString(), apInvoice.Tax_Code, apInvoice.VAT_Code, apInvoice.Total_VAT_Amt.ToString(), 
                apInvoice.Udf.ToArray(), apInvoice.Liability_Cost_Center, apInvoice.Expense_Cost_Center));
        }




        /// <summary>
        /// Sends a GLTrans to AddGLTrans. The literals "1", "1" and "false" fill the three
        /// positions that the block comment lists between UIGuid and CompanyCode. Every GLTrans
        /// value, including the debit and credit amounts, is passed through as it is, so their
        /// formatting is the caller's responsibility.
        /// </summary>
        public static ServiceResponse AddGLTrans(this Privinia.Partners.SeltaZa.Sdx.AddGLTransService service,
            string authorizationId, Guid sessionGuid, string companyCode, GLTrans glTran)
        {
            /*     
            authorizationID
            UIGuid
            COGuid
            CompName
            CollectTransNoError
            CompanyCode
            Trans_Date
            Journal_Desc
            Journal_Remarks
            GL_Account
            Line_Ref
            Job_Number
            Phase_Code
            Cost_Type
            Equipment_Code
            Equipment_Cost_Category
            Equipment_Work_Order
            GL_Debit_Amount
            GL_Credit_Amount
            WO_Number
            WO_Equipment
            WO_Component
            WO_Contract
            WO_Sellprice
            Cost_Center
             */

            return ParseResponse(service.AddGLTrans(authorizationId, sessionGuid.ToString(), "1", "1", "false", companyCode,
                glTran.Transaction_Date, glTran.Journal_Desc, glTran.Journal_Remarks, 
                glTran.GL_Account, glTran.Line_Reference, glTran.Job_Number, glTran.Phase_Code,
                glTran.Cost_Type, glTran.Equipment_Code, glTran.Equipment_Cost_Category, glTran.Equipment_Work_Order, 
                glTran.GL_Debit_Amount, glTran.GL_Credit_Amount, glTran.WO_Number, glTran.WO_Equipment, glTran.WO_Component, glTran.WO_Contract, 
                glTran.WO_Sellprice, glTran.Cost_Center
                ));
        }

        /// <summary>
        /// Sends a WorkOrderAddress to AddWOSiteAddress. Name, address lines, city, state and zip
        /// are coalesced to empty; ShipToPhone1, ShipToPhone2 and ShipToCustomerCode are passed as
        /// they are and may be null. Extensions, pager, fax, email and every later position are
        /// sent as empty strings.
        /// </summary>
        public static ServiceResponse AddWOSiteAddress(this AddWOSiteAddressService service,
            string authorizationId, Guid sessionGuid, string companyCode, WorkOrderAddress woAddress)
        {
            /*     
            AuthorizationID
            UIGuid
            CompanyCode
            Code
            ShipTo_Name
            ShipTo_Address_1
            ShipTo_Address_2
            ShipTo_City
            ShipTo_State
            ShipTo_ZipCode
            ShipTo_Phone1
            ShipTo_Phone1_Ext
            ShipTo_Phone2
            ShipTo_Phone2_Ext
            ShipTo_Pager
            ShipTo_Fax
            ShipTo_Email
            ShipTo_CustomerCode
            ShipTo_Attention
            ShipTo_PictureDescription
            ShipTo_ShipMethodCode
            ShipTo_StatusCode
            ShipTo_SalesRepCode
            ShipTo_RouteCode
            ShipTo_RouteSequence
            ShipTo_MasterSiteCode
            ShipTo_Simulate
            ShipTo_CustomerPropertyCode
            ShipTo_PlantType1
            ShipTo_PlantType2
            ShipTo_PlantType3
            ShipTo_PlantType4
            ShipTo_PlantType5
            ShipTo_PlantType6
            ShipTo_PlantType7
            ShipTo_PlantType8
            ShipTo_PlantType9
            ShipTo_PlantType10
             */

            return ParseResponse(service.AddWOSiteAddress(authorizationId, sessionGuid.ToString(), companyCode,
                woAddress.Code, woAddress.ShipToName ?? string.Empty, woAddress.ShipToAddress1 ?? string.Empty, woAddress.ShipToAddress2 ?? string.Empty, 
                woAddress.ShipToCity ?? string.Empty, woAddress.ShipToState ?? string.Empty, woAddress.ShipToZipCode ?? string.Empty, woAddress.ShipToPhone1, "", woAddress.ShipToPhone2, 
                "", "", woAddress.ShipToCustomerCode, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""));
        }

        /// <summary>
        /// Updates a site's user-defined fields with exactly one value, AlphaField, wrapped in a
        /// single-element array. Other user-defined slots are not sent.
        /// </summary>
        public static ServiceResponse UpdateWOSite_UDF(this UpdateWOSite_UDFService service,
            string authorizationId, Guid sessionGuid, string companyCode, WoSitesUserDefinedFields woSiteUDF)
        {
            // SiteID and AlphaField are passed without null substitution.
            return ParseResponse(service.UpdateWOSite_UDF(authorizationId, sessionGuid.ToString(), companyCode, 
                woSiteUDF.SiteID, new string[] { woSiteUDF.AlphaField}));
        }

        #region AddJobs
        /// <summary>
        /// Sends a Job to AddJob. Only the two address lines are coalesced to empty; Code,
        /// JobDescription, Division, City, State, ZipCode, Phone, Project_Manager, CustomerCode and
        /// MasterJob may reach the service as null. The fixed codes "N" and "F" are placed at fixed
        /// positions, and one position takes an empty string array. StartDate.ToString follows the
        /// current culture's date and time pattern.
        /// </summary>
        public static ServiceResponse AddJobs(this AddJobService service,
            string authorizationId, Guid sessionGuid, string companyCode, Job job)
        {
            /*     
                AuthorizationID
                UIGuid
                CompanyCode
                Code
                JobDescription
                Division
                Address_1
                Address_2
                City
                State
                ZipCode
                Phone1
                Phone2
                Type_Code
                Status_Code
                Project_Manager
                CustomerCode
                JobSite_Code
                Distribution_Code
                Construction_Flag
                Tax_Flag
                Gl_Rev_Acct
                Gl_Rev_Contra_Acct
                Gl_Cost_Acct
                Gl_Cost_Contra_Acct
                Estimate_Job
                Start_Date
                Complete_Date
                Billing_Class
                Local_Dispatch
                Sq_Ft
                Num_Units
                Bonding_Flag
                Prompt_Payment
                Fed_Tax_Num
                State_Tax_Num
                Local_Tax_Num
                MasterJob
                ExtPrime_Flag
                foreign_Phone1
                Prov_Tax_Num
                Rel_RetPercent
                Standalone_Runits_Flag
                Tax_Flag_2
                Tax_Flag_3
                Bid_Date
                Bid_Hour
                Bid_Minute
                Pos_Key
                Tax_Code
                Sec_Tax_Code
                Contract_Amount
                Job_Cost
                Foreman_ID
                Cost_Center
             */
            return ParseResponse(service.AddJob(authorizationId, sessionGuid.ToString(), companyCode,
                job.Code, job.JobDescription, job.Division, job.Address1 ?? string.Empty, job.Address2 ?? string.Empty, job.City, job.State, job.ZipCode, 
                job.Phone, string.Empty, string.Empty, string.Empty, string.Empty, job.Project_Manager, job.CustomerCode, string.Empty, string.Empty,
                string.Empty, "N", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "F",
                string.Empty, string.Empty, job.StartDate.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new string[] {},
                string.Empty, job.MasterJob, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
        }
        #endregion

        #region AddPhases
        /// <summary>
        /// Sends a JobPhase to AddPhase. Only JobNumber, Code, Description and CostType come from
        /// the model, and none of them is null-guarded. The unit, quantity, amount and equipment
        /// positions are empty, apart from one fixed "F" code.
        /// </summary>
        public static ServiceResponse AddPhases(this AddPhaseService service,
            string authorizationId, Guid sessionGuid, string companyCode, JobPhase jobPhase)
        {
            /*
                AuthorizationID
                UIGuid
                CompanyCode
                Job_Number
                Code
                Description
                Cost_Type
                CustomerCode
                Units
                Unit_Cost
                Total_Unit_Cost
                Quantity
                Unit_Amount
                Total_Amount
                Equipment_Rate_Request_Flag
                Equipment_Excess_Charge_Flag
                Equipment_Type_Code
                Equipment_Qty
                Equipment_Hours
                Equipment_Cost_Center
                Equipment_Code
             */
            
            return ParseResponse(service.AddPhase(authorizationId, sessionGuid.ToString(), companyCode,
                jobPhase.JobNumber, jobPhase.Code, jobPhase.Description, jobPhase.CostType, string.Empty, 
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "F", string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty));
        }
        #endregion
        #region WO Header Notes

        /// <summary>
        /// Adds a header note to a work order. Code, NotesTopic and NotesText are passed as they
        /// are, and the last position is always empty.
        /// </summary>
        public static ServiceResponse AddWorkOrderNotes(this WOHeaderNotesService service,
            string authorizationId, Guid sessionGuid, string companyCode, WorkOrderNote WorkOrderNote)
        {
            // The parameter is named like its type, WorkOrderNote, so inside this method that name
            // refers to the argument.
            return ParseResponse(service.WOHeaderNotes(authorizationId, sessionGuid.ToString(), companyCode,
                WorkOrderNote.Code, WorkOrderNote.NotesTopic, WorkOrderNote.NotesText, string.Empty));
        }

        #endregion
        #region Work Order

        /// <summary>
        /// Sends a WorkOrder to WorkOrderHeader. The second position is fixed to "S" and one later
        /// position to "N". Job number, division, bill-to customer, contract number, dispatch
        /// status and description are coalesced to empty. Code is not coalesced, and every other
        /// position is sent empty.
        /// </summary>
        public static ServiceResponse AddWorkOrders(this WorkOrderHeaderService service,
            string authorizationId, Guid sessionGuid, string companyCode, WorkOrder workOrder)
        {
            // The long run of string.Empty values keeps the mapped fields at their exact
            // positions. Inserting or removing one shifts every later value into a different
            // remote field.
            return ParseResponse(service.WorkOrderHeader(authorizationId, sessionGuid.ToString(), companyCode,
                workOrder.Code, "S", workOrder.WoJobNumber ?? string.Empty, workOrder.WoJobDivision ?? string.Empty, workOrder.BillCustomerCode ?? string.Empty, workOrder.ContractNumber ?? string.Empty, string.Empty, 
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, workOrder.DispatchStatusCode ?? string.Empty, workOrder.Description ?? string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "N",
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
        }
        
        #endregion


        #region Service Contract

        /// <summary>
        /// Sends a ServiceContract to UpdateServiceContract. createNew is forwarded verbatim into
        /// the position right after Code, so the caller supplies whatever text the service expects
        /// there. BeginDate, EndDate and ContractAmount use ToString and follow the current
        /// culture. The contract's string fields are not null-guarded.
        /// </summary>
        public static ServiceResponse UpdateServiceContract(this UpdateServiceContractService service,
            string authorizationId, Guid sessionGuid, string companyCode, ServiceContract serviceContract, string createNew)
        {
            // SiteID comes before Code here, which differs from the other calls in this class,
            // where a code follows companyCode directly.
            return ParseResponse(service.UpdateServiceContract(authorizationId, sessionGuid.ToString(), companyCode,
                serviceContract.SiteID, serviceContract.Code, createNew, serviceContract.Description, serviceContract.ContractType,
                string.Empty, serviceContract.BeginDate.ToString(), serviceContract.EndDate.ToString(), serviceContract.WoType,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, serviceContract.ContractAmount.ToString(), serviceContract.TaxableFlag, serviceContract.SalesTaxCode,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
        }

        #endregion

        #region AddEmp_Req

        /// <summary>
        /// Main Sdx service call responsible for creating a new employee in the spectrum system
        /// </summary>
        /// <param name="service">the service used to establish the employee server-side</param>
        /// <param name="authorizationId">all incoming requests need an authorziation id from spectrum api</param>
        /// <param name="sessionGuid">all transactions are logged spectrum side, needs a unique guid</param>
        /// <param name="companyCode">Privinia general ledger code No real reason to change on Privinia functions</param>
        /// <param name="employeeOnBoard">the generated desired employee object to upsert in spectrum system</param>
        public static ServiceResponse AddEmp_Req(this AddEmp_ReqService service, 
            string authorizationId, Guid sessionGuid, string companyCode, EmployeeServiceRequestObject employeeOnBoard)
        {
            // Identity, pay, federal and state tax fields are sent in one positional call. String
            // fields are coalesced to empty. Termination_Date_List3 goes through
            // ToSpectrumDateFormat, so a null date becomes an empty string. Hourly_Rate,
            // Salary_Amount, Standard_Work_Hours, the exemption counts, the overrides and
            // Employee_Rehire_Rating are converted with ToString under the current culture.
            return ParseResponse(service.AddEmp_Req(authorizationId, sessionGuid.ToString(), companyCode, employeeOnBoard.PurposedEmployeeCode ?? string.Empty, employeeOnBoard.Alpha_Sort ?? string.Empty, employeeOnBoard.First_Name ?? string.Empty, employeeOnBoard.Middle_Name ?? string.Empty, employeeOnBoard.Last_Name ?? string.Empty, employeeOnBoard.Employee_Suffix ?? string.Empty, employeeOnBoard.Worker_Comp_Code ?? string.Empty, employeeOnBoard.Department_Code ?? string.Empty, employeeOnBoard.Employment_Status ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.Termination_Date_List3), employeeOnBoard.Pay_Type ?? string.Empty, employeeOnBoard.Pay_Frequency_Flag ?? string.Empty, employeeOnBoard.Hourly_Rate.ToString() ?? string.Empty, employeeOnBoard.Salary_Amount.ToString() ?? string.Empty, employeeOnBoard.Standard_Work_Hours.ToString() ?? string.Empty, employeeOnBoard.Emp_Foreign ?? string.Empty, employeeOnBoard.Fed_Tax_Code ?? string.Empty, employeeOnBoard.Subject_to_Fed_Tax ?? string.Empty, employeeOnBoard.Subject_to_FICA_Fed ?? string.Empty, employeeOnBoard.Subject_to_FUTA_Fed ?? string.Empty, employeeOnBoard.Fed_Filing_Status ?? string.Empty, employeeOnBoard.Fed_Exemptions.ToString() ?? string.Empty, employeeOnBoard.Fed_Tax_Override.ToString() ?? string.Empty, employeeOnBoard.Fed_Tax_Override_Cont ?? string.Empty, employeeOnBoard.State_Tax_Code ?? string.Empty, employeeOnBoard.Subject_to_State_Tax ?? string.Empty, employeeOnBoard.Subject_to_SDI_State ?? string.Empty, employeeOnBoard.Subject_to_SUTA_State ?? string.Empty, employeeOnBoard.State_Filing_Status ?? string.Empty, employeeOnBoard.State_Exemptions.ToString() ?? string.Empty, employeeOnBoard.State_Tax_Override.ToString() ?? string.Empty, employeeOnBoard.State_Tax_Override_Cont ?? string.Empty, employeeOnBoard.Cost_Center ?? string.Empty, employeeOnBoard.Employee_Termination_Reason ?? string.Empty, employeeOnBoard.Employee_Rehire_Rating.ToString() ?? string.Empty));
        }

        #endregion

        #region UpdateEmp_Req

        /// <summary>
        /// Sends the same employee object to UpdateEmp_Req in one of two shapes, chosen by
        /// SkipPayrollUpsert. Both shapes use an identical parameter list, so only the values
        /// differ and the proxy signature is the same either way.
        /// </summary>
        public static ServiceResponse UpdateEmp_Req(this UpdateEmp_ReqService service, string authorizationId, Guid sessionGuid, string companyCode, EmployeeServiceRequestObject employeeOnBoard)
        {
            // When SkipPayrollUpsert is false, every mapped field is sent. When it is true, the
            // second call blanks the worker comp, department, employment status, pay type and
            // frequency, rate, salary, hours, foreign, federal and state tax, Perm_Work_Comp and
            // Pref_Status positions. It still sends the identity fields, the termination date,
            // cost center, termination reason, rehire rating, occupation, trade and the personal,
            // effective, hire and rehire values. Any new field must be added to both branches at
            // the same position.
            return ParseResponse(
                !employeeOnBoard.SkipPayrollUpsert ? 
                
                service.UpdateEmp_Req(authorizationId, sessionGuid.ToString(), companyCode ?? string.Empty, employeeOnBoard.PurposedEmployeeCode ?? string.Empty, employeeOnBoard.Alpha_Sort ?? string.Empty, employeeOnBoard.First_Name ?? string.Empty, employeeOnBoard.Middle_Name ?? string.Empty, employeeOnBoard.Last_Name ?? string.Empty, employeeOnBoard.Employee_Suffix ?? string.Empty, employeeOnBoard.Worker_Comp_Code ?? string.Empty, employeeOnBoard.Department_Code ?? string.Empty, employeeOnBoard.Employment_Status ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.Termination_Date_List3), employeeOnBoard.Pay_Type ?? string.Empty, employeeOnBoard.Pay_Frequency_Flag ?? string.Empty, employeeOnBoard.Hourly_Rate.ToString() ?? string.Empty, employeeOnBoard.Salary_Amount.ToString() ?? string.Empty, employeeOnBoard.Standard_Work_Hours.ToString() ?? string.Empty, employeeOnBoard.Emp_Foreign ?? string.Empty, employeeOnBoard.Fed_Tax_Code ?? string.Empty, employeeOnBoard.Subject_to_Fed_Tax ?? string.Empty, employeeOnBoard.Subject_to_FICA_Fed ?? string.Empty, employeeOnBoard.Subject_to_FUTA_Fed ?? string.Empty, employeeOnBoard.Fed_Filing_Status ?? string.Empty, employeeOnBoard.Fed_Exemptions.ToString() ?? string.Empty, employeeOnBoard.Fed_Tax_Override.ToString() ?? string.Empty, employeeOnBoard.Fed_Tax_Override_Cont ?? string.Empty, employeeOnBoard.State_Tax_Code ?? string.Empty, employeeOnBoard.Subject_to_State_Tax ?? string.Empty, employeeOnBoard.Subject_to_SDI_State ?? string.Empty, employeeOnBoard.Subject_to_SUTA_State ?? string.Empty, employeeOnBoard.State_Filing_Status ?? string.Empty, employeeOnBoard.State_Exemptions.ToString() ?? string.Empty, employeeOnBoard.State_Tax_Override.ToString() ?? string.Empty, employeeOnBoard.State_Tax_Override_Cont ?? string.Empty, employeeOnBoard.Cost_Center ?? string.Empty, employeeOnBoard.Employee_Termination_Reason ?? string.Empty, employeeOnBoard.Employee_Rehire_Rating.ToString() ?? string.Empty, employeeOnBoard.Occupation ?? string.Empty, employeeOnBoard.Trade ?? string.Empty, employeeOnBoard.Perm_Work_Comp ?? string.Empty, employeeOnBoard.Pref_Status ?? string.Empty, employeeOnBoard.Employee_Telephone_Memo ?? string.Empty, employeeOnBoard.Employee_Driver_License_State ?? string.Empty, employeeOnBoard.Employee_Driver_License_Class ?? string.Empty, employeeOnBoard.Employee_Citizenship ?? string.Empty, employeeOnBoard.Employee_Security_Stat ?? string.Empty, employeeOnBoard.Employee_Veteran_Stat ?? string.Empty, employeeOnBoard.Employee_New_Vet ?? string.Empty, employeeOnBoard.Employee_Disabled ?? string.Empty, employeeOnBoard.Employee_Disabled_Note ?? string.Empty, employeeOnBoard.Employee_Place_Birth ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.Effective_Date), employeeOnBoard.Comments ?? string.Empty, employeeOnBoard.Last_Job_Company ?? string.Empty, employeeOnBoard.Last_Job_Number ?? string.Empty, employeeOnBoard.Last_Equipment_Company ?? string.Empty, employeeOnBoard.Last_Equipment_Code ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.Hire_Date_List1), ToSpectrumDateFormat(employeeOnBoard.Rehire_Date_List2)): 
                
                service.UpdateEmp_Req(authorizationId, sessionGuid.ToString(), companyCode ?? string.Empty, employeeOnBoard.PurposedEmployeeCode ?? string.Empty, employeeOnBoard.Alpha_Sort ?? string.Empty, employeeOnBoard.First_Name ?? string.Empty, employeeOnBoard.Middle_Name ?? string.Empty, employeeOnBoard.Last_Name ?? string.Empty, employeeOnBoard.Employee_Suffix ?? string.Empty, string.Empty, string.Empty, string.Empty, ToSpectrumDateFormat(employeeOnBoard.Termination_Date_List3), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, employeeOnBoard.Cost_Center ?? string.Empty, employeeOnBoard.Employee_Termination_Reason ?? string.Empty, employeeOnBoard.Employee_Rehire_Rating.ToString() ?? string.Empty, employeeOnBoard.Occupation ?? string.Empty, employeeOnBoard.Trade ?? string.Empty, string.Empty, string.Empty, employeeOnBoard.Employee_Telephone_Memo ?? string.Empty, employeeOnBoard.Employee_Driver_License_State ?? string.Empty, employeeOnBoard.Employee_Driver_License_Class ?? string.Empty, employeeOnBoard.Employee_Citizenship ?? string.Empty, employeeOnBoard.Employee_Security_Stat ?? string.Empty, employeeOnBoard.Employee_Veteran_Stat ?? string.Empty, employeeOnBoard.Employee_New_Vet ?? string.Empty, employeeOnBoard.Employee_Disabled ?? string.Empty, employeeOnBoard.Employee_Disabled_Note ?? string.Empty, employeeOnBoard.Employee_Place_Birth ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.Effective_Date), employeeOnBoard.Comments ?? string.Empty, employeeOnBoard.Last_Job_Company ?? string.Empty, employeeOnBoard.Last_Job_Number ?? string.Empty, employeeOnBoard.Last_Equipment_Company ?? string.Empty, employeeOnBoard.Last_Equipment_Code ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.Hire_Date_List1), ToSpectrumDateFormat(employeeOnBoard.Rehire_Date_List2)));
        }

        #endregion

        #region UpdateEmp_PR_Tax

        /// <summary>
        /// Sends direct-deposit and secondary tax settings for one employee to UpdateEmp_PR_Tax.
        /// The call carries five bank account groups, each with account number, type, ABA number,
        /// flag and rate, followed by permanent-work-state, resident-county and resident-local tax
        /// blocks and apprentice values.
        /// </summary>
        public static ServiceResponse UpdateEmp_PR_Tax(this UpdateEmp_PR_TaxService service, string authorizationId, Guid sessionGuid, string companyCode, EmployeeServiceRequestObject employeeOnBoard)
        {
            // The groups repeat in a fixed order: account number, type, ABA number, flag, then
            // rate. Unused groups are sent as empty strings or the rate's ToString value, not
            // omitted. Rates, exemptions, overrides and the apprentice percent use ToString under
            // the current culture. This call sends no dates.
            return ParseResponse(service.UpdateEmp_PR_Tax(authorizationId, sessionGuid.ToString(), companyCode ?? string.Empty,
                employeeOnBoard.PurposedEmployeeCode ?? string.Empty, employeeOnBoard.Auto_Deposit_Allocation ?? string.Empty, employeeOnBoard.Bank_Account_Number ?? string.Empty, employeeOnBoard.Bank_Account_Type ?? string.Empty, employeeOnBoard.ABA_Number ?? string.Empty, employeeOnBoard.Auto_Deposit_Flag ?? string.Empty, employeeOnBoard.Auto_Deposit_Rate1.ToString() ?? string.Empty, employeeOnBoard.Bank_Account_Number_2 ?? string.Empty, employeeOnBoard.Bank_Account_Type_2 ?? string.Empty, employeeOnBoard.ABA_Number_2 ?? string.Empty, employeeOnBoard.Auto_Deposit_Flag_2 ?? string.Empty, employeeOnBoard.Auto_Deposit_Rate2.ToString() ?? string.Empty, employeeOnBoard.Bank_Account_Number_3 ?? string.Empty, employeeOnBoard.Bank_Account_Type_3 ?? string.Empty, employeeOnBoard.ABA_Number_3 ?? string.Empty, employeeOnBoard.Auto_Deposit_Flag_3 ?? string.Empty, employeeOnBoard.Auto_Deposit_Rate3.ToString() ?? string.Empty, employeeOnBoard.Bank_Account_Number_4 ?? string.Empty, employeeOnBoard.Bank_Account_Type_4 ?? string.Empty, employeeOnBoard.ABA_Number_4 ?? string.Empty, employeeOnBoard.Auto_Deposit_Flag_4 ?? string.Empty, employeeOnBoard.Auto_Deposit_Rate4.ToString() ?? string.Empty, employeeOnBoard.Bank_Account_Number_5 ?? string.Empty, employeeOnBoard.Bank_Account_Type_5 ?? string.Empty, employeeOnBoard.ABA_Number_5 ?? string.Empty, employeeOnBoard.Auto_Deposit_Flag_5 ?? string.Empty, employeeOnBoard.Auto_Deposit_Rate5.ToString() ?? string.Empty, employeeOnBoard.Part_time_Casual_Flag ?? string.Empty, employeeOnBoard.Billing_Code ?? string.Empty, employeeOnBoard.Special_Pay_Rate.ToString() ?? string.Empty, employeeOnBoard.Special_Pay_Amount.ToString() ?? string.Empty, employeeOnBoard.Misc_Allowance_Rate.ToString() ?? string.Empty, employeeOnBoard.Prevail_Wage_Fringe_Rate.ToString() ?? string.Empty, employeeOnBoard.Perm_wk_State_Tax_Code ?? string.Empty, employeeOnBoard.Subject_to_Perm_wk_State_Tax ?? string.Empty, employeeOnBoard.Subject_to_SDI_Perm_wk ?? string.Empty, employeeOnBoard.Subject_to_SUTA_Perm_wk ?? string.Empty, employeeOnBoard.Perm_wk_State_Filing_Status ?? string.Empty, employeeOnBoard.Perm_wk_State_Exemptions.ToString() ?? string.Empty, employeeOnBoard.Perm_wk_State_Tax_Override.ToString() ?? string.Empty, employeeOnBoard.Perm_wk_State_Tax_Override_Cont ?? string.Empty, employeeOnBoard.Res_County_Tax_Code ?? string.Empty, employeeOnBoard.Subject_to_Res_County_Tax ?? string.Empty, employeeOnBoard.Subject_to_FICA_Res_County ?? string.Empty, employeeOnBoard.Subject_to_FUTA_Res_County ?? string.Empty, employeeOnBoard.Res_County_Filing_Status ?? string.Empty, employeeOnBoard.Res_County_Exemptions.ToString() ?? string.Empty, employeeOnBoard.Res_County_Tax_Override.ToString() ?? string.Empty, employeeOnBoard.Res_County_Tax_Override_Cont ?? string.Empty, employeeOnBoard.Res_Local_Tax_Code ?? string.Empty, employeeOnBoard.Subject_to_Res_Local_Tax ?? string.Empty, employeeOnBoard.Subject_to_FICA_Res_Local ?? string.Empty, employeeOnBoard.Subject_to_FUTA_Res_Local ?? string.Empty, employeeOnBoard.Res_Local_Filing_Status ?? string.Empty, employeeOnBoard.Res_Local_Exemptions.ToString() ?? string.Empty, employeeOnBoard.Res_Local_Tax_Override.ToString() ?? string.Empty, employeeOnBoard.Res_Local_Tax_Override_Cont ?? string.Empty, employeeOnBoard.Permanent_Unemployment_State ?? string.Empty, employeeOnBoard.Apprentice_ID ?? string.Empty, employeeOnBoard.Apprentice_Wage_Percent.ToString() ?? string.Empty, employeeOnBoard.Summary_Post_Flag ?? string.Empty, employeeOnBoard.Suppress_Post_Flag ?? string.Empty));
        }

        #endregion

        #region UpdateEmp_Personal

        /// <summary>
        /// Sends address, contact, classification, personal dates and leave balances for one
        /// employee to UpdateEmp_Personal. Termination, hire, birth, rehire, last review, spouse
        /// birth, driver license expiry and I9 expiry dates go through ToSpectrumDateFormat. Phone,
        /// fax, emergency phone, mobile phone and Social_Security go through ToSpectrumOnlyNumbers.
        /// </summary>
        public static ServiceResponse UpdateEmp_Personal(this UpdateEmp_PersonalService service, string authorizationId, Guid sessionGuid, string companyCode, EmployeeServiceRequestObject employeeOnBoard)
        {
            // The values passed through ToSpectrumOnlyNumbers lose parentheses, hyphens and spaces
            // but keep every other character. A null in any of them becomes an empty string, as
            // does a null date through ToSpectrumDateFormat. Vacation, holiday and sick balances,
            // the year-to-date hours, dependents and months to review use ToString.
            return ParseResponse(service.UpdateEmp_Personal(authorizationId, sessionGuid.ToString(), companyCode ?? string.Empty,
                employeeOnBoard.PurposedEmployeeCode ?? string.Empty, employeeOnBoard.Employment_Status ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.Termination_Date_List3), employeeOnBoard.Street_Address ?? string.Empty, employeeOnBoard.Street_Address2 ?? string.Empty, employeeOnBoard.City_Address ?? string.Empty, employeeOnBoard.State ?? string.Empty, 
                employeeOnBoard.Zip_Code ?? string.Empty,
                employeeOnBoard.Domicile_Address ?? string.Empty, employeeOnBoard.Domicile_Address2 ?? string.Empty, employeeOnBoard.Domicile_City ?? string.Empty, employeeOnBoard.Domicile_State ?? string.Empty, employeeOnBoard.Domicile_Zip_Code ?? string.Empty, 
                ToSpectrumOnlyNumbers(employeeOnBoard.Phone), 
                ToSpectrumOnlyNumbers(employeeOnBoard.Employee_Fax), employeeOnBoard.Employee_Email ?? string.Empty, employeeOnBoard.Emergency_Contact ?? string.Empty, ToSpectrumOnlyNumbers(employeeOnBoard.Emergency_Phone), employeeOnBoard.Emergency_Relationship ?? string.Empty, employeeOnBoard.Supervisor_Code ?? string.Empty, employeeOnBoard.Employee_Location ?? string.Empty, employeeOnBoard.Union_Code ?? string.Empty, employeeOnBoard.Wage_Class ?? string.Empty, employeeOnBoard.Employee_Work_Class ?? string.Empty, employeeOnBoard.Pay_Rate_Code ?? string.Empty, employeeOnBoard.EEO_Class_Code ?? string.Empty, 
                ToSpectrumOnlyNumbers(employeeOnBoard.Social_Security), employeeOnBoard.Title ?? string.Empty, employeeOnBoard.Sex ?? string.Empty, employeeOnBoard.Race ?? string.Empty, employeeOnBoard.Number_Of_Dependents.ToString() ?? string.Empty, employeeOnBoard.Certified_Flag ?? string.Empty, employeeOnBoard.Marital_Status ?? string.Empty, employeeOnBoard.Delete_Flag ?? string.Empty, employeeOnBoard.Months_To_Next_Review.ToString() ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.Hire_Date_List1), ToSpectrumDateFormat(employeeOnBoard.Birth_Date_List4), ToSpectrumDateFormat(employeeOnBoard.Rehire_Date_List2), ToSpectrumDateFormat(employeeOnBoard.Last_Review_Date_List7), ToSpectrumDateFormat(employeeOnBoard.Spouse_Birth_Date_List6)
                , employeeOnBoard.Spouse_Name ?? string.Empty, employeeOnBoard.Driver_License ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.Employee_Driver_License_Expire), employeeOnBoard.Vacation_Hours_Balance.ToString() ?? string.Empty, employeeOnBoard.Vacation_Hours_YTD.ToString() ?? string.Empty, employeeOnBoard.Vacation_Control_Code ?? string.Empty, employeeOnBoard.Holiday_Hours_Balance.ToString() ?? string.Empty, employeeOnBoard.Holiday_Hours_YTD.ToString() ?? string.Empty, employeeOnBoard.Holiday_Control_Code ?? string.Empty, employeeOnBoard.Sick_Hours_Balance.ToString() ?? string.Empty, employeeOnBoard.Sick_Hours_YTD.ToString() ?? string.Empty, employeeOnBoard.Sick_Control_Code ?? string.Empty, employeeOnBoard.I9_Flag ?? string.Empty, ToSpectrumDateFormat(employeeOnBoard.I9_Expire_Date), ToSpectrumOnlyNumbers(employeeOnBoard.Employee_Mobile_Phone), employeeOnBoard.Employee_Extension ?? string.Empty, employeeOnBoard.Employee_Termination_Reason ?? string.Empty, employeeOnBoard.Employee_Rehire_Rating.ToString() ?? string.Empty));
        }

        #endregion

        #region Internal Helpers

        /// <summary>
        /// Returns an empty string for a null date, otherwise two-digit month, two-digit day and
        /// four-digit year. In a custom format the '/' stands for the current culture's date
        /// separator, so under a culture that uses '.' the result is separated by dots.
        /// </summary>
        private static string ToSpectrumDateFormat(DateTime? dateval)
        {
            // Empty is the default result, kept when the input is null.
            var datevalConverted = string.Empty;
            // Any exception during conversion or formatting falls through to the empty result
            // rather than propagating to the caller.
            try
            {
                // A nullable DateTime without a value compares equal to null, so no conversion is
                // attempted in that case.
                if (dateval != null)
                {
                    // Convert.ToDateTime receives the boxed DateTime value and returns it as a
                    // plain DateTime for formatting.
                    var castedDate = Convert.ToDateTime(dateval);
                    // Both the month and the day are zero-padded, so a single-digit month or day
                    // comes out with a leading zero.
                    datevalConverted = castedDate.ToString("MM/dd/yyyy");
                }
            }
            catch (Exception)
            {
                // Resets to empty so that a failed conversion sends a blank field.
                datevalConverted = string.Empty;
            }
            // The result is never null: either the formatted date or an empty string.
            return datevalConverted;
        }

        /// <summary>
        /// Removes parentheses, hyphens and spaces from a phone-like string. For example, "(12)
        /// 34-56" becomes "12) 34-56", then "12 34-56", then "12 3456", and finally "123456". Dots,
        /// plus signs, letters and tabs are left in place, so the result is not guaranteed to be
        /// digits only.
        /// </summary>
        private static string ToSpectrumOnlyNumbers(string stringval)
        {
            // A null input returns this empty string, so callers never pass null on to the proxy.
            var strippedString = string.Empty;
            // Each Replace returns a new string, so the input itself is never changed.
            if (stringval != null)
            {
                // Removes every opening parenthesis, not just the first one.
                strippedString = stringval.Replace("(", "");
                // Removes every closing parenthesis.
                strippedString = strippedString.Replace(")", "");
                // Removes every hyphen, including the separators in dashed numbers.
                strippedString = strippedString.Replace("-", "");
                // Removes ordinary spaces only; tabs and other whitespace characters remain.
                strippedString = strippedString.Replace(" ", "");
            }

            // Returns the stripped text, or an empty string when the input was null.
            return strippedString;
        }

        #endregion
    }
}
