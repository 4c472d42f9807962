/*
 * Builds one SLHD where clause from the company and the optional filters. The same clause is
 * reused in three queries: headers, inclusions/exclusions joined to SLHD, and items joined to
 * SLHD. As a result, children come only from headers that were selected. Both child sets are then
 * nested into each header in one join, and results are yielded lazily while the connection stays
 * open.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.sl.v2.subcontracts
{
    public partial class DataReader
    {
        /// <summary>
        /// Reads the subcontract headers (SLHD) of one company with their inclusions/exclusions
        /// (SLInExclusions) under "InExclusions" and their items (SLIT) under "LineItems". SL, and
        /// JCCo with Job, narrow the headers when given; the configured MthClosed keeps headers not
        /// closed or closed on or after it.
        /// </summary>
        private IEnumerable<JObject> GetSubcontracts(int slco, string sl = "", string job = "", int jcco = -1)
        {
            // This is null when the config is not a DataReaderConfig; then no MthClosed filter is
            // added.
            var mthClosed = (_config as DataReaderConfig)?.MthClosed;
            var parameters = new Dictionary<string, object> { { "@SLCo", slco } };
            var where = "SLHD.SLCo = @SLCo";
            if (!string.IsNullOrEmpty(sl))
            {
                where += " AND SLHD.SL = @SL";
                parameters.Add("@SL", sl);
            }
            // The job filter needs both values: with the default jcco of -1, a given job is
            // ignored, and with an empty job, a given jcco is ignored.
            if (jcco != -1 && !string.IsNullOrEmpty(job))
            {
                where += " AND SLHD.JCCo = @JCCo AND SLHD.Job = @Job";
                parameters.Add("@JCCo", jcco);
                parameters.Add("@Job", job);
            }
            // Headers with no MthClosed pass. The others pass only when MthClosed is on or after
            // the configured value, compared by SQL Server.
            if (!string.IsNullOrEmpty(mthClosed))
            {
                where += " AND (SLHD.MthClosed IS NULL OR SLHD.MthClosed >= @MthClosed)";
                parameters.Add("@MthClosed", mthClosed);
            }

            using (var conn = GetOpenConnection())
            {
                // The first query takes the dictionary itself; the later ones get copies, so no
                // two queries share one dictionary.
                var headers = conn.QueryForJObjectWithCustomFields($@"
                    SELECT SLHD.*
                    FROM SLHD WITH (NOLOCK)
                    WHERE {where}
                    ORDER BY SLHD.SLCo, SLHD.SL", parameters);
                // SLInExclusions names its company column Co, not SLCo. For that reason its match
                // below pairs differently named parent and child columns.
                var inExclusions = conn.QueryForJObjectWithCustomFields($@"
                    SELECT SLInExclusions.*
                    FROM SLHD WITH (NOLOCK)
                    INNER JOIN SLInExclusions WITH (NOLOCK) ON SLInExclusions.Co = SLHD.SLCo AND SLInExclusions.SL = SLHD.SL
                    WHERE {where}
                    ORDER BY SLInExclusions.Co, SLInExclusions.SL", new Dictionary<string, object>(parameters));
                var lineItems = conn.QueryForJObjectWithCustomFields($@"
                    SELECT SLIT.*
                    FROM SLHD WITH (NOLOCK)
                    INNER JOIN SLIT WITH (NOLOCK) ON SLIT.SLCo = SLHD.SLCo AND SLIT.SL = SLHD.SL
                    WHERE {where}
                    ORDER BY SLIT.SLCo, SLIT.SL, SLIT.SLItem", new Dictionary<string, object>(parameters));

                // For inclusions, Zip pairs _parentProperties with _childProperties by position
                // and stops at the shorter list. All pairs must hold for a match. Items instead
                // match on columns named the same in both tables.
                foreach (var subcontract in JoinParentAndChildren(headers,
                    new ChildForJoin
                    {
                        Child = inExclusions,
                        ParentPropertyNameToCreate = "InExclusions",
                        Match = (p, c) => _parentProperties.Zip(_childProperties, (pp, cp) => JToken.DeepEquals(p[pp], c[cp])).All(x => x),
                        ChildPropertiesToRemove = _childProperties.ToList()
                    },
                    new ChildForJoin
                    {
                        Child = lineItems,
                        ParentPropertyNameToCreate = "LineItems",
                        Match = (p, c) => _lineItemsCommonProperties.All(x => JToken.DeepEquals(p[x], c[x])),
                        ChildPropertiesToRemove = _lineItemsCommonProperties.ToList()
                    }))
                {
                    // No query runs before the first MoveNext, and the connection is disposed only
                    // when enumeration ends or the enumerator is disposed.
                    yield return subcontract;
                }
            }
        }
    }
}
