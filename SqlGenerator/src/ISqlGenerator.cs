/*
 * Contract for producing insert and update SQL, plus any setup scripts.
 */
using System.Collections.Generic;

namespace SqlGenerator
{
    public interface ISqlGenerator
    {
        string GenerateInsertSql();
        string GenerateUpdateSql();
        IEnumerable<string> GetSetupScripts();
    }
}
