namespace Velrilin.Attachments.Vista.po.v2.pending_po_lines
{
    /// <summary>
    /// Property names of the pending PO detail form (POPendingPurchaseOrderDetail) that the form
    /// reads, validates and defaults. Form lookups by a name the form does not hold find no property.
    /// </summary>
    public static class POProps
    {
        public static class LineItem
        {
            public const string CostCode = "CostCode";
            public const string EMEquipment = "Equip";
            public const string EMUM = "EMUM";
            public const string HQCountryCode = "HQCountryCode";
            public const string JCCType = "JCCType";
            public const string JCCoTaxGroup = "JCCoTaxGroup";
            public const string MatlLoc = "Loc";
            public const string PayTaxGroup = "PayTaxGroup";
            public const string Phase = "Phase";
            public const string PhaseUM = "PhaseUM";
            public const string SMWorkOrder = "SMWorkOrder";
            public const string TaxCode = "TaxCode";
            public const string UM = "UM";
            public const string UsesTaxDefault = "UsesTaxDefault";
        }

        public static class Job
        {
            public const string PhaseTaxCode = "PhaseTaxCode";

            public static class ValueKeyNames
            {
                public const string PayTypeKey = "PayType";
            }
        }

        public static class Inventory
        {
            public const string MaterialTaxCode = "MaterialTaxCode";
        }
    }

    /// <summary>
    /// Tax types a PO line is given: Use for lines of US companies (1, the US tax type), None for
    /// all others (3), as the PO batch entry handler sets them.
    /// </summary>
    public static class TaxCode
    {
        public enum TaxType
        {
            Use = 1,
            None = 3
        }
    }
}
