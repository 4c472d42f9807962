/*
 * Wraps one DocumentDB SDK DocumentClient that is bound to a single database and collection, and
 * offers point reads, queries, creates, replaces and deletes, each scoped to one partition key
 * passed as a Guid and sent as its string form. The database and collection IDs are fixed at
 * construction and go into every resource URI. The query methods page in three ways. One returns a
 * single page plus a continuation token, either through GetIntegrationDataQuery feeding the
 * IQueryable overload of GetIntegrationDataAsync or through an SqlQuerySpec. One walks one-item
 * pages to apply an offset and limit and builds a next link. The others drain every page into
 * memory. Protected helpers create the database and collection when absent; nothing in this class
 * calls them.
 */
using Microsoft.Azure.Documents;
using Microsoft.Azure.Documents.Client;
using Microsoft.Azure.Documents.Linq;
using Microsoft.AspNetCore.WebUtilities;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;

namespace Velrilin.Core.DocumentStorage
{
    public class DocumentDbRepository : IDocumentDbRepository
    {
        /// <summary>
        /// Database Specific Information
        /// </summary>
        public string DatabaseId { get; }
        /// <summary>
        /// Together with DatabaseId, set once in the constructor and used by every UriFactory call
        /// below, so one instance always targets one collection.
        /// </summary>
        public string CollectionId { get; }
        
        /// <summary>
        /// The DocumentClient instance
        /// </summary>
        protected DocumentClient Client { get; }


        /// <summary>
        /// Construct the DocumentDbRepository with the CosmosDbConnectionInfo
        /// </summary>
        /// <param name="cosmosDbConnectionInfo"></param>
        public DocumentDbRepository(CosmosDbConnectionInfo cosmosDbConnectionInfo)
        {
            // Rejecting null here gives a clear ArgumentNullException instead of a
            // NullReferenceException on the property reads below.
            if (cosmosDbConnectionInfo == null)
            {
                throw new System.ArgumentNullException("cosmosDbConnectionInfo");
            }

            // With endpoint discovery off, the client sends requests only to the configured
            // endpoint rather than discovering other regional endpoints. An empty or malformed
            // endpoint string fails here in the Uri constructor.
            this.Client = new DocumentClient(new System.Uri(cosmosDbConnectionInfo.Endpoint), cosmosDbConnectionInfo.AuthKey, new ConnectionPolicy { EnableEndpointDiscovery = false });
            DatabaseId = cosmosDbConnectionInfo.DatabaseId;
            CollectionId = cosmosDbConnectionInfo.CollectionId;
        }

        /// <summary>
        /// Another constructor to use with direct parameters
        /// </summary>
        /// <param name="endPoint"></param>
        /// <param name="authKey"></param>
        /// <param name="databaseId"></param>
        /// <param name="collectionId"></param>
        public DocumentDbRepository(string endPoint, string authKey, string databaseId, string collectionId)
            : this(new CosmosDbConnectionInfo { Endpoint = endPoint, AuthKey = authKey, CollectionId = collectionId, DatabaseId = databaseId })
        {
        }

        /// <summary>
        /// Get the item by id from partition key
        /// </summary>
        /// <typeparam name="T">Returns the generic type</typeparam>
        /// <param name="id">Document Id</param>
        /// <param name="partitionKey">Partition Key</param>
        /// <returns></returns>
        public async Task<T> GetItemAsync<T>(string id, System.Guid partitionKey)
        {
            try
            {
                // change to read document so the CosmosDbs doesnt charge/degrade us for cross-partition query
                Document d = await this.Client.ReadDocumentAsync(UriFactory.CreateDocumentUri(DatabaseId, CollectionId, id), new RequestOptions() { PartitionKey = new PartitionKey(partitionKey.ToString()) });
                // The conversion from Document to T goes through dynamic, so it is bound at
                // runtime rather than checked at compile time; a T the Document cannot convert to
                // fails here, not at build.
                return (T)(dynamic)d;
            }
            catch (DocumentClientException e)
            {
                // A missing id or a wrong partition key both surface as NotFound and become
                // default(T), which is null for reference types; every other service error
                // propagates unchanged.
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    return default(T);
                }
                else
                {
                    throw;
                }
            }
        }
        
		/// <summary>
		/// Generate the IQueryable object based on IntegrationData
		/// </summary>
		/// <param name="subscriberId"></param>
		/// <param name="dataObjectId"></param>
		/// <param name="partitionKey"></param>
		/// <param name="maxResults"></param>
		/// <param name="continuationToken"></param>
		/// <param name="continuationTokenLimit"></param>
		/// <returns></returns>
        public IQueryable<IntegrationData> GetIntegrationDataQuery(int subscriberId, int dataObjectId, System.Guid partitionKey, int maxResults, string continuationToken, int? continuationTokenLimit = null)
        {
            // MaxItemCount caps the page size, RequestContinuation resumes after a previously
            // returned page (null starts at the beginning), and a null token limit leaves the
            // SDK's default token size.
            IOrderedQueryable<IntegrationData> query = this.Client.CreateDocumentQuery<IntegrationData>(UriFactory.CreateDocumentCollectionUri(DatabaseId, CollectionId),
                new FeedOptions { MaxItemCount = maxResults, PartitionKey = new PartitionKey(partitionKey.ToString()), RequestContinuation = continuationToken, ResponseContinuationTokenLimitInKb = continuationTokenLimit });

            // The filter is only composed here, not executed; nothing hits the service until
            // GetIntegrationDataAsync calls AsDocumentQuery and fetches a page.
            return query.Where(d => d.SubscriberId == subscriberId && d.DataObjectId == dataObjectId);
        }


        /// <summary>
        /// Execute the actual query generated based on the IQueryable input parameter
        /// </summary>
        /// <param name="query">The IQueryable object</param>
        /// <param name="maxRecords"></param>
        /// <returns></returns>
        public async Task<DataObjectResults> GetIntegrationDataAsync(IQueryable<IntegrationData> query, int maxRecords)
        {
            // AsDocumentQuery expects a queryable produced by this client's CreateDocumentQuery,
            // such as the one from GetIntegrationDataQuery; page size and continuation come from
            // the FeedOptions set when it was built.
            IDocumentQuery<IntegrationData> q = query.AsDocumentQuery();

            var results = new List<IntegrationData>();

            string responseContinuation = null;

            // At most one page is fetched per call; the caller pages by passing the returned token
            // back into GetIntegrationDataQuery.
            if (q.HasMoreResults)
            {
                FeedResponse<IntegrationData> response = await q.ExecuteNextAsync<IntegrationData>();
                results.AddRange(response);
                // A null continuation means the service reported no further pages.
                responseContinuation = response.ResponseContinuation;
            }

            return new DataObjectResults { Data = results, ContinuationToken = responseContinuation };
        }

        /// <summary>
        /// Get the data based on offset and limit
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicate"></param>
        /// <param name="limit"></param>
        /// <param name="offset"></param>
        /// <param name="uri"></param>
        /// <param name="partitionKey"></param>
        /// <returns></returns>
        public async Task<DataObjectResults> GetItemsAsync<T>(Expression<System.Func<T, bool>> predicate, int? limit, int? offset, string uri, System.Guid partitionKey)
        {
            // Without arguments, reading starts at the first item and stops after 1000 items.
            int loffset = 0;
            int llimit = 1000;

            if (offset.HasValue)
            {
                loffset = offset.Value;
            }

            if (limit.HasValue)
            {
                llimit = limit.Value;
            }

            // MaxItemCount of 1 makes each ExecuteNextAsync call return at most one document, so
            // the loop below counts pages as items.
            IDocumentQuery<T> query = this.Client.CreateDocumentQuery<T>(
                UriFactory.CreateDocumentCollectionUri(DatabaseId, CollectionId), new FeedOptions { MaxItemCount = 1, PartitionKey = new PartitionKey(partitionKey.ToString()) })
                .Where(predicate)
                .AsDocumentQuery();

            int CurrentOffset = 0;
            int CurrentCount = 0;

            var results = new List<IntegrationData>();

            while (query.HasMoreResults)
            {
                // Skipped items are still fetched from the service one round trip each, so cost
                // grows with the offset. Example with offset 2 and limit 3: pages one and two are
                // discarded, pages three to five are kept, and the loop breaks when CurrentCount
                // reaches 3 without fetching a sixth.
                if (CurrentOffset < loffset)
                {
                    await query.ExecuteNextAsync<T>();
                    CurrentOffset++;
                }
                else
                {
                    if (CurrentCount >= llimit)
                        break;

                    // Kept pages are deserialized as IntegrationData whatever T is; T only shapes
                    // the predicate.
                    results.AddRange(await query.ExecuteNextAsync<IntegrationData>());
                    CurrentCount++;
                }
            }

            // Limit reports how many pages were actually read, which can be lower than the
            // requested limit near the end of the data.
            DataObjectResults dor = new DataObjectResults
            {
                Limit = CurrentCount,
                Offset = loffset,
                Data = results,
            };

            // A next link is built only when the query still reports more results, whether the
            // loop stopped at the limit or not.
            if (query.HasMoreResults)
            {
                System.UriBuilder builder = new System.UriBuilder(uri);
                var queryParameters = QueryHelpers.ParseQuery(builder.Query);
                int toffset = 0;
                // The next link's limit and offset come from the incoming URI's query string,
                // falling back to llimit and 0. Example: "...?limit=10&offset=20" yields
                // "limit=10&offset=30". A URI without those parameters gives limit=llimit and
                // offset=llimit, whatever offset argument was passed.
                limit = queryParameters.ContainsKey("limit") ? System.Convert.ToInt32(queryParameters["limit"]) : llimit;
                if (queryParameters.ContainsKey("offset"))
                {
                    toffset = System.Convert.ToInt32(queryParameters["offset"]);
                }
                offset = toffset + limit;
                // Assigning Query replaces the whole query string, so any other parameters on the
                // incoming URI are dropped from the next link.
                builder.Query = "limit=" + limit.ToString() + "&offset=" + offset.ToString();

                dor.Next = builder.ToString();
            }

            // Null is returned whenever no item was taken, for example with a limit of 0 or an
            // offset past the end, even if a next link was built above, so callers must check for
            // null.
            if (CurrentCount == 0)
            {
                return null;
            }


            return dor;
        }

        /// <summary>
        /// Get a list of items based on a predicate
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicate"></param>
        /// <param name="partitionKey"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> GetItemsAsync<T>(Expression<System.Func<T, bool>> predicate, System.Guid partitionKey)
        {
            // MaxItemCount of -1 lets the service choose the page size. The loop drains every page
            // into one list, so the whole matching partition content is held in memory.
            IDocumentQuery<T> query = this.Client.CreateDocumentQuery<T>(
                UriFactory.CreateDocumentCollectionUri(DatabaseId, CollectionId), new FeedOptions { MaxItemCount = -1, PartitionKey = new PartitionKey(partitionKey.ToString()) })
                .Where(predicate)
                .AsDocumentQuery();

            List<T> results = new List<T>();
            while (query.HasMoreResults)
            {
                results.AddRange(await query.ExecuteNextAsync<T>());
            }

            return results;
        }

        /// <summary>
        /// Get the list of IntegrationData based on an SqlQuerySpec
        /// </summary>
        /// <param name="query"></param>
        /// <param name="partitionKey"></param>
        /// <param name="continuationToken"></param>
        /// <returns></returns>
        public async Task<DataObjectResults> GetIntegrationDataAsync(SqlQuerySpec query, System.Guid partitionKey, string continuationToken)
        {
            // No MaxItemCount is set, so the page size is the SDK default; only one page is read,
            // and its continuation lets the caller resume.
            IDocumentQuery<IntegrationData> q = this.Client.CreateDocumentQuery<IntegrationData>(
                UriFactory.CreateDocumentCollectionUri(DatabaseId, CollectionId),
                query, new FeedOptions { PartitionKey = new PartitionKey(partitionKey.ToString()), RequestContinuation = continuationToken }).AsDocumentQuery();

            var results = new List<IntegrationData>();
            string responseContinuation = null;

            if (q.HasMoreResults)
            {
                FeedResponse<IntegrationData> response = await q.ExecuteNextAsync<IntegrationData>();
                results.AddRange(response);
                responseContinuation = response.ResponseContinuation;
            }

            return new DataObjectResults { Data = results, ContinuationToken = responseContinuation };
        }

        /// <summary>
        /// Get Cached Data based on query paramaters
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <param name="partitionKey"></param>
        /// <param name="continuationToken"></param>
        /// <returns></returns>
        public async Task<DataObjectResults<T>> GetCacheRecordsAsync<T>(SqlQuerySpec query, System.Guid partitionKey, string continuationToken)
        {
            // The query is created as IntegrationData, but the page is deserialized through
            // ExecuteNextAsync<T>, so results take T's shape.
            IDocumentQuery<IntegrationData> q = this.Client.CreateDocumentQuery<IntegrationData>(
                UriFactory.CreateDocumentCollectionUri(DatabaseId, CollectionId),
                query, new FeedOptions { PartitionKey = new PartitionKey(partitionKey.ToString()), RequestContinuation = continuationToken }).AsDocumentQuery();

            var results = new List<T>();
            string responseContinuation = null;

            if (q.HasMoreResults)
            {
                FeedResponse<T> response = await q.ExecuteNextAsync<T>();
                results.AddRange(response);
                // The token is returned so a later call with the same query and partition can
                // continue from here; null means nothing remains.
                responseContinuation = response.ResponseContinuation;
            }

            return new DataObjectResults<T> { Data = results, ContinuationToken = responseContinuation };
        }

        /// <summary>
        /// Generic method to create any item
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <param name="partitionKey"></param>
        /// <returns></returns>
        public async Task<string> CreateItemAsync<T>(T item, System.Guid partitionKey)
        {
            try
            {
                System.Uri link = UriFactory.CreateDocumentCollectionUri(DatabaseId, CollectionId);
                // The partition key in RequestOptions must match the item's "/partitionKey" value,
                // or the service rejects the write. If a document with the same id already exists
                // in that partition, the create fails with a conflict rather than overwriting.
                ResourceResponse<Document> document = await this.Client.CreateDocumentAsync(link, item, new RequestOptions { PartitionKey = new PartitionKey(partitionKey.ToString()) });
                // The id returned is the one the stored document carries, whether the item
                // supplied it or the service assigned it.
                return document.Resource.Id;
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Generic method to update any object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <param name="item"></param>
        /// <param name="partitionKey"></param>
        /// <returns></returns>
        public async Task<T> UpdateItemAsync<T>(string id, T item, System.Guid partitionKey)
        {
            try
            {
                // A replace requires an existing document, so an unknown id or a wrong partition
                // key throws NotFound here rather than returning default like GetItemAsync does.
                Document document = await this.Client.ReplaceDocumentAsync(UriFactory.CreateDocumentUri(DatabaseId, CollectionId, id), item, new RequestOptions { PartitionKey = new PartitionKey(partitionKey.ToString()) });
                // The replaced Document is converted back to T through dynamic, the same
                // runtime-bound conversion GetItemAsync uses.
                return (T)(dynamic)document;
            }
            catch (DocumentClientException e)
            {
                throw;
            }
        }
    
        /// <summary>
        /// Delete an item from the db
        /// </summary>
        /// <param name="id"></param>
        /// <param name="partitionKey"></param>
        /// <returns></returns>
        public async Task DeleteItemAsync(System.Guid id, System.Guid partitionKey)
        {
            // The Guid id is sent in its default string form, so the stored document's id must use
            // that exact format; a missing document throws NotFound.
            await this.Client.DeleteDocumentAsync(UriFactory.CreateDocumentUri(DatabaseId, CollectionId, id.ToString()), new RequestOptions { PartitionKey = new PartitionKey(partitionKey.ToString()) });
        }


        /// <summary>
        /// Creates the database if it doesnt exist.
        /// </summary>
        /// <returns>Task</returns>
        protected async Task CreateDatabaseIfNotExistsAsync()
        {
            try
            {
                // A successful read means the database exists and nothing more is done; only
                // NotFound leads to creation.
                await this.Client.ReadDatabaseAsync(UriFactory.CreateDatabaseUri(DatabaseId));
            }
            catch (DocumentClientException e)
            {
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    await this.Client.CreateDatabaseAsync(new Database { Id = DatabaseId });
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates the collection if it doesnt exist.
        /// </summary>
        /// <returns>Task</returns>
        protected async Task CreateCollectionIfNotExistsAsync()
        {
            try
            {
                // If the database itself is missing, this read also reports NotFound and the
                // create below then fails, so CreateDatabaseIfNotExistsAsync has to run first.
                await this.Client.ReadDocumentCollectionAsync(UriFactory.CreateDocumentCollectionUri(DatabaseId, CollectionId));
            }
            catch (DocumentClientException e)
            {
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    // The collection is partitioned on the "partitionKey" property that every
                    // operation here keys on, with a provisioned throughput of 400.
                    await this.Client.CreateDocumentCollectionAsync(
                        UriFactory.CreateDatabaseUri(DatabaseId),
                        new DocumentCollection { Id = CollectionId, PartitionKey = new PartitionKeyDefinition { Paths = { "/partitionKey" } } },
                        new RequestOptions { OfferThroughput = 400 });
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets a list of items based on SqlQuerySpec and partitionKey
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sqlQuerySpec"></param>
        /// <param name="partitionKey"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> GetItemsAsync<T>(SqlQuerySpec sqlQuerySpec, System.Guid partitionKey)
        {
            // This is the same drain-all loop as the predicate overload, but with a
            // caller-supplied SqlQuerySpec, so filtering and parameters come entirely from that
            // spec.
            IDocumentQuery<T> query = this.Client.CreateDocumentQuery<T>(
                UriFactory.CreateDocumentCollectionUri(DatabaseId, CollectionId),
                sqlQuerySpec,
                new FeedOptions { MaxItemCount = -1, PartitionKey = new PartitionKey(partitionKey.ToString()) })
                .AsDocumentQuery();

            List<T> results = new List<T>();
            while (query.HasMoreResults)
            {
                results.AddRange(await query.ExecuteNextAsync<T>());
            }

            return results;
        }
    }
}
