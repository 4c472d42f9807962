using PriviNia.Core.SchemaTools;
 using Newtonsoft.Json;
 using System;
 using System.ComponentModel.DataAnnotations;
 using System.Linq;

 namespace Velrilin.Attachments.Vista.CacheWriter.Models.SL
 {
    /// <summary>
    /// Subcontract (SL)
    /// Subcontracts with Line Items and InExclusions
    /// </summary>
    public class Subcontract
    {
        /// <summary>
        /// SL Co
        /// </summary>
        [JsonProperty("SLCo")]
        public int SLCo { get; set; }

        /// <summary>
        /// Subcontract
        /// </summary>
        [MaxLength(30), JsonProperty("SL")]
        public string SL { get; set; }

        /// <summary>
        /// JC Co
        /// </summary>
        [JsonProperty("JCCo")]
        public int JCCo { get; set; }

        /// <summary>
        /// Job
        /// </summary>
        [MaxLength(10), JsonProperty("Job")]
        public string Job { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [MaxLength(60), JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// Vendor Group
        /// </summary>
        [JsonProperty("VendorGroup")]
        public int VendorGroup { get; set; }

        /// <summary>
        /// Vendor
        /// </summary>
        [JsonProperty("Vendor")]
        public int Vendor { get; set; }

        /// <summary>
        /// Hold Code
        /// </summary>
        [MaxLength(10), JsonProperty("HoldCode", NullValueHandling = NullValueHandling.Ignore)]
        public string HoldCode { get; set; }

        /// <summary>
        /// Payment Terms
        /// </summary>
        [MaxLength(10), JsonProperty("PayTerms", NullValueHandling = NullValueHandling.Ignore)]
        public string PayTerms { get; set; }

        /// <summary>
        /// Compliance Group
        /// </summary>
        [MaxLength(10), JsonProperty("CompGroup", NullValueHandling = NullValueHandling.Ignore)]
        public string CompGroup { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [JsonProperty("Status")]
        public int Status { get; set; }

        /// <summary>
        /// Month Closed
        /// </summary>
        [JsonProperty("MthClosed", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? MthClosed { get; set; }

        /// <summary>
        /// Month in Use
        /// </summary>
        [JsonProperty("InUseMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? InUseMth { get; set; }

        /// <summary>
        /// In Use Batch ID
        /// </summary>
        [JsonProperty("InUseBatchId", NullValueHandling = NullValueHandling.Ignore)]
        public int? InUseBatchId { get; set; }

        /// <summary>
        /// Purge
        /// </summary>
        [MaxLength(1), JsonProperty("Purge")]
        public string Purge { get; set; }

        /// <summary>
        /// Approved
        /// </summary>
        [MaxLength(1), JsonProperty("Approved", NullValueHandling = NullValueHandling.Ignore)]
        public string Approved { get; set; }

        /// <summary>
        /// Approved by
        /// </summary>
        [MaxLength(128), JsonProperty("ApprovedBy", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovedBy { get; set; }

        /// <summary>
        /// Notes
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// Added Month
        /// </summary>
        [JsonProperty("AddedMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AddedMth { get; set; }

        /// <summary>
        /// Added Batch ID
        /// </summary>
        [JsonProperty("AddedBatchID", NullValueHandling = NullValueHandling.Ignore)]
        public int? AddedBatchID { get; set; }

        /// <summary>
        /// Original Date
        /// </summary>
        [JsonProperty("OrigDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? OrigDate { get; set; }

        /// <summary>
        /// Unique Attachment ID
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }

        /// <summary>
        /// Key ID
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyID { get; set; }

        /// <summary>
        /// SL Close Batch ID
        /// </summary>
        [JsonProperty("SLCloseBatchID", NullValueHandling = NullValueHandling.Ignore)]
        public int? SLCloseBatchID { get; set; }

        /// <summary>
        /// Max Retainage Option
        /// </summary>
        [MaxLength(1), JsonProperty("MaxRetgOpt")]
        public string MaxRetgOpt { get; set; }

        /// <summary>
        /// Max Retainage Percentage
        /// </summary>
        [JsonProperty("MaxRetgPct"), JsonConverter(typeof(DecimalConverter))]
        public decimal MaxRetgPct { get; set; }

        /// <summary>
        /// Max Retainage Amount
        /// </summary>
        [JsonProperty("MaxRetgAmt"), JsonConverter(typeof(DecimalConverter))]
        public decimal MaxRetgAmt { get; set; }

        /// <summary>
        /// Include Approved Change Orders in Max Retainage
        /// </summary>
        [MaxLength(1), JsonProperty("InclACOinMaxYN")]
        public string InclACOinMaxYN { get; set; }

        /// <summary>
        /// Retain from Start or Exceeding Percent
        /// </summary>
        [MaxLength(1), JsonProperty("MaxRetgDistStyle")]
        public string MaxRetgDistStyle { get; set; }

        /// <summary>
        /// Approval Required
        /// </summary>
        [MaxLength(1), JsonProperty("ApprovalRequired")]
        public string ApprovalRequired { get; set; }

        /// <summary>
        /// Document type
        /// </summary>
        [MaxLength(10), JsonProperty("DocType", NullValueHandling = NullValueHandling.Ignore)]
        public string DocType { get; set; }

        /// <summary>
        /// Target In Use Month
        /// </summary>
        [JsonProperty("targetInUseMth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? targetInUseMth { get; set; }

        /// <summary>
        /// Target In Use Batch ID
        /// </summary>
        [JsonProperty("targetInUseBatchId", NullValueHandling = NullValueHandling.Ignore)]
        public int? targetInUseBatchId { get; set; }

        /// <summary>
        /// AU Qualified for PBA
        /// </summary>
        [MaxLength(1), JsonProperty("AUQualifiedForPBA", NullValueHandling = NullValueHandling.Ignore)]
        public string AUQualifiedForPBA { get; set; }

        /// <summary>
        /// AU PBA Eligible Date
        /// </summary>
        [JsonProperty("AUPBAEligibleDate", NullValueHandling = NullValueHandling.Ignore)]
        public string AUPBAEligibleDate { get; set; }

        /// <summary>
        /// Line Items
        /// </summary>
        [JsonProperty("LineItems", NullValueHandling = NullValueHandling.Ignore)]
        public LineItem[] LineItems { get; set; }

        /// <summary>
        /// In Exclusions
        /// </summary>
        [JsonProperty("InExclusions", NullValueHandling = NullValueHandling.Ignore)]
        public InExclusion[] InExclusions { get; set; }
        
        /// <summary>
        /// Subcontract Line Items
        /// </summary>
        public class LineItem
        {
            /// <summary>
            /// SL Co (Company number), not to be serialized as completion is done at parent.
            /// </summary>
            [JsonIgnore]
            public int SLCo { get; set; }

            /// <summary>
            /// Subcontract (shared key), not to be serialized as completion is done at parent.
            /// </summary>
            [JsonIgnore]
            public string SL { get; set; }

            /// <summary>
            /// Item number
            /// </summary>
            [JsonProperty("SLItem")]
            public int SLItem { get; set; }

            /// <summary>
            /// Item type
            /// </summary>
            [JsonProperty("ItemType")]
            public int ItemType { get; set; }

            /// <summary>
            /// Add-on (e.g. Insurance or Tax)
            /// </summary>
            [JsonProperty("Addon", NullValueHandling = NullValueHandling.Ignore)]
            public int? Addon { get; set; }

            /// <summary>
            /// Add-on percent
            /// </summary>
            [JsonProperty("AddonPct"), JsonConverter(typeof(DecimalConverter))]
            public decimal AddonPct { get; set; }

            /// <summary>
            /// Job Co
            /// </summary>
            [JsonProperty("JCCo")]
            public int JCCo { get; set; }

            /// <summary>
            /// Job
            /// </summary>
            [MaxLength(10), JsonProperty("Job")]
            public string Job { get; set; }

            /// <summary>
            /// Phase Group
            /// </summary>
            [JsonProperty("PhaseGroup")]
            public int PhaseGroup { get; set; }

            /// <summary>
            /// Phase
            /// </summary>
            [MaxLength(20), JsonProperty("Phase")]
            public string Phase { get; set; }

            /// <summary>
            /// Job cost type
            /// </summary>
            [JsonProperty("JCCType")]
            public int JCCType { get; set; }

            /// <summary>
            /// Description
            /// </summary>
            [MaxLength(60), JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
            public string Description { get; set; }

            /// <summary>
            /// UM
            /// </summary>
            [MaxLength(3), JsonProperty("UM")]
            public string UM { get; set; }

            /// <summary>
            /// GL Co
            /// </summary>
            [JsonProperty("GLCo")]
            public int GLCo { get; set; }

            /// <summary>
            /// GL Account
            /// </summary>
            [MaxLength(20), JsonProperty("GLAcct")]
            public string GLAcct { get; set; }

            /// <summary>
            /// Workcomp Retainage Percent
            /// </summary>
            [JsonProperty("WCRetPct"), JsonConverter(typeof(DecimalConverter))]
            public decimal WCRetPct { get; set; }

            /// <summary>
            /// Stored Materials Retainage Percent
            /// </summary>
            [JsonProperty("SMRetPct"), JsonConverter(typeof(DecimalConverter))]
            public decimal SMRetPct { get; set; }

            /// <summary>
            /// Vendor Group
            /// </summary>
            [JsonProperty("VendorGroup")]
            public int VendorGroup { get; set; }

            /// <summary>
            /// Materials Supplier
            /// </summary>
            [JsonProperty("Supplier", NullValueHandling = NullValueHandling.Ignore)]
            public int? Supplier { get; set; }

            /// <summary>
            /// Original Units
            /// </summary>
            [JsonProperty("OrigUnits"), JsonConverter(typeof(DecimalConverter))]
            public decimal OrigUnits { get; set; }

            /// <summary>
            /// Original Unit Cost
            /// </summary>
            [JsonProperty("OrigUnitCost"), JsonConverter(typeof(DecimalConverter))]
            public decimal OrigUnitCost { get; set; }

            /// <summary>
            /// Original Dollar
            /// </summary>
            [JsonProperty("OrigCost"), JsonConverter(typeof(DecimalConverter))]
            public decimal OrigCost { get; set; }

            /// <summary>
            /// Current Units
            /// </summary>
            [JsonProperty("CurUnits"), JsonConverter(typeof(DecimalConverter))]
            public decimal CurUnits { get; set; }

            /// <summary>
            /// Current Unit Cost
            /// </summary>
            [JsonProperty("CurUnitCost"), JsonConverter(typeof(DecimalConverter))]
            public decimal CurUnitCost { get; set; }

            /// <summary>
            /// Current Cost
            /// </summary>
            [JsonProperty("CurCost"), JsonConverter(typeof(DecimalConverter))]
            public decimal CurCost { get; set; }

            /// <summary>
            /// Stored Materials
            /// </summary>
            [JsonProperty("StoredMatls"), JsonConverter(typeof(DecimalConverter))]
            public decimal StoredMatls { get; set; }

            /// <summary>
            /// Invoiced Units
            /// </summary>
            [JsonProperty("InvUnits"), JsonConverter(typeof(DecimalConverter))]
            public decimal InvUnits { get; set; }

            /// <summary>
            /// Invoiced Dollar
            /// </summary>
            [JsonProperty("InvCost"), JsonConverter(typeof(DecimalConverter))]
            public decimal InvCost { get; set; }

			/// <summary>
			/// Month in Use
			/// </summary>
			[JsonProperty("InUseMth", NullValueHandling = NullValueHandling.Ignore)]
			public DateTime? InUseMth { get; set; }

			/// <summary>
			/// Month in Use Batch ID
			/// </summary>
			[JsonProperty("InUseBatchId", NullValueHandling = NullValueHandling.Ignore)]
			public int? InUseBatchId { get; set; }

			/// <summary>
			/// Notes
			/// </summary>
			[JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
			public string Notes { get; set; }

            /// <summary>
            /// Original Added Month
            /// </summary>
            [JsonProperty("AddedMth", NullValueHandling = NullValueHandling.Ignore)]
            public DateTime? AddedMth { get; set; }

            /// <summary>
            /// Original Added Batch
            /// </summary>
            [JsonProperty("AddedBatchID", NullValueHandling = NullValueHandling.Ignore)]
            public int? AddedBatchID { get; set; }

            /// <summary>
            /// Unique Attachment ID
            /// </summary>
            [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
            public Guid? UniqueAttchID { get; set; }

            /// <summary>
            /// Key ID
            /// </summary>
            [JsonProperty("KeyID")]
            public int KeyID { get; set; }

            /// <summary>
            /// Tax Type
            /// </summary>
            [JsonProperty("TaxType", NullValueHandling = NullValueHandling.Ignore)]
            public int? TaxType { get; set; }

            /// <summary>
            /// Tax Code
            /// </summary>
            [MaxLength(10), JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore)]
            public string TaxCode { get; set; }

            /// <summary>
            /// Tax Group
            /// </summary>
            [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
            public int? TaxGroup { get; set; }

            /// <summary>
            /// Original Tax
            /// </summary>
            [JsonProperty("OrigTax"), JsonConverter(typeof(DecimalConverter))]
            public decimal OrigTax { get; set; }


            /// <summary>
            /// Current Tax
            /// </summary>
            [JsonProperty("CurTax"), JsonConverter(typeof(DecimalConverter))]
            public decimal CurTax { get; set; }

            /// <summary>
            /// Invoiced Tax
            /// </summary>
            [JsonProperty("InvTax"), JsonConverter(typeof(DecimalConverter))]
            public decimal InvTax { get; set; }

            /// <summary>
            /// Committed Tax
            /// </summary>
            [JsonProperty("JCCmtdTax"), JsonConverter(typeof(DecimalConverter))]
            public decimal JCCmtdTax { get; set; }

            /// <summary>
            /// Tax Rate
            /// </summary>
            [JsonProperty("TaxRate"), JsonConverter(typeof(DecimalConverter))]
            public decimal TaxRate { get; set; }

            /// <summary>
            /// GST Rate
            /// </summary>
            [JsonProperty("GSTRate"), JsonConverter(typeof(DecimalConverter))]
            public decimal GSTRate { get; set; }

            /// <summary>
            /// Remaining Committed Tax
            /// </summary>
            [JsonProperty("JCRemCmtdTax"), JsonConverter(typeof(DecimalConverter))]
            public decimal JCRemCmtdTax { get; set; }

            /// <summary>
            /// PM SL Key ID
            /// </summary>
            [JsonProperty("PMSLKeyID", NullValueHandling = NullValueHandling.Ignore)]
            public long? PMSLKeyID { get; set; }

            /// <summary>
            /// Target In Use Month
            /// </summary>
            [JsonProperty("targetInUseMth", NullValueHandling = NullValueHandling.Ignore)]
            public DateTime? targetInUseMth { get; set; }

            /// <summary>
            /// Target In Use Batch ID
            /// </summary>
            [JsonProperty("targetInUseBatchId", NullValueHandling = NullValueHandling.Ignore)]
            public int? targetInUseBatchId { get; set; }

            /// <summary>
            /// SL SL Key ID, not to be serialized as completion is done at parent.
            /// </summary>
            [JsonIgnore]
            public int SLKeyID { get; set; }
        }

        /// <summary>
        /// InExclusions
        /// </summary>
        public class InExclusion
        {
            /// <summary>
            /// Key ID
            /// </summary>
            [JsonProperty("KeyID")]
            public int KeyID { get; set; }

            /// <summary>
            /// Company, not to be serialized as completion is done at parent.
            /// </summary>
            [JsonIgnore]
            public int Co { get; set; }

            /// <summary>
            /// Subcontract, not to be serialized as completion is done at parent.
            /// </summary>
            [JsonIgnore]
            public string SL { get; set; }

            /// <summary>
            /// Sequence number
            /// </summary>
            [JsonProperty("Seq")]
            public int Seq { get; set; }

            /// <summary>
            /// Exclusion/Inclusion type
            /// </summary>
            [MaxLength(10), JsonProperty("Type")]
            public string Type { get; set; }

            /// <summary>
            /// Phase Group
            /// </summary>
            [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
            public int? PhaseGroup { get; set; }

            /// <summary>
            /// Phase
            /// </summary>
            [MaxLength(20), JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore)]
            public string Phase { get; set; }

            /// <summary>
            /// Detail
            /// </summary>
            [JsonProperty("Detail", NullValueHandling = NullValueHandling.Ignore)]
            public string Detail { get; set; }

            /// <summary>
            /// Date Entered
            /// </summary>
            [JsonProperty("DateEntered")]
            public DateTime DateEntered { get; set; }

            /// <summary>
            /// Entered By
            /// </summary>
            [MaxLength(128), JsonProperty("EnteredBy")]
            public string EnteredBy { get; set; }

            /// <summary>
            /// Notes
            /// </summary>
            [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
            public string Notes { get; set; }

            /// <summary>
            /// Unique Attachment ID
            /// </summary>
            [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
            public Guid? UniqueAttchID { get; set; }

            /// <summary>
            /// SL KeyID, not to be serialized as completion is done at parent.
            /// </summary>
            [JsonIgnore]
            public int SLKeyID { get; set; }
        }
    }
 }
