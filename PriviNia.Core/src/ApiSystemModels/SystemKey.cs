/*
 * Records that an object in one data store corresponds to an object in another. Each side is
 * stored as a SystemObjectInfo type record plus an integer primary key, alongside an organization
 * id, in rows of AccountDbContext.SystemKeys. SaveSystemKey writes a row that links a service
 * database object to a conformed object. The FindObject overloads read a row back in either
 * direction by matching CLR full type names and one primary key, then load the other side with
 * DbSet.Find. Each method creates its own AccountDbContext when none is passed, and the lookups
 * return null rather than throwing when zero or several rows match.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using EntityFramework.Metadata.Extensions;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Core.ApiSystemModels
{
	public class SystemKey
	{
		[Key]
		public int Id { get; set; }

		[ForeignKey("SourceSystemObjectInfo_Id")]
		public SystemObjectInfo SourceSystemObjectInfo { get; set; }

		/// <summary>
		/// The five indexed columns form one unique clustered index, ordered OrganizationId, source
		/// info, target info, source key, target key, so a given pair of objects can be mapped only
		/// once per organization.
		/// </summary>
		[Index("IX_SystemObjectMap_UniqueMap", 2, IsClustered = true, IsUnique = true)]
		public int SourceSystemObjectInfo_Id { get; set; }

		[Index("IX_SystemObjectMap_UniqueMap", 4, IsClustered = true, IsUnique = true)]
		public int SourceSystemObjectPrimaryKey { get; set; }

		[ForeignKey("TargetSystemObjectInfo_Id")]
		public SystemObjectInfo TargetSystemObjectInfo { get; set; }

		[Index("IX_SystemObjectMap_UniqueMap", 3, IsClustered = true, IsUnique = true)]
		public int TargetSystemObjectInfo_Id { get; set; }

		[Index("IX_SystemObjectMap_UniqueMap", 5, IsClustered = true, IsUnique = true)]
		public int TargetSystemObjectPrimaryKey { get; set; }

		[Index("IX_SystemObjectMap_UniqueMap", 1, IsClustered = true, IsUnique = true)]
		public int OrganizationId { get; set; }

		public DateTime ConformedModifiedUtc { get; set; }

		/// <summary>
		/// Attempts to find an object that maps to this service database object
		/// </summary>
		/// <typeparam name="TConformed"></typeparam>
		/// <param name="serviceDatabaseObject"></param>
		/// <param name="conformedContext"></param>
		/// <param name="targetContext"></param>
		/// <returns></returns>
		internal static TConformed FindObject<TConformed>(IServiceDatabaseObject serviceDatabaseObject, AccountDbContext conformedContext = null, DbContext targetContext = null) where TConformed : ConformedBase
		{
			// Delegates to the non-generic overload, using the object's runtime type as the
			// source, TConformed as the target and ServiceDbId as the source key. A null result
			// casts to null.
			return (TConformed) FindObject(serviceDatabaseObject.GetType(), typeof (TConformed), serviceDatabaseObject.ServiceDbId, conformedContext, targetContext);
		}

		internal static TSdbObject FindObject<TSdbObject>(ConformedBase conformedObject, AccountDbContext conformedContext = null, DbContext serviceDatabaseContext = null) where TSdbObject : class, IServiceDatabaseObject
		{
			if (conformedObject == null) throw new ArgumentNullException(nameof(conformedObject));

			// A context created here is used only for this lookup.
			conformedContext = conformedContext ?? new AccountDbContext();
			var sourceObjectType = typeof (TSdbObject);
			// Entity Framework change-tracking proxies have generated subclass types, so
			// GetObjectType maps a proxy back to its entity type. Without this, FullName would be
			// the proxy's name and no key row would match.
			var conformedObjectType = ObjectContext.GetObjectType(conformedObject.GetType()) ?? conformedObject.GetType();
			serviceDatabaseContext = serviceDatabaseContext ?? sourceObjectType.GetContextForType();
			var sourceObjectSet = serviceDatabaseContext.Set(sourceObjectType);
			var sourceObjectTypeFullName = sourceObjectType.FullName;
			var targetObjectTypeFullName = conformedObjectType.FullName;
			try
			{
				// This is the reverse lookup: it matches the conformed Id against
				// TargetSystemObjectPrimaryKey and loads the source row. For a conformed object
				// with Id 42 and a key row with target key 42 and source key 7, it returns the
				// service database row whose key is 7. Single throws when there are no rows or
				// more than one, and the catch turns that into null.
				var systemKey = conformedContext.SystemKeys.Single(k => k.SourceSystemObjectInfo.ClrTypeName == sourceObjectTypeFullName 
				&& k.TargetSystemObjectInfo.ClrTypeName == targetObjectTypeFullName
				&& k.TargetSystemObjectPrimaryKey == conformedObject.Id);
				return (TSdbObject)sourceObjectSet.Find(systemKey.SourceSystemObjectPrimaryKey);
			}
			catch (InvalidOperationException)
			{
				return null;
			}
		}

		/// <summary>
		/// This is the forward direction: sourceObjectId is matched against
		/// SourceSystemObjectPrimaryKey, and the target row is loaded from targetContext or from
		/// the context resolved for targetType. No match or several matches yield null, and Find
		/// also yields null when the mapped row no longer exists.
		/// </summary>
		internal static object FindObject(Type sourceType, Type targetType, int sourceObjectId , AccountDbContext conformedContext = null, DbContext targetContext = null)
		{
			conformedContext = conformedContext ?? new AccountDbContext();
			var targetObjectSet = (targetContext ?? targetType.GetContextForType()).Set(targetType);
			var sourceObjectTypeFullName = sourceType.FullName;
			var targetObjectTypeFullName = targetType.FullName;
			try
			{
				var systemKey = conformedContext.SystemKeys.Single(k => k.SourceSystemObjectInfo.ClrTypeName == sourceObjectTypeFullName 
				&& k.TargetSystemObjectInfo.ClrTypeName == targetObjectTypeFullName
				&& k.SourceSystemObjectPrimaryKey == sourceObjectId);
				return targetObjectSet.Find(systemKey.TargetSystemObjectPrimaryKey);
			}
			catch (InvalidOperationException)
			{
				return null;
			}
		}

		/// <summary>
		/// Creates a SystemKey for a given SDB object and target ConformedDbModel. Both the Source
		/// object and target object must be saved BEFORE this model is saved, else this will fail due ot FK constraint.
		/// </summary>
		/// <param name="sourceObject"></param>
		/// <param name="targetConformedObject"></param>
		/// <param name="conformedContext"></param>
		public static void SaveSystemKey(object sourceObject, ConformedBase targetConformedObject, AccountDbContext conformedContext = null)
		{
			// Remembers whether this call created the context, because only then does it save. A
			// caller that passes its own context must call SaveChanges itself.
			var createdContext = conformedContext == null;
			conformedContext = conformedContext ?? new AccountDbContext();
			var sourceObjectType = sourceObject.GetType();
			var sourceObjectContext = sourceObjectType.GetContextForType();
			sourceObjectContext.Set(sourceObjectType);
			string primaryKeyProperty;
			try
			{
				// Reads the Entity Framework mapping for the source type. Single throws for
				// composite or missing keys, and the exception is rethrown with a clearer message.
				primaryKeyProperty = sourceObjectContext.Db(sourceObjectType).Pks.Single().PropertyName;
			}
			catch (InvalidOperationException e)
			{
				throw new InvalidOperationException("Source object must have a context with exactly one primary key", e);
			}

			// The key value is cast to int, so the source entity's single key must be an int.
			var sourceObjectPropertyValue = (int)sourceObject.GetPropValue(primaryKeyProperty);


			// Setup the systemkey
			var sourceObjectTypeFullName = sourceObjectType.FullName;
			// Unwraps a proxy type as FindObject does, so the name matches the registered entity
			// type.
			var conformedObjectTypeFullName = ObjectContext.GetObjectType(targetConformedObject.GetType()).FullName;
			// Both types must be registered exactly once by full name in SystemObjectInfos, or
			// Single throws. Unlike FindObject, this method does not catch that exception.
			var sourceObjectInfo = conformedContext.SystemObjectInfos.Single(i => i.ClrTypeName == sourceObjectTypeFullName);
			var conformedObjectInfo = conformedContext.SystemObjectInfos.Single(i => i.ClrTypeName == conformedObjectTypeFullName);
			var systemKey = new SystemKey()
			                {
			                    SourceSystemObjectInfo = sourceObjectInfo,    
			                    TargetSystemObjectInfo = conformedObjectInfo,
				                SourceSystemObjectPrimaryKey = sourceObjectPropertyValue,
			                    TargetSystemObjectPrimaryKey = targetConformedObject.Id
			                };
			conformedContext.SystemKeys.Add(systemKey);
			if (createdContext)
			{
				conformedContext.SaveChanges();
			}
		}
	}
}
