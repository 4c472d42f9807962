/*
 * SQL Server connection settings; adds nothing to the inherited ConnectionString members.
 */
namespace PriviNia.Core.ConfigModels.Connections
{
    public class SQLServerConnectionConfig : ConnectionString
    {
    }
}
