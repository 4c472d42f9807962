/*
 * Reads cost codes from the cstcde table through Dapper and yields each row as a JSON token built
 * from the CostCode model. GetSqlString appends WHERE _idnum = @idnum only when Idnum is
 * non-blank, and GetSage100Objects binds Idnum to that placeholder. The second constructor
 * therefore narrows the read to one cost code, while the first reads them all.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using System.Collections.Generic;
using Dapper;
using Velrilin.Attachments.Sage100.CacheWriters.Models.PM;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.PM
{
    public class CostCodeDataReader : Sage100DataReaderBase
    {

        private readonly Sage100SystemConfig _systemConfig;

        public CostCodeDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        public CostCodeDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            Idnum = idnum;
        }

        public override string DataObjectCacheEndpoint => "sage100/pm/1/costcode";

        protected override IEnumerable<string> UniqueProperties => new[]
        {
            "idnum"
        };

        /// <summary>
        /// Runs lazily, opening the connection on first enumeration and holding it until
        /// enumeration finishes or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var items = conn.Query<CostCode>(GetSqlString(Idnum), new { idnum = Idnum });
                foreach (var item in items)
                {
                    yield return JToken.FromObject(item);
                }
            }
        }

        public static string GetSqlString(string idnum = "") => SqlString + @" 
                " + (string.IsNullOrWhiteSpace(idnum) ? string.Empty : $"WHERE _idnum = @{nameof(idnum)}");

        /// <summary>
        /// Each alias is the name Dapper uses to find the CostCode property for that column. WITH
        /// (NOLOCK) reads without shared locks, so uncommitted rows can appear.
        /// </summary>
        public static string SqlString =>
              @"SELECT [_idnum] [Idnum],
                                                    [recnum] [Cost_CodeId],
                                                    [cdenme] [Description],
                                                    [untdsc] [Unit],
                                                    [divnum] [Division],
                                                    [cmpcde] [Comp_Code1],
                                                    [maxwge] [Wage_Max],
                                                    [cmpcd2] [Comp_Code2],
                                                    [dptnum] [Department],
                                                    [ntetxt] [Notes],
                                                    [insdte] [Insdte],
                                                    [insusr] [Insusr],
                                                    [upddte] [Upddte],
                                                    [updusr] [Updusr]
                                               FROM [cstcde] WITH (NOLOCK) ";

    }
}
