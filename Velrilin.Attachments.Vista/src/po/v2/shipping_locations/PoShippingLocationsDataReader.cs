/*
 * Reads PO shipping locations from POSL one company at a time, ordered by ship location. Each row
 * is converted to a JObject and yielded lazily. Query failures are logged and rethrown.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.po.v2.shipping_locations
{
    public class PoShippingLocationsDataReader : DataReaderBase
    {
        private const string SHIPPING_LOCATIONS_DATA_READER_QUERY = @"
            SELECT *
            FROM POSL WITH (NOLOCK)
            WHERE POCo = @POCo
            ORDER BY POCo, ShipLoc";

        public PoShippingLocationsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // One connection serves every company. It is opened when enumeration starts and stays
            // open across yields until the loop ends or the enumerator is disposed.
            using var connection = GetOpenConnection();

            foreach (var po_company in companyConfigSquashed.Companies)
            {
                var parameters = new Dictionary<string, object>
                    {
                        { "@POCo", po_company}
                    };
                IEnumerable<dynamic> rows = null;
                try
                {
                    // Dapper buffers rows by default, so a SQL failure for a company surfaces here
                    // and is logged before the caller sees it.
                    rows = connection.Query(SHIPPING_LOCATIONS_DATA_READER_QUERY, parameters);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    throw;
                }

                foreach(var row in rows)
                {
                    // JObject.FromObject copies each Dapper row's columns into JSON properties, so
                    // every POSL column returned by SELECT * appears on the object.
                    yield return (JObject)JObject.FromObject(row);
                }
            }
        }
    }
}
