namespace PriviNia.Partners.Selrotix.Models
{
    /**
     * From Viewpoint Documentation (Subcontract Setup)
     * 
     * 0 – Open
     * 2 – Closed
     * 3 – Pending
     */
    /*      
            if pending = 'N' and finishdate is null then we set open as the status
            if pending = 'Y' then we set pending as the status
            if pending = 'N' and finishdate is not null then we set closed as the status
     */
    public enum SubcontractStatus
    {
        /// <summary>
        /// There is no 1; casting 1 yields an unnamed value. Status is worked out from pending and
        /// finish date, as the comment above says.
        /// </summary>
        Open = 0,
        Closed = 2,
        Pending = 3
    }
}
