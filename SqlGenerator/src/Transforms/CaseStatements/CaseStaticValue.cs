/*
 * Renders a constant THEN value as a SQL literal: null gives NULL, enums give their underlying
 * number in quotes, booleans give 1 or 0, and anything else gives its ToString text in single
 * quotes with embedded quotes doubled.
 */
using System;
using SqlGenerator.Extensions;

namespace SqlGenerator.Transforms.CaseStatements
{
    /// <summary>
    /// Represents a case when/then where then is a value
    /// </summary>
    internal class CaseStaticValue : ICaseThenValue
    {
        public object Value { get; private set; }

        public CaseStaticValue(object value)
        {
            Value = value;
        }

        public string SqlValue
        {
            get
            {
                if (Value == null)
                {
                    return "NULL";
                }

                var type = Value.GetType();

                if (type.IsEnum)
                {
                    // An int-backed enum member with value 2 gives '2'.
                    return Convert.ChangeType(Value, Enum.GetUnderlyingType(type))
                                  .ToString()
                                  .InSingleQuotes();
                }

                if (Value is bool)
                {
                    return (bool) Value ? "1" : "0";
                }

                // O'Brien becomes 'O''Brien'; numbers are quoted too, so 5 gives '5'.
                return Value.ToString()
                            .Replace("'", "''")
                            .InSingleQuotes();
            }
        }
    }
}
