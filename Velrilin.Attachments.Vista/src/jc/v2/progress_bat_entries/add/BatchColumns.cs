namespace Velrilin.Attachments.Vista.jc.v2.progress_bat_entries.add
{
    /// <summary>
    /// Sequence numbers (DDFI Seq) of the JC progress batch entry form fields. No file names these numbers; each is -1 (no such sequence), so addressing it finds no property.
    /// </summary>
    public static class BatchColumns
    {
        public const int JCTransType = -1;
        public const int Job = -1;
        public const int Source = -1;
        public const int Ticket = -1;
        public const int pJob = -1;
    }
}
