/*
 * Streams PM firm contact rows from bPMPM as JSON tokens, running one query per vendor group in
 * the squashed configuration, each on its own connection. Rows come back in KeyID order within
 * each group, and the groups follow the order of VendorGroups.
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
    public class FirmContactsDataReader : ViewpointDataReaderBase
    {
        protected override string DataObjectCacheEndpoint { get => "Viewpoint/pm/1/firm_contacts"; }

        protected override IEnumerable<string> UniqueProperties =>
            new[] { "KeyID" };

        public FirmContactsDataReader(ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
                organizationContext, logger, httpClientFactory, autofac)
        { }

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // An empty VendorGroups list opens no connection and yields nothing; a group repeated
            // in the list is queried, and its rows yielded, a second time.
            foreach (var vendorGroup in companyConfigSquashed.VendorGroups)
            {
                // The connection for each group is disposed once all of that group's rows have
                // been yielded, or when the caller stops early.
                using (var conn = GetOpenConnection())
                {
                    // The buffered query loads the whole group before its first row is yielded.
                    var firmContact = conn.Query<FirmContact>(GetSqlString(), new
                    {
                        VendorGroup = vendorGroup
                    });

                    foreach (var m in firmContact)
                    {
                        // Serialised through the FirmContact model, so the JSON property names
                        // follow that model.
                        var f = JObject.FromObject(m);
                        yield return f;
                    }
                }
            }
        }

        public static string GetSqlString()
        {
            // PortalPassword is filled with a fixed masking literal in place of the stored column,
            // so the stored value never leaves the database through this reader; every other
            // column maps one to one by alias.
            return $@"
    SELECT 
        [VendorGroup] [VendorGroup],
        [FirmNumber] [FirmNumber],
        [ContactCode] [ContactCode],
        [SortName] [SortName],
        [LastName] [LastName],
        [FirstName] [FirstName],
        [MiddleInit] [MiddleInit],
        [Title] [Title],
        [Phone] [Phone],
        [PhoneExt] [PhoneExt],
        [MobilePhone] [MobilePhone],
        [Fax] [Fax],
        [EMail] [EMail],
        [PrefMethod] [PrefMethod],
        [Notes] [Notes],
        [UniqueAttchID] [UniqueAttchID],
        [ExcludeYN] [ExcludeYN],
        [MailAddress] [MailAddress],
        [MailCity] [MailCity],
        [MailState] [MailState],
        [MailZip] [MailZip],
        [MailAddress2] [MailAddress2],
        [AllowPortalAccess] [AllowPortalAccess],
        [PortalUserName] [PortalUserName],
        '********' [PortalPassword], 
        [PortalDefaultRole] [PortalDefaultRole],
        [KeyID] [KeyID],
        [MailCountry] [MailCountry],
        [UseAddressOvr] [UseAddressOvr],
        [CourtesyTitle] [CourtesyTitle],
        [FormattedFax] [FormattedFax],
        [UseFaxServerName] [UseFaxServerName]
    FROM [bPMPM] WITH (NOLOCK) 
    WHERE VendorGroup = @VendorGroup 
    ORDER BY KeyID ";
        }
    }
}
