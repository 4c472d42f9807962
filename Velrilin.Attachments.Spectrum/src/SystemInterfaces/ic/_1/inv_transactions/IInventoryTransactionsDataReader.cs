/*
 * Asynchronously reads inventory transaction records as JSON tokens for a company and transaction
 * reference, given a connection string and cancellation token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inv_transactions
{
    public interface IInventoryTransactionsDataReader
    {
        Task<IEnumerable<JToken>> GetSpectrumObjects(string connectionString, string companyCode, string transactionReference, System.Threading.CancellationToken cancellationToken);
    }
}
