/*
 * Contract pairing a target column name with the SQL that produces its value.
 */
using System.Linq.Expressions;

namespace SqlGenerator.Transforms
{
    public interface ITransform
    {
        string ColumnName { get; }
        string SqlValue { get; }
    }
}
