/*
 * Describes one mapping between a service database type and a Conformed type.
 * VelrilinSqlGeneratorClass turns it into a relationship class: Direction picks the name prefix
 * and base type, join definitions become table variables, and field definitions become
 * DestinationField statements.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators;
using DescriptionAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.DescriptionAttribute;
using TitleAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.TitleAttribute;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    /// <summary>
    /// The generated class name ends with this instance's hash code.
    /// </summary>
    public class MappingConfiguration
    {
        [Title("Service Database Type Name")]
        [Description("The name of the Service Database type.  From the upload configuration, use the ObjectName of the object you want to sync.")]
        public string SdbTypeName { get; set; }

        [Title("Conformed Type Name")]
        [Description("The name of the Conformed type you want to sync. E.g. CostCenter, CostCode, Employee, Vendor, etc.")]
        public string ConformedTypeName { get; set; }

        /// <summary>
        /// Also selects whether the generated class name starts with Conformed or Sdb.
        /// </summary>
        [Title("Direction")]
        [Description("The direction the object is going in, used to specify if a definition is going from Service Database to Conformed or Conformed to Service database.")]
        public Direction Direction { get; set; }

        /// <summary>
        /// Must be set: the generator loops over it directly.
        /// </summary>
        [Title("Field mapping definitions")]
        [Description("Used to map fields between objects. For example, the source object's field called HomeEmailAddress might map to the target object via a field called Email. This is where those mappings are defined.")]
        public MappingFieldConfiguration[] MappingFieldConfigurations { get; set; }

        /// <summary>
        /// May be null, in which case no join statements are generated.
        /// </summary>
        [Title("Join definitions")]
        [Description("Used to join tables to other tables within the configuration.")]
        public MappingJoinConfiguration[] MappingJoinConfigurations { get; set; }

        [Title("Sync options")]
        public SyncOptions SyncOptions { get; set; }
    }
}
