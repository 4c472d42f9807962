using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.ConfigModels
{
    /// <summary>
    /// One filter of a synchronizer: a where expression applied to the SQL generator named by
    /// SqlGeneratorType, over the tables named in TablesToInclude (type names).
    /// </summary>
    public class SqlGeneratorFilter
    {
        [Title("SQL generator")]
        [SqlGeneratorTypesList]
        public virtual string SqlGeneratorType { get; set; }

        [Title("Filter expression")]
        public string Expression { get; set; }

        [Title("Tables the expression refers to")]
        public string[] TablesToInclude { get; set; }
    }
}
