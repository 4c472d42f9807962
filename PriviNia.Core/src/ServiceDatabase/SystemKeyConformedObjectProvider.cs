/*
 * Finds conformed objects for service-database objects by handing each call straight to the
 * matching SystemKey.FindObject overload, passing null contexts on unchanged.
 */
using System;
using System.Data.Entity;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ServiceDatabase;

public class SystemKeyConformedObjectProvider : IConformedObjectProvider
{
    public TConformed FindConformedObject<TConformed>(IServiceDatabaseObject serviceDatabaseObject, AccountDbContext context = null, DbContext targetContext = null) where TConformed : ConformedBase
    {
        return SystemKey.FindObject<TConformed>(serviceDatabaseObject, context, targetContext);
    }

    /// <summary>
    /// The untyped overload identifies the source by its type and id instead of by an object
    /// instance.
    /// </summary>
    public object FindConformedObject(Type serviceDatabaseType, Type conformedType, int sourceObjectId, AccountDbContext context = null)
    {
        return SystemKey.FindObject(serviceDatabaseType, conformedType, sourceObjectId, context);
    }
}
