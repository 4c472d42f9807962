/*
 * Gives each named field of an AP entry detail line a form sequence number as an int constant, so
 * code can address that field by a named number. Eleven names carry a real sequence and all the
 * others hold -1.
 */
namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries
{
    /// <summary>
    /// Sequence numbers (DDFI Seq) of the AP Entry Detail (APEntryDetail) form fields that the handlers address by number. The numbers come from the first version of this handler, which names them as literals; a field that version does not name is -1 (no such sequence), so addressing it finds no property.
    /// </summary>
    public static class APLB
    {
        /// <summary>
        /// APLine, like every -1 entry, shares its value with dozens of other names. Any lookup
        /// from a sequence back to a name must therefore skip -1, or it becomes ambiguous.
        /// </summary>
        public const int APLine = -1;
        public const int APRef = 109;
        /// <summary>
        /// APTrans 101, Vendor 102 and InvDate 103 are consecutive, and so are Mth 106, BatchId
        /// 107, BatchSeq 108, APRef 109 and LineType 110. The list is ordered by name, not by
        /// sequence, so check every entry for a clash before giving a field a new number.
        /// </summary>
        public const int APTrans = 101;
        public const int BatchId = 107;
        public const int BatchSeq = 108;
        public const int BatchTransType = -1;
        public const int BurUnitCost = -1;
        public const int Co = -1;
        public const int CompType = -1;
        public const int Component = -1;
        public const int CostCode = -1;
        public const int Description = -1;
        public const int ECM = -1;
        public const int EMCType = -1;
        public const int EMCo = -1;
        public const int EMGroup = -1;
        public const int Equip = -1;
        public const int GLAcct = -1;
        public const int GLCo = -1;
        public const int GrossAmt = -1;
        public const int INCo = -1;
        public const int InvDate = 103;
        /// <summary>
        /// ItemType 125 and POItemLineType 126 are adjacent sequences, apart from the 101 to 110
        /// block.
        /// </summary>
        public const int ItemType = 125;
        public const int JCCType = -1;
        public const int JCCo = -1;
        public const int Job = -1;
        /// <summary>
        /// LineDiscOff, at 285, is the only named sequence far outside the 101 to 126 range the
        /// other real numbers use.
        /// </summary>
        public const int LineDiscOff = 285;
        public const int LineType = 110;
        public const int Loc = -1;
        public const int Material = -1;
        public const int MatlGroup = -1;
        public const int MiscAmt = -1;
        public const int MiscYN = -1;
        public const int Mth = 106;
        public const int Notes = -1;
        public const int PO = -1;
        public const int POItem = -1;
        public const int POItemLine = -1;
        public const int POItemLineType = 126;
        public const int PaidYN = -1;
        public const int PayCategory = -1;
        public const int PayType = -1;
        public const int Phase = -1;
        public const int PhaseGroup = -1;
        public const int Retainage = -1;
        public const int SL = -1;
        public const int SLItem = -1;
        public const int SMChange = -1;
        public const int SMCo = -1;
        public const int SMCostType = -1;
        public const int SMJCCostType = -1;
        public const int SMPhase = -1;
        public const int SMPhaseGroup = -1;
        public const int SMStandardItem = -1;
        public const int SMTaxLiability = -1;
        public const int SMWorkOrder = -1;
        public const int Scope = -1;
        public const int Supplier = -1;
        public const int TaxAmt = -1;
        public const int TaxBasis = -1;
        public const int TaxGroup = -1;
        public const int UM = -1;
        public const int UnitCost = -1;
        public const int Units = -1;
        public const int Vendor = 102;
        public const int VendorGroup = -1;
        public const int WO = -1;
        /// <summary>
        /// All eleven positive values in this class are distinct. A field that gains a real number
        /// must not reuse one of them, or two names would address the same form field.
        /// </summary>
        public const int WOItem = -1;
    }
}
