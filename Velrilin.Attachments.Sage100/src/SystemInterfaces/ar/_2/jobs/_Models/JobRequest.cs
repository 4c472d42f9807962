/*
 * Carries the JSON input of the job add and change actions, which deserialize it with JsonConvert
 * and pass it to JobServices and to the JobAddRq or JobModRq request builders. Each property is
 * bound to a snake_case key by its JsonProperty attribute, so renaming a C# property leaves the
 * accepted input alone, but changing an attribute string changes it. Scalar fields describe the
 * job itself. The nested classes describe child rows, each sent as a full list plus add, change
 * and, for some, delete lists.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs._Models
{
    public class JobRequest
    {
        /// <summary>
        /// Nullable, so an absent key stays null. The add handler then takes the next actrec record
        /// number, while the change handler passes the value on as given.
        /// </summary>
        [JsonProperty("job_id")]
        public int? JobId { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("short_name")]
        public string ShortName { get; set; }
        /// <summary>
        /// Nullable, unlike the plain int Ref fields below, so a missing client can be told apart
        /// from record 0.
        /// </summary>
        [JsonProperty("client_ref")]
        public int? ClientRef { get; set; }
        [JsonProperty("address_1")]
        public string Addr1 { get; set; }
        [JsonProperty("address_2")]
        public string Addr2 { get; set; }
        [JsonProperty("city")]
        public string City { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
        [JsonProperty("zip")]
        public string PostalCode { get; set; }
        /// <summary>
        /// This and the other plain int fields below read 0 when their key is absent, which cannot
        /// be told apart from an explicit 0 in the input.
        /// </summary>
        [JsonProperty("architect")]
        public int ArchitectRef { get; set; }
        [JsonProperty("lender")]
        public int LenderRef { get; set; }
        [JsonProperty("supervisor")]
        public int SupervisorRef { get; set; }
        [JsonProperty("salesperson")]
        public int SalespersonRef { get; set; }
        [JsonProperty("estimator")]
        public int EstimatorRef { get; set; }
        [JsonProperty("user_def1")]
        public string UserDefined1 { get; set; }
        [JsonProperty("user_def2")]
        public string UserDefined2 { get; set; }
        [JsonProperty("payroll_locale")]
        public int LocalPayrollTaxDistrictRef { get; set; }
        [JsonProperty("sales_tax_district")]
        public int SalesTaxDistrictRef { get; set; }
        /// <summary>
        /// Bound to income_account even though the property is named AccountRef, so search by the
        /// JSON key when tracing input.
        /// </summary>
        [JsonProperty("income_account")]
        public int AccountRef { get; set; }
        [JsonProperty("department")]
        public int DepartmentRef { get; set; }
        /// <summary>
        /// Terms are free text, and nothing here checks their format.
        /// </summary>
        [JsonProperty("discount_terms")]
        public string DiscountTerms { get; set; }
        [JsonProperty("due_terms")]
        public string DueTerms { get; set; }
        /// <summary>
        /// Rates and amounts are nullable decimals, so an omitted rate stays null rather than
        /// becoming 0.
        /// </summary>
        [JsonProperty("discount_rate")]
        public decimal? DiscountRate { get; set; }
        [JsonProperty("finance_rate")]
        public decimal? FinanceRate { get; set; }
        [JsonProperty("retainage_rate")]
        public decimal? RetainRate { get; set; }
        [JsonProperty("contract_amount")]
        public decimal? ContractAmount { get; set; }
        /// <summary>
        /// Dates are carried as strings exactly as received. This class parses and validates none
        /// of them, so any format check happens where they are used.
        /// </summary>
        [JsonProperty("bid_opening")]
        public string BidOpenDate { get; set; }
        [JsonProperty("plans_received")]
        public string PlansReceivedDate { get; set; }
        [JsonProperty("bid_completed")]
        public string BidCompletedDate { get; set; }
        [JsonProperty("contract_signed")]
        public string ContractDate { get; set; }
        [JsonProperty("pre_lien_filed")]
        public string PrelienDate { get; set; }
        [JsonProperty("project_started")]
        public string StartDate { get; set; }
        [JsonProperty("project_completed")]
        public string EndDate { get; set; }
        [JsonProperty("lien_filed")]
        public string LienFiledDate { get; set; }
        [JsonProperty("lien_released")]
        public string LienReleasedDate { get; set; }
        [JsonProperty("job_type")]
        public int JobTypeRef { get; set; }
        [JsonProperty("job_status")]
        public int JobStatus { get; set; }
        /// <summary>
        /// Nullable flags, so an absent key stays null instead of turning into false.
        /// </summary>
        [JsonProperty("post_to_wip")]
        public bool? WIPPosting { get; set; }
        [JsonProperty("certified_payroll")]
        public bool? Certified { get; set; }
        [JsonProperty("contract_num")]
        public string ContractNumber { get; set; }
        [JsonProperty("client_po_num")]
        public string PurchaseOrderNumber { get; set; }
        [JsonProperty("image_file")]
        public string ImageFile { get; set; }
        /// <summary>
        /// Cost-type settings are strings, one for each of the nine kinds named by these keys.
        /// </summary>
        [JsonProperty("material")]
        public string MaterialCostType { get; set; }
        [JsonProperty("labor")]
        public string LaborCostType { get; set; }
        [JsonProperty("equipment")]
        public string EquipmentCostType { get; set; }
        [JsonProperty("subcontract")]
        public string SubcontractCostType { get; set; }
        [JsonProperty("other")]
        public string OtherCostType { get; set; }
        [JsonProperty("user_def_type_6")]
        public string UserDefined6CostType { get; set; }
        [JsonProperty("user_def_type_7")]
        public string UserDefined7CostType { get; set; }
        [JsonProperty("user_def_type_8")]
        public string UserDefined8CostType { get; set; }
        [JsonProperty("user_def_type_9")]
        public string UserDefined9CostType { get; set; }        
        /// <summary>
        /// Bound to the notes key, and the nested classes reuse the same key for their own Memo.
        /// </summary>
        [JsonProperty("notes")]
        public string Memo { get; set; }
        [JsonProperty("export_data")]
        public string ExportData { get; set; }
        [JsonProperty("color_scheme")]
        public string ColorScheme { get; set; }
        [JsonProperty("lot_premium")]
        public decimal? LotPremiumAmount { get; set; }
        [JsonProperty("est_sale_price")]
        public decimal? EstSalesPriceAmount { get; set; }
        [JsonProperty("actual_sale_price")]
        public decimal? ActualSalesPriceAmount { get; set; }
        /// <summary>
        /// Closing dates are strings too and are taken as given.
        /// </summary>
        [JsonProperty("estimated_closing")]
        public string EstClosingDate { get; set; }
        [JsonProperty("actual_closing")]
        public string ActualClosingDate { get; set; }
        [JsonProperty("lot_number")]
        public string LotNumber { get; set; }
        [JsonProperty("model_name")]
        public string ModelName { get; set; }
        [JsonProperty("square_feet")]
        public decimal? SquareFeet { get; set; }

        /// <summary>
        /// The collections start as empty lists, so a key left out of the JSON leaves an empty list
        /// rather than null. bid_items is the full list, and add_ and change_ lists sit beside it,
        /// with no delete list for bid items.
        /// </summary>
        [JsonProperty("bid_items")]
        public IEnumerable<BidItem> BidItems { get; set; } = new List<BidItem>();
        [JsonProperty("add_bid_items")]
        public IEnumerable<BidItem> BidItemsAdd { get; set; } = new List<BidItem>();
        [JsonProperty("change_bid_items")]
        public IEnumerable<BidItem> BidItemsChange { get; set; } = new List<BidItem>();

        /// <summary>
        /// Paygroups come with all four lists: full, add, change and delete.
        /// </summary>
        [JsonProperty("job_paygroups")]
        public IEnumerable<JobPaygroup> JobPaygroups { get; set; } = new List<JobPaygroup>();
        [JsonProperty("add_job_paygroups")]
        public IEnumerable<JobPaygroup> JobPaygroupsAdd { get; set; } = new List<JobPaygroup>();
        [JsonProperty("change_job_paygroups")]
        public IEnumerable<JobPaygroup> JobPaygroupsChange { get; set; } = new List<JobPaygroup>();
        [JsonProperty("delete_job_paygroups")]
        public IEnumerable<JobPaygroup> JobPaygroupsDel { get; set; } = new List<JobPaygroup>();

        /// <summary>
        /// The lien waiver lists use the key spelling lien_wavers, and input keys must be spelled
        /// the same way.
        /// </summary>
        [JsonProperty("lien_wavers")]
        public IEnumerable<LienWaver> LienWavers { get; set; } = new List<LienWaver>();
        [JsonProperty("add_lien_wavers")]
        public IEnumerable<LienWaver> LienWaversAdd { get; set; } = new List<LienWaver>();
        [JsonProperty("change_lien_wavers")]
        public IEnumerable<LienWaver> LienWaversChange { get; set; } = new List<LienWaver>();
        [JsonProperty("delete_lien_wavers")]
        public IEnumerable<LienWaver> LienWaversDel { get; set; } = new List<LienWaver>();

        /// <summary>
        /// Phases, like bid items, have add and change lists but no delete list.
        /// </summary>
        [JsonProperty("phases")]
        public IEnumerable<Phase> Phases { get; set; } = new List<Phase>();
        [JsonProperty("add_phases")]
        public IEnumerable<Phase> PhasesAdd { get; set; } = new List<Phase>();
        [JsonProperty("change_phases")]
        public IEnumerable<Phase> PhasesChange { get; set; } = new List<Phase>();

        /// <summary>
        /// Contacts are bound to the contacts key and have all four lists.
        /// </summary>
        [JsonProperty("contacts")]
        public IEnumerable<JobContact> JobContacts { get; set; } = new List<JobContact>();
        [JsonProperty("add_contacts")]
        public IEnumerable<JobContact> JobContactsAdd { get; set; } = new List<JobContact>();
        [JsonProperty("change_contacts")]
        public IEnumerable<JobContact> JobContactsChange { get; set; } = new List<JobContact>();
        [JsonProperty("delete_contacts")]
        public IEnumerable<JobContact> JobContactsDel { get; set; } = new List<JobContact>();
        
        /// <summary>
        /// One entry of the bid item lists above. ItemID is a plain int and reads 0 when omitted.
        /// </summary>
        public class BidItem
        {
            [JsonProperty("item_id")]
            public int ItemID { get; set; }
            [JsonProperty("item_code")]
            public string ItemCode { get; set; }
            [JsonProperty("desc")]
            public string Desc { get; set; }
            [JsonProperty("unit")]
            public string Unit { get; set; }
            /// <summary>
            /// Quantity here is a nullable int, while Phase.Quantity is a nullable decimal.
            /// </summary>
            [JsonProperty("quantity")]
            public int? Quantity { get; set; }
            /// <summary>
            /// Type is a plain int and reads 0 when omitted.
            /// </summary>
            [JsonProperty("type")]
            public int Type { get; set; }
            [JsonProperty("overhead_rate")]
            public decimal? OverheadRate { get; set; }
            [JsonProperty("profit_rate")]
            public decimal? ProfitRate { get; set; }
            [JsonProperty("notes")]
            public string Memo { get; set; }
        }                
        
        /// <summary>
        /// One entry of the paygroup lists, pairing a position id with a paygroup id and an
        /// optional piece rate.
        /// </summary>
        public class JobPaygroup
        {
            [JsonProperty("position_id")]
            public int PositionID { get; set; }
            [JsonProperty("paygroup_id")]
            public int PaygroupID { get; set; }
            [JsonProperty("piece_rate")]
            public decimal? PieceRate { get; set; }
        }
        
        /// <summary>
        /// One entry of the lien waiver lists. Of its ids, only VendorRef is a plain int, so it
        /// reads 0 when omitted.
        /// </summary>
        public class LienWaver
        {
            [JsonProperty("line_id")]
            public int? LineID { get; set; }
            [JsonProperty("prelien_number")]
            public string PrelienNumber { get; set; }
            [JsonProperty("vendor_ref")]
            public int VendorRef { get; set; }
            [JsonProperty("secondary_vendor_ref")]
            public int? SecondaryVendorRef { get; set; }
            /// <summary>
            /// Received, LienRights, JointCheck and FinalWaiver are strings taken as given, and
            /// this class sets no allowed values for them.
            /// </summary>
            [JsonProperty("received")]
            public string Received { get; set; }
            [JsonProperty("date_received")]
            public string DateReceived { get; set; }
            [JsonProperty("beginning_date")]
            public string BeginningDate { get; set; }
            [JsonProperty("ending_date")]
            public string EndingDate { get; set; }
            [JsonProperty("lien_rights")]
            public string LienRights { get; set; }
            [JsonProperty("joint_check")]
            public string JointCheck { get; set; }
            [JsonProperty("final_waiver")]
            public string FinalWaiver { get; set; }
            [JsonProperty("completed_date")]
            public string CompletedDate { get; set; }
            [JsonProperty("user_defined1")]
            public string UserDefined1 { get; set; }
            [JsonProperty("notes")]
            public string Memo { get; set; }
        }
        
        /// <summary>
        /// One entry of the phase lists. PhaseID is a plain int and reads 0 when omitted.
        /// </summary>
        public class Phase
        {
            [JsonProperty("phase_id")]
            public int PhaseID { get; set; }
            [JsonProperty("description")]
            public string Desc { get; set; }
            [JsonProperty("billing_amount")]
            public decimal? BillingAmount { get; set; }
            /// <summary>
            /// Retention is a whole-number int?, unlike the job's decimal RetainRate.
            /// </summary>
            [JsonProperty("retention")]
            public int? RetentionRate { get; set; }
            [JsonProperty("model")]
            public string Model { get; set; }
            [JsonProperty("unit")]
            public string Unit { get; set; }
            [JsonProperty("quantity")]
            public decimal? Quantity { get; set; } 
            [JsonProperty("notes")]
            public string Memo { get; set; }
        }

        /// <summary>
        /// One entry of the contact lists. All its fields except LineID are free-text strings.
        /// </summary>
        public class JobContact
        {
            /// <summary>
            /// Nullable, as in LienWaver, so an entry may come without a line id.
            /// </summary>
            [JsonProperty("line_id")]
            public int? LineID { get; set; }
            [JsonProperty("contact_name")]
            public string ContactName { get; set; }
            [JsonProperty("job_title")]
            public string JobTitle { get; set; }
            [JsonProperty("phone_num")]
            public string Phone { get; set; }
            [JsonProperty("extension")]
            public string Extension { get; set; }
            [JsonProperty("email")]
            public string Email { get; set; }
            [JsonProperty("cell_phone_num")]
            public string Mobile { get; set; }
            [JsonProperty("fax_num")]
            public string Fax { get; set; }
            [JsonProperty("other_num")]
            public string OtherPhone { get; set; }
            [JsonProperty("other_description")]
            public string OtherDesc { get; set; }
            [JsonProperty("notes")]
            public string Memo { get; set; }
        }
    }
}
