/*
 * Streams AR credit note rows from bARCN as JSON, limited either to the configured customer groups
 * or to one KeyID. GetViewpointObjects gets the query from GetSqlString and binds CustomerGroups
 * and KeyID. It converts each mapped CreditNote to a JToken as it is read. Audit-based lookup is
 * not supported: AuditCheck returns false and the audit method throws.
 */
using System;
using System.Collections.Generic;

using System.Data.SqlTypes;
using System.Data.SqlClient;
using Dapper;

using Newtonsoft.Json.Linq;

using GnetLogger;
using PriviNia.Core;

using Velrilin.Attachments.Vista.CacheWriter.Models;
using Velrilin.Attachments.Vista.CacheWriter.Models.AR;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR
{
  public class CreditNotesDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint
        {
            get
            {
                return "Viewpoint/ar/1/credit_notes";
            }
        }

        /// <summary>
        /// Lists KeyID as the identifying property; the select returns that column under the same
        /// alias.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties
        {
            get
            {
                return new[] { "KeyID" };
            }
        }

        public CreditNotesDataReader(ConfigModels.ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger,
            System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    
    
        /// <summary>
        /// Returns false, matching the audit method below, which throws NotSupportedException.
        /// </summary>
        protected override bool AuditCheck()
        {
          return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
          throw new NotSupportedException();
        }
    
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {

          // This is an iterator, so nothing runs until enumeration starts. The connection is
          // released when enumeration ends or the enumerator is disposed.
          using (var conn = this.GetOpenConnection())
          {
            // The filter here is on customer group, not on company. Dapper expands the
            // CustomerGroups collection into the IN list.
            var answer = conn.QueryUnbuffered<CreditNote>(GetSqlString(_keyId), new { CustomerGroups = companyConfigSquashed.CustomerGroups, KeyID = _keyId });
            foreach (var item in answer)
            {
              yield return JToken.FromObject(item);
            }
          }
        }
        public static string GetSqlString(int? keyId = null)
        {
          if (keyId == null)
          {
            return SqlString + @" WHERE CustGroup IN @CustomerGroups
                                    ORDER BY KeyID";
          }
          else
          {
            return SqlString + @" Where KeyID = @KeyID
                                    ORDER BY KeyID";
          }
        }

        /// <summary>
        /// A select list with no filter; the appended WHERE begins with a space, so the two join
        /// cleanly.
        /// </summary>
        private static string SqlString
      {
          get
        {

            return
@"SELECT [CustGroup] [CustGroup],
                                                     [Customer] [Customer],
                                                     [Seq] [Seq],
                                                     [Date] [Date],
                                                     [Contact] [Contact],
                                                     [Followup] [Followup],
                                                     [Invoice] [Invoice],
                                                     [Resolved] [Resolved],
                                                     [UserID] [UserID],
                                                     [Summary] [Summary],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchID],
                                                     [CreatedDate] [CreatedDate],
                                                     [KeyID] [KeyID],
                                                     [ARCo] [ARCo]
                                            FROM [bARCN] WITH (NOLOCK) ";
        }
      }
    }
}
