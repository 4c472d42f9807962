/*
 * Generic contract that checks an object asynchronously and returns its validation results.
 */
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators
{
    public interface IDownloadValidator<T>
    {
        Task<System.Collections.Generic.IEnumerable<ValidationResult>> ValidateAsync(T objToValidate);
    }
}
