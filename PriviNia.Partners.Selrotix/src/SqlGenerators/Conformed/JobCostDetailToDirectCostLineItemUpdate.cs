/*
 * Defines the column assignments used when existing conformed direct cost line items are refreshed
 * from job cost detail source rows. DefineObjectRelationshipsForUpdatesOnly pairs source and
 * destination columns, uses one conditional expression for Quantity, and then adds the base
 * class's update rules. DefineObjectRelationship is empty, so nothing is registered outside the
 * update path.
 */
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.SqlGenerator;

using GnetLogger;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Processors;
using Dapper;
using Dapper.Contrib.Extensions;
using MoreLinq;
using Newtonsoft.Json;
using SqlGenerator;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;

using Job = PriviNia.Partners.Selrotix.Models.Job;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobCostDetailToDirectCostLineItemUpdate :ViewpointTableRelationshipDefinitionBase<Models.JobCostDetail, PriviNia.Core.ConformedDbModels.DirectCostLineItem>
    {
        public JobCostDetailToDirectCostLineItemUpdate(int serviceId, int organizationId, PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public JobCostDetailToDirectCostLineItemUpdate(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            // Deleted is the only mapping in this class flagged for change comparison. The other
            // columns are assigned without that flag.
            SourceField(x => x.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
            SourceField(x => x.Description).IsEqualTo(b => b.Description);
            SourceField(x => x.ActualCost).IsEqualTo(b => b.Amount);
            // Quantity is chosen per row: a Source of "PR Entry" takes ActualHours, and any other
            // Source takes ActualUnits. For example, with ActualHours 8 and ActualUnits 0, a "PR
            // Entry" row gets Quantity 8 and any other row gets 0.
            DestinationField(b => b.Quantity).Case()
                .When(SourceTable, sc => sc.Source == "PR Entry")
                .Then(SourceTable, c => c.ActualHours)
                .Else(SourceTable, c => c.ActualUnits);
            SourceField(x => x.UM).IsEqualTo(b => b.UnitOfMeasure);
            SourceField(a => a.ActualUnitCost).IsEqualTo(b => b.UnitCost);
            // The base update rules are registered after this class's own mappings.
            base.DefineObjectRelationshipsForUpdatesOnly();
        }

        public override void DefineObjectRelationship()
        {
        }
    }
}
