namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries.add
{
    /// <summary>
    /// SM cost type of a PO line that takes the work order's tax code. No file names the number of
    /// the discount cost type; it is -1 (no such cost type), so no line matches it.
    /// </summary>
    public static class PurchaseOrderSMCostType
    {
        public const int Discount = -1;
    }
}
