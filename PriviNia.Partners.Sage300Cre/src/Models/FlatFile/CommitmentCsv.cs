/*
 * Holds one commitment as a flat record of auto-properties with no logic of its own, extending
 * Sage300CreBase. Identity and vendor fields come first. Then come addresses, dates, scope, six
 * insurance blocks of the same shape, a signing and checklist section, two bond blocks and a final
 * approval flag. String and nullable properties default to null, so a missing value can be told
 * apart from false, zero or a date. Only CommitmentType defaults to a concrete value, 0.
 */
using System;
using CsvHelper.Configuration;

namespace PriviNia.Partners.Sage300Cre.Models.FlatFile
{
    /// <summary>
    /// The class checks no required fields, formats or lengths, so each property can hold any value
    /// its type allows, including null for every string.
    /// </summary>
    public class CommitmentCsv : Sage300CreBase
    {
        public string RecordId { get; set; }
        public string CommitmentId { get; set; }
        /// <summary>
        /// CommitmentType is the only non-nullable property, so an instance where it was never set
        /// reports 0 rather than "absent". No range of allowed values is checked here.
        /// </summary>
        public int CommitmentType { get; set; }
        public string Description { get; set; }
        public string VendorId { get; set; }

        /// <summary>
        /// Date through Printed are nullable, so null means "not supplied" and differs from false
        /// or 0. For example, Closed null reads as neither open nor closed.
        /// </summary>
        public DateTime? Date { get; set; }
        public decimal? RetainagePercent { get; set; }
        public bool? CommittedToJc { get; set; }
        public bool? Closed { get; set; }
        public bool? Printed { get; set; }

        /// <summary>
        /// The To and ShipTo blocks share the same five-part shape: two address lines, city, state
        /// and zip code, all held as separate strings. Nothing links or copies one block into the
        /// other.
        /// </summary>
        public string ToAddress1 { get; set; }
        public string ToAddress2 { get; set; }
        public string ToCity { get; set; }
        public string ToState { get; set; }
        public string ToZipCode { get; set; }

        public string ShipToAddress1 { get; set; }
        public string ShipToAddress2 { get; set; }
        public string ShipToCity { get; set; }
        public string ShipToState { get; set; }
        public string ShipToZipCode { get; set; }

        public string OrderedBy { get; set; }
        public string Terms { get; set; }
        public string ShipVia { get; set; }
        public string FreeOnBoard { get; set; }
        public string MiscAlpa5 { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public DateTime? MiscDate2 { get; set; }
        public DateTime? MiscDate3 { get; set; }

        public string ScopeOfWork { get; set; }

        /// <summary>
        /// The scheduled and actual start and completion dates are independent nullable values.
        /// Nothing orders them, so an ActualCompletion earlier than ActualStart is accepted.
        /// </summary>
        public DateTime? StartupNotification { get; set; }
        public DateTime? ScheduledStart { get; set; }
        public DateTime? ActualStart { get; set; }
        public DateTime? SchedCompletion { get; set; }
        public DateTime? ActualCompletion { get; set; }

        /// <summary>
        /// Workers' comp is the first of six insurance blocks: WorkersComp, Auto, GenLiability,
        /// Umbrella, Custom1 and Custom2. Each has the same ten properties in the same order:
        /// Required, company, Policy, Effective, Expiration, Limit, Received, ReceivedDate,
        /// ReceivedBy and Override. A shape change in one block breaks that symmetry unless it is
        /// mirrored in the others.
        /// </summary>
        public bool? WorkersCompRequired { get; set; }
        public string WorkersCompCompany { get; set; }
        public string WorkersCompPolicy { get; set; }
        public DateTime? WorkersCompEffective { get; set; }
        public DateTime? WorkersCompExpiration { get; set; }
        public decimal? WorkersCompLimit { get; set; }
        public bool? WorkersCompReceived { get; set; }
        public DateTime? WorkersCompReceivedDate { get; set; }
        public string WorkersCompReceivedBy { get; set; }
        public bool? WorkersCompOverride { get; set; }

        public bool? AutoRequired { get; set; }
        public string AutoCompany { get; set; }
        public string AutoPolicy { get; set; }
        public DateTime? AutoEffective { get; set; }
        public DateTime? AutoExpiration { get; set; }
        public decimal? AutoLimit { get; set; }
        public bool? AutoReceived { get; set; }
        public DateTime? AutoReceivedDate { get; set; }
        public string AutoReceivedBy { get; set; }
        public bool? AutoOverride { get; set; }

        public bool? GenLiabilityRequired { get; set; }
        /// <summary>
        /// This property is named GenLiabilityCo, not GenLiabilityCompany as the other five blocks
        /// would suggest. Code that matches properties by name must use this exact spelling.
        /// </summary>
        public string GenLiabilityCo { get; set; }
        public string GenLiabilityPolicy { get; set; }
        public DateTime? GenLiabilityEffective { get; set; }
        public DateTime? GenLiabilityExpiration { get; set; }
        public decimal? GenLiabilityLimit { get; set; }
        public bool? GenLiabilityReceived { get; set; }
        public DateTime? GenLiabilityReceivedDate { get; set; }
        public string GenLiabilityReceivedBy { get; set; }
        public bool? GenLiabilityOverride { get; set; }

        public bool? UmbrellaRequired { get; set; }
        public string UmbrellaCompany { get; set; }
        public string UmbrellaPolicy { get; set; }
        public DateTime? UmbrellaEffective { get; set; }
        public DateTime? UmbrellaExpiration { get; set; }
        public decimal? UmbrellaLimit { get; set; }
        public bool? UmbrellaReceived { get; set; }
        public DateTime? UmbrellaReceivedDate { get; set; }
        public string UmbrellaReceivedBy { get; set; }
        public bool? UmbrellaOverride { get; set; }

        public bool? Custom1Required { get; set; }
        public string Custom1Company { get; set; }
        public string Custom1Policy { get; set; }
        public DateTime? Custom1Effective { get; set; }
        public DateTime? Custom1Expiration { get; set; }
        public decimal? Custom1Limit { get; set; }
        public bool? Custom1Received { get; set; }
        public DateTime? Custom1ReceivedDate { get; set; }
        public string Custom1ReceivedBy { get; set; }
        public bool? Custom1Override { get; set; }

        public bool? Custom2Required { get; set; }
        public string Custom2Company { get; set; }
        public string Custom2Policy { get; set; }
        public DateTime? Custom2Effective { get; set; }
        public DateTime? Custom2Expiration { get; set; }
        public decimal? Custom2Limit { get; set; }
        public bool? Custom2Received { get; set; }
        public DateTime? Custom2ReceivedDate { get; set; }
        public string Custom2ReceivedBy { get; set; }
        public bool? Custom2Override { get; set; }

        /// <summary>
        /// Several signing and checklist fields pair a bool? flag with a nullable due date, such as
        /// ContractIssued with ContractIssuedDue. The flag and the date are set independently, so a
        /// true flag with no date, or a date with a null flag, are both representable.
        /// </summary>
        public string YourVerbal { get; set; }
        public string YourIssuedBy { get; set; }
        public string YourSignedBy { get; set; }
        public DateTime? YourSignedOn { get; set; }
        public DateTime? VerbalApprovalRecDue { get; set; }
        public bool? VerbalApprovalReceived { get; set; }
        public string VendorVerbal { get; set; }
        public string VendorSignedBy { get; set; }
        public DateTime? VendorSignedOn { get; set; }
        public DateTime? ContractIssuedDue { get; set; }
        public bool? ContractIssued { get; set; }
        public DateTime? SignedContractRecDue { get; set; }
        public bool? SignedContractReceived { get; set; }
        public DateTime? InsuranceCertRecDue { get; set; }
        public bool? InsuranceCertificateRec { get; set; }
        public bool? MiscChecklist1 { get; set; }
        public DateTime? MiscChecklist1Due { get; set; }
        public bool? MiscChecklist2 { get; set; }
        public DateTime? MiscChecklist2Due { get; set; }
        public bool? MiscChecklist3 { get; set; }
        public DateTime? MiscChecklist3Due { get; set; }
        public bool? MiscChecklist4 { get; set; }
        public DateTime? MiscChecklist4Due { get; set; }

        /// <summary>
        /// The performance and payment bond blocks share a seven-part shape: required flag, due
        /// date, received flag, amount, surety, contact and phone. Some names are shortened, such
        /// as PerformBondRecDue. Phone is a plain string with no format enforced.
        /// </summary>
        public bool? PerformanceBondReq { get; set; }
        public DateTime? PerformBondRecDue { get; set; }
        public bool? PerformanceBondRec { get; set; }
        public decimal? PerformanceBondAmt { get; set; }
        public string PerformanceBondSurety { get; set; }
        public string PerformBondContact { get; set; }
        public string PerformBondPhone { get; set; }

        public bool? PaymentBondRequired { get; set; }
        public DateTime? PaymentBondRecDue { get; set; }
        public bool? PaymentBondReceived { get; set; }
        public decimal? PaymentBondAmount { get; set; }
        public string PaymentBondSurety { get; set; }
        public string PaymentBondContact { get; set; }
        public string PaymentBondPhone { get; set; }

        /// <summary>
        /// MasterComplianceApproval is a single nullable flag stored beside the per-coverage
        /// Received and Override values. Nothing in this class derives it from them.
        /// </summary>
        public bool? MasterComplianceApproval { get; set; }
    }
}
