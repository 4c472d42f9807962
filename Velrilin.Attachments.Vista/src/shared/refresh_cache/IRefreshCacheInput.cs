/*
 * Refresh input that validates itself, optionally against a connection, returning validity, a
 * message and a where clause.
 */
using System.Data;

namespace Velrilin.Attachments.Vista.shared.refresh_cache
{
    public interface IRefreshCacheInput
    {
        bool EnableRefreshDeletedRecords { get; set; }
        (bool valid, string message, string whereClause) Validate(IDbConnection connection = null);
    }
}
