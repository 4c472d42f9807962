/*
 * Configuration models, each extending CacheWriterObjectConfig with one string filter setting for
 * a subcontract-related data reader.
 */
using Autofac;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Data.SqlClient;
using System.Net.Http;
using Dapper;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.SL
{
    public class CompliancesDataReaderConfig : CacheWriterObjectConfig
    {
        public string SubcontractMthClosedFilter { get; set; }
    }

    public class SubcontractsDataReaderConfig : CacheWriterObjectConfig
    {
        public string MthClosedFilter { get; set; }
    }

    public class ChangeOrdersDataReaderConfig : CacheWriterObjectConfig
    {
        public string SubcontractMthClosedFilter { get; set; }
    }
}
