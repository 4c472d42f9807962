/*
 * Fetches untyped objects asynchronously; the token lets a caller cancel the read.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Core.Partners
{
	public interface IDataReader
	{
		Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken);
	}
}
