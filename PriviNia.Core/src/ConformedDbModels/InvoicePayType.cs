namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Pay type of an AP invoice line (ApInvoiceLine.PayType).
    /// </summary>
    public enum InvoicePayType
    {
        Referenced
    }
}
