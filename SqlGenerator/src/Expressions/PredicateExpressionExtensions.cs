using System.Linq.Expressions;

namespace SqlGenerator.Expressions
{
    /// <summary>
    /// Extension form of PredicateExpressionToSql: the tables line up with the predicate's
    /// parameters by position.
    /// </summary>
    public static class PredicateExpressionExtensions
    {
        public static string DecomposePredicate(this LambdaExpression predicate, params ITable[] tables)
        {
            return PredicateExpressionToSql.DecomposePredicate(predicate, tables);
        }
    }
}
