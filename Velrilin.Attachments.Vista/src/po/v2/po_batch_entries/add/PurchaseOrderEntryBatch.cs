namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries.add
{
    /// <summary>
    /// Sequence numbers (DDFI Seq) of the PO Entry (POEntry) form fields that the handlers address by number. No other file names these numbers; each is -1 (no such sequence), so addressing it finds no property.
    /// </summary>
    public static class PurchaseOrderEntryBatch
    {
        public const int JobAddress1 = -1;
        public const int JobAddressCountry = -1;
        public const int JobAddressSeq = -1;
        public const int JobCity = -1;
        public const int JobState = -1;
        public const int JobZip = -1;
        public const int LocAddress = -1;
        public const int LocAddressCity = -1;
        public const int LocAddressCountry = -1;
        public const int LocAddressSeq = -1;
        public const int LocAddressState = -1;
        public const int LocAddressZip = -1;
        public const int ShipAddressID = -1;
        public const int ShipLocAddress = -1;
        public const int ShipLocAddressSeq = -1;
        public const int ShipLocCity = -1;
        public const int ShipLocCountry = -1;
        public const int ShipLocState = -1;
        public const int ShipLocTaxGroup = -1;
        public const int ShipLocZip = -1;
        public const int TaxCode = -1;
        public const int VendorGroup = -1;
    }
}
