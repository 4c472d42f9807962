using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Pending Change Order
    /// </summary>
    public class PendingChangeOrder : ViewpointRecordBase
    {
        /// <summary>
        /// Pending change order company
        /// </summary>
        public int? Company { get; set; }
        /// <summary>
        /// Pending change order number
        /// </summary>
        public string PCO { get; set; }
        /// <summary>
        /// Description of the pending change order
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Pending status of the PCO
        /// </summary>
        public int PendingStatus { get; set; }
        /// <summary>
        /// The date of PCO approval
        /// </summary>
        public DateTime? ApprovalDate { get; set; }
        /// <summary>
        /// Notes related to the PCO
        /// </summary>
        public string Notes { get; set; }
        /// <summary>
        /// Y or N if a reason code has been entered for this PCO
        /// </summary>
        public string ReasonCode { get; set; }
        /// <summary>
        /// Rough order of magnitude amount for the PCO
        /// </summary>
        public decimal? ROMAmount { get; set; }
        /// <summary>
        /// Loaded straight from poco.Status as text, unlike PendingStatus, which is numeric.
        /// </summary>
        public string Status { get; set; }
        public int VendorGroup { get; set; }
        /// <summary>
        /// PCO Project Code
        /// </summary>
        public string ProjectCode { get; set; }
        /// <summary>
        /// Trimmed copy of ProjectCode, filled from the property named in the attribute.
        /// </summary>
        [ViewpointTrimCode("ProjectCode")]
        public string CleanProjectCode { get;set;}
        /// <summary>
        /// Identifies which type the PCO belongs to
        /// </summary>
        public string PCOType { get; set; }
        /// <summary>
        /// Issue identifier
        /// </summary>
        public int? Issue { get; set; }
        public string Contract { get; set; }
        /// <summary>
        /// Trimmed copy of Contract, filled the same way as CleanProjectCode.
        /// </summary>
        [ViewpointTrimCode("Contract")]
        public string CleanContract { get; set; }
        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
        public DateTime? Date3 { get; set; }
        public string IntExt { get; set; }
        public string Details { get; set; }
        public string Reference { get; set; }
        /// <summary>
        /// Who initiated the PCO
        /// </summary>
        public InitiatedBy InitiatedBy { get; set; }
        /// <summary>
        /// Priority of the PCO
        /// </summary>
        public PendingPriority Priority { get; set; }
        /// <summary>
        /// Indicates whether or not the PCO is currently locked to make budget change(s).
        /// </summary>
        public bool BudgetType { get; set; }
        /// <summary>
        /// Indicates whether or not the PCO is currently locked to make contract change(s).
        /// </summary>
        public bool SubType { get; set; }
        /// <summary>
        /// Indicates whether or not the PCO is currently locked to make purchase order change(s).
        /// </summary>
        public bool ContractType { get; set; }
        /// <summary>
        /// Indicates whether or not the PCO is currently locked to make subcontract change(s).
        /// </summary>
        public bool POType { get; set; }
        /// <summary>
        /// Designates the person who is responsible for the PCO.
        /// </summary>
        public int? ResponsiblePerson { get; set; }
        /// <summary>
        /// The date the PCO was created
        /// </summary>
        public DateTime? DateCreated { get; set; }
        public int? ResponsibleFirm { get; set; }
        /// <summary>
        /// Only 'U' maps to Unit; every other value, including null, becomes LumpSum.
        /// </summary>
        public PricingMethod PricingMethod { get; set; }

        /// <summary>
        /// Not selected by the query, so it stays 0 unless set after loading.
        /// </summary>
        public int JobId { get; set; }
        [ForeignKey("JobId")]
        public Job Job { get; set; }

        public static string SqlQuery()
        {
            // Each InitiatedBy code maps to the enum value in the same place among the format
            // arguments; a null or unknown code falls through to Other. Reordering the format
            // arguments would swap enum values between branches.
            return string.Format(@"SELECT 
poco.PMCo {0}
,poco.Project {1} 
,poco.PCOType {2}
,poco.PCO {3}
,poco.Description
,poco.Issue
,poco.Contract
,poco.PendingStatus
,poco.Date1
,poco.Date2
,poco.Date3
,poco.ApprovalDate
,poco.Notes
,poco.IntExt
,poco.KeyID KeyId
,poco.ROMAmount
,poco.Details
,poco.Reference
,CASE poco.InitiatedBy WHEN 'C' THEN {4}
WHEN 'A' THEN {5}
WHEN 'S' THEN {6}
WHEN 'V' THEN {7}
WHEN 'I' THEN {8}
WHEN 'O' THEN {9}
ELSE {10} END InitiatedBy
,poco.Priority
,CASE poco.ReasonCode WHEN 'Y' THEN 1 ELSE 0 END ReasonCode
,CASE poco.BudgetType WHEN 'Y' THEN 1 ELSE 0 END BudgetType
,CASE poco.SubType WHEN 'Y' THEN 1 ELSE 0 END SubType
,CASE poco.ContractType WHEN 'Y' THEN 1 ELSE 0 END ContractType
,poco.Status
,CASE poco.POType WHEN 'Y' THEN 1 ELSE 0 END POType
,poco.ResponsiblePerson
,poco.DateCreated
,poco.VendorGroup
,poco.ResponsibleFirm
,CASE poco.PricingMethod WHEN 'U' THEN {11}
ELSE {12} END PricingMethod
FROM bPMOP poco
WHERE poco.PMCo = @CompanyCode",
"Company","ProjectCode","PCOType","PCO",(int)InitiatedBy.Customer,(int)InitiatedBy.Architect,(int)InitiatedBy.Subcontractor,
(int)InitiatedBy.Vendor,(int)InitiatedBy.Internal,(int)InitiatedBy.Owner,(int)InitiatedBy.Other,(int)PricingMethod.UnitPrice,
(int)PricingMethod.LumpSum);
        }
    }
}
