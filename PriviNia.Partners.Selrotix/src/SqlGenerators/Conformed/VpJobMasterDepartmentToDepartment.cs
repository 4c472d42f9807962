using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator.FieldRelationships;
using System;
using System.Linq.Expressions;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    /// <summary>
    /// Handles turning viewpoint job master departments into conformed departments
    /// </summary>
    public class VpJobMasterDepartmentToDepartment : ViewpointTableRelationshipDefinitionBase<JobMasterDepartment, Core.ConformedDbModels.Department>
    {
        /// <summary>
        /// Constructor to defined the relationship and provides the parameters required for creating relationships.
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="organizationId"></param>
        /// <param name="syncOptions"></param>
        /// <param name="conformedContext">Optional.  Designed to be used in terms of unit testing.</param>
        public VpJobMasterDepartmentToDepartment(int serviceId,
            int organizationId,
            SyncOptions syncOptions,
            Core. AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        /// <summary>
        /// Executional overload
        /// </summary>
        /// <param name="executionContext"></param>
        /// <param name="tableProvider"></param>
        /// <param name="conformedContext"></param>
        /// <param name="sdbContext"></param>
        public VpJobMasterDepartmentToDepartment(Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, SqlGenerator.ITableProvider tableProvider, Core.AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// Defines the joining of tables including the explicit fields that need to be mapped to each other.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            // Both fields count for change detection, so a change to either the description or the
            // department updates the record.
            DestinationField(d => d.Description, false).From(SourceTable, s => s.Description).IsUsedInChangeCompare();
            // The department code is trimmed before it is stored and compared. For example, " 10 "
            // becomes "10", so padding-only differences do not count as a change.
            DestinationField(d => d.Number, false).From(SourceTable, s => s.Department.Trim()).IsUsedInChangeCompare();
        }
    }
}
