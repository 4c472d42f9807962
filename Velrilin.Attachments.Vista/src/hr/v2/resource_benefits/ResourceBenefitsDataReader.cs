/*
 * Reads resource benefit rows from HREB for the configured HR companies and returns each one with
 * its related rows attached. Three child tables, HRBL, HRBE and HRResBenACACoverageHist, are read
 * with the same company parameter. Each child query uses an EXISTS test to keep only rows whose
 * HRCo, HRRef, BenefitCode and DependentSeq match an HREB row. Each child set is then matched to
 * its parent on those four columns, and the base class join combines them into the objects this
 * reader yields.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.hr.v2.resource_benefits
{
    public class ResourceBenefitsDataReader : DataReaderBase
    {
        /// <summary>
        /// Parent rows are ordered by the four join columns, the same order the child queries use.
        /// </summary>
        private const string QUERY_HREB = @"SELECT * 
                FROM 
	                HREB with (NOLOCK)
                WHERE 
	                HRCo in (@HRCoList)
                ORDER BY
	                HRCo, HRRef, BenefitCode, DependentSeq";

        /// <summary>
        /// The EXISTS subquery drops HRBL rows that have no matching HREB row. Because it ties
        /// HREB.HRCo to HRBL.HRCo, the outer company filter also limits which HREB rows can match.
        /// The subquery reads HREB without a NOLOCK hint, unlike the outer table.
        /// </summary>
        private const string QUERY_HRBL = @"SELECT * 
                FROM 
	                HRBL with (NOLOCK)
                WHERE 
	                HRCo in (@HRCoList)
                    AND EXISTS(
                            SELECT 1 
                            FROM HREB 
                            WHERE 
                                HREB.HRCo = HRBL.HRCo 
                                AND HREB.HRRef = HRBL.HRRef 
                                AND HREB.BenefitCode = HRBL.BenefitCode 
                                AND HREB.DependentSeq = HRBL.DependentSeq
                        )
                ORDER BY
	                HRCo, HRRef, BenefitCode, DependentSeq";

        /// <summary>
        /// Applies the same four-column EXISTS restriction as the HRBL query, this time to HRBE.
        /// </summary>
        private const string QUERY_HRBE = @"SELECT * 
                FROM 
	                HRBE with (NOLOCK)
                WHERE 
	                HRCo in (@HRCoList)  
                    AND EXISTS(
                            SELECT 1 
                            FROM HREB 
                            WHERE 
                                HREB.HRCo = HRBE.HRCo 
                                AND HREB.HRRef = HRBE.HRRef 
                                AND HREB.BenefitCode = HRBE.BenefitCode 
                                AND HREB.DependentSeq = HRBE.DependentSeq
                        )
                ORDER BY
	                HRCo, HRRef, BenefitCode, DependentSeq";

        /// <summary>
        /// Coverage history rows pass the same four-column EXISTS check. For example, a row with
        /// DependentSeq 2 is dropped when HREB holds only DependentSeq 0 and 1 for that HRCo, HRRef
        /// and BenefitCode.
        /// </summary>
        private const string QUERY_HRRESBENACACOVERAGEHIST = @"SELECT * 
                FROM 
	                HRResBenACACoverageHist with (NOLOCK)
                WHERE 
                    HRCo in (@HRCoList)  
                    AND EXISTS(
                            SELECT 1 
                            FROM HREB 
                            WHERE 
                                HREB.HRCo = HRResBenACACoverageHist.HRCo 
                                AND HREB.HRRef = HRResBenACACoverageHist.HRRef 
                                AND HREB.BenefitCode = HRResBenACACoverageHist.BenefitCode 
                                AND HREB.DependentSeq = HRResBenACACoverageHist.DependentSeq
                        )
                ORDER BY
                    HRCo, HRRef, BenefitCode, DependentSeq";
            
        public ResourceBenefitsDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        /// <summary>
        /// The queries run only once enumeration begins, and the connection is released when the
        /// loop below finishes or the caller disposes the enumerator.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
          var commandParams = new Dictionary<string, object>() { { "@HRCoList", companyConfigSquashed.Companies.Select(i => new DbConnectionExtensions.InClauseValue { Value = i }).ToList() } };
          using (var conn = GetOpenConnection())
          {
            var HREB = conn.QueryForJObjectWithCustomFields(QUERY_HREB, commandParams, timeout: 60);
            var HRBL = conn.QueryForJObjectWithCustomFields(QUERY_HRBL, commandParams, timeout: 60);
            var HRBE = conn.QueryForJObjectWithCustomFields(QUERY_HRBE, commandParams, timeout: 60);
            var HRACACoverageHist = conn.QueryForJObjectWithCustomFields(QUERY_HRRESBENACACOVERAGEHIST, commandParams, timeout: 60);

            // joinKeys feeds the equality function built by
            // CacheWriterExtensions.GetJoinEqualityFunction. keysToRemove is a separate List copy
            // of the same four names, and all three joins share it as ChildPropertiesToRemove.
            var joinKeys = new[] { "HRCo", "HRRef", "BenefitCode", "DependentSeq" };
            var keysToRemove = joinKeys.ToList();
            var join = new DataReaderBase.ChildForJoin
            {
              ParentPropertyNameToCreate = "DLCodes"
              , Child = HRBL
              , Match = CacheWriterExtensions.GetJoinEqualityFunction(joinKeys)
              , ChildPropertiesToRemove = keysToRemove
            };
            var join2 = new DataReaderBase.ChildForJoin
            {
              ParentPropertyNameToCreate = "EarnCodes"
              , Child = HRBE
              , Match = CacheWriterExtensions.GetJoinEqualityFunction(joinKeys)
              , ChildPropertiesToRemove = keysToRemove
            };
            var join3 = new DataReaderBase.ChildForJoin
            {
              ParentPropertyNameToCreate = "ACACoverageHist"
              , Child = HRACACoverageHist
              , Match = CacheWriterExtensions.GetJoinEqualityFunction(joinKeys)
              , ChildPropertiesToRemove = keysToRemove
            };

            // HREB is the parent set, and the three joins are passed in the order DLCodes,
            // EarnCodes, ACACoverageHist.
            foreach (var row in JoinParentAndChildren(HREB, join, join2, join3))
            {
              yield return row;
            }
          }
        }
    }
}
