/*
 * Per-object settings for generated models. VelrilinModelClassGenerator picks the entry whose
 * ObjectName matches a schema's name and uses its UniqueIdentifierFields to mark that schema's
 * unique properties. The parser settings and name overrides are carried here for the file parsers.
 */
using System.Linq;
using PriviNia.Partners.GenericConnector.ConfigModels;
using PriviNia.Partners.GenericConnector.FileParsers;
using DescriptionAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.DescriptionAttribute;
using TitleAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.TitleAttribute;

namespace PriviNia.Partners.GenericConnector.CodeGen
{
    public class ModelConfiguration
    {
        /// <summary>
        /// Compared with the schema name by exact, case-sensitive equality. Two entries with the
        /// same name make the SingleOrDefault lookup in VelrilinModelClassGenerator throw.
        /// </summary>
        [Title("Object name")]
        [Description("The name of the object being uploaded and processed. This should correspond to any objects being uploaded from ")]
        public string ObjectName { get; set; }

        [Title("Object type parser override")]
        [Description("Allows user to specify how they want the file to be parsed. Available options: json.zip, xls, xlsx, csv")]
        public string ObjectTypeParserOverride { get; set; }

        /// <summary>
        /// Held as an array, so several options can apply to one object.
        /// </summary>
        [Title("File parser options")]
        [Description("Used to modify the behavior of the file parsers.")]
        public FileParserOption[] FileParserOptions { get; set; }

        [Title("Property Name Overrides")]
        [Description("Used to override property names that would otherwise cause complation errors. **Currently implemented for xls and xlsx formats only**")]
        public PropertyNameOverride[] PropertyNameOverrides { get; set; }

        /// <summary>
        /// An entry ending in '?' marks a unique field that may be null, for example "Code?". When
        /// this is null, DefaultUniqueIdentifierFields from the assembly configuration applies
        /// instead.
        /// </summary>
        [Title("Unique identifying fields")]
	[Description("Allows user to specify what data fields for this object are considered unique. Typically would be the column names of the primary keys from the data source.")]
        public string[] UniqueIdentifierFields { get; set; }
    }
}
