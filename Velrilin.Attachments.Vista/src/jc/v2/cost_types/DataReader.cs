/*
 * Reads every JCCT cost type row whose PhaseGroup is in the squashed company config's phase group
 * list, ordered by PhaseGroup then CostType, and streams each row as a JObject. The override opens
 * a connection from the base class, runs one query with a timeout of 60, and yields the rows
 * lazily.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Dapper;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.jc.v2.cost_types
{
    public class DataReader : DataReaderBase
    {
        public DataReader( ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config ) : base( systemConfig, logger )
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects( CompanyConfigSquashed companyConfigSquashed )
        {
            // Each phase group is wrapped as an InClauseValue so the whole list can be bound to
            // the single @PhaseGroup_List placeholder in the IN clause.
            var phaseGroupList = companyConfigSquashed.PhaseGroups.Select( a => new DbConnectionExtensions.InClauseValue() { Value = a } ).ToList();

            using( var conn = GetOpenConnection() )
            {
                var costTypes = conn.QueryForJObjectWithCustomFields( @"
                        SELECT * 
                        FROM JCCT WITH (NOLOCK) 
                        WHERE PhaseGroup in (@PhaseGroup_List)
                        ORDER BY PhaseGroup, CostType",
                                new Dictionary<string, object> {
                            { "@PhaseGroup_List", phaseGroupList},
                                }, timeout: 60
                                );

                // Yielding inside the using block keeps the connection open until the caller stops
                // enumerating.
                foreach( var ct in costTypes )
                {
                    yield return ct;
                }
            }

        }

    }
}
