namespace Velrilin.Attachments.Vista.jc.v2.change_orders.add_line_phase
{
    /// <summary>
    /// Sequence numbers (DDFI Seq) of the change order item form fields; each name carries its number.
    /// </summary>
    public static class JobCostChangeOrderItem
    {
        public const int V340_UM = 340;
        public const int V350_PhaseGroup = 350;
        public const int V370_MonthAdded = 370;
    }
}
