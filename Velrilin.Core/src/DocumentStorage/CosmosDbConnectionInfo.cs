/*
 * Plain settable container for the endpoint, key, database id and collection id strings of a
 * Cosmos DB connection.
 */
namespace Velrilin.Core.DocumentStorage
{
    public class CosmosDbConnectionInfo
    {
        public string Endpoint { get; set; }
        public string AuthKey { get; set; }
        public string DatabaseId { get; set; }
        public string CollectionId { get; set; }
    }
}
