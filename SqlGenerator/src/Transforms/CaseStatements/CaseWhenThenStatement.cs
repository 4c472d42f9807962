/*
 * Represents one WHEN condition and its THEN result inside a CaseTransform. The condition lambda
 * and its tables are stored at construction; a single Then call sets the result, either as a
 * literal (CaseStaticValue) or as a column expression (CaseColumnValue), and hands back the owning
 * transform so the chain can continue. WhenThenSql renders the condition through
 * PredicateExpressionToSql and the result through its SqlValue.
 */
using System;
using System.Linq.Expressions;
using SqlGenerator.Expressions;
using SqlGenerator.Transforms.CaseStatements;

namespace SqlGenerator.Transforms.CaseStatements
{
    public class CaseWhenThenStatement<TDestination> : ICaseWhenThenStatement
    {
        /// <summary>
        /// Guards both directions: a second Then throws, and reading WhenThenSql before any Then
        /// throws.
        /// </summary>
        private bool _isThenValueSet;
        public CaseTransform<TDestination> CaseTransform { get; set; }
        public ITable[] Tables { get; private set; }
        public LambdaExpression WhenExpression { get; private set; }
        internal ICaseThenValue ThenValue { get; private set; }

        public CaseWhenThenStatement(CaseTransform<TDestination> caseTransform, LambdaExpression whenExpression, params ITable[] tables)
        {
            Contracts.EnsureNotNull(caseTransform);
            // Checks only the tables array itself, not each entry.
            Contracts.EnsureNotNull(tables);
            Contracts.EnsureNotNull(whenExpression);

            CaseTransform = caseTransform;
            Tables = tables;

            WhenExpression = whenExpression;
        }

        private void EnsureThenValueNotSet()
        {
            if (_isThenValueSet)
            {
                throw new InvalidOperationException("Then value has already been specified");
            }
        }

        public CaseTransform<TDestination> Then(object value)
        {
            EnsureThenValueNotSet();
            _isThenValueSet = true;
            ThenValue = new CaseStaticValue(value);
            return CaseTransform;
        }

        public CaseTransform<TDestination> Then<TOtherSource>(ITable<TOtherSource> table, Expression<Func<TOtherSource, object>> otherSourceExpression) where TOtherSource : class
        {
            EnsureThenValueNotSet();
            _isThenValueSet = true;
            ThenValue = new CaseColumnValue<TOtherSource>(table, otherSourceExpression);
            return CaseTransform;
        }

        public string WhenThenSql
        {
            get
            {
                if (!_isThenValueSet)
                {
                    throw new InvalidOperationException("Then value has not been specified for this case statement");
                }

                // For a predicate p and Then(5) this yields 'WHEN p THEN '5''.
                return $"WHEN {Expressions.PredicateExpressionToSql.DecomposePredicate(WhenExpression, Tables)} THEN {ThenValue.SqlValue}";
            }
        }
    }
}
