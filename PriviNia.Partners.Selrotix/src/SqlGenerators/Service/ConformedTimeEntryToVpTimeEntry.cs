/*
 * Maps conformed time entries onto Viewpoint time entry rows. Employee, job, phase and job-phase
 * ids are resolved through joins, and a payroll end date is derived from each entry's date. The
 * payroll end date rule in the time entry sync options is required: the first constructor rejects
 * options without it, and the mapping reads its value.
 */
using System;
using System.Linq.Expressions;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.Expressions;
using PriviNia.Core;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
	public class ConformedTimeEntryToVpTimeEntry : ViewpointConformedToSdbRelationship<TimeEntry, Models.TimeEntry>
	{
		public TimeEntrySyncOptions SyncOptions { get; }

		public ConformedTimeEntryToVpTimeEntry( int serviceId, int organizationId, TimeEntrySyncOptions syncOptions, AccountDbContext conformedContext = null )
			:base( serviceId, organizationId, syncOptions, conformedContext )
		{
			SyncOptions = syncOptions;
			// A missing rule stops construction at once with ArgumentOutOfRangeException, instead
			// of surfacing later while the mapping is built.
			if ( !syncOptions.PayrollEndDateRule.HasValue)
			{
				throw new ArgumentOutOfRangeException("syncOptions", "Sync options includes a blank PayrollEndDateRule. Please set that in config and rerun.");
			}
		}

		public ConformedTimeEntryToVpTimeEntry( 
			ISqlGeneratorExecutionContext executionContext, 
			ITableProvider tableProvider, 
			AccountDbContext conformedContext, 
			ViewpointContext sdbContext
			)
			:base( executionContext, tableProvider, conformedContext, sdbContext )
		{
			// The execution context's options are cast to TimeEntrySyncOptions; options of any
			// other type raise an InvalidCastException here.
			SyncOptions = (TimeEntrySyncOptions)executionContext.SyncOptions;
		}

		public override void DefineObjectRelationship()
		{					
			// The inner join drops entries without a matching employee, while the left joins keep
			// entries that lack a cost center, project or cost code.
			var employee = InnerJoin<Employee>().On<TimeEntry>( SourceTable, ( emp, line ) => emp.Id == line.Employee_Id );
			var costCenter = LeftJoin<CostCenter>().On<TimeEntry>( SourceTable, (center, line) => center.Id == line.CostCenter_Id );
			var project = LeftJoin<Project>().On<TimeEntry>( SourceTable, (proj, line) => proj.Id == line.Project_Id );
			var costCode = LeftJoin<CostCode>().On<TimeEntry>( SourceTable, (center, line) => center.Id == line.CostCode_Id );

			//
			// PhaseId
			//
			var costCenterJobTable = SdbTableFor<Models.Job>( costCenter );
			var projectJobTable = SdbTableFor<Models.Job>( project );
			var jobPhaseTable = SdbTableFor<Models.JobPhase>( costCode );
			// The phase and job-phase rows are both reached through the same cost code join.
			var phaseTable = SdbTableFor<Models.Phase>( costCode );

			//
			// Many tables that could all hold a 'Job'.  Choose the first non-null one.
			//
			DestinationField( m => m.JobId ).From( costCenterJobTable, projectJobTable, (j, p) => j ?? p);


			DestinationField( m => m.PhaseId ).From( phaseTable, p => p.ServiceDbId );
			// The employee lookup is joined as inner, so an entry must also have a Viewpoint
			// employee row to be mapped.
			DestinationField( m => m.EmployeeId ).From( SdbTableFor<Models.Employee>( employee, JoinType.Inner ), p => p.ServiceDbId );			
			DestinationField( m => m.JobPhaseId ).From( jobPhaseTable, p => p.ServiceDbId );
			DestinationField( m => m.OriginalSourceServiceId ).From( SourceTable, m => m.OriginalSourceServiceId );

			//
			// BASE DATA FIELDS
			//
			DestinationField( m => m.PhaseCode ).From( costCode, c => c.Number );
			// Passes the entry date and the configured rule to SqlMethods.ClosestDayFromDayOfWeek.
			// Reading the rule's Value relies on the constructor check when built from sync
			// options.
			DestinationField( m => m.PayrollEndDate ).From( SourceTable, s => SqlMethods.ClosestDayFromDayOfWeek( (DateTime)s.Date, SyncOptions.PayrollEndDateRule.Value ));
			DestinationField( m => m.Date ).From( SourceTable, s => s.Date );
			DestinationField( m => m.Hours ).From( SourceTable, s => s.Hours );
			// A missing rate is sent as 0 rather than null.
			DestinationField( m => m.Rate ).From( SourceTable, s => s.Rate ?? 0 );
			
		}
	}
}
