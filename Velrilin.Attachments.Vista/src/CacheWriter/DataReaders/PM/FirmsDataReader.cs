/*
 * Streams PM firm rows from bPMFM as JSON tokens, querying once per vendor group in the squashed
 * configuration on a connection opened for that group alone. Within a group rows arrive in KeyID
 * order, and the groups come in the order VendorGroups lists them; the KeyID property identifies a
 * row for the cache.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.PM;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PM
{
    public class FirmsDataReader : ViewpointDataReaderBase
    {
        public FirmsDataReader(ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
                organizationContext, logger, httpClientFactory, autofac)
        { }

        protected override string DataObjectCacheEndpoint { get => "Viewpoint/pm/1/firms"; }

        protected override IEnumerable<string> UniqueProperties =>
            new[] { "KeyID" };

        protected override bool AuditCheck()
        {
            // Always false, so no audit-based change lookup is offered for firms.
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            // Throws NotImplementedException for every call.
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // With no vendor groups nothing is queried and the sequence is empty.
            foreach (var vendorGroup in companyConfigSquashed.VendorGroups)
            {
                using (var conn = GetOpenConnection())
                {
                    // Buffered, so all firms of the group are in memory before the first is
                    // yielded; the group is bound as the single @VendorGroup parameter.
                    var firm = conn.Query<Firm>(GetSqlString(), new
                    {
                        VendorGroup = vendorGroup
                    });

                    foreach (var f in firm)
                    {
                        // For a plain model object JToken.FromObject produces an object token, the
                        // same shape the contact reader gets from JObject.FromObject.
                        yield return JToken.FromObject(f);
                    }
                }
            }
        }

        public static string GetSqlString()
        {
            // Columns are aliased to their own names so each maps onto a Firm property of that
            // name.
            return $@"
    SELECT 
        [VendorGroup] [VendorGroup],
        [FirmNumber] [FirmNumber],
        [FirmName] [FirmName],
        [FirmType] [FirmType],
        [SortName] [SortName],
        [Vendor] [Vendor],
        [ContactName] [ContactName],
        [MailAddress] [MailAddress],
        [MailCity] [MailCity],
        [MailState] [MailState],
        [MailZip] [MailZip],
        [MailAddress2] [MailAddress2],
        [ShipAddress] [ShipAddress],
        [ShipCity] [ShipCity],
        [ShipState] [ShipState],
        [ShipZip] [ShipZip],
        [ShipAddress2] [ShipAddress2],
        [Phone] [Phone],
        [Fax] [Fax],
        [EMail] [EMail],
        [URL] [URL],
        [Notes] [Notes],
        [UniqueAttchID] [UniqueAttchID],
        [UpdateAP] [UpdateAP],
        [KeyID] [KeyID],
        [MailCountry] [MailCountry],
        [ShipCountry] [ShipCountry],
        [ExcludeYN] [ExcludeYN]
    FROM [bPMFM] WITH (NOLOCK) 
    WHERE VendorGroup = @VendorGroup 
    ORDER BY KeyID ";
        }
    }
}
