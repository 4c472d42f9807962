namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    /// <summary>
    /// Column names of the AR invoice line form (ARIB), used through nameof or as property names.
    /// </summary>
    public static class FormARIB
    {
        public const string ARLine = "ARLine";
        public const string Amount = "Amount";
        public const string BatchId = "BatchId";
        public const string BatchSeq = "BatchSeq";
        public const string Co = "Co";
        public const string DiscOffered = "DiscOffered";
        public const string GLCo = "GLCo";
        public const string Mth = "Mth";
        public const string RecType = "RecType";
        public const string RetgTax = "RetgTax";
        public const string TaxAmount = "TaxAmount";
        public const string TaxBasis = "TaxBasis";
        public const string TaxDisc = "TaxDisc";
        public const string TransType = "TransType";
    }
}
