namespace Velrilin.Attachments.Vista._in.v2.bill_of_mat_overs
{
    /// <summary>
    /// Column names of a bill of materials and its Components list, used through nameof or as property names.
    /// </summary>
    public static class BillOfMat
    {
        public const string Components = "Components";
        public const string FinMatl = "FinMatl";
        public const string INCo = "INCo";
        public const string Loc = "Loc";
        public const string MatlGroup = "MatlGroup";
    }
}
