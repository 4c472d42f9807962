/*
 * Declares one AP invoice line as a flat set of settable properties, grouped by source: purchase
 * order, subcontract, job cost, equipment, inventory and service work order, plus basic GL, unit,
 * vendor and tax entries. APCo, LineType, GrossAmt and MiscAmt are non-nullable value types, so
 * every line carries a value for them. Nearly every other field is nullable or a string, so the
 * groups a line does not use can stay unset.
 */
using System;

namespace PriviNia.Partners.Selrotix.ApInvoicing
{
    public interface IApInvoiceLine
    {
        // Core Entry for AP Invoices
        int APCo { get; set; }
        /// <summary>
        /// Line is nullable, so a line can exist before it has been given a line number.
        /// </summary>
        int? Line { get; set; }
        /// <summary>
        /// LineType is a plain int with no enum here;
        /// IUnapprovedApInvoiceHelper.GetApLineCompanyConfiguration and GetDefaultGlAccountForAp
        /// take the line type in the same int form.
        /// </summary>
        int LineType { get; set; }

        // Purchase Order Source
        int? POCo { get; set; }
        string PO { get; set; }
        int? POItem { get; set; }
        int? ItemType { get; set; }

        // Subcontract Source
        string SL { get; set; }
        int? SLItem { get; set; }

        // Job Cost Source
        int? JCCo { get; set; }
        string Job { get; set; }
        int? PhaseGroup { get; set; }
        string Phase { get; set; }
        int? JCCType { get; set; }
        
        // Equipment Source
        int? EMCo { get; set; }
        string WO { get; set; }
        int? WOItem { get; set; }
        string Equip { get; set; }
        int? EMGroup { get; set; }
        string CostCode { get; set; }
        int? EMCType { get; set; }
        /// <summary>
        /// CompType and Component are on this interface but not on IInvoiceEmWorkOrder, so code
        /// written against that interface cannot read them.
        /// </summary>
        string CompType { get; set; }
        string Component { get; set; }

        // Inventory Source
        int? INCo { get; set; }
        string Loc { get; set; }
        int? MatlGroup { get; set; }
        string Material { get; set; }

        // Basic Entry
        int? GLCo { get; set; }
        string GLAcct { get; set; }
        string Description { get; set; }
        string UM { get; set; }
        decimal? Units { get; set; }
        decimal? UnitCost { get; set; }
        string ECM { get; set; }

        int? VendorGroup { get; set; }
        int? Supplier { get; set; }
        int? PayType { get; set; }

        // Transaction Details
        decimal GrossAmt { get; set; }
        decimal MiscAmt { get; set; }
        /// <summary>
        /// MiscYN is held as a string rather than a bool, so the flag travels as text.
        /// </summary>
        string MiscYN { get; set; }
        int? TaxGroup { get; set; }
        string TaxCode { get; set; }
        int? TaxType { get; set; }
        decimal? TaxBasis { get; set; }
        decimal? TaxAmt { get; set; }
        decimal? TaxRate { get; set; }
        decimal? Retainage { get; set; }
        decimal? Discount { get; set; }

        string Notes { get; set; }
        Guid? UniqueAttchID { get; set; }
        int? PayCategory { get; set; }

        // Linking Attributes
        long? SLDetailKeyID { get; set; }
        string ReviewerGroup { get; set; }
        string InvOriginator { get; set; }
        string ReceiverNumber { get; set; }
        long? SLKeyID { get; set; }

        /// <summary>
        /// The service fields are SMCostType and SMJCCostType. Both are int here, but
        /// GetDefaultGlAccountForAp takes smcosttype as a string, so a caller passing these values
        /// on must convert them.
        /// </summary>
        int? SMCo { get; set; }
        int? SMWorkOrder { get; set; }
        int? Scope { get; set; }
        int? POItemLine { get; set; }
        int? SMCostType { get; set; }
        int? SMJCCostType { get; set; }
        int? SMPhaseGroup { get; set; }
        string SMPhase { get; set; }
    }
}
