/*
 * Builds a SQL CASE expression for one destination column through a fluent chain. Each When call
 * records a condition over one to three source tables and returns a when-then statement whose Then
 * hands back this transform; an Else call closes the chain by returning the owning
 * ChildColumnRelationship. SqlValue joins the WHEN clauses in the order they were added and
 * appends the ELSE. At least one When, exactly one Else and a Then on every When are required,
 * otherwise an InvalidOperationException is thrown when the SQL is rendered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.Transforms;

namespace SqlGenerator.Transforms.CaseStatements
{
    public class CaseTransform<TDestination> : ChildTransform<TDestination>
    {
        /// <summary>
        /// Insertion order is kept, and SQL takes the first WHEN that is true, so earlier
        /// conditions win.
        /// </summary>
        private readonly List<ICaseWhenThenStatement> _whenThenStatements = new List<ICaseWhenThenStatement>();
        /// <summary>
        /// Set by every Else overload; it blocks a second Else and lets SqlValue reject a missing
        /// one.
        /// </summary>
        private bool _isElseValueSet;

        /// <summary>
        /// Returned by each Else so the caller goes on configuring the column relationship once the
        /// CASE is closed.
        /// </summary>
        public ChildColumnRelationship<TDestination> ChildColumnRelationship { get; private set; }

        public CaseElseStatement ElseStatement { get; private set; }

        /// <summary>
        /// The relationship's child expression is passed to the base transform, so the CASE result
        /// is tied to that destination column.
        /// </summary>
        public CaseTransform(ChildColumnRelationship<TDestination> childColumnRelationship, ITable destinationTable) : base(childColumnRelationship.ChildExpression, destinationTable)
        {
            ChildColumnRelationship = childColumnRelationship;
        }

        /// <summary>
        /// The statement is added to the list before its Then is called, so a When left without
        /// Then still counts and makes SqlValue throw.
        /// </summary>
        public CaseWhenThenStatement<TDestination> When<TSource>(ITable<TSource> table, Expression<Func<TSource, bool>> sourceExpression) where TSource : class
        {
            Contracts.EnsureNotNull(table);
            Contracts.EnsureNotNull(sourceExpression);

            var whenThenStatement = new CaseWhenThenStatement<TDestination>(this,
                                                                            sourceExpression,
                                                                            table);
            _whenThenStatements.Add(whenThenStatement);
            return whenThenStatement;
        }

        /// <summary>
        /// Only table and sourceExpression are checked here; table2 is passed on without its own
        /// check.
        /// </summary>
        public CaseWhenThenStatement<TDestination> When<TSource, TSource2>(ITable<TSource> table, ITable<TSource2> table2, Expression<Func<TSource, TSource2, bool>> sourceExpression) where TSource : class
                                                                                                                                                                                                 where TSource2 : class
        {
            Contracts.EnsureNotNull(table);
            Contracts.EnsureNotNull(sourceExpression);

            var whenThenStatement = new CaseWhenThenStatement<TDestination>(this,
                                                                            sourceExpression,
                                                                            table,
                                                                            table2);
            _whenThenStatements.Add(whenThenStatement);
            return whenThenStatement;
        }

        /// <summary>
        /// Tables are passed in lambda parameter order and reach the predicate decomposer as the
        /// statement's Tables array.
        /// </summary>
        public CaseWhenThenStatement<TDestination> When<TSource, TSource2, TSource3>(ITable<TSource> table, ITable<TSource2> table2, ITable<TSource3> table3, Expression<Func<TSource, TSource2, TSource3, bool>> sourceExpression) where TSource : class
                                                                                                                                                                                                                                    where TSource2 : class
                                                                                                                                                                                                                                    where TSource3 : class
        {
            Contracts.EnsureNotNull(table);
            Contracts.EnsureNotNull(sourceExpression);

            var whenThenStatement = new CaseWhenThenStatement<TDestination>(this,
                                                                            sourceExpression,
                                                                            table,
                                                                            table2,
                                                                            table3);
            _whenThenStatements.Add(whenThenStatement);
            return whenThenStatement;
        }

        /// <summary>
        /// Constant ELSE; CaseElseStatement wraps the value, null included, in a constant lambda.
        /// </summary>
        public ChildColumnRelationship<TDestination> Else(object value)
        {
            // Every Else overload repeats this check, so a second Else of any form throws.
            if (_isElseValueSet)
            {
                throw new InvalidOperationException("Else value already specified for this case statement");
            }

            _isElseValueSet = true;
            ElseStatement = new CaseElseStatement(value);
            return ChildColumnRelationship;
        }

        /// <summary>
        /// Column or computed ELSE over one table; the table is stored with the lambda for the
        /// decomposer.
        /// </summary>
        public ChildColumnRelationship<TDestination> Else<TSource>(ITable<TSource> table, Expression<Func<TSource, object>> expression) where TSource : class
        {
            if (_isElseValueSet)
            {
                throw new InvalidOperationException("Else value already specified for this case statement");
            }

            _isElseValueSet = true;
            ElseStatement = new CaseElseStatement(expression, table);
            return ChildColumnRelationship;
        }

        /// <summary>
        /// Two-table ELSE; the tables follow the lambda's parameter order.
        /// </summary>
        public ChildColumnRelationship<TDestination> Else<TSource, TSource2>(ITable<TSource> table, ITable<TSource2> table2, Expression<Func<TSource, TSource2, object>> expression) where TSource : class
                                                                                                                                                                                      where TSource2 : class
        {
            if (_isElseValueSet)
            {
                throw new InvalidOperationException("Else value already specified for this case statement");
            }

            _isElseValueSet = true;
            ElseStatement = new CaseElseStatement(expression,
                                                  table,
                                                  table2);
            return ChildColumnRelationship;
        }

        /// <summary>
        /// Three-table ELSE; same rules as the other overloads.
        /// </summary>
        public ChildColumnRelationship<TDestination> Else<TSource, TSource2, TSource3>(ITable<TSource> table, ITable<TSource2> table2, ITable<TSource3> table3, Expression<Func<TSource, TSource2, TSource3, object>> expression) where TSource : class
                                                                                                                                                                                                                             where TSource2 : class
                                                                                                                                                                                                                             where TSource3 : class
        {
            if (_isElseValueSet)
            {
                throw new InvalidOperationException("Else value already specified for this case statement");
            }

            _isElseValueSet = true;
            ElseStatement = new CaseElseStatement(expression,
                                                  table,
                                                  table2,
                                                  table3);
            return ChildColumnRelationship;
        }

        public override string SqlValue
        {
            get
            {
                // The else check comes first, so a transform with neither an else nor any when
                // reports the missing else.
                if (!_isElseValueSet)
                {
                    throw new InvalidOperationException("No else value set for this case statement");
                }

                if (!_whenThenStatements.Any())
                {
                    throw new InvalidOperationException("No when-then statements have been defined");
                }

                // Two whens give 'CASE WHEN a THEN x', newline, 'WHEN b THEN y', newline, 'ELSE z
                // END'; each WhenThenSql getter throws if its own Then is missing.
                return $"CASE {string.Join(Environment.NewLine, _whenThenStatements.Select(s => s.WhenThenSql))}{Environment.NewLine}ELSE {ElseStatement.GetElseStatement()} END";
            }
        }
    }
}
