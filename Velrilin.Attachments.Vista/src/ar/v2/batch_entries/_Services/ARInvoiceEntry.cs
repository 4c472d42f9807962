/*
 * Form sequence numbers: RecType, RecType2 and RecType3 are 26, 81 and 85, and Contract is 84.
 */
namespace Velrilin.Attachments.Vista.ar.v2.batch_entries._Services
{
    public static class ARInvoiceEntry
    {
        public const int RecType = 26;
        public const int Contract = 84;
        public const int RecType2 = 81;
        public const int RecType3 = 85;
    }
}
