/*
 * Streams PM project budgets from bPMEH with their line items from bPMED nested inside each
 * budget, one company at a time. For each company it opens one connection, starts two unbuffered
 * queries ordered by header KeyID, and merges them in a single forward pass with JoinHeaderDetail,
 * so neither result set is held in memory in full. Each budget gets its lines as an array and is
 * yielded as a JSON token.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.PM;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PM
{
    public class ProjectBudgetsDataReader : ViewpointDataReaderBase
    {
        protected override string DataObjectCacheEndpoint { get => "Viewpoint/pm/1/project_budgets"; }

        protected override IEnumerable<string> UniqueProperties =>
            new[] { "KeyID" };

        public ProjectBudgetsDataReader(ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
                organizationContext, logger, httpClientFactory, autofac)
        { }

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Merge-joins two sequences that must both be sorted ascending by the header key: each
        /// header takes every following detail that LineEqualHeader matches, stops without
        /// consuming the first detail LineGreaterThanHeader reports as ahead, and passes over
        /// details that match neither. Example with header keys 1, 2, 5 and detail header keys 1,
        /// 1, 5: header 1 takes two lines and stops at 5, header 2 gets an empty list because 5 is
        /// already ahead, and header 5 takes the last line.
        /// </summary>
        protected IEnumerable<(TH budget, List<TD> lines)> JoinHeaderDetail<TH, TD>(
            IEnumerator<TH> header,
            IEnumerator<TD> detail,
            Func<(TH header, TD detail), bool> LineEqualHeader,
            Func<(TH header, TD detail), bool> LineGreaterThanHeader)
        {
            // Both enumerators are primed here because each do-while reads Current first and
            // advances only at its condition.
            header.MoveNext();
            detail.MoveNext();

            do
            {
                TH currentHeader = header.Current;
                // For a null header, continue jumps straight to header.MoveNext(), so nothing is
                // yielded for it.
                if (currentHeader is null)
                    continue;
                var lines = new List<TD>();

                do
                {
                    var currentDetail = detail.Current;
                    if (currentDetail is null)
                        continue;
                    if (LineEqualHeader((currentHeader, currentDetail)))
                    {
                        lines.Add(currentDetail);
                        continue;
                    }

                    // Breaking here leaves this detail current, so the next header sees it first
                    // instead of losing it.
                    if (LineGreaterThanHeader((currentHeader, currentDetail)))
                        break;


                } while (detail.MoveNext());

                yield return (currentHeader, lines);

            } while (header.MoveNext());
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // buffered: false streams rows from an open reader; both readers are open on
                    // this one connection during the merge, which SqlClient allows only when
                    // multiple active result sets are enabled.
                    var budgets = conn.Query<ProjectBudget>(GetHeaderSql(), new
                    {
                        PMCo = company
                    }, buffered: false);

                    var budgetLines = conn.Query<ProjectBudget.LineItem>(GetLineItemSql(), new
                    {
                        PMCo = company
                    }, buffered: false);

                    using (var budgetsEnumerator = budgets.GetEnumerator())
                    using (var budgetLinesEnumerator = budgetLines.GetEnumerator())
                    {
                        // The key selectors compare each line's HeaderKeyID, taken from the joined
                        // header row, with the budget's KeyID.
                        foreach (var (budget, lines) in JoinHeaderDetail(budgetsEnumerator,
                            budgetLinesEnumerator,
                            (t) => t.detail.HeaderKeyID == t.header.KeyID,
                            (t) => t.detail.HeaderKeyID > t.header.KeyID))
                        {
                            budget.LineItems = lines.ToArray();
                            yield return JToken.FromObject(budget);
                        }
                    }
                }
            }
        }

        public static string GetHeaderSql()
        {
            return $@"
    SELECT 
        header.[PMCo] [PMCo],
        header.[Project][Project],
        header.[BudgetNo][BudgetNo],
        header.[Description][Description],
        header.[Notes][Notes],
        header.[UniqueAttchID][UniqueAttchID],
        header.[KeyID][KeyID]
    FROM [bPMEH] header WITH(NOLOCK) 
    WHERE header.PMCo = @PMCo 
    ORDER BY header.KeyID ";
        }

        public static string GetLineItemSql()
        {
            // The inner join supplies each line's header KeyID and drops lines with no matching
            // header; ordering by header KeyID first puts the lines in the same order as
            // GetHeaderSql, which the merge depends on.
            return $@"
    SELECT 
        lineItem.[PMCo] [PMCo],
        lineItem.[Project] [Project],
        lineItem.[BudgetNo] [BudgetNo],
        lineItem.[Seq] [Seq],
        lineItem.[CostLevel] [CostLevel],
        lineItem.[GroupNo] [GroupNo],
        lineItem.[Line] [Line],
        lineItem.[BudgetCode] [BudgetCode],
        lineItem.[Description] [Description],
        lineItem.[PhaseGroup] [PhaseGroup],
        lineItem.[Phase] [Phase],
        lineItem.[CostType] [CostType],
        lineItem.[Units] [Units],
        lineItem.[UM] [UM],
        lineItem.[HrsPerUnit] [HrsPerUnit],
        lineItem.[Hours] [Hours],
        lineItem.[HourCost] [HourCost],
        lineItem.[UnitCost] [UnitCost],
        lineItem.[Markup] [Markup],
        lineItem.[Amount] [Amount],
        lineItem.[Notes] [Notes],
        lineItem.[UniqueAttchID] [UniqueAttchID],
        lineItem.[KeyID] [KeyID],
        header.[KeyID] [HeaderKeyID] 
    FROM [bPMED] lineItem WITH (NOLOCK) 
    INNER JOIN bPMEH header WITH (NOLOCK) ON 
        header.PMCo = lineItem.PMCo 
        and header.Project = lineItem.Project 
        and header.BudgetNo = lineItem.BudgetNo 
    WHERE header.PMCo = @PMCo 
    ORDER BY header.KeyID, lineItem.KeyID ";
        }
    }
}
