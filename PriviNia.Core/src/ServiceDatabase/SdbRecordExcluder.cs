/*
 * Records that a service-database object is excluded by adding an ExcludedSdbRecord that pairs the
 * SystemObjectInfo for its entity type with its ServiceDbId.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Threading.Tasks;
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.ServiceDatabase;

public class SdbRecordExcluder : ISdbRecordExcluder
{
    public AccountDbContext Context { get; }

    public SdbRecordExcluder(AccountDbContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(nameof(context));
        }
        Context = context;
    }

    public async Task ExcludeAsync(IServiceDatabaseObject serviceDatabaseObject)
    {
        if (serviceDatabaseObject == null)
        {
            throw new ArgumentNullException(nameof(serviceDatabaseObject));
        }

        var type = ObjectContext.GetObjectType(serviceDatabaseObject.GetType());
        // Matches on the entity type's full name, with any proxy type unwrapped; more than one
        // row with that name throws.
        var systemObjectInfo = await Context.SystemObjectInfos.SingleOrDefaultAsync(i => i.ClrTypeName == type.FullName);

        // A type without a registered SystemObjectInfo cannot be excluded and throws before
        // anything is added.
        if (systemObjectInfo == null)
        {
            throw new InvalidOperationException("Object of type " + type.FullName + " does not have an associated SystemObjectInfo record.");
        }

        var exclusionRecord = new ExcludedSdbRecord()
        {
            SourceSystemObjectInfo_Id = systemObjectInfo.Id,
            SourceSystemObjectPrimaryKey = serviceDatabaseObject.ServiceDbId
        };
        // The record is only added to the context; nothing here saves it, so it reaches the
        // database when the caller saves the context's changes.
        Context.ExcludedSdbRecords.Add(exclusionRecord);
    }
}
