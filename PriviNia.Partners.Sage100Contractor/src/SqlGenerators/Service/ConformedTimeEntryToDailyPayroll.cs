/*
 * Maps conformed TimeEntry rows onto Sage 100 Contractor DailyPayroll records. The employee
 * reference comes from the service-database Employee, reached through the conformed Employee, and
 * the memo comes from the entry's Timesheet. The override does not call the base, so it sets
 * Download to true itself.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedTimeEntryToDailyPayroll :
        Sage100ContractorServiceRelationship<TimeEntry, DailyPayroll>
    {
        public ConformedTimeEntryToDailyPayroll(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationship()
        {
            SourceField(confTimeEntry => confTimeEntry.Notes)
                .IsEqualTo(dailyPayroll => dailyPayroll.Desc)
                .IsUsedInChangeCompare();

            // WorkDate and EmployeeRef below together form the business key, so two entries for
            // the same employee on the same date share a key.
            SourceField(confTimeEntry => confTimeEntry.Date)
                .IsEqualTo(dailyPayroll => dailyPayroll.WorkDate)
                .IsPartOfBusinessKey();



            // The conformed Employee is named in full because Models also defines an Employee,
            // which is used for the service-database lookup below.
            var joinedEmployee = LeftJoin<PriviNia.Core.ConformedDbModels.Employee>()
                .On(SourceTable, (employee, timeEntry)
                    => employee.Id == timeEntry.Employee_Id
                    && employee.Organization_Id == OrganizationId);

            var sdbEmployee = SdbTableFor<Models.Employee>(joinedEmployee);

            SourceField(sdbEmployee, employee => employee.ObjectRef)
                .IsEqualTo(dailyPayroll => dailyPayroll.EmployeeRef)
                .IsPartOfBusinessKey();




            // Timesheet is left-joined on Timesheet_Id and limited to OrganizationId; its Notes
            // fill Memo.
            var joinedTimeSheet = LeftJoin<Timesheet>()
                .On(SourceTable, (timesheet, timeEntry)
                    => timesheet.Id == timeEntry.Timesheet_Id
                        && timesheet.Organization_Id == OrganizationId
                );

            SourceField(joinedTimeSheet, timesheet => timesheet.Notes)
                .IsEqualTo(dailyPayroll => dailyPayroll.Memo)
                .IsUsedInChangeCompare();


            DestinationField(payroll => payroll.Download)
                .TransformsDirectlyTo(true);
        }
        
    }
}
