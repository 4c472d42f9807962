namespace PriviNia.Partners.Selrotix.Models
{
    /**
     * From Viewpoint Documentation (Material, Change Orders)
     * 
     * 0 – Open
     * 1 – Complete
     * 2 – Closed
     * 3 – Pending
    */
    public enum PurchaseOrderChangeOrderStatus
    {
        /// <summary>
        /// Explicit values follow the comment above and must not be renumbered.
        /// </summary>
        Open = 0,
        Complete,
        Closed,
        Pending
    }
}
