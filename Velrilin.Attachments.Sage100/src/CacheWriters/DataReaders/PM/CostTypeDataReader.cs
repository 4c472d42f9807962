/*
 * Reads cost types from the csttyp table through Dapper and yields each row as a JSON token built
 * from the CostType model. The filter value is kept in the _id field, which GetSage100Objects
 * passes to GetSqlString and binds as @idnum. A null _id returns every row ordered by _idnum; any
 * other value returns only the matching row.
 */
using GnetLogger;
using Velrilin.Attachments.Sage100.ConfigModels;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Velrilin.Attachments.Sage100.Extensions;
using Dapper;
using Velrilin.Attachments.Sage100.CacheWriters.Models.PM;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.PM
{
    public class CostTypeDataReader : Sage100DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        /// <summary>
        /// Left null by the first constructor and set from idnum by the second. Being readonly, it
        /// cannot change after construction.
        /// </summary>
        public readonly string _id;

        public CostTypeDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        public CostTypeDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            _id = idnum;
        }

        public override string DataObjectCacheEndpoint => "sage100/pm/1/costtype";

        /// <summary>
        /// Runs lazily, opening the connection on first enumeration and holding it until
        /// enumeration finishes or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var items = conn.Query<CostType>(GetSqlString(_id), new { idnum = _id });
                foreach (var item in items)
                {
                    yield return JToken.FromObject(item);
                }
            }
        }

        public static string GetSqlString(string idnum = null)
        {
            if (idnum == null)
            {
                return $"{SqlString}" + @"
                        order by _idnum" ;
            }
            else
            {
                return $"{SqlString}" + @"
                        WHERE _idnum = @idnum ";
            }
        }


        protected override IEnumerable<string> UniqueProperties => new[]
        {
            "_idnum"
        };

        /// <summary>
        /// Built once when the type is initialized; the \r\n pieces only lay out the text. The key
        /// column is aliased as _idnum, and the insert and update columns keep their lowercase
        /// names, so Dapper maps them to CostType properties of those names.
        /// </summary>
        public static readonly string SqlString = "SELECT [_idnum] [_idnum]," +
                                        "\r\n          [recnum] [Cost_TypeId]," +
                                        "\r\n          [typnme] [Type_Name]," +
                                        "\r\n          [insdte] [insdte]," +
                                        "\r\n          [insusr] [insusr]," +
                                        "\r\n          [upddte] [upddte]," +
                                        "\r\n          [updusr] [updusr]\r\n          FROM [csttyp] WITH (NOLOCK) ";

    }
}
