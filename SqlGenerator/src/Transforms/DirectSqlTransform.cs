/*
 * Transform that carries a target column name and a ready-made SQL fragment used verbatim, with no
 * expression translation. The constructor throws unless both contain non-whitespace text.
 */
using System;

namespace SqlGenerator.Transforms
{
    public class DirectSqlTransform : ITransform
    {
        public DirectSqlTransform(string targetColumnName, string sourceSql)
        {
            if (string.IsNullOrWhiteSpace(targetColumnName)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(targetColumnName));
            if (string.IsNullOrWhiteSpace(sourceSql)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(sourceSql));

            ColumnName = targetColumnName;
            SqlValue = sourceSql;
        }

        public string ColumnName { get; }
        public string SqlValue { get; }
    }
}
