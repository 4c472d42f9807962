/*
 * Supplies a destination column value by writing the stored object's ToString text straight into
 * the SQL, without quotes or escaping.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using SqlGenerator.Extensions;

namespace SqlGenerator.Transforms
{
    public class StaticParameterTransform<TDestination> : ChildTransform<TDestination>
    {
        public object Value { get; private set; }

        public StaticParameterTransform(Expression<Func<TDestination, object>> childExpression, object value, ITable destinationTable) : base(childExpression, destinationTable)
        {
            Value = value;
        }

        public override string SqlValue
        {
            get
            {
                // Unlike ToString, a null Value throws NullReferenceException here; a string value
                // abc is emitted as bare abc.
                return Value.ToString();
            }
        }

        public override string ToString()
        {
            return Value?.ToString() ?? "NULL";
        }
    }
}
