/*
 * Lets subclasses supply JObjects synchronously through GetSage100Objects, which GetDataAsync
 * wraps in an already completed task; the cancellation token is never checked.
 */
using PriviNia.Core.Partners;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100
{
    public abstract class DataReaderBase : IDataReader
    {
        protected abstract IEnumerable<JObject> GetSage100Objects();

        public virtual Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<IEnumerable<object>>(GetSage100Objects());
        }
    }
}
