namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
    /// <summary>
    /// Adds batch settings to IVPTemplate: module, validation and post procedure names, and whether
    /// to post after insert.
    /// </summary>
    public interface IVPBatchTemplate : IVPTemplate
    {
        bool postBatchAfterInsert { get; }
        string batchPostProc { get; }
        string batchValidationProc { get; }
        string module { get; }
    }
}
