namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved
{
    /// <summary>
    /// The Viewpoint AP line types (APUL.LineType) that the unapproved invoice lines carry, with the
    /// numbers ApInvoiceWriter writes for them (3 is the expense line, which carries the material;
    /// 7, subcontract lines, are not handled here).
    /// </summary>
    public enum ApLineItemType
    {
        Job = 1,
        Inventory = 2,
        Material = 3,
        Equipment = 4,
        EMWO = 5,
        PurchaseOrder = 6,
        Workorder = 8,
        /// <summary>
        /// A note line, which is no Viewpoint line type of its own and is resolved like a job line.
        /// </summary>
        LineNote = 9
    }
}
