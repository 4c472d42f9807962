/*
 * Builds client records with their contacts from the Sage 100 Contractor database and returns them
 * as upsert commands for the clients cache endpoint. The query's rows carry client and contact
 * columns together, so they are grouped back into one Client per set of client columns. After
 * grouping, the count is logged and ApplyFilterAsync runs. Each Client object is then sent whole
 * as the data of its command.
 */
using PriviNia.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel;
using Newtonsoft.Json;
using PriviNia.Core.ApiClient;
using GnetLogger.Models;


namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class ClientCacheDataReader : Sage100CacheDataReader
    {
        public ClientCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger) : base(uploadConfig, organizationContext, logger)
        {
        }

        public override string DataObjectCacheEndpoint => "velrilin/Sage100Contractor/1/clients";

        public override async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            var dataObjectPointer = await ProvideDataObjectPointerAsync(cancellationToken);

            var connectionString = UploadConfig?.Sage100ContractorDbConnectionString;

            var clients = DoQuery<ClientDbModel>(connectionString, Sql.JobsClientSql, new ClientDbModel()).ToArray()
                 .GroupBy(r => new { r._idnum, r.recnum, r.clientName, r.addrs1, r.addrs2,r.ctynme,r.state_, r.zipcde,r.clntyp })
                  .Select(x =>
                  new Client
                  {
                      _idnum = x.Key._idnum.ToString(),
                      ClientNumber = x.Key.recnum.ToString(),
                      ClientName = x.Key.clientName,
                      Address1 = x.Key.addrs1,
                      Address2 = x.Key.addrs2,
                      City = x.Key.ctynme,
                      State = x.Key.state_,
                      Zip = x.Key.zipcde,
                      ClientType  = x.Key.clntyp == null? null: x.Key.clntyp.ToString(),
                      Contacts = x.Where(filter => filter.linnum != 0 && filter.contact_idnum != Guid.Empty)
                      .Select(c => new ClientContact
                      {
                          ContactLineNumber = c.linnum.ToString(),
                          Contact_idnum = c.contact_idnum.ToString(),
                          ContactName = c.contactName,
                          ContactEmail = c.e_mail,
                          ContactPhone = c.phnnum,
                          ContactFax = c.faxnum
                      }).ToList(),
                  }).ToList();

            // The logged count is the number of grouped clients, not the number of rows read.
            Logger.Info(string.Format(Core.SystemInterface.LogMessages.FetchedDataObjectsFromDb, clients.Count(), dataObjectPointer.DataObjectCode), null, null);

            return (await ApplyFilterAsync(clients, dataObjectPointer)).Select(client =>

                new
                {
                    action = "upsert",
                    data = client
                }
             ).ToList();
        }

    }
}
