namespace PriviNia.Partners.Selrotix.Models
{
    /**
     * From Viewpoint Documentation (Material, Purchase Order Setup)
     *
     * 0 – Open
     * 1 – Complete
     * 2 – Closed
     * 3 – Pending */
    public enum PurchaseOrderStatus
    {
        /// <summary>
        /// Values 0 to 3 match the listed codes.
        /// </summary>
        Open = 0,
        Complete,
        Closed,
        Pending
    }
}
