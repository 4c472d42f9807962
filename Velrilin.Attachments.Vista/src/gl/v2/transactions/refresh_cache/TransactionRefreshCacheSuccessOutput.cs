/*
 * Wraps the shared refresh success data under a Transactions property.
 */
using Velrilin.Attachments.Vista.shared.refresh_cache;

namespace Velrilin.Attachments.Vista.gl.v2.transactions.refresh_cache
{
    public class TransactionRefreshCacheSuccessOutput
    {
        public SuccessOutput Transactions { get; set; }
    }
}
