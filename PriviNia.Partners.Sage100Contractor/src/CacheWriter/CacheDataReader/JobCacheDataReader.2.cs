/*
 * Reads jobs from the Sage 100 Contractor database and returns each one as an upsert command for
 * the jobs cache endpoint. The rows are logged and filtered against the data object pointer before
 * mapping. Address and name fields pass through unchanged, while numeric fields are turned into
 * strings.
 */
using PriviNia.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json;
using PriviNia.Core.ApiClient;
using PriviNia.Core.SystemInterface;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class JobCacheDataReader : Sage100CacheDataReader
    {
        public JobCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger) : base(uploadConfig, organizationContext, logger)
        {
        }

        public override string DataObjectCacheEndpoint => "velrilin/Sage100Contractor/1/jobs";

        public override async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            var dataObjectPointer = await ProvideDataObjectPointerAsync(cancellationToken);

            var connectionString = UploadConfig?.Sage100ContractorDbConnectionString;

            var results = DoQuery<Job>(connectionString, Sql.JobsSql, new Job() ).ToArray();

            Logger.Info(string.Format(Core.SystemInterface.LogMessages.FetchedDataObjectsFromDb, results.Length, dataObjectPointer.DataObjectCode), null, null);

            // status goes through Enum.ToObject into Enums.JobStatus, so a defined value prints as
            // its member name and an undefined value prints as its number. Enum.ToObject throws
            // ArgumentException if status is not an integral type. recnum, jobtyp and clientNumber
            // are sent as strings.
            return (await ApplyFilterAsync(results, dataObjectPointer)).Select(x =>
                new
                {
                    action = "upsert",
                    data = new { _idnum = x._idnum, jobtyp = x.jobtyp.ToString()
                    ,addrs1 = x.addrs1, addrs2 = x.addrs2, ctynme = x.ctynme, state_ = x.state_ , zipcde = x.zipcde, jobnme = x.jobnme, recnum = x.recnum.ToString()
                    , clientNumber = x.clientNumber.ToString(), status = ((Enums.JobStatus)Enum.ToObject(typeof(Enums.JobStatus), x.status)).ToString()
                    }
                }
            ).ToList();
        }
    }
}
