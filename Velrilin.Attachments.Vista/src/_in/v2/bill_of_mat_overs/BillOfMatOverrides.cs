namespace Velrilin.Attachments.Vista._in.v2.bill_of_mat_overs
{
    /// <summary>
    /// Column names of bill of materials overrides (INBO), used through nameof or as property names.
    /// </summary>
    public static class BillOfMatOverrides
    {
        public const string CompLoc = "CompLoc";
        public const string CompMatl = "CompMatl";
        public const string FinMatl = "FinMatl";
        public const string INCo = "INCo";
        public const string Loc = "Loc";
        public const string MatlGroup = "MatlGroup";
    }
}
