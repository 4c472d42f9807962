/*
 * Base exception that appends the SQL after two line breaks when sql isn't blank; the message-only
 * constructor appends nothing.
 */
using System;

namespace PriviNia.Core.SqlGenerator
{
    public class SqlGeneratorException : Exception
	{
		public SqlGeneratorException(string message, string sql, Exception innerException = null)
			:base(message + (string.IsNullOrWhiteSpace(sql) ? null : Environment.NewLine + Environment.NewLine + "SQL: " + sql), innerException)
		{
		}

        public SqlGeneratorException(string message) : base(message) { }
    }
}
