namespace Velrilin.Attachments.Vista._in.v2.company_parameters
{
    /// <summary>
    /// Column names of the company approval processes (HQCompanyProcess), used through nameof or as property names.
    /// </summary>
    public static class HQCompanyProcess
    {
        public const string DocType = "DocType";
        public const string HQCo = "HQCo";
        public const string Process = "Process";
    }
}
