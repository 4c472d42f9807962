namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    /// <summary>
    /// Status codes stored in the acrinv status column: 1 for an invoice still open for payment,
    /// 4 for one that is paid.
    /// </summary>
    public enum ArInvoiceStatus
    {
        Active = 1,
        Paid = 4,
    }
}
