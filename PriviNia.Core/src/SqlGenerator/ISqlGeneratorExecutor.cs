/*
 * Runs generated insert and update SQL inside a transaction that the caller passes in, and returns
 * a synchronizer result for each.
 */
using System.Data;
using System.Threading.Tasks;

namespace PriviNia.Core.SqlGenerator
{
    public interface ISqlGeneratorExecutor
    {
        Task<InsertSynchronizerResult> ExecuteSafeInsertAsync(IDbTransaction trans);
        Task<UpdateSynchronizerResult> ExecuteSafeUpdateAsync(IDbTransaction trans);
    }
}
