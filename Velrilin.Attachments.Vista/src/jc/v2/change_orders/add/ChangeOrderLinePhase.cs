namespace Velrilin.Attachments.Vista.jc.v2.change_orders.add
{
    /// <summary>
    /// Column names of a change order line phase (JCOD), used through nameof or as property names.
    /// </summary>
    public static class ChangeOrderLinePhase
    {
        public const string ACOItem = "ACOItem";
        public const string Contract = "Contract";
        public const string EstCost = "EstCost";
        public const string EstHours = "EstHours";
        public const string EstUnits = "EstUnits";
        public const string MonthAdded = "MonthAdded";
        public const string PhaseGroup = "PhaseGroup";
        public const string UM = "UM";
        public const string UnitCost = "UnitCost";
    }
}
