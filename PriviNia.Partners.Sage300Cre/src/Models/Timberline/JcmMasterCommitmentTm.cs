/*
 * Holds one commitment record as plain settable properties and has no logic of its own. The
 * properties cover the header, amounts, addresses, schedule dates, six insurance coverage blocks,
 * approval checklist and bond columns. Almost every value is nullable, so an empty source column
 * reads as null rather than zero or a default date. The only link to another type is
 * VendorInsuranceCoverage. The ForeignKey attribute ties it to the VendorInsuranceCoverageSdbId
 * column, so Entity Framework treats that integer as the key of the relationship.
 */
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    /// <summary>
    /// Derives from Sage300CreBase. Every member here is an auto-property, so no setter validates,
    /// trims or cross-checks a value, and callers may leave any mix of columns empty.
    /// </summary>
    public class JcmMasterCommitmentTm : Sage300CreBase
    {
        /// <summary>
        /// Commitment, Job and Extra are free strings with no length, case or format rule. Matching
        /// them against other records depends entirely on how the caller compares them.
        /// </summary>
        public string Commitment { get; set; }
        public string Commitment_Type { get; set; }
        public string Description { get; set; }
        public string Vendor { get; set; }
        public DateTime? Date { get; set; }
        /// <summary>
        /// Flag-like columns use int? rather than bool. These include this one, On_Hold, Closed and
        /// the Required, Received and Override groups. Any stored number passes through unchanged
        /// and null stays distinct from 0, so readers must decide how to treat null.
        /// </summary>
        public int? Unit_Price_Commitment { get; set; }
        public string Job { get; set; }
        public string Extra { get; set; }
        /// <summary>
        /// Percent, tax and money columns are doubles, so sums of cent amounts carry binary
        /// rounding and need rounding or a tolerance when compared. Retainage_Percent is stored as
        /// given and never converted between fraction and percent here.
        /// </summary>
        public Double? Retainage_Percent { get; set; }
        public Double? Tax { get; set; }
        /// <summary>
        /// Amount is not recomputed from the change order or cancelled columns. For example,
        /// setting Approved_Commitment_CO_Amount to 500 leaves Amount unchanged.
        /// </summary>
        public Double? Amount { get; set; }
        public int? Release_to_Accounting { get; set; }
        public int? Committed_to_JC { get; set; }
        public int? On_Hold { get; set; }
        public int? Closed { get; set; }
        public int? Printed { get; set; }

        /// <summary>
        /// Each change order, invoiced, retained, paid and cancelled figure is stored on its own.
        /// No rule here keeps Amount_Paid at or below Amount_Invoiced.
        /// </summary>
        public Double? Approved_Commitment_CO_Amount { get; set; }
        public Double? Approved_Commitment_CO_Tax_Amount { get; set; }
        public Double? Pending_Commitment_CO_Amount { get; set; }
        public Double? Pending_Commitment_CO_Tax_Amount { get; set; }
        public Double? Amount_Invoiced { get; set; }
        public Double? Amount_Being_Retained { get; set; }
        public Double? Amount_Paid { get; set; }
        public Double? Contract_Amount_Cancelled { get; set; }
        public Double? Approved_Commitment_CO_Cancelled { get; set; }
        public Double? Pending_Commitment_CO_Cancelled { get; set; }

        public string Last_Invoice { get; set; }
        public string Last_Bank_Account { get; set; }
        public Double? Last_Check { get; set; }
        public DateTime? Last_Check_Date { get; set; }
        /// <summary>
        /// The mailing and ship-to addresses are two separate sets of strings, and nothing copies
        /// one into the other when it is empty.
        /// </summary>
        public string To_Address_1 { get; set; }
        public string To_Address_2 { get; set; }
        public string To_City { get; set; }
        public string To_State { get; set; }
        public string To_ZIP_Code { get; set; }
        public string Ship_To_Address_1 { get; set; }
        public string Ship_To_Address_2 { get; set; }
        public string Ship_To_City { get; set; }
        public string Ship_To_State { get; set; }
        public string Ship_To_ZIP_Code { get; set; }
        public string Ordered_By { get; set; }
        public string Terms { get; set; }
        public string Ship_Via { get; set; }
        public string Free_on_Board { get; set; }
        public string Misc_Alpha_5 { get; set; }
        public DateTime? Delivery_Date { get; set; }
        public DateTime? Misc_Date_2 { get; set; }
        public DateTime? Misc_Date_3 { get; set; }
        public string Scope_of_Work { get; set; }
        /// <summary>
        /// The notification, scheduled and actual dates are independent nullable values, so a
        /// completion date earlier than its start date is accepted.
        /// </summary>
        public DateTime? Startup_Notification_Date { get; set; }
        public DateTime? Scheduled_Start_Date { get; set; }
        public DateTime? Actual_Start_Date { get; set; }
        public DateTime? Scheduled_Completion_Date { get; set; }
        public DateTime? Actual_Completion_Date { get; set; }
        /// <summary>
        /// Six coverage blocks repeat the same ten-column shape: workers comp, automobile, general
        /// liability, umbrella, and two custom. The columns are required flag, company, policy,
        /// effective date, expiry date, limit, received flag, received date, received by and
        /// override. Nothing here compares an expiry date to today or a limit to a threshold.
        /// </summary>
        public int? Workers_Comp_Required { get; set; }
        public string Workers_Comp_Company { get; set; }
        public string Workers_Comp_Policy { get; set; }
        public DateTime? Workers_Comp_Eff_Date { get; set; }
        public DateTime? Workers_Comp_Exp_Date { get; set; }
        public Double? Workers_Comp_Limit { get; set; }
        public int? Workers_Comp_Received { get; set; }
        public DateTime? Workers_Comp_Rec_Date { get; set; }
        public string Workers_Comp_Received_By { get; set; }
        public int? Workers_Comp_Override { get; set; }
        public int? Automobile_Required { get; set; }
        public string Automobile_Company { get; set; }
        public string Automobile_Policy { get; set; }
        public DateTime? Automobile_Effective_Date { get; set; }
        public DateTime? Automobile_Exp_Date { get; set; }
        public Double? Automobile_Limit { get; set; }
        public int? Automobile_Received { get; set; }
        public DateTime? Automobile_Received_Date { get; set; }
        public string Automobile_Received_By { get; set; }
        public int? Automobile_Override { get; set; }
        public int? Gen_Liability_Required { get; set; }
        public string General_Liability_Company { get; set; }
        public string General_Liability_Policy { get; set; }
        public DateTime? Gen_Liability_Eff_Date { get; set; }
        public DateTime? Gen_Liability_Exp_Date { get; set; }
        public Double? General_Liability_Limit { get; set; }
        public int? Gen_Liability_Received { get; set; }
        public DateTime? Gen_Liability_Rec_Date { get; set; }
        public string Gen_Liability_Received_By { get; set; }
        public int? Gen_Liability_Override { get; set; }
        public int? Umbrella_Required { get; set; }
        public string Umbrella_Company { get; set; }
        public string Umbrella_Policy { get; set; }
        public DateTime? Umbrella_Effective_Date { get; set; }
        public DateTime? Umbrella_Expiration_Date { get; set; }
        public Double? Umbrella_Limit { get; set; }
        public int? Umbrella_Received { get; set; }
        public DateTime? Umbrella_Received_Date { get; set; }
        public string Umbrella_Received_By { get; set; }
        public int? Umbrella_Override { get; set; }
        public int? Custom_1_Required { get; set; }
        public string Custom_1_Company { get; set; }
        public string Custom_1_Policy { get; set; }
        public DateTime? Custom_1_Effective_Date { get; set; }
        public DateTime? Custom_1_Expiration_Date { get; set; }
        public Double? Custom_1_Limit { get; set; }
        public int? Custom_1_Received { get; set; }
        public DateTime? Custom_1_Received_Date { get; set; }
        public string Custom_1_Received_By { get; set; }
        public int? Custom_1_Override { get; set; }
        public int? Custom_2_Required { get; set; }
        public string Custom_2_Company { get; set; }
        public string Custom_2_Policy { get; set; }
        public DateTime? Custom_2_Effective_Date { get; set; }
        public DateTime? Custom_2_Expiration_Date { get; set; }
        public Double? Custom_2_Limit { get; set; }
        public int? Custom_2_Received { get; set; }
        public DateTime? Custom_2_Received_Date { get; set; }
        public string Custom_2_Received_By { get; set; }
        public int? Custom_2_Override { get; set; }
        /// <summary>
        /// Approval and contract tracking mixes names, int? flags and due or signed dates. Each is
        /// set independently, so a received flag can be set with no matching date.
        /// </summary>
        public string Company_Verbal_Approval { get; set; }
        public string Contract_Issued_By { get; set; }
        public string Contract_Signed_By { get; set; }
        public DateTime? Contract_Signed_Date { get; set; }
        public DateTime? Vend_Verb_Apprvl_Due_Date { get; set; }
        public int? Vendor_Verbal_Apprvl_Rec { get; set; }
        public string Vendor_Verbal_Approval { get; set; }
        public string Vendor_Apprvl_Signed_By { get; set; }
        public DateTime? Vendor_Apprvl_Signed_Date { get; set; }
        public DateTime? Cntrct_to_be_Issued_Date { get; set; }
        public int? Contract_Issued { get; set; }
        public DateTime? Signed_Contract_Due_Date { get; set; }
        public int? Signed_Contract_Received { get; set; }
        public DateTime? Ins_Certificate_Due_Date { get; set; }
        public int? Ins_Certificate_Received { get; set; }
        /// <summary>
        /// Four numbered checklist items follow, each an int? flag paired with its own nullable
        /// date.
        /// </summary>
        public int? Misc_Checklst_1 { get; set; }
        public DateTime? Misc_Checklst_1_Date { get; set; }
        public int? Misc_Checklst_2 { get; set; }
        public DateTime? Misc_Checklst_2_Date { get; set; }
        public int? Misc_Checklst_3 { get; set; }
        public DateTime? Misc_Checklst_3_Date { get; set; }
        public int? Misc_Checklst_4 { get; set; }
        public DateTime? Misc_Checklst_4_Date { get; set; }
        /// <summary>
        /// The performance and payment bond groups share one seven-column shape: required, due
        /// date, received, amount, surety, contact and phone.
        /// </summary>
        public int? Performance_Bond_Req { get; set; }
        public DateTime? Performance_Bond_Due_Date { get; set; }
        public int? Performance_Bond_Rec { get; set; }
        public Double? Performance_Bond_Amount { get; set; }
        public string Performance_Bond_Surety { get; set; }
        public string Performance_Bond_Contact { get; set; }
        public string Performance_Bond_Phone { get; set; }
        public int? Payment_Bond_Required { get; set; }
        public DateTime? Payment_Bond_Due_Date { get; set; }
        public int? Payment_Bond_Received { get; set; }
        public Double? Payment_Bond_Amount { get; set; }
        public string Payment_Bond_Surety { get; set; }
        public string Payment_Bond_Contact { get; set; }
        public string Payment_Bond_Phone { get; set; }
        public Double? Doc_ID { get; set; }
        public int? Master_Compliance_Approvl { get; set; }
        public DateTime? Cert_Report_Last_Gen_Date { get; set; }
        /// <summary>
        /// Operator_Stamp, Date_Stamp, Time_Stamp and DateTime_Stamp are stored separately.
        /// Time_Stamp is a string, and DateTime_Stamp is not derived from the other two in this
        /// class.
        /// </summary>
        public string Operator_Stamp { get; set; }
        public DateTime? Date_Stamp { get; set; }
        public string Time_Stamp { get; set; }
        public string Commitment_Notes { get; set; }
        public string Commitment_File_Links { get; set; }
        public DateTime? DateTime_Stamp { get; set; }
        /// <summary>
        /// InsuranceSetId is a plain string with no attribute linking it to another type, unlike
        /// the coverage pair below.
        /// </summary>
        public string InsuranceSetId { get; set; }


        /// <summary>
        /// Because the key is int?, the relationship is optional, and a commitment whose key is
        /// null has no coverage attached.
        /// </summary>
        [ForeignKey("VendorInsuranceCoverageSdbId")]
        public VendorInsuranceCoverage VendorInsuranceCoverage { get; set; }
        public int? VendorInsuranceCoverageSdbId { get; set; }
    }
}
