namespace PriviNia.Partners.Selrotix.Models
{
    public enum InitiatedBy
    {
        /// <summary>
        /// NULL = 0 makes the default value of the enum mean "not set".
        /// </summary>
        NULL = 0,
        Customer,
        Architect,
        Subcontractor,
        Vendor,
        Internal,
        Owner,
        // Vista's codes are C, A, S, V, I and O above; the pending change order query gives Other
        // to a PCO with none of them.
        Client,
        Contractor,
        Engineer,
        FollowUp,
        ProjectManager,
        Other
    }
}
