/*
 * Declares a purchase order reader. One asynchronous method takes a connection string, company
 * code and PO number and returns headers and details together as a named tuple of JSON tokens. Two
 * synchronous methods fetch headers or details separately, using Dapper parameters and a
 * connection the caller supplies.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1
{
    public interface IPurchaseOrderDataReader
    {
        /// <summary>
        /// The JsonSerializer passed in is the one each method uses for the tokens it returns.
        /// </summary>
        Task<(IEnumerable<JToken> PurchaseOrderHeaders, IEnumerable<JToken> PurchaseOrderDetails)> GetCachedSpectrumPurchaseOrders(string connectionString, string companyCode, string poNumber, JsonSerializer jsonSerializer, CancellationToken cancellationToken);

        IEnumerable<JToken> GetSpectrumPurchaseOrderHeaders(DynamicParameters parameters, IDbConnection connection, JsonSerializer jsonSerializer);

        IEnumerable<JToken> GetSpectrumPurchaseOrderDetails(DynamicParameters parameters, IDbConnection connection, JsonSerializer jsonSerializer);
    }
}
