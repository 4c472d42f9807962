/*
 * Maps conformed time entries onto pre-time-card import rows. It runs the base mapping first, then
 * left-joins each time entry to its employee, time entry code, work order, project, department,
 * cost code and contract by id within the same organization, and joins the department onward to GL
 * and PR departments. Each join returns a handle that later field mappings read from, so a join
 * must be declared before any field that uses it. Every mapped field is flagged either
 * IsPartOfBusinessKey or IsUsedInChangeCompare, and Phase carries both flags.
 */
using System;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.SeltaZa.Models;
using Employee = PriviNia.Core.ConformedDbModels.Employee;
using WorkOrder = PriviNia.Core.ConformedDbModels.WorkOrder;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    public class ConformedTimeEntryToSpectrumPreTimeCardImport : SeltaZaServiceRelationshipBase<TimeEntry, PreTimeCardImport>
    {
        public ConformedTimeEntryToSpectrumPreTimeCardImport(int serviceId, int organizationId, SyncOptions options, PriviNia.Core.AccountDbContext confContext = null) : base(serviceId, organizationId, options, confContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Runs first so the Download mapping from the base class is part of this relationship;
            // leaving it out would drop that field.
            base.DefineObjectRelationship();

            // Each join also matches Organization_Id, so a row from another organization that
            // shares the same id is never joined; as a left join, a time entry with no matching
            // employee still yields a row.
            var employee = base.LeftJoin<Employee>().On<TimeEntry>(this.SourceTable, (conformedEmployee, conformedTimeEntry) =>
                conformedEmployee.Id == conformedTimeEntry.Employee_Id && conformedTimeEntry.Organization_Id == conformedEmployee.Organization_Id);

            var timeEntryCode = base.LeftJoin<TimeEntryCode>().On<TimeEntry>(this.SourceTable, (conformedTimeEntryCode, conformedTimeEntry) =>
                conformedTimeEntryCode.Id == conformedTimeEntry.TimeEntryCode_Id && conformedTimeEntry.Organization_Id == conformedTimeEntryCode.Organization_Id);

            var workOrder = base.LeftJoin<WorkOrder>().On<TimeEntry>(this.SourceTable, (conformedWorkOrder, conformedTimeEntry) =>
                conformedWorkOrder.Id == conformedTimeEntry.WorkOrder_Id && conformedTimeEntry.Organization_Id == conformedWorkOrder.Organization_Id);

            var project = base.LeftJoin<Project>().On<TimeEntry>(this.SourceTable, (conformedProject, conformedTimeEntry) =>
                conformedProject.Id == conformedTimeEntry.Project_Id && conformedTimeEntry.Organization_Id == conformedProject.Organization_Id);

            var department = base.LeftJoin<Department>().On<TimeEntry>(this.SourceTable, (conformedDepartment, conformedTimeEntry) => 
                conformedDepartment.Id == conformedTimeEntry.Department_Id && conformedTimeEntry.Organization_Id == conformedDepartment.Organization_Id);
            
            // GL and PR departments are matched on department Number against Code, not on Id, and
            // their organization column is OrganizationId rather than Organization_Id.
            var glDepartment = base.LeftJoin<GlDepartment>().On<Department>(department, (spectrumGlDepartment, conformedDepartment) => 
                spectrumGlDepartment.Code == conformedDepartment.Number && spectrumGlDepartment.OrganizationId == conformedDepartment.Organization_Id);

            var prDepartment = base.LeftJoin<PrDepartment>().On<Department>(department, (spectrumPrDepartment, conformedDepartment) =>
                spectrumPrDepartment.Code == conformedDepartment.Number && spectrumPrDepartment.OrganizationId == conformedDepartment.Organization_Id);       

            // Prefers the GL department's company code and falls back to the PR department's only
            // when the GL value is null; with no GL match and a PR code of 01, CompanyCode becomes
            // 01.
            base.DestinationField(preTimeCard => preTimeCard.CompanyCode).From(glDepartment, prDepartment, (t1, t2) => (t1.CompanyCode ?? t2.CompanyCode)).IsPartOfBusinessKey();

            var costCode = base.LeftJoin<CostCode>().On<TimeEntry>(this.SourceTable, (conformedCostCode, conformedTimeEntry) =>
                conformedCostCode.Id == conformedTimeEntry.CostCode_Id && conformedTimeEntry.Organization_Id == conformedCostCode.Organization_Id);

            var contract = base.LeftJoin<Contract>().On<TimeEntry>(this.SourceTable, (conformedContract, conformedTimeEntry) =>
                conformedContract.Id == conformedTimeEntry.Contract_Id && conformedTimeEntry.Organization_Id == conformedContract.Organization_Id);


            base.SourceField<Employee>(employee, conformedEmployee => conformedEmployee.Number)
                .IsEqualTo(preTimeCard => preTimeCard.EmployeeCode).IsPartOfBusinessKey();

            // The same department number feeds both Department and BatchCode, so the two
            // destination fields always hold equal values.
            base.SourceField<Department>(department, conformedDepartment => conformedDepartment.Number)
                .IsEqualTo(preTimeCard => preTimeCard.Department).IsPartOfBusinessKey(); 

            base.SourceField<Department>(department, conformedDepartment => conformedDepartment.Number)
                .IsEqualTo(preTimeCard => preTimeCard.BatchCode).IsPartOfBusinessKey();

            base.SourceField<TimeEntryCode>(timeEntryCode, conformedTimeEntryCode => conformedTimeEntryCode.Number)
                .IsEqualTo(preTimeCard => preTimeCard.PayType).IsPartOfBusinessKey();

            // Hours sits in the business key rather than the change compare set.
            base.SourceField(timeEntry => timeEntry.Hours).IsEqualTo(preTimeCard => preTimeCard.Hours)
                .IsPartOfBusinessKey();

            // Although the lambda parameter is named spectrumDetail, it is the PreTimeCardImport
            // destination row.
            base.SourceField<Project>(project, conformedProject => conformedProject.Number)
                .IsEqualTo(spectrumDetail => spectrumDetail.Job).IsPartOfBusinessKey();

            // Phase is the only field that is both in the business key and in the change compare
            // set.
            base.SourceField<CostCode>(costCode, conformedCostcode => conformedCostcode.Number)
                .IsEqualTo(spectrumDetail => spectrumDetail.Phase).IsPartOfBusinessKey().IsUsedInChangeCompare();

            base.SourceField(conformedTimeEntry => conformedTimeEntry.Date).IsEqualTo(spectrumPreTimeCard => spectrumPreTimeCard.Date)
                .IsPartOfBusinessKey();

            // Commas in the notes become slashes before reaching MessageLine, so "a,b" is written
            // as "a/b".
            base.SourceField(conformedTimeEntry => conformedTimeEntry.Notes.Replace(",","/")).IsEqualTo(spectrumPreTimeCard => spectrumPreTimeCard.MessageLine).IsUsedInChangeCompare();

            base.SourceField<WorkOrder>(workOrder, conformedWorkOrder => conformedWorkOrder.Number).IsEqualTo(spectrumPreTimeCard => spectrumPreTimeCard.Workorder).IsUsedInChangeCompare();

            base.SourceField<Contract>(contract, conformedContract => conformedContract.Number).IsEqualTo(spectrumPreTimeCard => spectrumPreTimeCard.Contract).IsUsedInChangeCompare();

            // The time entry's Number, not a file name, is what fills SourceFilename.
            base.SourceField(conformedTimeEntry => conformedTimeEntry.Number).IsEqualTo(spectrumPreTimeCard => spectrumPreTimeCard.SourceFilename)
                .IsUsedInChangeCompare();
        }
    }
}
