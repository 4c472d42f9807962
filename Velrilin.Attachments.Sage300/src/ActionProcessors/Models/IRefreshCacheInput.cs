/*
 * Refresh-cache input contract. Validate returns pass or fail together with an error message and
 * detail, and its connection argument may be left out.
 */
using System.Data;

namespace Velrilin.Attachments.Sage300.ActionProcessors.Models
{
    public interface IRefreshCacheInput
    {
        bool EnableRefreshDeletedRecords { get; set; }

        (bool Validation, string ErrorMessage, string ErrorDetail) Validate(IDbConnection connection = null);
    }
}
