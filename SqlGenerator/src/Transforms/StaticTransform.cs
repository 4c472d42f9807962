using System;
using System.Linq.Expressions;
using SqlGenerator.Extensions;

namespace SqlGenerator.Transforms
{
    public class StaticTransform<TDestination> : ChildTransform<TDestination>
    {
        public object Value { get; private set; }

        /// <summary>
        /// The value is held as given and only turned into SQL text when SqlValue is read, so a
        /// later change to a mutable value shows in the script.
        /// </summary>
        public StaticTransform(Expression<Func<TDestination, object>> childExpression, object value, ITable destinationTable) : base(childExpression, destinationTable)
        {
            Value = value;
        }

        public override string SqlValue
        {
            get
            {
                // A null value becomes the bare keyword NULL, never the quoted text 'NULL'.
                if (Value == null)
                {
                    return "NULL";
                }

                var type = Value.GetType();

                if (type.IsEnum)
                {
                    // Get the enum's underlying type and convert it to that type, then get its value.
                    // For instance if my enum has an underlying type of int32 - this will handle getting the int32 value of the
                    // enum.
                    return Convert.ChangeType(Value, Enum.GetUnderlyingType(type))
                                  .ToString()
                                  .InSingleQuotes();
                }

                // Doubling each single quote keeps the literal intact inside the quotes, e.g.
                // O'Neil becomes 'O''Neil'.
                return Value.ToString()
                            .Replace("'", "''")
                            .InSingleQuotes();
            }
        }

        /// <summary>
        /// Unlike SqlValue, this gives the raw value without quoting or escaping, for display only.
        /// </summary>
        public override string ToString()
        {
            return Value?.ToString() ?? "NULL";
        }
    }
}
