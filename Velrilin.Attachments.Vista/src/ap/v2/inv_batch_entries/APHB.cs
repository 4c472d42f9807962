namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries
{
    /// <summary>
    /// Sequence numbers (DDFI Seq) of the AP Entry (APEntry) form fields that the handlers address by number. The numbers come from the first version of this handler, which names them as literals; a field that version does not name is -1 (no such sequence), so addressing it finds no property.
    /// </summary>
    public static class APHB
    {
        public const int APInv = 55;
        public const int Address1 = 92;
        public const int Address2 = 96;
        public const int BatchId = -1;
        public const int BatchSeq = -1;
        public const int CMAcct = 61;
        public const int CMRef = 62;
        public const int CMRefSeq = 15;
        public const int City = 93;
        public const int Co = -1;
        public const int Country = 320;
        public const int Description = 23;
        public const int DiscOff = 18;
        public const int InvTotal = -1;
        public const int Invoice = 27;
        public const int KeyID = -1;
        public const int Mth = 55;
        public const int OneNinetyNineYN = -1;
        public const int OverrideAddress1 = 88;
        public const int OverrideAddress2 = 95;
        public const int OverrideCity = 89;
        public const int OverrideState = 90;
        public const int OverrideZip = 86;
        public const int PayName = 87;
        public const int State = 94;
        public const int TaxCode = 399;
        public const int V1099Box = -1;
        public const int V1099Type = -1;
        public const int VendorName = 91;
        public const int Zip = -1;
    }
}
