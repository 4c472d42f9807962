/*
 * Form sequence numbers for AP entry fields. VENDOR, CMCO and CMACCT differ from
 * APUnappInvFormSeqs (15, 61, 62 here against 10, 59, 60), so the two classes cannot stand in for
 * each other.
 */
namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries
{
    public static class APEntryFormSeqs
    {
        public const int VENDOR_SEQ = 15;
        public const int CSCMCO_SEQ = 23;
        public const int CSCMACCT_SEQ = 24;
        public const int PAYMETHOD_SEQ = 55;
        public const int CMCO_SEQ = 61;
        public const int CMACCT_SEQ = 62;
    }
}
