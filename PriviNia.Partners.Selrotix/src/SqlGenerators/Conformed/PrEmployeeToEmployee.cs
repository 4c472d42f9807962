/*
 * Maps payroll employees onto conformed employees, copying names, contact details, address,
 * salary, gender and notes field by field, with each one flagged for change comparison. The
 * employee code fills both the employee number and the bar code. The sync options given to either
 * constructor decide whether only employees marked for sync are read. Inserts also set one flag to
 * false before the base insert mapping runs.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class PrEmployeeToEmployee : ViewpointTableRelationshipDefinitionBase<PrEmployee, Core.ConformedDbModels.Employee>
    {
        /// <summary>
        /// Set by the first constructor, and by the second from the execution context's sync options;
        /// when those are not employee sync options this stays null and the employee filter is off.
        /// </summary>
        private PrEmployeeToEmployeeSyncOptions EmployeeSyncOptions { get; set; }
        /// <summary>
        /// The same options object goes to the base as its sync options and is also kept here,
        /// where DefineObjectRelationship uses it for the employee filter.
        /// </summary>
        public PrEmployeeToEmployee(int serviceId, int organizationId, PrEmployeeToEmployeeSyncOptions employeeSyncOptions, PriviNia.Core.AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, employeeSyncOptions, conformedContext)
        {
            EmployeeSyncOptions = employeeSyncOptions;
        }

        public PrEmployeeToEmployee(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            // The cast yields null for any other options type instead of throwing, and the
            // null-conditional check later treats that as the filter being off.
            EmployeeSyncOptions = executionContext.SyncOptions as PrEmployeeToEmployeeSyncOptions;
        }

        public override void DefineObjectRelationship()
        {
            // Unlike the fields below, this mapping is not flagged for change comparison. The same
            // code is also mapped to BarCode below, where the flag is set.
            DestinationField(t => t.Number).From(SourceTable, c => c.EmployeeCode);

            SourceField(s => s.FirstName).IsEqualTo(t => t.FirstName).IsUsedInChangeCompare();
            SourceField(s => s.LastName).IsEqualTo(t => t.LastName).IsUsedInChangeCompare();
            SourceField(s => s.Email).IsEqualTo(t => t.Email).IsUsedInChangeCompare();
            SourceField(s => s.IsActive).IsEqualTo(t => t.IsActive).IsUsedInChangeCompare();
            SourceField(s => s.Phone).IsEqualTo(t => t.Phone).IsUsedInChangeCompare();
            SourceField(s => s.DateHired).IsEqualTo(t => t.DateHired).IsUsedInChangeCompare();
            SourceField(s => s.DateTerminated).IsEqualTo(t => t.DateTerminated).IsUsedInChangeCompare();

            SourceField(s => s.EmployeeCode).IsEqualTo(t => t.BarCode).IsUsedInChangeCompare();

            SourceField(s => s.Address).IsEqualTo(v => v.Address1).IsUsedInChangeCompare();
            SourceField(s => s.Address2).IsEqualTo(v => v.Address2).IsUsedInChangeCompare();
            SourceField(s => s.City).IsEqualTo(v => v.City).IsUsedInChangeCompare();
            SourceField(s => s.State).IsEqualTo(v => v.State).IsUsedInChangeCompare();
            SourceField(s => s.Zip).IsEqualTo(v => v.Zip).IsUsedInChangeCompare();
            SourceField(s => s.Country).IsEqualTo(v => v.Country).IsUsedInChangeCompare();

            SourceField(s => s.SalaryAmt).IsEqualTo(d => d.Salary).IsUsedInChangeCompare();

            SourceField(s => s.Sex).IsEqualTo(d => d.Gender).IsUsedInChangeCompare();
            SourceField(s => s.MidName).IsEqualTo(d => d.MiddleName).IsUsedInChangeCompare();
            SourceField(s => s.EmployeeNotes).IsEqualTo(d => d.Notes).IsUsedInChangeCompare();

            // Comparing to true means that null options or a false flag both leave every employee
            // in. With the filter on, only rows whose IsSelectedForSync is true are read.
            if (EmployeeSyncOptions?.EmployeeFilterUsed == true)
            {
                SourceWhere(a => a.IsSelectedForSync == true);
            }
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // This value is set only in the inserts-only step and not in the shared mapping, so
            // updates do not set it. The base insert mapping still runs afterward.
            DestinationField(t => t.IsTWUser).TransformsDirectlyTo(false);
            base.DefineObjectRelationshipForInsertsOnly();
        }
    }
}
