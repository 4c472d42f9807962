/*
 * Declares placeholder methods meant only to be written inside expressions given to the generator;
 * each has a real signature, but its body only throws NotImplementedException, so running any of
 * them directly fails.
 */
using System;
using System.Linq.Expressions;
using SqlGenerator.Expressions.MethodToSql;
using SqlGenerator.Extensions;

namespace SqlGenerator.Expressions
{
    public static class SqlMethods
    {
        #region Methods
        public static int RowNumber<T>(
            ITable<T> sourceTable,
            Expression<Func<T, object>> orderByExpression) where T : class
        {
            throw new NotImplementedException("This method is only meant to be called within a SQL Generator expression.");
        }

        public static int Sum<T>(
            ITable<T> sourceTable,
            Expression<Func<T, object>> orderByExpression) where T : class
        {
            throw new NotImplementedException("This method is only meant to be called within a SQL Generator expression.");
        }

        /// <summary>
        /// The signature still fixes the argument and result types, so a call type-checks where it
        /// is written inside a lambda.
        /// </summary>
        public static DateTime ClosestDayFromDayOfWeek(DateTime dateTime, DayOfWeek dayOfWeek)
        {
            throw new NotImplementedException("This method is only meant to be called within a SQL Generator expression.");
        }
        #endregion
    }
}
