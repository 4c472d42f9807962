namespace Velrilin.SystemInterface.Sage300.jc.v1.commitments
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the Commitment resource.
    /// </summary>
    public class Commitment
    {
        /// <summary>Gets or sets the ActualCompletionDate.</summary>
        [JsonProperty("Actual_Completion_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualCompletionDate { get; set; }

        /// <summary>Gets or sets the ActualStartDate.</summary>
        [JsonProperty("Actual_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualStartDate { get; set; }

        /// <summary>Gets or sets the Amount.</summary>
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }

        /// <summary>Gets or sets the AmountBeingRetained.</summary>
        [JsonProperty("Amount_Being_Retained", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountBeingRetained { get; set; }

        /// <summary>Gets or sets the AmountInvoiced.</summary>
        [JsonProperty("Amount_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountInvoiced { get; set; }

        /// <summary>Gets or sets the AmountPaid.</summary>
        [JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountPaid { get; set; }

        /// <summary>Gets or sets the ApprovedCommitmentCOAmount.</summary>
        [JsonProperty("Approved_Commitment_CO_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovedCommitmentCOAmount { get; set; }

        /// <summary>Gets or sets the ApprovedCommitmentCOCancelled.</summary>
        [JsonProperty("Approved_Commitment_CO_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovedCommitmentCOCancelled { get; set; }

        /// <summary>Gets or sets the ApprovedCommitmentCOTaxAmount.</summary>
        [JsonProperty("Approved_Commitment_CO_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovedCommitmentCOTaxAmount { get; set; }

        /// <summary>Gets or sets the AutomobileCompany.</summary>
        [JsonProperty("Automobile_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string AutomobileCompany { get; set; }

        /// <summary>Gets or sets the AutomobileEffectiveDate.</summary>
        [JsonProperty("Automobile_Effective_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AutomobileEffectiveDate { get; set; }

        /// <summary>Gets or sets the AutomobileExpDate.</summary>
        [JsonProperty("Automobile_Exp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AutomobileExpDate { get; set; }

        /// <summary>Gets or sets the AutomobileLimit.</summary>
        [JsonProperty("Automobile_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string AutomobileLimit { get; set; }

        /// <summary>Gets or sets the AutomobileOverride.</summary>
        [JsonProperty("Automobile_Override")]
        public bool AutomobileOverride { get; set; }

        /// <summary>Gets or sets the AutomobilePolicy.</summary>
        [JsonProperty("Automobile_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string AutomobilePolicy { get; set; }

        /// <summary>Gets or sets the AutomobileReceived.</summary>
        [JsonProperty("Automobile_Received")]
        public bool AutomobileReceived { get; set; }

        /// <summary>Gets or sets the AutomobileReceivedBy.</summary>
        [JsonProperty("Automobile_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string AutomobileReceivedBy { get; set; }

        /// <summary>Gets or sets the AutomobileReceivedDate.</summary>
        [JsonProperty("Automobile_Received_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AutomobileReceivedDate { get; set; }

        /// <summary>Gets or sets the AutomobileRequired.</summary>
        [JsonProperty("Automobile_Required")]
        public bool AutomobileRequired { get; set; }

        /// <summary>Gets or sets the CertReportLastGenDate.</summary>
        [JsonProperty("Cert_Report_Last_Gen_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CertReportLastGenDate { get; set; }

        /// <summary>Gets or sets the Closed.</summary>
        [JsonProperty("Closed")]
        public bool Closed { get; set; }

        /// <summary>Gets or sets the CntrcttobeIssuedDate.</summary>
        [JsonProperty("Cntrct_to_be_Issued_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CntrcttobeIssuedDate { get; set; }

        /// <summary>Gets or sets the CommitmentCommitment.</summary>
        [JsonProperty("Commitment")]
        [MaxLength(12)]
        public string CommitmentCommitment { get; set; }

        /// <summary>Gets or sets the CommitmentFileLinks.</summary>
        [JsonProperty("Commitment_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string CommitmentFileLinks { get; set; }

        /// <summary>Gets or sets the CommitmentNotes.</summary>
        [JsonProperty("Commitment_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string CommitmentNotes { get; set; }

        /// <summary>Gets or sets the CommitmentType.</summary>
        [JsonProperty("Commitment_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CommitmentType { get; set; }

        /// <summary>Gets or sets the CommittedtoJC.</summary>
        [JsonProperty("Committed_to_JC")]
        public bool CommittedtoJC { get; set; }

        /// <summary>Gets or sets the CompanyVerbalApproval.</summary>
        [JsonProperty("Company_Verbal_Approval", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string CompanyVerbalApproval { get; set; }

        /// <summary>Gets or sets the ContractAmountCancelled.</summary>
        [JsonProperty("Contract_Amount_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string ContractAmountCancelled { get; set; }

        /// <summary>Gets or sets the ContractIssued.</summary>
        [JsonProperty("Contract_Issued")]
        public bool ContractIssued { get; set; }

        /// <summary>Gets or sets the ContractIssuedBy.</summary>
        [JsonProperty("Contract_Issued_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ContractIssuedBy { get; set; }

        /// <summary>Gets or sets the ContractSignedBy.</summary>
        [JsonProperty("Contract_Signed_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ContractSignedBy { get; set; }

        /// <summary>Gets or sets the ContractSignedDate.</summary>
        [JsonProperty("Contract_Signed_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ContractSignedDate { get; set; }

        /// <summary>Gets or sets the Custom1Company.</summary>
        [JsonProperty("Custom_1_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Custom1Company { get; set; }

        /// <summary>Gets or sets the Custom1EffectiveDate.</summary>
        [JsonProperty("Custom_1_Effective_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom1EffectiveDate { get; set; }

        /// <summary>Gets or sets the Custom1ExpirationDate.</summary>
        [JsonProperty("Custom_1_Expiration_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom1ExpirationDate { get; set; }

        /// <summary>Gets or sets the Custom1Limit.</summary>
        [JsonProperty("Custom_1_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom1Limit { get; set; }

        /// <summary>Gets or sets the Custom1Override.</summary>
        [JsonProperty("Custom_1_Override")]
        public bool Custom1Override { get; set; }

        /// <summary>Gets or sets the Custom1Policy.</summary>
        [JsonProperty("Custom_1_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Custom1Policy { get; set; }

        /// <summary>Gets or sets the Custom1Received.</summary>
        [JsonProperty("Custom_1_Received")]
        public bool Custom1Received { get; set; }

        /// <summary>Gets or sets the Custom1ReceivedBy.</summary>
        [JsonProperty("Custom_1_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Custom1ReceivedBy { get; set; }

        /// <summary>Gets or sets the Custom1ReceivedDate.</summary>
        [JsonProperty("Custom_1_Received_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom1ReceivedDate { get; set; }

        /// <summary>Gets or sets the Custom1Required.</summary>
        [JsonProperty("Custom_1_Required")]
        public bool Custom1Required { get; set; }

        /// <summary>Gets or sets the Custom2Company.</summary>
        [JsonProperty("Custom_2_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Custom2Company { get; set; }

        /// <summary>Gets or sets the Custom2EffectiveDate.</summary>
        [JsonProperty("Custom_2_Effective_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom2EffectiveDate { get; set; }

        /// <summary>Gets or sets the Custom2ExpirationDate.</summary>
        [JsonProperty("Custom_2_Expiration_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom2ExpirationDate { get; set; }

        /// <summary>Gets or sets the Custom2Limit.</summary>
        [JsonProperty("Custom_2_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom2Limit { get; set; }

        /// <summary>Gets or sets the Custom2Override.</summary>
        [JsonProperty("Custom_2_Override")]
        public bool Custom2Override { get; set; }

        /// <summary>Gets or sets the Custom2Policy.</summary>
        [JsonProperty("Custom_2_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Custom2Policy { get; set; }

        /// <summary>Gets or sets the Custom2Received.</summary>
        [JsonProperty("Custom_2_Received")]
        public bool Custom2Received { get; set; }

        /// <summary>Gets or sets the Custom2ReceivedBy.</summary>
        [JsonProperty("Custom_2_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Custom2ReceivedBy { get; set; }

        /// <summary>Gets or sets the Custom2ReceivedDate.</summary>
        [JsonProperty("Custom_2_Received_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom2ReceivedDate { get; set; }

        /// <summary>Gets or sets the Custom2Required.</summary>
        [JsonProperty("Custom_2_Required")]
        public bool Custom2Required { get; set; }

        /// <summary>Gets or sets the Date.</summary>
        [JsonProperty("Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date { get; set; }

        /// <summary>Gets or sets the DateStamp.</summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        /// <summary>Gets or sets the DeliveryDate.</summary>
        [JsonProperty("Delivery_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DeliveryDate { get; set; }

        /// <summary>Gets or sets the Description.</summary>
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        /// <summary>Gets or sets the DocID.</summary>
        [JsonProperty("Doc_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string DocID { get; set; }

        /// <summary>Gets or sets the Extra.</summary>
        [JsonProperty("Extra", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Extra { get; set; }

        /// <summary>Gets or sets the FreeonBoard.</summary>
        [JsonProperty("Free_on_Board", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string FreeonBoard { get; set; }

        /// <summary>Gets or sets the GenLiabilityEffDate.</summary>
        [JsonProperty("Gen_Liability_Eff_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? GenLiabilityEffDate { get; set; }

        /// <summary>Gets or sets the GenLiabilityExpDate.</summary>
        [JsonProperty("Gen_Liability_Exp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? GenLiabilityExpDate { get; set; }

        /// <summary>Gets or sets the GenLiabilityOverride.</summary>
        [JsonProperty("Gen_Liability_Override")]
        public bool GenLiabilityOverride { get; set; }

        /// <summary>Gets or sets the GenLiabilityRecDate.</summary>
        [JsonProperty("Gen_Liability_Rec_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? GenLiabilityRecDate { get; set; }

        /// <summary>Gets or sets the GenLiabilityReceived.</summary>
        [JsonProperty("Gen_Liability_Received")]
        public bool GenLiabilityReceived { get; set; }

        /// <summary>Gets or sets the GenLiabilityReceivedBy.</summary>
        [JsonProperty("Gen_Liability_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GenLiabilityReceivedBy { get; set; }

        /// <summary>Gets or sets the GenLiabilityRequired.</summary>
        [JsonProperty("Gen_Liability_Required")]
        public bool GenLiabilityRequired { get; set; }

        /// <summary>Gets or sets the GeneralLiabilityCompany.</summary>
        [JsonProperty("General_Liability_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string GeneralLiabilityCompany { get; set; }

        /// <summary>Gets or sets the GeneralLiabilityLimit.</summary>
        [JsonProperty("General_Liability_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string GeneralLiabilityLimit { get; set; }

        /// <summary>Gets or sets the GeneralLiabilityPolicy.</summary>
        [JsonProperty("General_Liability_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string GeneralLiabilityPolicy { get; set; }

        /// <summary>Gets or sets the InsCertificateDueDate.</summary>
        [JsonProperty("Ins_Certificate_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? InsCertificateDueDate { get; set; }

        /// <summary>Gets or sets the InsCertificateReceived.</summary>
        [JsonProperty("Ins_Certificate_Received")]
        public bool InsCertificateReceived { get; set; }

        /// <summary>Gets or sets the Job.</summary>
        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job { get; set; }

        /// <summary>Gets or sets the LastBankAccount.</summary>
        [JsonProperty("Last_Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string LastBankAccount { get; set; }

        /// <summary>Gets or sets the LastCheck.</summary>
        [JsonProperty("Last_Check", NullValueHandling = NullValueHandling.Ignore)]
        public string LastCheck { get; set; }

        /// <summary>Gets or sets the LastCheckDate.</summary>
        [JsonProperty("Last_Check_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastCheckDate { get; set; }

        /// <summary>Gets or sets the LastInvoice.</summary>
        [JsonProperty("Last_Invoice", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string LastInvoice { get; set; }

        /// <summary>Gets or sets the MasterComplianceApprovl.</summary>
        [JsonProperty("Master_Compliance_Approvl")]
        public bool MasterComplianceApprovl { get; set; }

        /// <summary>Gets or sets the MiscAlpha5.</summary>
        [JsonProperty("Misc_Alpha_5", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string MiscAlpha5 { get; set; }

        /// <summary>Gets or sets the MiscChecklst1.</summary>
        [JsonProperty("Misc_Checklst_1")]
        public bool MiscChecklst1 { get; set; }

        /// <summary>Gets or sets the MiscChecklst1Date.</summary>
        [JsonProperty("Misc_Checklst_1_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? MiscChecklst1Date { get; set; }

        /// <summary>Gets or sets the MiscChecklst2.</summary>
        [JsonProperty("Misc_Checklst_2")]
        public bool MiscChecklst2 { get; set; }

        /// <summary>Gets or sets the MiscChecklst2Date.</summary>
        [JsonProperty("Misc_Checklst_2_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? MiscChecklst2Date { get; set; }

        /// <summary>Gets or sets the MiscChecklst3.</summary>
        [JsonProperty("Misc_Checklst_3")]
        public bool MiscChecklst3 { get; set; }

        /// <summary>Gets or sets the MiscChecklst3Date.</summary>
        [JsonProperty("Misc_Checklst_3_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? MiscChecklst3Date { get; set; }

        /// <summary>Gets or sets the MiscChecklst4.</summary>
        [JsonProperty("Misc_Checklst_4")]
        public bool MiscChecklst4 { get; set; }

        /// <summary>Gets or sets the MiscChecklst4Date.</summary>
        [JsonProperty("Misc_Checklst_4_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? MiscChecklst4Date { get; set; }

        /// <summary>Gets or sets the MiscDate2.</summary>
        [JsonProperty("Misc_Date_2", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? MiscDate2 { get; set; }

        /// <summary>Gets or sets the MiscDate3.</summary>
        [JsonProperty("Misc_Date_3", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? MiscDate3 { get; set; }

        /// <summary>Gets or sets the OnHold.</summary>
        [JsonProperty("On_Hold")]
        public bool OnHold { get; set; }

        /// <summary>Gets or sets the OperatorStamp.</summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }

        /// <summary>Gets or sets the OrderedBy.</summary>
        [JsonProperty("Ordered_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string OrderedBy { get; set; }

        /// <summary>Gets or sets the PaymentBondAmount.</summary>
        [JsonProperty("Payment_Bond_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PaymentBondAmount { get; set; }

        /// <summary>Gets or sets the PaymentBondContact.</summary>
        [JsonProperty("Payment_Bond_Contact", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string PaymentBondContact { get; set; }

        /// <summary>Gets or sets the PaymentBondDueDate.</summary>
        [JsonProperty("Payment_Bond_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PaymentBondDueDate { get; set; }

        /// <summary>Gets or sets the PaymentBondPhone.</summary>
        [JsonProperty("Payment_Bond_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string PaymentBondPhone { get; set; }

        /// <summary>Gets or sets the PaymentBondReceived.</summary>
        [JsonProperty("Payment_Bond_Received")]
        public bool PaymentBondReceived { get; set; }

        /// <summary>Gets or sets the PaymentBondRequired.</summary>
        [JsonProperty("Payment_Bond_Required")]
        public bool PaymentBondRequired { get; set; }

        /// <summary>Gets or sets the PaymentBondSurety.</summary>
        [JsonProperty("Payment_Bond_Surety", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string PaymentBondSurety { get; set; }

        /// <summary>Gets or sets the PendingCommitmentCOAmount.</summary>
        [JsonProperty("Pending_Commitment_CO_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PendingCommitmentCOAmount { get; set; }

        /// <summary>Gets or sets the PendingCommitmentCOCancelled.</summary>
        [JsonProperty("Pending_Commitment_CO_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string PendingCommitmentCOCancelled { get; set; }

        /// <summary>Gets or sets the PendingCommitmentCOTaxAmount.</summary>
        [JsonProperty("Pending_Commitment_CO_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PendingCommitmentCOTaxAmount { get; set; }

        /// <summary>Gets or sets the PerformanceBondAmount.</summary>
        [JsonProperty("Performance_Bond_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PerformanceBondAmount { get; set; }

        /// <summary>Gets or sets the PerformanceBondContact.</summary>
        [JsonProperty("Performance_Bond_Contact", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string PerformanceBondContact { get; set; }

        /// <summary>Gets or sets the PerformanceBondDueDate.</summary>
        [JsonProperty("Performance_Bond_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PerformanceBondDueDate { get; set; }

        /// <summary>Gets or sets the PerformanceBondPhone.</summary>
        [JsonProperty("Performance_Bond_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string PerformanceBondPhone { get; set; }

        /// <summary>Gets or sets the PerformanceBondRec.</summary>
        [JsonProperty("Performance_Bond_Rec")]
        public bool PerformanceBondRec { get; set; }

        /// <summary>Gets or sets the PerformanceBondReq.</summary>
        [JsonProperty("Performance_Bond_Req")]
        public bool PerformanceBondReq { get; set; }

        /// <summary>Gets or sets the PerformanceBondSurety.</summary>
        [JsonProperty("Performance_Bond_Surety", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string PerformanceBondSurety { get; set; }

        /// <summary>Gets or sets the Printed.</summary>
        [JsonProperty("Printed")]
        public bool Printed { get; set; }

        /// <summary>Gets or sets the ReleasetoAccounting.</summary>
        [JsonProperty("Release_to_Accounting")]
        public bool ReleasetoAccounting { get; set; }

        /// <summary>Gets or sets the RetainagePercent.</summary>
        [JsonProperty("Retainage_Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string RetainagePercent { get; set; }

        /// <summary>Gets or sets the ScheduledCompletionDate.</summary>
        [JsonProperty("Scheduled_Completion_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ScheduledCompletionDate { get; set; }

        /// <summary>Gets or sets the ScheduledStartDate.</summary>
        [JsonProperty("Scheduled_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ScheduledStartDate { get; set; }

        /// <summary>Gets or sets the ScopeofWork.</summary>
        [JsonProperty("Scope_of_Work", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1000)]
        public string ScopeofWork { get; set; }

        /// <summary>Gets or sets the ShipToAddress1.</summary>
        [JsonProperty("Ship_To_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ShipToAddress1 { get; set; }

        /// <summary>Gets or sets the ShipToAddress2.</summary>
        [JsonProperty("Ship_To_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ShipToAddress2 { get; set; }

        /// <summary>Gets or sets the ShipToCity.</summary>
        [JsonProperty("Ship_To_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string ShipToCity { get; set; }

        /// <summary>Gets or sets the ShipToState.</summary>
        [JsonProperty("Ship_To_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string ShipToState { get; set; }

        /// <summary>Gets or sets the ShipToZIPCode.</summary>
        [JsonProperty("Ship_To_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ShipToZIPCode { get; set; }

        /// <summary>Gets or sets the ShipVia.</summary>
        [JsonProperty("Ship_Via", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string ShipVia { get; set; }

        /// <summary>Gets or sets the SignedContractDueDate.</summary>
        [JsonProperty("Signed_Contract_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? SignedContractDueDate { get; set; }

        /// <summary>Gets or sets the SignedContractReceived.</summary>
        [JsonProperty("Signed_Contract_Received")]
        public bool SignedContractReceived { get; set; }

        /// <summary>Gets or sets the StartupNotificationDate.</summary>
        [JsonProperty("Startup_Notification_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StartupNotificationDate { get; set; }

        /// <summary>Gets or sets the Tax.</summary>
        [JsonProperty("Tax", NullValueHandling = NullValueHandling.Ignore)]
        public string Tax { get; set; }

        /// <summary>Gets or sets the Terms.</summary>
        [JsonProperty("Terms", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Terms { get; set; }

        /// <summary>Gets or sets the TimeStamp.</summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan TimeStamp { get; set; }

        /// <summary>Gets or sets the ToAddress1.</summary>
        [JsonProperty("To_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ToAddress1 { get; set; }

        /// <summary>Gets or sets the ToAddress2.</summary>
        [JsonProperty("To_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string ToAddress2 { get; set; }

        /// <summary>Gets or sets the ToCity.</summary>
        [JsonProperty("To_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string ToCity { get; set; }

        /// <summary>Gets or sets the ToState.</summary>
        [JsonProperty("To_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string ToState { get; set; }

        /// <summary>Gets or sets the ToZIPCode.</summary>
        [JsonProperty("To_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ToZIPCode { get; set; }

        /// <summary>Gets or sets the UmbrellaCompany.</summary>
        [JsonProperty("Umbrella_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string UmbrellaCompany { get; set; }

        /// <summary>Gets or sets the UmbrellaEffectiveDate.</summary>
        [JsonProperty("Umbrella_Effective_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UmbrellaEffectiveDate { get; set; }

        /// <summary>Gets or sets the UmbrellaExpirationDate.</summary>
        [JsonProperty("Umbrella_Expiration_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UmbrellaExpirationDate { get; set; }

        /// <summary>Gets or sets the UmbrellaLimit.</summary>
        [JsonProperty("Umbrella_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string UmbrellaLimit { get; set; }

        /// <summary>Gets or sets the UmbrellaOverride.</summary>
        [JsonProperty("Umbrella_Override")]
        public bool UmbrellaOverride { get; set; }

        /// <summary>Gets or sets the UmbrellaPolicy.</summary>
        [JsonProperty("Umbrella_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string UmbrellaPolicy { get; set; }

        /// <summary>Gets or sets the UmbrellaReceived.</summary>
        [JsonProperty("Umbrella_Received")]
        public bool UmbrellaReceived { get; set; }

        /// <summary>Gets or sets the UmbrellaReceivedBy.</summary>
        [JsonProperty("Umbrella_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string UmbrellaReceivedBy { get; set; }

        /// <summary>Gets or sets the UmbrellaReceivedDate.</summary>
        [JsonProperty("Umbrella_Received_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UmbrellaReceivedDate { get; set; }

        /// <summary>Gets or sets the UmbrellaRequired.</summary>
        [JsonProperty("Umbrella_Required")]
        public bool UmbrellaRequired { get; set; }

        /// <summary>Gets or sets the UnitPriceCommitment.</summary>
        [JsonProperty("Unit_Price_Commitment")]
        public bool UnitPriceCommitment { get; set; }

        /// <summary>Gets or sets the VendVerbApprvlDueDate.</summary>
        [JsonProperty("Vend_Verb_Apprvl_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? VendVerbApprvlDueDate { get; set; }

        /// <summary>Gets or sets the Vendor.</summary>
        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Vendor { get; set; }

        /// <summary>Gets or sets the VendorApprvlSignedBy.</summary>
        [JsonProperty("Vendor_Apprvl_Signed_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string VendorApprvlSignedBy { get; set; }

        /// <summary>Gets or sets the VendorApprvlSignedDate.</summary>
        [JsonProperty("Vendor_Apprvl_Signed_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? VendorApprvlSignedDate { get; set; }

        /// <summary>Gets or sets the VendorVerbalApproval.</summary>
        [JsonProperty("Vendor_Verbal_Approval", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string VendorVerbalApproval { get; set; }

        /// <summary>Gets or sets the VendorVerbalApprvlRec.</summary>
        [JsonProperty("Vendor_Verbal_Apprvl_Rec")]
        public bool VendorVerbalApprvlRec { get; set; }

        /// <summary>Gets or sets the WorkersCompCompany.</summary>
        [JsonProperty("Workers_Comp_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string WorkersCompCompany { get; set; }

        /// <summary>Gets or sets the WorkersCompEffDate.</summary>
        [JsonProperty("Workers_Comp_Eff_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? WorkersCompEffDate { get; set; }

        /// <summary>Gets or sets the WorkersCompExpDate.</summary>
        [JsonProperty("Workers_Comp_Exp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? WorkersCompExpDate { get; set; }

        /// <summary>Gets or sets the WorkersCompLimit.</summary>
        [JsonProperty("Workers_Comp_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string WorkersCompLimit { get; set; }

        /// <summary>Gets or sets the WorkersCompOverride.</summary>
        [JsonProperty("Workers_Comp_Override")]
        public bool WorkersCompOverride { get; set; }

        /// <summary>Gets or sets the WorkersCompPolicy.</summary>
        [JsonProperty("Workers_Comp_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string WorkersCompPolicy { get; set; }

        /// <summary>Gets or sets the WorkersCompRecDate.</summary>
        [JsonProperty("Workers_Comp_Rec_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? WorkersCompRecDate { get; set; }

        /// <summary>Gets or sets the WorkersCompReceived.</summary>
        [JsonProperty("Workers_Comp_Received")]
        public bool WorkersCompReceived { get; set; }

        /// <summary>Gets or sets the WorkersCompReceivedBy.</summary>
        [JsonProperty("Workers_Comp_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string WorkersCompReceivedBy { get; set; }

        /// <summary>Gets or sets the WorkersCompRequired.</summary>
        [JsonProperty("Workers_Comp_Required")]
        public bool WorkersCompRequired { get; set; }

        /// <summary>Gets or sets the collection of LineItems.</summary>
        [JsonProperty("Line_Items")]
        public List<CommitmentLineItem> LineItems { get; set; }
    }
}
