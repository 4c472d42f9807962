/*
 * Contract for a temporary table of TDestination rows: its typed table description and the setup
 * scripts it needs.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SqlGenerator.TempTables
{
    public interface ITempTable<TDestination> where TDestination : class
    {
        ITable<TDestination> Table { get; }
        IEnumerable<string> GetSetupScripts();
    }
}
