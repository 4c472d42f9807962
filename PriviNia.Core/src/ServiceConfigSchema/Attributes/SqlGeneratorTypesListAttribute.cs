/*
 * Items attribute whose allowed values are the full names of types assignable to
 * RelationshipContainer, sorted alphabetically.
 */
using SqlGenerator.FieldRelationships;
using System.Linq;
using System.Reflection;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public class SqlGeneratorTypesListAttribute : ItemsAttribute
    {
        public SqlGeneratorTypesListAttribute() : base(new string[] { })
        {
            var containerType = typeof(RelationshipContainer);
            // Only the assembly that defines this attribute is scanned. RelationshipContainer
            // itself and any abstract types that qualify are included if they live there.
            var types = this.GetType().Assembly.GetTypes().Where(t => containerType.IsAssignableFrom(t));
            this.AvailableItems = types
                .Select(p => p.ToString())
                .OrderBy(p => p)
                .ToArray();
        }
    }
}
