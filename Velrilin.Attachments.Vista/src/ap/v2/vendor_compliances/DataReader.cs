/*
 * Reads vendor compliance rows (table APVC) as JSON objects, either in bulk for the configured
 * companies or singly by KeyID. Both queries trim trailing white space from CompCode, so a row
 * looks the same whichever path produced it. The bulk read is a lazy iterator consumed by the base
 * class. GetViewpointObject is called directly by the change handler to rebuild one cache entry
 * after a save.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.ap.v2.vendor_compliances
{
  public class DataReader : DataReaderBase
  {
    public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
    {
    }

        /// <summary>
        /// Reads the APVC rows of the configured companies, ordered by APCo, VendorGroup, Vendor, CompCode.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The connection opens on first enumeration and is disposed when enumeration ends or
            // is abandoned through Dispose.
            using (var conn = GetOpenConnection())
            {
                var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
                var rows = conn.QueryForJObjectWithCustomFields(@"
                    SELECT *
                    FROM APVC WITH (NOLOCK)
                    WHERE APCo in (@APCo_List)
                    ORDER BY APCo, VendorGroup, Vendor, CompCode",
                    new Dictionary<string, object> { { "@APCo_List", companies } },
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>> { { "CompCode", JPropertyExtensions.TrimTrailingWhiteSpace } });
                foreach (var row in rows)
                {
                    yield return row;
                }
            }
        }

    /// <summary>
    /// Looks up one compliance row by KeyID, using the same CompCode trimming as the bulk read.
    /// </summary>
    public JObject GetViewpointObject(long keyID)
    {
      using (var conn = GetOpenConnection())
      {
        var results =
          conn.QueryForJObjectWithCustomFields(@"
            SELECT *
            FROM APVC WITH (NOLOCK)
            WHERE KeyID = @KeyID
            ORDER BY APCo, VendorGroup, Vendor, CompCode
            ",
                  new Dictionary<string, object>()
                  {
                            { "@KeyID", keyID }
                  },
                  propertiesToExclude: null,
                  propertiesToAddIfNotSelected: null,
                  propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                  {
                            { "CompCode", jproperty => jproperty.TrimTrailingWhiteSpace() }
                  });

        // Only the first row is kept, and an unknown KeyID yields null, which callers must check.
        return results.FirstOrDefault();
      }
    }
  }
}
