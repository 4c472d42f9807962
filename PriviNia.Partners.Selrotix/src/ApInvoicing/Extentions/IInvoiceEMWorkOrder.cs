/*
 * Declares the equipment work order fields of an AP invoice line, with the same names and types as
 * the equipment group of IApInvoiceLine except CompType and Component.
 */
namespace PriviNia.Partners.Selrotix.ApInvoicing.Extentions
{
    public interface IInvoiceEmWorkOrder
    {
        int? EMCo { get; set; }
        string WO { get; set; }
        int? WOItem { get; set; }
        string Equip { get; set; }
        int? EMGroup { get; set; }
        string CostCode { get; set; }
        int? EMCType { get; set; }
    }
}
