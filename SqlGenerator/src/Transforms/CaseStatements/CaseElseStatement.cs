/*
 * Holds the ELSE part of a CASE as a lambda plus the tables it reads, and renders it through
 * ExpressionToSql when GetElseStatement is called.
 */
using System.Linq.Expressions;
using SqlGenerator.Expressions;

namespace SqlGenerator.Transforms.CaseStatements
{
    public class CaseElseStatement
    {
        public LambdaExpression ElseExpression { get; private set; }
        public ITable[] Tables { get; private set; }

        /// <summary>
        /// A constant value becomes a parameterless lambda, and Tables stays null in this form.
        /// </summary>
        public CaseElseStatement(object value)
        {
            ElseExpression = Expression.Lambda(Expression.Constant(value));
        }

        public CaseElseStatement(LambdaExpression expression, params ITable[] tables)
        {
            ElseExpression = expression;
            Tables = tables;
        }

        public string GetElseStatement()
        {
            return ExpressionToSql.DecomposeExpression(ElseExpression, Tables);
        }
    }
}
