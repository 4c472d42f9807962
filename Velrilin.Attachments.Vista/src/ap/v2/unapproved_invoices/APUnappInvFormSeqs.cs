/*
 * Sequence numbers for the unapproved invoice form. The CSCM and PAYMETHOD values match
 * APEntryFormSeqs; the VENDOR, CMCO and CMACCT values do not.
 */
namespace Velrilin.Attachments.Vista.ap.v2.unapproved_invoices
{
    public static class APUnappInvFormSeqs
    {
        public const int VENDOR_SEQ = 10;
        public const int CSCMCO_SEQ = 23;
        public const int CSCMACCT_SEQ = 24;
        public const int PAYMETHOD_SEQ = 55;
        public const int CMCO_SEQ = 59;
        public const int CMACCT_SEQ = 60;
    }
}
