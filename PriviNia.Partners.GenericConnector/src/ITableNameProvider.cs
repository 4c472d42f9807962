/*
 * Defines a lookup that maps an object name to its table name.
 */
namespace PriviNia.Partners.GenericConnector
{
    public interface ITableNameProvider
    {
        string GetTableName(string objectName);
    }
}
