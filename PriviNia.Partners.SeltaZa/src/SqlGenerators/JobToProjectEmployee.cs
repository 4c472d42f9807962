/*
 * Creates project-employee links from each job's project manager, joining the manager code to an
 * employee and resolving both the conformed employee and the job's conformed project.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.SeltaZa.Models;
using ConformedEmployee = PriviNia.Core.ConformedDbModels.Employee;
using ConformedProject = PriviNia.Core.ConformedDbModels.Project;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class JobToProjectEmployee : SeltaZaRelationshipBase<Job, PriviNia.Core.ConformedDbModels.ProjectEmployee>
    {
        public JobToProjectEmployee(int serviceId, int organizationId, SyncOptions syncOptions, Core.AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        { }

        public override void DefineObjectRelationship()
        {
            // Excludes jobs whose Project_Manager is empty or null and rows where
            // [Employee_2].[Id] is null.
            Where("NOT ([source].[Project_Manager] = '' OR [source].[Project_Manager] IS NULL OR [Employee_2].[Id] IS NULL)");
            // Both codes are trimmed before comparing, so padding on either side does not prevent
            // a match.
            var linkedEmployeeTable = LeftJoin<Employee>().On(SourceTable, (employee, job) => employee.OrganizationId == job.OrganizationId
                                                    && employee.CompanyCode == job.CompanyCode && employee.Code.Trim() == job.Project_Manager.Trim());
            var confEmployeeTable = ConformedTableFor<ConformedEmployee>(linkedEmployeeTable);
            SourceField(confEmployeeTable, s => s.Id).IsEqualTo(d => d.Employee_Id).IsUsedInChangeCompare();

            // The project is resolved from the job row itself, not from the joined employee.
            var confProjectTable = ConformedTableFor<ConformedProject>(SourceTable);
            SourceField(confProjectTable, s => s.Id).IsEqualTo(d => d.Project_Id).IsUsedInChangeCompare();
        }
    }
}
