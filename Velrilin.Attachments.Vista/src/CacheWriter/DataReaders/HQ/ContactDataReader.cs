/*
 * Reads HQ contacts from the vHQContact view and yields each as a JSON object for the contact
 * cache endpoint. Without a contact id, rows are limited to the contact groups carried in the
 * company configuration passed to GetViewpointObjects. With an id, a single contact is selected by
 * HQContactID regardless of group. The query runs lazily inside the iterator, on a connection
 * opened for that enumeration.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    /// <summary>
    /// Pulls the HQ Contacts.
    /// </summary>
    public class ContactDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Optional contact id; null switches the query to the group filter.
        /// </summary>
        private readonly int? _hqContactId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/contact";
        /// <summary>
        /// Contacts are identified by HQContactID rather than KeyID, which this query does not
        /// select.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "HQContactID" };

        public ContactDataReader(ViewpointSystemConfig systemConfig,
                                 IOrganizationContext organizationContext,
                                 ILogger logger,
                                 IHttpClientFactory httpClientFactory,
                                 ILifetimeScope autofac)
                          : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? hqContactId = null)
        {
            if (!hqContactId.HasValue)
                return SqlString + @"
                    WHERE ContactGroup IN @ContactGroups;";

            return SqlString + @"
                    WHERE HQContactID = @HQContactID";
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (SqlConnection conn = this.GetOpenConnection())
            {
                // The parameter object always carries both ContactGroups and HQContactID, so
                // either SQL branch finds its value. A null companyConfigSquashed throws here, at
                // the first MoveNext after the connection has already been opened, because the
                // iterator runs lazily.
                IEnumerable<Models.HQ.Contact> contacts = conn.QueryUnbuffered<Models.HQ.Contact>(GetSqlString(_hqContactId), new { companyConfigSquashed.ContactGroups, HQContactID = _hqContactId });
                foreach (Models.HQ.Contact contact in contacts)
                    yield return JObject.FromObject(contact);
            }
        }

        /// <summary>
        /// Has no WHERE clause or semicolon, so GetSqlString can append the filter. Each column is
        /// aliased through nameof to the Contact model property.
        /// </summary>
        public static string SqlString
        {
            get
            {
                return $@"SELECT [HQContactID] [{nameof(Models.HQ.Contact.HqContactId)}],
                                                      [ContactGroup] [{nameof(Models.HQ.Contact.ContactGroup)}],
                                                      [ContactSeq] [{nameof(Models.HQ.Contact.ContactSeq)}],
                                                      [FirstName] [{nameof(Models.HQ.Contact.FirstName)}],
                                                      [MiddleInitial] [{nameof(Models.HQ.Contact.MiddleInitial)}],
                                                      [LastName] [{nameof(Models.HQ.Contact.LastName)}],
                                                      [CourtesyTitle] [{nameof(Models.HQ.Contact.CourtesyTitle)}],
                                                      [Title] [{nameof(Models.HQ.Contact.Title)}],
                                                      [Organization] [{nameof(Models.HQ.Contact.Organization)}],
                                                      [Phone] [{nameof(Models.HQ.Contact.Phone)}],
                                                      [PhoneExtension] [{nameof(Models.HQ.Contact.PhoneExtension)}],
                                                      [Cell] [{nameof(Models.HQ.Contact.Cell)}],
                                                      [Fax] [{nameof(Models.HQ.Contact.Fax)}],
                                                      [Email] [{nameof(Models.HQ.Contact.Email)}],
                                                      [Address] [{nameof(Models.HQ.Contact.Address)}],
                                                      [AddressAdditional] [{nameof(Models.HQ.Contact.AddressAdditional)}],
                                                      [City] [{nameof(Models.HQ.Contact.City)}],
                                                      [State] [{nameof(Models.HQ.Contact.State)}],
                                                      [Country] [{nameof(Models.HQ.Contact.Country)}],
                                                      [Zip] [{nameof(Models.HQ.Contact.Zip)}],
                                                      [Notes] [{nameof(Models.HQ.Contact.Notes)}],
                                                      [UniqueAttchID] [{nameof(Models.HQ.Contact.UniqueAttchId)}]
                                                 FROM [vHQContact] WITH (NOLOCK) ";
            }
        }

    }
}
