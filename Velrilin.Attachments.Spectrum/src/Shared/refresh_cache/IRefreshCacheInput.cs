/*
 * Describes a refresh-cache request by company code and deleted-record flag. Validate, whose
 * connection defaults to null, returns success, a message code and a message.
 */
using System.Data;

namespace Velrilin.Attachments.Spectrum.Shared.refresh_cache {
    public interface IRefreshCacheInput {
        bool EnableRefreshDeletedRecords { get; set; }
        string CompanyCode { get; set; }

        (bool Successful, string MessageCode, string Message) Validate(IDbConnection connection = null);
    }
}
