namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries.add
{
    /// <summary>
    /// Tax type of a PO line; 1 is the US (sales) tax type.
    /// </summary>
    public static class PurchaseOrderLineTaxType
    {
        public const int UsTax = 1;
    }
}
