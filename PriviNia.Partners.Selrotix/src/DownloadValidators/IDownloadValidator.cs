/*
 * Asynchronously validates one record derived from ViewpointRecordBase, returning any number of
 * validation results.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix.DownloadValidators
{
    public interface IDownloadValidator<T> where T : ViewpointRecordBase
    {
        Task<IEnumerable<ValidationResult>> ValidateAsync(T objToValidate);
    }
}
