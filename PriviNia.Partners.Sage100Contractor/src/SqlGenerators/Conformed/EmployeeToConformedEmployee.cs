/*
 * Copies source employee records onto conformed Employee rows field by field, with ObjectRef as
 * the business key. Every source field, the key included, is also compared to detect change. Most
 * fields pass through unchanged, but State and Salary are normalized in the source expression
 * first. IsTWUser is set on the conformed side as a constant.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class EmployeeToConformedEmployee : Sage100ContractorConformedRelationship<Models.Employee, PriviNia.Core.ConformedDbModels.Employee>
    {
        public EmployeeToConformedEmployee(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            this.SourceField(a => a.ObjectRef)
                .IsEqualTo(b => b.Number)
                .IsUsedInChangeCompare()
                .IsPartOfBusinessKey();

            this.SourceField(a => a.LastName)
                .IsEqualTo(b => b.LastName)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.FirstName)
                .IsEqualTo(b => b.FirstName)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.MiddleName)
                .IsEqualTo(b => b.MiddleName)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.Addr1)
                .IsEqualTo(b => b.Address1)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.Addr2)
                .IsEqualTo(b => b.Address2)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.City)
                .IsEqualTo(b => b.City)
                .IsUsedInChangeCompare();

            // Upper-casing the source value turns, for example, "ca" into "CA". A difference only
            // in letter case then no longer shows up as a change against a stored "CA".
            this.SourceField(a => a.State.ToUpper())
                .IsEqualTo(b => b.State)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.PostalCode)
                .IsEqualTo(b => b.Zip)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.Phone)
                .IsEqualTo(b => b.Phone)
                .IsUsedInChangeCompare();

            // Mobile goes to the secondary phone column, while Phone above keeps the primary one.
            this.SourceField(a => a.Mobile)
                .IsEqualTo(b => b.Phone2)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.Email)
                .IsEqualTo(b => b.Email)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.BirthDate)
                .IsEqualTo(b => b.DateOfBirth)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.HiredDate)
                .IsEqualTo(b => b.DateHired)
                .IsUsedInChangeCompare();

            // InactiveDate is treated as the termination date on the conformed side.
            this.SourceField(a => a.InactiveDate)
                .IsEqualTo(b => b.DateTerminated)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.Gender)
                .IsEqualTo(b => b.Gender)
                .IsUsedInChangeCompare();

            // Thousands separators are removed before the value is compared and stored, so
            // "52,000.50" becomes "52000.50". "0" is the fallback when the expression yields null.
            this.SourceField(a => (a.Salary.Replace(",", "")??"0"))
                .IsEqualTo(b => b.Salary)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.Memo)
                .IsEqualTo(b => b.Notes)
                .IsUsedInChangeCompare();

            // No source field feeds IsTWUser, so each conformed employee from this source gets
            // false.
            DestinationField(e => e.IsTWUser, false)
                .TransformsDirectlyTo(false);
            ;
        }
    }
}
