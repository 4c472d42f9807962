/*
 * Describes an AP invoice header, with its company, vendor, reference, dates, total, hold,
 * payment, cash management, 1099 and remit-to fields, together with the collection of invoice
 * lines it holds.
 */
using System;
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.ApInvoicing
{
    public interface IApInvoice
    {
        int APCo { get; set; }
        int VendorGroup { get; set; }
        /// <summary>
        /// Vendor is nullable, while APCo and VendorGroup are plain ints and so always carry a
        /// value.
        /// </summary>
        int? Vendor { get; set; }
        string APRef { get; set; }
        string Description { get; set; }
        DateTime? InvDate { get; set; }
        DateTime? DiscDate { get; set; }
        DateTime? DueDate { get; set; }
        decimal? InvTotal { get; set; }
        string HoldCode { get; set; }
        string PayControl { get; set; }
        string PayMethod { get; set; }
        int? CMCo { get; set; }
        int? CMAcct { get; set; }
        string V1099YN { get; set; }
        string V1099Type { get; set; }
        int? V1099Box { get; set; }
        bool PayOverride { get; set; }
        string PayName { get; set; }
        string PayAddress { get; set; }
        string PayCity { get; set; }
        string PayState { get; set; }
        string PayZip { get; set; }
        string PayAddInfo { get; set; }
        string DocName { get; set; }
        bool SeparatePay { get; set; }
        string Notes { get; set; }
        Guid? UniqueAttchID { get; set; }
        int? AddressSeq { get; set; }
        long? KeyID { get; set; }
        string PayCountry { get; set; }

        /// <summary>
        /// Each line can get a missing discount from SetDiscountByPayTermsOrDefault. That method
        /// takes the pay terms as a separate argument, since no pay terms property is declared
        /// here.
        /// </summary>
        ICollection<IApInvoiceLine> Lines { get; set; }
    }
}
