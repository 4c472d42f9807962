/*
 * Builds vendor records with their contacts from the Sage 100 Contractor database and returns them
 * as upsert commands for the vendors cache endpoint. The query yields flat rows that are grouped
 * into one Vendor per set of vendor columns. The grouped vendors are then counted, logged,
 * filtered through ApplyFilterAsync and sent whole as the data of each command.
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
    public class VendorCacheDataReader : Sage100CacheDataReader
    {
        public VendorCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger) : base(uploadConfig, organizationContext, logger)
        {
        }

        public override string DataObjectCacheEndpoint => "velrilin/Sage100Contractor/1/vendors";

        public override async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            var dataObjectPointer = await ProvideDataObjectPointerAsync(cancellationToken);

            var connectionString = UploadConfig?.Sage100ContractorDbConnectionString;

            var vendor = DoQuery<VendorDbModel>(connectionString, Sql.VendorSql, new VendorDbModel()).ToArray()
                 .GroupBy(r => new { r._idnum, r.recnum, r.vndnme, r.addrs1, r.addrs2,r.ctynme,r.state_, r.zipcde })
                  .Select(x =>
                  new Vendor
                  {
                      _idnum = x.Key._idnum.ToString(),
                      VendorNumber  = x.Key.recnum.ToString(),
                      VendorName = x.Key.vndnme,
                      Address1 = x.Key.addrs1,
                      Address2 = x.Key.addrs2,
                      City = x.Key.ctynme,
                      State = x.Key.state_,
                      Zip = x.Key.zipcde,
                      Contacts = x.Where(filter => filter.linnum != 0 && filter.contact_idnum != Guid.Empty)
                      .Select(c => new VendorContact
                      {
                          ContactLineNumber = c.linnum.ToString(),
                          Contact_idnum = c.contact_idnum.ToString(),
                          ContactName = c.cntnme,
                          ContactEmail = c.e_mail,
                          ContactPhone = c.phnnum,
                          ContactFax = c.faxnum
                      }).ToList(),
                  }).ToList();

            Logger.Info(string.Format(Core.SystemInterface.LogMessages.FetchedDataObjectsFromDb, vendor.Count(), dataObjectPointer.DataObjectCode), null, null);

            // The lambda parameter is called client but holds a Vendor, and that Vendor is sent
            // unchanged as data.
            return (await ApplyFilterAsync(vendor, dataObjectPointer)).Select(client =>

                new
                {
                    action = "upsert",
                    data = client
                }
             ).ToList();
        }
    }
}
