/*
 * Stores and queries typed documents in an Azure document database, one Guid partition at a time.
 * Each method takes that partition key. Reads can use a LINQ predicate, a predicate with limit,
 * offset and uri that returns DataObjectResults, or a raw SqlQuerySpec.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Azure.Documents;

namespace Velrilin.Core.DocumentStorage
{
    public interface IDocumentDbRepository
	{
		Task<string> CreateItemAsync<T>(T item, Guid partitionKey);
		Task DeleteItemAsync(Guid id, Guid partitionKey);
		Task<T> GetItemAsync<T>(string id, Guid partitionKey);
		Task<IEnumerable<T>> GetItemsAsync<T>(Expression<Func<T, bool>> predicate, Guid partitionKey);
		Task<DataObjectResults> GetItemsAsync<T>(Expression<Func<T, bool>> predicate, int? limit, int? offset, string uri, Guid partitionKey);
		Task<IEnumerable<T>> GetItemsAsync<T>(SqlQuerySpec sqlQuerySpec, Guid partitionKey);
		Task<T> UpdateItemAsync<T>(string id, T item, Guid partitionKey);
	}
}
