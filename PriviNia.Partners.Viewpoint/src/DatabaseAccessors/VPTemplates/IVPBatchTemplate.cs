/*
 * Extends the template contract with batch settings: a post-after-insert flag, the posting and
 * validation procedure names, and a module.
 */
namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
    public interface IVPBatchTemplate : IVPTemplate
    {
        bool postBatchAfterInsert { get; }
        string batchPostProc { get; }
        string batchValidationProc { get; }
        string module { get; }
    }
}
