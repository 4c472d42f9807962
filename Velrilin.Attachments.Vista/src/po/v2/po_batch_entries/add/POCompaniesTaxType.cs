namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries.add
{
    /// <summary>
    /// Tax types of a PO company: 1 for US companies, 3 for all others (as HQCO.DefaultCountry decides in the PO line types).
    /// </summary>
    public static class POCompaniesTaxType
    {
        public const int UsTax = 1;
        public const int CanadianTax = 3;
    }
}
