using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Core.SqlGenerator;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    /// <summary>
    /// Defines no field matches itself; subclasses such as EmployeeToAddress supply them.
    /// </summary>
    public class PelrodorAddressToConformedBase<TSource> : SqlGenerator.FieldRelationships.TableRelationshipDefinition<TSource, Address>
        where TSource : SeltaZaBase
    {
        public int OrganizationId { get; }

        /// <summary>
        /// Reads the source from the service database and writes the addresses to the conformed
        /// database.
        /// </summary>
        public PelrodorAddressToConformedBase(int organizationId, Core.AccountDbContext conformedContext = null)
            : base(new SqlGenerator.EntityTableProvider(new PelrodorSdbContext(), conformedContext ?? new Core.AccountDbContext()))
        {
            OrganizationId = organizationId;
        }

        public override void DefineObjectRelationship()
        {
        }

        /// <summary>
        /// Every address belongs to the organization of its source rows, and only this
        /// organization's rows are read, whatever fields the subclass matches.
        /// </summary>
        public override void SetupModel()
        {
            if (!IsModelSetup)
            {
                SourceField(s => (object)s.OrganizationId).IsEqualTo(a => a.Organization_Id).IsPartOfBusinessKey();
                SourceWhere(s => s.OrganizationId == OrganizationId);
            }

            base.SetupModel();
        }

    }
}
