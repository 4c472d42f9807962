/*
 * Maps each source employee row onto a conformed Employee row: the employee code becomes the
 * destination Number, and the personal, contact, employment-date and address columns are copied
 * across. DefineObjectRelationship holds the mapping used on every sync.
 * DefineObjectRelationshipForInsertsOnly adds a fixed value for newly created rows and then hands
 * on to the base class.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class EmployeeToEmployee : ViewpointTableRelationshipDefinitionBase<Models.Employee, PriviNia.Core.ConformedDbModels.Employee>
    {
        public EmployeeToEmployee(int serviceId, int organizationId, SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public EmployeeToEmployee(PriviNia.Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // EmployeeCode feeds two destination columns, Number here and BarCode further down, so
            // both carry the same source value.
            base.DestinationField(t => t.Number, false).From(SourceTable, c => c.EmployeeCode);

            base.SourceField(s => s.FirstName).IsEqualTo(t => t.FirstName).IsUsedInChangeCompare();
            base.SourceField(s => s.LastName).IsEqualTo(t => t.LastName).IsUsedInChangeCompare();
            base.SourceField(s => s.Email).IsEqualTo(t => t.Email).IsUsedInChangeCompare();
            base.SourceField(s => s.IsActive).IsEqualTo(t => t.IsActive).IsUsedInChangeCompare();
            // The source keeps phone and address in flattened Address_ columns, and each maps to
            // an unprefixed destination column; for example, Address_ZipCode goes to Zip and
            // Address_Phone goes to Phone.
            base.SourceField(s => s.Address_Phone).IsEqualTo(t => t.Phone).IsUsedInChangeCompare();
            base.SourceField(s => s.DateHired).IsEqualTo(t => t.DateHired).IsUsedInChangeCompare();
            base.SourceField(s => s.DateTerminated).IsEqualTo(t => t.DateTerminated).IsUsedInChangeCompare();
            base.SourceField(s => s.EmployeeCode).IsEqualTo(t => t.BarCode).IsUsedInChangeCompare();

            base.SourceField(s => s.Address_Address1).IsEqualTo(v => v.Address1).IsUsedInChangeCompare();
            base.SourceField(s => s.Address_Address2).IsEqualTo(v => v.Address2).IsUsedInChangeCompare();
            base.SourceField(s => s.Address_City).IsEqualTo(v => v.City).IsUsedInChangeCompare();
            base.SourceField(s => s.Address_State).IsEqualTo(v => v.State).IsUsedInChangeCompare();
            base.SourceField(s => s.Address_ZipCode).IsEqualTo(v => v.Zip).IsUsedInChangeCompare();
            base.SourceField(s => s.Address_Country).IsEqualTo(v => v.Country).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // New employees get IsTWUser set to the constant false. This is declared before the
            // base insert-only definitions run, and the field does not appear in the regular
            // mapping.
            base.DestinationField(t => t.IsTWUser, false).TransformsDirectlyTo(false);
            base.DefineObjectRelationshipForInsertsOnly();

        }
    }
}
