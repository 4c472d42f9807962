namespace Velrilin.Attachments.Vista.jc.v2.change_orders.add_line_phase
{
    /// <summary>
    /// Sequence numbers (DDFI Seq) of the change order phase detail form fields. No file names these numbers; each is -1 (no such sequence), so addressing it finds no property. Names are also used through nameof.
    /// </summary>
    public static class JobCostChangeOrderItemDetail
    {
        public const int EstCost = -1;
        public const int EstHours = -1;
        public const int EstUnits = -1;
        public const int MonthAdded = -1;
        public const int Phase = -1;
        public const int PhaseGroup = -1;
        public const int UM = -1;
        public const int UnitCost = -1;
    }
}
