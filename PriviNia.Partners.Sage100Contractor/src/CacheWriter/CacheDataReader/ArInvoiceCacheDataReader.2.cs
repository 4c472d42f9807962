/*
 * Reads accounts-receivable invoice rows from the Sage 100 Contractor database and returns them as
 * upsert commands for the arinvoices cache endpoint. The pointer from
 * ProvideDataObjectPointerAsync supplies the code named in the log line and is passed to
 * ApplyFilterAsync before each row is mapped to an { action, data } object.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PriviNia.Partners.Sage100Contractor.CacheWriter.Constants;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class ArInvoiceCacheDataReader : Sage100CacheDataReader
    {
        public ArInvoiceCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger) : base(uploadConfig, organizationContext, logger)
        {
        }
        public override string DataObjectCacheEndpoint => "velrilin/Sage100Contractor/1/arinvoices";
        public async override Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            var dataObjectPointer = await ProvideDataObjectPointerAsync(cancellationToken);

            var connectionString = UploadConfig?.Sage100ContractorDbConnectionString;

            var results = DoQuery<ArInvoice>(connectionString, Sql.ArInvoiceSql, new ArInvoice() ).ToArray();

            Logger.Info(string.Format(Core.SystemInterface.LogMessages.FetchedDataObjectsFromDb, results.Length, dataObjectPointer.DataObjectCode), null, null);

            return (await ApplyFilterAsync(results, dataObjectPointer)).Select(x => {
                var statusEnum = x.status.ToString();
                int statusValue;
                // The status must be text that parses as an integer. Values 1 to 5 print as
                // InvoiceStatus names, so 4 becomes "Paid", while any other integer, such as 7,
                // prints as "7" because a cast to an enum does not check the value. A non-numeric
                // status throws, and ToList makes that happen here for the whole batch.
                if (!int.TryParse(statusEnum, out statusValue))
                {
                    throw new ArgumentException($"{x.status} is not a valid invoice status");
                }
                return new
                {
                    action = "upsert",
                    data = new
                    {
                        _idnum = x._idnum, recnum = x.recnum.ToString(), jobnum = x.jobnum.ToString()
                    ,invnum = x.invnum.ToString(), invdte = x.invdte.ToString("yyy-MM-dd") , invbal =x.invbal.ToString()
                    , status = ((InvoiceStatus)statusValue).ToString(), invttl = x.invttl.ToString() , invtype =((Enums.InvoiceType)Enum.ToObject(typeof(Enums.InvoiceType), x.invtyp)).ToString()
                    }
                };
            }).ToList();
        }
    }
}
