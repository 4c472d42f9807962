/*
 * Declares the two directions data can move between the conformed store and the service database.
 */
using System.Data.SqlClient;


using PriviNia.Core;
using PriviNia.Partners.GenericConnector.CacheWriters;

namespace PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators
{
    public enum Direction { ConformedToServiceDatabase, ServiceDatabaseToConformed }
}
