namespace Velrilin.Attachments.Vista.sl.v2.compliances.add
{
    /// <summary>
    /// Column names of a subcontract compliance (SLCT), used through nameof or as property names.
    /// </summary>
    public static class Compliance
    {
        public const string CompCode = "CompCode";
        public const string Description = "Description";
    }
}
