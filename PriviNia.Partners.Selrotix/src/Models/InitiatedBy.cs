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
        // The initiators that the pending change order query passes on.
        Client,
        Contractor,
        Engineer,
        FollowUp,
        ProjectManager,
        Other
    }
}
