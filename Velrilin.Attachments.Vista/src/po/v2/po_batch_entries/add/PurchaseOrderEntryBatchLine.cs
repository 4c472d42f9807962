namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries.add
{
    /// <summary>
    /// Sequence numbers (DDFI Seq) of the PO Entry Items (POEntryItems) form fields that the handlers address by number. The numbers come from the other POEntryItems handlers (co_batch_entries), which name them as literals; a field that version does not name is -1 (no such sequence), so addressing it finds no property.
    /// </summary>
    public static class PurchaseOrderEntryBatchLine
    {
        public const int APCo = -1;
        public const int CostType = -1;
        public const int DefaultLoc = -1;
        public const int EMCostCode = -1;
        public const int EMCostType = -1;
        public const int Equipment = -1;
        public const int EquipmentUM = -1;
        public const int GSTTaxGroup = -1;
        public const int INMaterial = -1;
        public const int INTaxCode = -1;
        public const int ItemMaterialGroup = -1;
        public const int Job = -1;
        public const int JobTaxCode = -1;
        public const int MatlUM = -1;
        public const int Mth = 108;
        public const int OrderDate = -1;
        public const int OrigUnitCost = -1;
        public const int OrigUnits = -1;
        public const int POTaxAPTaxFlag = -1;
        public const int Phase = -1;
        public const int PhaseUm = -1;
        public const int SMCostType = -1;
        public const int SMTransTaxGroup = -1;
        public const int SMWorkOrderTaxCode = -1;
        public const int TaxCode = -1;
        public const int TaxGroup = -1;
        public const int TaxType = -1;
        public const int Vendor = -1;
        public const int VendorAPTaxType = -1;
        public const int VendorGroup = -1;
        public const int VendorGroupTaxGroup = -1;
    }
}
