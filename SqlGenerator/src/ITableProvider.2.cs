/*
 * Supplies table metadata for an entity type, optionally under a table alias, in either untyped or
 * generic form.
 */
using System;

namespace SqlGenerator
{
    public interface ITableProvider
    {
        ITable GetTableInfo(Type entityType, string tableAlias = null);
        ITable<TEntity> GetTableInfo<TEntity>(string tableAlias = null) where TEntity : class;
    }
}
