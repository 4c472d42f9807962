/*
 * Finds the service-database object of a given type for a conformed object by passing the call and
 * both optional contexts unchanged to SystemKey.FindObject.
 */
using System.Data.Entity;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ServiceDatabase;

public class SystemKeyServiceDatabaseObjectProvider : IServiceDatabaseObjectProvider
{
    public TSdbObject FindServiceDatabaseObject<TSdbObject>(ConformedBase conformedObject, AccountDbContext conformedContext = null, DbContext serviceDatabaseContext = null) where TSdbObject : class, IServiceDatabaseObject
    {
        return SystemKey.FindObject<TSdbObject>(conformedObject, conformedContext, serviceDatabaseContext);
    }
}
