namespace Velrilin.Attachments.Vista.jc.v2.change_orders.add
{
    /// <summary>
    /// Column names of a change order item (JCOI), used through nameof or as property names.
    /// </summary>
    public static class ChangeOrderItem
    {
        public const string ACOItem = "ACOItem";
        public const string ApprovedMonth = "ApprovedMonth";
    }
}
