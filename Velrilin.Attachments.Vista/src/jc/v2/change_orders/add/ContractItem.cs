namespace Velrilin.Attachments.Vista.jc.v2.change_orders.add
{
    /// <summary>
    /// Column names of a contract item (JCCI), used through nameof or as property names.
    /// </summary>
    public static class ContractItem
    {
        public const string UM = "UM";
    }
}
