/*
 * Supplies every daily payroll row from the Sage 100 database to the data reader base as JSON
 * objects, taking an open connection from the system config and yielding each row returned by the
 * daily payroll data-access query.
 */
using System.Collections.Generic;
using Dapper;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Velrilin.Attachments.Sage100.pr._2.Models;
using Velrilin.Attachments.Sage100.VelrilinPlatform;
using Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.DataAccess;
using AutoMapper;
using GnetLogger;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.daily_payrolls
{
    public class DailyPayrollsDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        public DailyPayrollsDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// As an iterator, this opens the connection only when a caller starts enumerating, not
        /// when it is called, and disposes it when enumeration completes or the enumerator is
        /// disposed, including a caller that stops early.
        /// </summary>
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (SqlConnection conn = _systemConfig.GetOpenConnection())
            {
                var rows = DailyPayrollDataAccess.QueryAll(conn);

                foreach (var row in rows)
                {
                    yield return row;
                }
            }
        }
    }
}
