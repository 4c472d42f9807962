namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    /// <summary>
    /// Column names of the AR invoice header form (ARBH), used through nameof or as property names.
    /// </summary>
    public static class FormARBH
    {
        public const string ARTransType = "ARTransType";
        public const string PayTerms = "PayTerms";
        public const string Source = "Source";
        public const string TransType = "TransType";
    }
}
