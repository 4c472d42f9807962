/*
 * Contract for looking up table information for an entity type, by runtime type or by type
 * argument, with an optional alias.
 */
using System;

namespace SqlGenerator
{
    public interface ITableProvider
    {
        ITable GetTableInfo(Type tableType, string tableAlias = null);
        ITable<TTableType> GetTableInfo<TTableType>(string tableAlias = null) where TTableType : class;
    }
}
