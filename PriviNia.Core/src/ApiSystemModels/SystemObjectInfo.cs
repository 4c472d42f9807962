/*
 * Records the entity types of an Entity Framework context as SystemObjectInfo rows in the account
 * database, cataloguing each mapped table by database, schema, table and CLR type name. SaveTypes
 * does this work once per context type while its static set is alive. SaveTypesWithServiceId
 * resolves a service to its system and then calls SaveTypes. AddPropertyInfoRecords reconciles an
 * object's stored property rows with the mapped properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using EntityFramework.Metadata.Extensions;
using PriviNia.Core.Extensions;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Core.ApiSystemModels
{
	public class SystemObjectInfo
	{
		public int Id { get; set; }
		[ForeignKey("System_Id")]
		public System System { get; set; }
		public int? System_Id { get; set; }
		[Required(AllowEmptyStrings = false)]
		public string Name { get; set; }
		/// <summary>
		/// DatabaseName and TableName together form a unique index, so a table is recorded once per
		/// database. ClrTypeName is unique on its own.
		/// </summary>
		[Index("IX_SystemObjectInfo_DatabaseName_TableName", 1, IsUnique = true)]
		[MaxLength(250)]
		[Required(AllowEmptyStrings = false)]
		public string DatabaseName { get; set; }
		[Required(AllowEmptyStrings = false)]
		public string SchemaName { get; set; }
		[Index("IX_SystemObjectInfo_DatabaseName_TableName", 2, IsUnique = true)]
		[MaxLength(250)]
		[Required(AllowEmptyStrings = false)]
		public string TableName { get; set; }
		[Required(AllowEmptyStrings = false)]
		public bool IsConformedType { get; set; }
		[Index("IX_SystemObjectInfo_ClrTypeName", IsUnique = true)]
		[MaxLength(250)]
		[Required(AllowEmptyStrings = false)]
		public string ClrTypeName { get; set; }
		public virtual ICollection<SystemObjectInfoProperty> Properties { get; set; } = new List<SystemObjectInfoProperty>();

		/// <summary>
		/// Inserts a space before each capital run that does not start a word, turning CustomerId
		/// into "Customer Id" and OrderLineNo into "Order Line No".
		/// </summary>
		protected static Regex CamelCaseToWords = new Regex(@"(\B[A-Z]+?(?=[A-Z][^A-Z])|\B[A-Z]+?(?=[^A-Z]))", RegexOptions.Compiled);
		/// <summary>
		/// Holds the context types whose entity types are already saved, and every caller of
		/// SaveTypes shares it.
		/// </summary>
		internal static readonly HashSet<Type> TypesThatHaveHadTypesSavedToConformed = new HashSet<Type>();

		/// <summary>
		/// Writes one SystemObjectInfo row per DbSet entity type of dbContext. When dbContext is
		/// not an AccountDbContext, systemId must match an existing System, because its Id is read
		/// for every non-conformed row.
		/// </summary>
		public static void SaveTypes(DbContext dbContext, int systemId)
		{
			Type dbContextType = dbContext.GetType();

			if (TypesThatHaveHadTypesSavedToConformed.Contains(dbContextType))
				// If we have already saved types for one instance of the same context type, we don't need to save them again.
				return;

			// Writes always go through a separate account context, whatever the type of dbContext.
			// Automatic change detection is off, which is why existing rows are marked Modified
			// explicitly below.
			AccountDbContext conformedDbContext = new AccountDbContext();
			conformedDbContext.Configuration.AutoDetectChangesEnabled = false;

			var system = conformedDbContext.Systems.Find(systemId);

			// Entity types marked with NotASystemObjectAttribute are skipped.
			foreach (Type systemObjectType in dbContext.GetType().GetDbSetTypes().Where(t => !Attribute.IsDefined(t, typeof(NotASystemObjectAttribute))))
			{
				var systemObjectClrTypeName = systemObjectType.FullName;
				// Reads the table name and schema from the Entity Framework mapping for this type.
				var map = dbContext.Db(systemObjectType);
				// Because && binds tighter than ||, a row matches when table and database name
				// both agree, or when the CLR type name alone agrees. If more than one row
				// matches, SingleOrDefault throws.
				var systemObject = conformedDbContext.SystemObjectInfos.SingleOrDefault(s => s.TableName == map.TableName && s.DatabaseName == dbContext.Database.Connection.Database || s.ClrTypeName == systemObjectClrTypeName);

				if (systemObject == null)//new record
				{
					systemObject = conformedDbContext.SystemObjectInfos.Add(new SystemObjectInfo
					{
						DatabaseName = dbContext.Database.Connection.Database,
						TableName = map.TableName
					});
				}
				else
				{
					conformedDbContext.Entry(systemObject).State = EntityState.Modified;
				}

				// Rows from an account context count as conformed types and get no System link.
				// Rows from any other context are linked to the System found above.
				systemObject.IsConformedType = dbContext is AccountDbContext;
				systemObject.Name = systemObjectType.Name;
				systemObject.SchemaName = map.Schema;
				systemObject.ClrTypeName = systemObjectClrTypeName;
				systemObject.DatabaseName = dbContext.Database.Connection.Database;
				systemObject.TableName = map.TableName;

				if (systemObject.IsConformedType == false)
				{
					systemObject.System_Id = system.Id;
				}
			}

			// One SaveChanges covers every type. The context type is remembered only after the
			// save succeeds, so a failed save is tried again on the next call.
			conformedDbContext.SaveChanges();
			TypesThatHaveHadTypesSavedToConformed.Add(dbContextType);
		}

		/// <summary>
		/// Matches mapped non-navigation properties to the object's existing property rows by Name.
		/// A mapped property with no match becomes a new row with a generated display name. An
		/// existing row that no mapped property matched is removed from the collection. Changes are
		/// made only to the in-memory collection here.
		/// </summary>
		private static void AddPropertyInfoRecords(SystemObjectInfo systemObject, EntityFramework.Metadata.IEntityMap db)
		{
			var properties = systemObject.Properties;
			// Takes a snapshot of the rows before any change, so rows added below do not affect
			// the matching or the removal pass.
			var propertyArray = properties.ToArray();
			var propertiesSent = new List<SystemObjectInfoProperty>();
			var newProps = new List<SystemObjectInfoProperty>();

			foreach (var property in db.Properties.Where(p => p.IsNavigationProperty == false))
			{
				var newProp = propertyArray.SingleOrDefault(s => s.Name == property.PropertyName);
				if (newProp == null)
				{
					newProp = new SystemObjectInfoProperty
					{
						Name = property.PropertyName,
						SystemObjectInfo = systemObject,
						SystemObjectInfo_Id = systemObject.Id,
						ClrColumnType = property.Type.ToString(),
						ColumnName = property.ColumnName,
						DisplayName = CamelCaseToWords.Replace(property.PropertyName, " $1"),
						IsPrimaryKey = property.IsPk,
						IsForeignKey = property.IsFk,
						IsNavigationProperty = property.IsNavigationProperty,
						NavigationPropertyName = property.NavigationPropertyName,
						NavigationPropertyClrType = property.NavigationProperty?.Type.ToString()
					};

					newProps.Add(newProp);
				}
				else
					// Just keep track of which ones were found, since the system is 
					// supposed to be the only one posting this data, so that we can
					// compare the old properties and delete any missing ones.
					propertiesSent.Add(newProp);
			}

			foreach (var newProp in newProps)
			{
				properties.Add(newProp);
			}

			// Remove any old properties on the object that don't exist in 
			// the system object anymore (might have come from defaults, or 
			// the person just changed their DB)
			foreach (var oldProp in propertyArray.Except(propertiesSent))
			{
				properties.Remove(oldProp);
			}
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException when no service has serviceId. Otherwise it saves
		/// types against that service's SystemId.
		/// </summary>
		public static void SaveTypesWithServiceId(DbContext dbContext, int serviceId)
		{
			var service = new AccountDbContext().Services.Include(s => s.System).SingleOrDefault(s => s.Id == serviceId);
			if (service == null)
				throw new ArgumentOutOfRangeException(nameof(serviceId), "The specified service ID doesn't exist.");

			SaveTypes(dbContext, service.SystemId);
		}
	}
}
