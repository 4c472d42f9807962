using System;

namespace PriviNia.Core.ServiceDatabase
{
	/// <summary>
	/// Implementers carry both service-only ids and fields shared with conformed records.
	/// </summary>
	public interface IServiceDatabaseObject
	{
		#region service fields

		/// <summary>
		/// Primary key of the service database record.
		/// </summary>
		int ServiceDbId { get; set; }

		/// <summary>
		/// This is the original conformed database object. This could also be obtained by walking the audit db tables
		/// based on the ServiceDbId which is the primary key but the audit db schema is optimized in a way more useful for
		/// re-constructing what the latest data for a given uploader is heading to - but is not as suited for the reverse,
		/// which is constructing a record set to download.
		/// </summary>
		int? OriginalConformedObjectId { get; set; }

		#endregion

		#region service and conformed fields

		/// <summary>
		/// Shared with conformed records.
		/// </summary>
		int OrganizationId { get; set; }

		DateTime CreatedUtc { get; set; }

		DateTime ModifiedUtc { get; set; }

		#endregion
	}

	/// <summary>
	/// The optional context parameters default to null, so a caller without a context passes none.
	/// </summary>
	public interface IConformedObjectProvider
	{
		/// <summary>
		/// TConformed must derive from ConformedBase.
		/// </summary>
		TConformed FindConformedObject<TConformed>(IServiceDatabaseObject serviceDatabaseObject, AccountDbContext context = null, System.Data.Entity.DbContext targetContext = null)
			where TConformed : ConformedDbModels.ConformedBase;

		object FindConformedObject(Type serviceDatabaseType, Type conformedType,
			int sourceObjectId, AccountDbContext context = null);
	}

	/// <summary>
	/// TSdbObject must be a reference type that implements IServiceDatabaseObject.
	/// </summary>
	public interface IServiceDatabaseObjectProvider
	{
		TSdbObject FindServiceDatabaseObject<TSdbObject>(ConformedDbModels.ConformedBase conformedObject, AccountDbContext conformedContext = null, System.Data.Entity.DbContext serviceDatabaseContext = null)
			where TSdbObject : class, IServiceDatabaseObject;
	}

	public interface ISdbRecordExcluder
	{
		System.Threading.Tasks.Task ExcludeAsync(IServiceDatabaseObject serviceDatabaseObject);
	}

	/// <summary>
	/// There are two lookups: by runtime type and generic.
	/// </summary>
	public interface IServiceDatabaseLinkReader
	{
		/// <summary>
		/// Finds the object of the requested type that is linked to the given one.
		/// </summary>
		System.Threading.Tasks.Task<IServiceDatabaseObject> FindLinkedObjectAsync(IServiceDatabaseObject serviceDatabaseObject, Type serviceDatabaseTypeToFind);

		System.Threading.Tasks.Task<TFound> FindLinkedObjectAsync<TFound>(IServiceDatabaseObject serviceDatabaseObject) where TFound : IServiceDatabaseObject;
	}

	/// <summary>
	/// Links two service database objects.
	/// </summary>
	public interface IServiceDatabaseLinkWriter
	{
		System.Threading.Tasks.Task LinkAsync(IServiceDatabaseObject serviceDatabaseObject, IServiceDatabaseObject serviceDatabaseObject2);
	}
}
