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
        public override void DefineObjectRelationship()
        {
        }

    }
}
