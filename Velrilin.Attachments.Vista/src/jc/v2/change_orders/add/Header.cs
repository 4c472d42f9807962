namespace Velrilin.Attachments.Vista.jc.v2.change_orders.add
{
    /// <summary>
    /// Column names of the change order header (JCOH), used through nameof or as property names.
    /// </summary>
    public static class Header
    {
        public const string Job = "Job";
    }
}
