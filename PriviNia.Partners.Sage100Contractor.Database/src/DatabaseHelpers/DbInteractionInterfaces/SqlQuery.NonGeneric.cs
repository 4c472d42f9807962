/*
 * Holds SQL text and an optional parameter dictionary. It implements ICommand by returning itself,
 * so a raw query fits wherever a command is accepted.
 */
using System;
using System.Collections.Generic;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces
{
    public class SqlQuery : ICommand
    {
        public IDictionary<string, object> Parameters { get; }
        public string Sql { get; }

        /// <summary>
        /// Blank SQL throws here. With this constructor, Parameters stays null.
        /// </summary>
        public SqlQuery(string sql)
        {
            if (string.IsNullOrWhiteSpace(sql)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(sql));
            Sql = sql;
        }
        /// <summary>
        /// Chains to the one-argument constructor, so the blank-SQL check runs before the
        /// dictionary is stored as given.
        /// </summary>
        public SqlQuery(string sql, IDictionary<string, object> parameters) : this(sql)
        {
            Parameters = parameters;
        }

        public SqlQuery GetQuery()
        {
            return this;
        }
    }
}
