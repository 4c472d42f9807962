namespace Velrilin.Attachments.Vista._in.v2.company_parameters
{
    /// <summary>
    /// Column names of the IN company parameters (INCO) and its Components list, used through nameof or as property names.
    /// </summary>
    public static class InCompanyParameters
    {
        public const string Components = "Components";
        public const string LastMO = "LastMO";
        public const string ReconcileGLCloseVal = "ReconcileGLCloseVal";
    }
}
