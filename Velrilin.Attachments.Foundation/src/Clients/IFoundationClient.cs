/*
 * Declares the query and command operations that callers use against the database.
 * FoundationClient also has a public GetDataAsync that this contract leaves out, so code holding
 * only the interface cannot reach it.
 */
using Velrilin.Attachments.Foundation.Clients._Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Foundation.Clients
{
    public interface IFoundationClient
    {
        IEnumerable<T> GetData<T>(string query, object @params = null);
        Task<IEnumerable<T>> GetDataWithTrimmedStringsAsync<T>(string query, object @params = null);
        int PerformAction(string query, object @params = null);
        Task<int> PerformActionAsync(string query, object @params = null);
        Task PerformActionsAsync(IEnumerable<Query> queries);
    }
}
