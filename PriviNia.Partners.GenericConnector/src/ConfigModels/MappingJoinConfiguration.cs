/*
 * Describes one join in a mapping. Each value is pasted into generated C#: Name becomes a
 * variable, TableType a generic argument, and JoinsToTableNames and JoinExpression the On
 * arguments. Each non-blank type in ConformedTypeName or SdbTypeName adds a further variable named
 * Name_ShortTypeName.
 */
using PriviNia.Core.ApiSystemModels;
using SqlGenerator.FieldRelationships.Joins;
using DescriptionAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.DescriptionAttribute;
using TitleAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.TitleAttribute;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class MappingJoinConfiguration
    {
        /// <summary>
        /// Used verbatim as a generated variable name, so it must be a valid C# identifier. It also
        /// prefixes the derived Conformed and Sdb variable names.
        /// </summary>
        [Title("Table name")]
        [Description("The table name you will use to reference this table in field mappings or other joins. This table name must be unique to all other table names. 'source' and 'destination' are reserved for the source and the target tables, respectively.")]
        public string Name { get; set; }

        /// <summary>
        /// Inserted as the generic argument of LeftJoin or InnerJoin.
        /// </summary>
        [Title("Type to join")]
        [Description("The full name of the type you want this joined table to represent. For example, if you're trying to join to the CostCenters table from Conformed, the type would be PriviNia.Core.ConformedDbModels.CostCenter.")]
        [AllTypeList]
        public string TableType { get; set; }

        /// <summary>
        /// Left produces LeftJoin, and any other value produces InnerJoin.
        /// </summary>
        [Title("Join type")]
        [Description("Specifies whether the join is a left or inner join.")]
        public JoinType JoinType { get; set; }

        /// <summary>
        /// These names are written comma-separated before the join expression in On(...), so their
        /// order matches the lambda parameters after the first.
        /// </summary>
        [Title("Joins to tables")]
        [Description("The tables that are joined to this table. Use 'SourceTable' for the source table, 'DestinationTable' for the target table, and the table name of other joins defined in this configuration.")]
        public string[] JoinsToTableNames { get; set; }

        /// <summary>
        /// Inserted unchanged as the last On argument.
        /// </summary>
        [Title("Join expression")]
        [Description("The actual C# lambda expression that will be used to join the tables together. The lambda must be a predicate, e.g. it should return 'bool'. The arguments for the lambda expression will always be n+1 where n is the number of tables you're joining to this table. The arguments to the lambda are always the objects the tables represent. The first argument will always be the table that this join represents, followed by each of the tables you're joining to, in order. A lambda must use the properties on the actual CLR object. When joining Conformed Cost Centers to Cost Codes, an example lambda would look like: (costCenter, costCode) => costCenter.Id == costCode.CostCenter_Id")]
        public string JoinExpression { get; set; }

        /// <summary>
        /// Null adds nothing and blank entries are skipped. Each remaining entry generates var
        /// Name_Short = SdbTableFor&lt;Type&gt;(Name).
        /// </summary>
        [Title("Maps to Service Database Table")]
        [Description("(optional) Allows you to optionally express whether or not the table maps to one or more service database tables. Under the covers, it uses system keys to map those relationships. The resulting table name will be the name of this table, followed by an underscore, followed by the short name of the service database type. For example, if your table name (set above) is Accounts and the service database type you select is PriviNia.ValvoTo.CostCenter, the table name that you can use within other joins/mappings will be Accounts_CostCenter.")]
        [NonConformedTypeList]
        public string[] SdbTypeName { get; set; }

        /// <summary>
        /// Handled like SdbTypeName with ConformedTableFor. These variables are emitted before the
        /// Sdb ones.
        /// </summary>
        [Title("Maps to Conformed Table")]
        [Description("(optional) Allows you to optionally express whether or not the table maps to one or more conformed tables. Under the covers, it uses system keys to map those relationships. The resulting table name will be the name of this table, followed by an underscore, followed by the short name of the Conformed type. For example, if your table name (set above) is Accounts and the Conformed type you select is PriviNia.Models.CostCenter, the table name that you can use within other joins/mappings will be Accounts_CostCenter.")]
        [ConformedTypeList]
        public string[] ConformedTypeName { get; set; }
    }
}
