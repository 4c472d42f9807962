using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models
{
    /// <summary>
    /// Transfer shape for one vendor miscellaneous compliance record; every member is nullable, so
    /// any field may be left unset. Each comment names the source column the value maps to. Only
    /// Misc_Compl_Type and Jurisdiction are checked against existing values by
    /// VendorMiscComplianceValidator.
    /// </summary>
    public class VendorMiscComplianceDto
    {
        // Vendor ID (VENDORID)
        public string? Vendor { get; set; }

        // Jurisdiction ID (JURIDICTION)
        public string? Jurisdiction { get; set; }

        // Misc comp type ID (MICTYP)
        public string? Misc_Compl_Type { get; set; }

        // State Code ID (STTCOD)
        public string? State_Code { get; set; }

        // Include in print flag (PRLSTFLG)
        public string? Include_In_Print { get; set; }

        // Form type 1099 (FRMTYP)
        public string? Form_Type_1099 { get; set; }

        // Box number 1099 (BOXNBR)
        public string? Box_Number { get; set; }

        //  Endorsement Code (ENDCD)
        public string? Endorsement_Code { get; set; }

        // Account number code (ACTVRN)
        public string? Account_Number { get; set; }

        // Compliance date (COMDAT)
        public DateTime? Compliance_Date { get; set; }

        // Company tax ID (SDICMPTXID)
        public string? Company_Tax_ID { get; set; }

        // Employer account number (SDIACTNBR)
        public string? Employer_Account_Number { get; set; }

        // State industry code (SDISTTCOD)
        public string? State_Industry_Code { get; set; }

        // Report line description (REPLIND)
        public string? Report_Line_Desctiption { get; set; }

        // Report line column (REPLICOL)
        public string? Report_Line_Column { get; set; }

        // Blocking code (BLKCOD)
        public string? Blocking_Code { get; set; }

        // Blocking code ID (BLKCODID)
        public decimal? Blocking_Code_ID { get; set; }

        // Active vendor flag (ACTVLNFLG)
        public string? Active_Vendor { get; set; }

        // Order number (ORDNBR)
        public decimal? Order_Number { get; set; }

        // Kick out flag (KCKOUT)
        public string? Kick_Out { get; set; }

        // GNATIO only; do not use (VENCNT)
        public decimal? Vendor_Count { get; set; }
    }
}
