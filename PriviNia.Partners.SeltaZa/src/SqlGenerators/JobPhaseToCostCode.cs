/*
 * Maps job phases onto conformed cost codes by trimmed code and description, linking each to the
 * conformed project of its job. When a cost code integration component is supplied, its
 * comma-separated status list becomes a source filter built as an expression tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PriviNia.Core.Integrations.SpectrumApeMobile;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.SeltaZa.Models;
using JobPhase = PriviNia.Partners.SeltaZa.Models.JobPhase;
using ConformedCostCode = PriviNia.Core.ConformedDbModels.CostCode;
using ConformedProject = PriviNia.Core.ConformedDbModels.Project;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class JobPhaseToCostCode : SeltaZaRelationshipBase<JobPhase, PriviNia.Core.ConformedDbModels.CostCode>
    {
        /// <summary>
        /// Optional; when null, no status filter is applied and every job phase is considered.
        /// </summary>
        private readonly CostCodeIntegrationComponent _costCodeIntegrationComponent;

        public JobPhaseToCostCode(int serviceId, int organizationId, SyncOptions syncOptions,
            Core.AccountDbContext conformedContext = null, CostCodeIntegrationComponent costCodeIntegrationComponent = null) :
            base(serviceId, organizationId, syncOptions, conformedContext)
        {
            _costCodeIntegrationComponent = costCodeIntegrationComponent;
        }

        public override void DefineObjectRelationship()
        {
            if (_costCodeIntegrationComponent != null)
            {
                // Example: "A, I" becomes ["A", "I"]. A null list stays null and produces the
                // pass-through filter below.
                var companyCodeList = _costCodeIntegrationComponent.JobPhaseStatusList?.Split(',').Select(v => v.Trim()).ToList();
                SourceWhere(CreateSourceWhere<JobPhase>(companyCodeList));
            }

            SourceField(s => s.Code.Trim()).IsEqualTo(d => d.Number).IsUsedInChangeCompare();
            SourceField(s => s.Description.Trim()).IsEqualTo(d => d.description).IsUsedInChangeCompare();

            // Left join on organization, company code and job number, so a phase with no matching
            // job is not dropped by the join itself.
            var linkedJobTable = LeftJoin<Job>().On(SourceTable, (job, jobPhase) => job.OrganizationId == jobPhase.OrganizationId && job.CompanyCode == jobPhase.CompanyCode && job.Code == jobPhase.JobNumber);
            var confProjTable = ConformedTableFor<ConformedProject>(linkedJobTable);
            SourceField(confProjTable, s => s.Id).IsEqualTo(d => d.Project_Id).IsUsedInChangeCompare();
        }

        /// <summary>
        /// Builds s =&gt; list.Contains(s.Status.Trim()) == true for any type with a Status string
        /// property. A null list yields s =&gt; s != null instead, which admits every row. Example:
        /// a phase with Status "A " passes for list ["A"] after trimming.
        /// </summary>
        public Expression<Func<T, bool>> CreateSourceWhere<T>(IReadOnlyCollection<string> companyCodeList)
        {

            var sourceParam = Expression.Parameter(typeof(T), "s");
            
            // Picks the two-argument Enumerable.Contains, the overload without a comparer, closed
            // over string.
            var containsMethod = typeof(Enumerable).GetMethods()
                .First(m => m.Name == "Contains" && m.GetParameters().Length == 2).MakeGenericMethod(typeof(string));
            var trimMethod = typeof (string).GetMethod("Trim", Type.EmptyTypes);

            var exprs = new List<Expression>();

            if (companyCodeList != null)
            {
                var constantExpr = Expression.Constant(companyCodeList);
                var expr = Expression.Call(containsMethod, constantExpr, Expression.Call(
                    Expression.Property(sourceParam, "Status"), trimMethod));
                exprs.Add(expr);
            }

            // With no conditions collected, a non-null test is returned so the caller always gets
            // a usable predicate.
            if (!exprs.Any())
            {
                var defaultLambda = Expression.Lambda<Func<T, bool>>(
                    Expression.NotEqual(sourceParam, Expression.Constant(null, sourceParam.Type)),
                    sourceParam);
                return defaultLambda;
            }

            BinaryExpression binaryExpr = null ;
            // Each condition is compared with true and chained with AndAlso; with the single
            // status condition the result is just that comparison.
            foreach (var expr in exprs)
            {
                if(binaryExpr == null)
                    binaryExpr = Expression.Equal(expr, Expression.Constant(true));
                else
                    binaryExpr = Expression.AndAlso(Expression.Equal(expr, Expression.Constant(true)), binaryExpr);

            }

            var lambda = Expression.Lambda<Func<T, bool>>(binaryExpr, sourceParam);

            return lambda;
        }

    }
}
