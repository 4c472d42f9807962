/*
 * Options holding a flag for whether hash columns are included.
 */
namespace PriviNia.Core.RecordProcessor
{
    public class TableSqlGeneratorOptions
    {
        public bool IncludeHashColumns { get; set; }
    }
}
