/*
 * Loads phases with an explicit column list, converts each to a JObject and then attaches custom
 * field data fetched for "phases" through the base class. The two sets are paired on
 * row_unique_id. The phase list is materialized before the custom field fetch, so the join works
 * on one fixed set of objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models;
using Velrilin.Attachments.JsonUtilities;
using GnetLogger;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1.phases
{
    public class PhasesDataReader : FoundationDataReaderBase
    {
        /// <summary>
        /// The explicit columns match Phase's ten properties, and ORDER BY sorts by company then
        /// row key, e.g. company 1 rows 5 and 9 before company 2 row 3.
        /// </summary>
        private const string QUERY = @"SELECT [company_no],
            [phase_no],
            [description],
            [record_status],
            [row_modified_by],
            [row_modified_on],
            [row_unique_id],
            [company_id],
            [phase_id],
            [record_guid]
            FROM [phases] WITH (NOLOCK)
            ORDER BY company_no, row_unique_id";

        public PhasesDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger)
        {
        }

        public override async Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            IEnumerable<Phase> data = await SQLClient.GetDataWithTrimmedStringsAsync<Phase>(QUERY);
            // ToList fixes the JObject instances once, so the join sees the same objects rather
            // than re-running FromObject on each enumeration.
            List<JObject> phases = data.Select((Phase o) => JObject.FromObject(o)).ToList();
            IEnumerable<JObject> udfData = await GetUDFDataAsync("phases");
            CustomFieldChildForJoin child = new CustomFieldChildForJoin
            {
                Child = udfData,
                ChildPropertiesToRemove = new string[] { "row_unique_id" },
                Match = (JObject o, JObject p) => o["row_unique_id"]?.ToString() == p["row_unique_id"]?.ToString()
            };

            return phases.JoinChildren(child);
        }
    }
}
