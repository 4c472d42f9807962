/*
 * Reads accounts-payable invoice rows from the Sage 100 Contractor database and turns each one
 * into an upsert command for the apinvoices cache endpoint. GetDataAsync first resolves the data
 * object pointer. It then runs the query on the configured connection string, logs the row count
 * with the pointer's DataObjectCode, passes the rows through ApplyFilterAsync and maps each
 * remaining row to an anonymous { action, data } object. Most fields in data are sent as strings,
 * and status and invtype are sent as enum names.
 */
using PriviNia.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel;
using static PriviNia.Partners.Sage100Contractor.CacheWriter.Constants;
using Newtonsoft.Json;
using PriviNia.Core.ApiClient;
using PriviNia.Core.SystemInterface;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class ApInvoiceCacheDataReader : Sage100CacheDataReader
    {
        public ApInvoiceCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger) : base(uploadConfig, organizationContext, logger)
        {
        }

        public override string DataObjectCacheEndpoint => "velrilin/Sage100Contractor/1/apinvoices";

        public  override async  Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            var dataObjectPointer = await ProvideDataObjectPointerAsync(cancellationToken);

            var connectionString = UploadConfig?.Sage100ContractorDbConnectionString;

            var results = DoQuery<ApInvoice>(connectionString, Sql.ApInvoiceSql, new ApInvoice()).ToArray();

            Logger.Info(string.Format(Core.SystemInterface.LogMessages.FetchedDataObjectsFromDb, results.Length, dataObjectPointer.DataObjectCode), null, null);

            return (await ApplyFilterAsync(results, dataObjectPointer)).Select(x => {
                // The status is turned into text and parsed as an integer, so any value whose text
                // is a whole number works; for example 3 is cast to InvoiceStatus and becomes
                // "Dispute". Text that does not parse throws ArgumentException, and because ToList
                // runs the projection inside this method, one bad row fails the whole call.
                var statusEnum = x.status.ToString();
                int statusValue;
                if (!int.TryParse(statusEnum, out statusValue))
                {
                    throw new ArgumentException($"{x.status} is not a valid invoice status");
                }
                return new { action = "upsert", 
                    data = new { _idnum = x._idnum, recnum = x.recnum.ToString(), jobnum = x.jobnum.ToString()
                    ,invnum = x.invnum, invdte = x.invdte.ToString("yyy-MM-dd") , invbal =x.invbal.ToString()
                    , status = ((InvoiceStatus)statusValue).ToString(), invttl = x.invttl.ToString() ,
                        duedte = x.duedte.ToString("yyy-MM-dd"), cntrct = x.cntrct.ToString(), vendorNumber = x.vendorNumber.ToString(),
                        invtype =((Enums.InvoiceType)Enum.ToObject(typeof(Enums.InvoiceType), x.invtyp)).ToString()
                    } 
                };
            }).ToList();
        }

    }
}
