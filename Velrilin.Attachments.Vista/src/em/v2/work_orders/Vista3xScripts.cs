namespace Velrilin.Attachments.Vista.em.v2.work_orders
{
    /// <summary>
    /// Input names of the EM work order item edits (EMWOEditItems), used through nameof.
    /// </summary>
    public static class Vista3xScripts
    {
        public static class EMWOEditItems
        {
            public const string EMCo = "EMCo";
            public const string Equipment = "Equipment";
            public const string KeyID = "KeyID";
            public const string WorkOrder = "WorkOrder";
        }
    }
}
