/*
 * Links objects stored in service databases by writing rows to ServiceDatabaseSystemKeys in the
 * account context, each naming both objects by SystemObjectInfo id and ServiceDbId. LinkAsync
 * writes a row in each direction. FindLinkedObjectAsync reads one row and loads the linked entity
 * from the target type's own context. GetLinkedObjectsListAsync returns the id pairs for one
 * organization. Every path maps an entity type to its SystemObjectInfo through
 * GetSystemObjectInfoForServiceDatabaseObject, matching on table and database name.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Threading.Tasks;
using EntityFramework.Metadata.Extensions;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;

namespace PriviNia.Core.ServiceDatabase;

public class ServiceDatabaseLinkReaderAndWriter : IServiceDatabaseLinkWriter, IServiceDatabaseLinkReader
{
    public AccountDbContext ConformedContext { get; }


    public ServiceDatabaseLinkReaderAndWriter(AccountDbContext conformedContext)
    {
        ConformedContext = conformedContext ?? throw new ArgumentNullException(nameof(conformedContext));
    }

    /// <summary>
    /// Writes the link both ways so a lookup from either object finds the other; each row is
    /// inserted only when missing, so repeating the call adds nothing. The raw SQL runs at once
    /// rather than waiting for the context to be saved.
    /// </summary>
    public async Task LinkAsync(IServiceDatabaseObject serviceDatabaseObject, IServiceDatabaseObject serviceDatabaseObject2)
    {
        CheckForValidServiceDatabaseObject(serviceDatabaseObject);
        CheckForValidServiceDatabaseObject(serviceDatabaseObject2);
        if (serviceDatabaseObject.OrganizationId != serviceDatabaseObject2.OrganizationId)
        {
            throw new InvalidOperationException("You cannot link objects from two different organizations.");
        }
        var objectOneType = serviceDatabaseObject.GetType();
        var oneInfo = GetSystemObjectInfoForServiceDatabaseObject(objectOneType);

        var objectTwoType = serviceDatabaseObject2.GetType();
        var twoInfo = GetSystemObjectInfoForServiceDatabaseObject(objectTwoType);

        // Equal ids mean both objects map to the same table, so two objects of one type cannot be
        // linked.
        if (oneInfo.Id == twoInfo.Id)
        {
            throw new InvalidOperationException("Can't link an object to the same object of another type!");
        }

        if (!ConformedContext.ServiceDatabaseSystemKeys.Any(sk => sk.ObjectOneInfo_Id == oneInfo.Id && sk.ObjectOneServiceDbId == serviceDatabaseObject.ServiceDbId && sk.ObjectTwoInfo_Id == twoInfo.Id && sk.ObjectTwoServiceDbId == serviceDatabaseObject2.ServiceDbId))
        {
            // Both rows carry the first object's organization id, which the earlier check made
            // equal to the second's.
            await ConformedContext.Database
                .ExecuteSqlCommandAsync("INSERT ServiceDatabaseSystemKeys (ObjectOneInfo_Id, ObjectOneServiceDbId, ObjectTwoInfo_Id, ObjectTwoServiceDbId, OrganizationId) VALUES ({0}, {1}, {2}, {3}, {4})",
                    oneInfo.Id, serviceDatabaseObject.ServiceDbId, twoInfo.Id, serviceDatabaseObject2.ServiceDbId, serviceDatabaseObject.OrganizationId);
        }

        if (!ConformedContext.ServiceDatabaseSystemKeys.Any(sk => sk.ObjectOneInfo_Id == twoInfo.Id && sk.ObjectOneServiceDbId == serviceDatabaseObject2.ServiceDbId && sk.ObjectTwoInfo_Id == oneInfo.Id && sk.ObjectTwoServiceDbId == serviceDatabaseObject.ServiceDbId))
        {
            await ConformedContext.Database
                .ExecuteSqlCommandAsync("INSERT ServiceDatabaseSystemKeys (ObjectOneInfo_Id, ObjectOneServiceDbId, ObjectTwoInfo_Id, ObjectTwoServiceDbId, OrganizationId) VALUES ({0}, {1}, {2}, {3}, {4})",
                    twoInfo.Id, serviceDatabaseObject2.ServiceDbId, oneInfo.Id, serviceDatabaseObject.ServiceDbId, serviceDatabaseObject.OrganizationId);
        }
    }

    /// <summary>
    /// Rejects null objects, unsaved ones with a ServiceDbId of 0, and ones whose OrganizationId is
    /// 0.
    /// </summary>
    private void CheckForValidServiceDatabaseObject(IServiceDatabaseObject sdbObject)
    {
        if (sdbObject == null)
        {
            throw new ArgumentNullException(nameof(sdbObject));
        }
        var context = sdbObject.GetType().GetContextForType();
        if (sdbObject.ServiceDbId == 0)
        {
            throw new ArgumentException("Provided SDB object has not yet been saved to a service database.");
        }
        if (sdbObject.OrganizationId == 0)
        {
            throw new ArgumentException("Provided SDB object is saved to the database, but for some reason without a valid organization associated to it.");
        }
    }

    private SystemObjectInfo GetSystemObjectInfoForServiceDatabaseObject(Type sdbObjectType)
    {
        // Proxy types are unwrapped first so the metadata lookup sees the mapped entity type.
        sdbObjectType = ObjectContext.GetObjectType(sdbObjectType);
        var context = sdbObjectType.GetContextForType();
        var objectOneMetadata = context.Db(sdbObjectType);
        // Matches on the mapped table name and on the name of the database the type's context
        // connects to; more than one match throws.
        var oneInfo = ConformedContext.SystemObjectInfos.SingleOrDefault(s => s.TableName == objectOneMetadata.TableName && s.DatabaseName == context.Database.Connection.Database);
        if (oneInfo == null)
        {
            throw new InvalidOperationException($"Can't get the SystemObjectInfo for type {sdbObjectType} - not found in the database.");
        }
        return oneInfo;
    }

    public async Task<IServiceDatabaseObject> FindLinkedObjectAsync(IServiceDatabaseObject serviceDatabaseObject, Type serviceDatabaseTypeToFind)
    {
        CheckForValidServiceDatabaseObject(serviceDatabaseObject);
        var context = serviceDatabaseTypeToFind.GetContextForType();

        var oneInfo = GetSystemObjectInfoForServiceDatabaseObject(serviceDatabaseObject.GetType());
        var twoInfo = GetSystemObjectInfoForServiceDatabaseObject(serviceDatabaseTypeToFind);

        // Only the first object's side of the pair is fixed, so an object linked to two objects of
        // the target type throws here. No link gives null.
        var key = ConformedContext.ServiceDatabaseSystemKeys.SingleOrDefault(sk => sk.ObjectOneInfo_Id == oneInfo.Id && sk.ObjectOneServiceDbId == serviceDatabaseObject.ServiceDbId && sk.ObjectTwoInfo_Id == twoInfo.Id);
        if (key == null)
        {
            return null;
        }

        // Loads by primary key from the context for the target type; Find gives null if that row
        // no longer exists.
        return (IServiceDatabaseObject) context.Set(serviceDatabaseTypeToFind).Find(key.ObjectTwoServiceDbId);
    }

    public HashSet<Tuple<int, int>> GetLinkedObjectsListAsync(int orgId, Type serviceDatabaseType1, Type serviceDatabaseType2)
    {
        var oneInfo = GetSystemObjectInfoForServiceDatabaseObject(serviceDatabaseType1);
        var twoInfo = GetSystemObjectInfoForServiceDatabaseObject(serviceDatabaseType2);

        // Reads links in the type1-to-type2 direction only; because links are written both ways,
        // swapping the types gives the same pairs reversed. The query is materialized before
        // tuples are built in memory, and the set drops duplicate pairs by value.
        var objectTupleList = ConformedContext.ServiceDatabaseSystemKeys.Where(sk =>
            sk.OrganizationId == orgId
            && sk.ObjectOneInfo_Id == oneInfo.Id
            && sk.ObjectTwoInfo_Id == twoInfo.Id
        ).ToArray().Select(c => new Tuple<int, int>(c.ObjectOneServiceDbId, c.ObjectTwoServiceDbId)).Select(x => x);

        return new HashSet<Tuple<int, int>>(objectTupleList);
    }

    public async Task<TFound> FindLinkedObjectAsync<TFound>(IServiceDatabaseObject serviceDatabaseObject) where TFound : IServiceDatabaseObject
    {
        // Casts the untyped result, which is null when no link exists.
        return (TFound) await FindLinkedObjectAsync(serviceDatabaseObject, typeof(TFound));
    }
}
