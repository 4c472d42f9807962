/*
 * One destination column mapping, emitted as a DestinationField(...).From(...) statement whose
 * text is built from these strings verbatim.
 */
using DescriptionAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.DescriptionAttribute;
using TitleAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.TitleAttribute;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class MappingFieldConfiguration
    {
        /// <summary>
        /// Joined with ", " as the leading From arguments. Null or empty means SourceTable.
        /// </summary>
        [Title("Source tables")]
        [Description("The tables that act as the source for the field. Table names are: 'SourceTable' (for the source table), 'DestinationTable' (the destination table - can only be used for updates!) and the names of any tables you join to. By default, if no source tables are specified, the source table is assumed to be SourceTable.")]
        public string[] SourceTables { get; set; }

        /// <summary>
        /// Inserted unchanged as the last From argument, so it must compile as C#.
        /// </summary>
        [Title("Source expression")]
        [Description("The actual C# lambda expression that will be used to create the source data. The arguments to the lambda are the objects that represent the tables that are being sent in. If using Cost Code and then Cost Center tables as your source data, your lambda expression might look like this: (costCode, costCenter) => costCenter.Number + \"-\" + costCode.Number + \"-\" + costCenter.Description")]
        public string SourceExpression { get; set; }

        /// <summary>
        /// Becomes the member access in d =&gt; d.Name, so it must match a property of the
        /// destination type.
        /// </summary>
        [Title("Target column name")]
        [Description("The target column name.")]
        public string TargetColumnName { get; set; }

        /// <summary>
        /// When true, .IsChangeCompareField = true is appended to the generated statement.
        /// </summary>
        [Title("Field is used in change compare")]
        [Description("This field is considered a \"change compare\" field - that is, it is used to determine whether or not the object should be updated if this field differs from the field between the source and the target.")]
        public bool FieldIsUsedInChangeCompare { get; set; }
    }
}
