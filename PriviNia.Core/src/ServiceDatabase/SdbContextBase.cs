/*
 * Provides an Entity Framework context base that resolves its connection string from either a full
 * string or a configured prefix plus a database name, builds SQL Server trigger scripts and event
 * names from its DbSet entity types, and encrypts string properties marked Encrypted. A save first
 * encrypts the pending Added and Modified entities, then writes them through the base DbContext,
 * then decrypts them. If the save fails, the plain values are restored and the exception is
 * rethrown. Entities loaded by queries are decrypted as they are materialized. When encryption is
 * switched off at construction, the service stays null and every encrypt, decrypt and restore call
 * returns at once.
 */
namespace PriviNia.Core.ServiceDatabase
{
    using GnetLogger;
    using PriviNia.Core.Extensions;
    using PriviNia.Core.Plugins.EventProcessor;
    using PriviNia.Core.RecordProcessor;
    using EventType = PriviNia.Core.Plugins.EventProcessor.EventType;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations;
    using System.Linq;
    using System.Configuration;
    using System.Collections.Generic;
    using System.Reflection;
    using EntityFramework.Metadata.Extensions;
    using System.Threading;
    using System.Threading.Tasks;

    public abstract partial class SdbContextBase : DbContext
    {
        /// <summary>
        /// Encryption defaults to on for contexts built through this overload.
        /// </summary>
        protected SdbContextBase(string databaseNameOrConnectionString)
                                                           : this(databaseNameOrConnectionString, true)
        {
        }

        /// <summary>
        /// The connection string is resolved before the base DbContext is built, so a missing
        /// configured prefix throws here. The context hooks materialization and creates the service
        /// only when the flag is true; otherwise EncryptionService stays null and encrypted columns
        /// are read and written exactly as stored.
        /// </summary>
        protected SdbContextBase(string databaseNameOrConnectionString, bool addEncryptionDecryptionServices)
            : base(GetConnectionString(databaseNameOrConnectionString))
        {
            if (addEncryptionDecryptionServices)
            {
                ((IObjectContextAdapter)this).ObjectContext.ObjectMaterialized += ObjectMaterialized;
                this.EncryptionService = new EncryptionService();
            }
        }

        /// <summary>
        /// Null when encryption was switched off; the encrypt, decrypt and restore helpers check
        /// this before doing anything.
        /// </summary>
        private EncryptionService EncryptionService { get; }

        /// <summary>
        /// A value that parses as a connection string is used whole. Anything else, such as a bare
        /// database name with no key=value pair, is appended to the configured
        /// PartialConnectionString, so that configured value must end at the point where a database
        /// name completes it.
        /// </summary>
        private static string GetConnectionString(string databaseNameOrConnectionString)
        {
            if (IsValidConnectionString(databaseNameOrConnectionString))
            {
                return databaseNameOrConnectionString;
            }

            var partialConnectionString = ConfigurationManager.ConnectionStrings["PartialConnectionString"]?.ConnectionString;
            if (string.IsNullOrWhiteSpace(partialConnectionString))
            {
                throw new InvalidOperationException("The partial connection string is not present in the configuration.");
            }

            return partialConnectionString + databaseNameOrConnectionString;
        }

        /// <summary>
        /// This checks only the syntax, by letting DbConnectionStringBuilder parse the text; no
        /// connection is opened, and any parse exception yields false.
        /// </summary>
        protected static bool IsValidConnectionString(string connectionString)
        {
            try
            {
                var csb = new DbConnectionStringBuilder();
                csb.ConnectionString = connectionString;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns one script per DbSet entity type whose Pks holds exactly one column; types with
        /// composite keys get no trigger. The scripts are only built here, not run. For a table
        /// Orders keyed by Id, the trigger is named Orders_SystemKeyRemove and removes the
        /// BelvaLin.dbo.SystemKeys rows whose SourceSystemObjectPrimaryKey equals a deleted Id and
        /// whose info row names this table and the current database.
        /// </summary>
        public string[] GetSystemKeyDeleteTriggers()
        {
            // Each script first drops any existing trigger of the same name, so it can be rerun.
            // CREATE TRIGGER is wrapped in sp_executesql because SQL Server requires that
            // statement to start its own batch. Inside the trigger, the table name is looked up
            // from sys.triggers via @@PROCID rather than taken from the generated text.
            return this.GetDbSetTypes().Select(t => this.Db(t))
                                               .Where(table => table.Pks.Length == 1)
                                               .Select(table => new
                                               {
                                                   table = table,
                                                   tableName = table.TableName
                                               })
                                               .Select(a => new
                                               {
                                                   mq = a,
                                                   primaryKeyColumnName = a.table.Pks.Single().ColumnName
                                               })
                                               .Select(a => new
                                               {
                                                   mt = a,
                                                   triggerName = a.mq.tableName + "_SystemKeyRemove"
                                               })
                                               .Select(a => $@"
IF EXISTS (select * from sys.objects where type = 'TR' and name = '{a.triggerName}')
BEGIN
    DROP TRIGGER [dbo].[{a.triggerName}]
END

EXEC dbo.sp_executesql @statement = N'
    CREATE TRIGGER [dbo].[{a.triggerName}]
       ON [dbo].[{a.mt.mq.tableName}]
       AFTER DELETE
    AS 
    BEGIN
	    SET NOCOUNT ON;

	    declare @DatabaseName nvarchar(128) = DB_NAME()
        declare @TableName sysname
        select @tablename = object_name(parent_id) 
        from sys.triggers where object_id = @@PROCID

        DELETE sk FROM BelvaLin.dbo.SystemKeys sk
	    INNER JOIN deleted d ON d.{a.mt.primaryKeyColumnName} = sk.SourceSystemObjectPrimaryKey
	    INNER JOIN BelvaLin.dbo.SystemObjectInfoes info ON info.Id = sk.SourceSystemObjectInfo_Id AND 
										             info.TableName = @tablename AND
										             info.DatabaseName = @DatabaseName
    END'").ToArray();

        }

        /// <summary>
        /// Concatenates the scripts that GetEventTrigger yields for each event, in the order
        /// returned by GetAllEvents.
        /// </summary>
        public virtual string[] GetEventTriggers()
        {
            return GetAllEvents().Select(GetEventTrigger)
                                 .SelectMany(t => t)
                                 .ToArray();
        }

        /// <summary>
        /// The order Created, Deleted, Updated fixes the order of the generated triggers and event
        /// names.
        /// </summary>
        public static EventType[] GetAllEvents()
        {
            return new[] { EventType.Created, EventType.Deleted, EventType.Updated };
        }

        /// <summary>
        /// Maps an event to the DML keyword of its trigger; any other EventType value throws
        /// ArgumentException.
        /// </summary>
        private string GetSqlWord(EventType eventType)
        {
            switch (eventType)
            {
                case EventType.Created:
                    return "INSERT";

                case EventType.Updated:
                    return "UPDATE";

                case EventType.Deleted:
                    return "DELETE";

                default:
                    throw new ArgumentException($"Event {eventType} not supported.");
            }
        }

        /// <summary>
        /// Only DbSet entity types carrying EventableAttribute take part in event triggers and
        /// names; subclasses may override this to change the set.
        /// </summary>
        protected virtual IEnumerable<Type> GetEventableTypes()
        {
            return this.GetDbSetTypes().Where(t => Attribute.IsDefined(t, typeof(EventableAttribute)));
        }

        protected virtual string GetSystemName()
        {
            // Returns null when the context's assembly has no VelrilinSystemAttribute.
            return GetType().Assembly.GetCustomAttribute<VelrilinSystemAttribute>()?.Name;
        }

        /// <summary>
        /// Names are grouped by event and all use the fixed prefix Conformed. With two eventable
        /// types the result holds six names: the first two for Created, then two for Deleted, then
        /// two for Updated. The sequence is lazy, so the eventable types are queried again for each
        /// event on every enumeration.
        /// </summary>
        public IEnumerable<string> GetEventableNames()
        {
            return GetAllEvents().Select(e => GetEventableTypes().Select(t => EventHelpers.EventName("Conformed", t, e)))
                                 .SelectMany(t => t);
        }

        /// <summary>
        /// Saves all changes made in the class that inherits from this class to the database.
        /// When entities have properties marked with the Encrypted attribute, the values are
        /// encrypted before saving and decrypted after saving so the values return to normal.
        /// </summary>
        /// <returns>The number of state entries written to the database.</returns>
        public override int SaveChanges()
        {
            ((IObjectContextAdapter)this).ObjectContext.DetectChanges();
            // DetectChanges runs first so that properties edited without change notification are
            // counted as Modified. The entries are copied into a list because a successful save
            // moves them to Unchanged, after which the state query would no longer find them for
            // decryption. Relationship entries are dropped because they carry no entity object.
            var pendingEntities = ((IObjectContextAdapter)this).ObjectContext.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified)
                                                                                                                                       .Where(en => !en.IsRelationship)
                                                                                                                                       .ToList();
            foreach (var pendingEntity in pendingEntities)
            {
                // Ciphertext replaces the plain text on the entity itself, so the base save writes
                // encrypted values.
                EncryptEntity(pendingEntity.Entity);
            }

            // If the save throws, the entities get their plain values back before the exception
            // is rethrown.
            int result;
            try
            {
                result = base.SaveChanges();
            }
            catch
            {
                foreach (var pendingEntity in pendingEntities)
                {
                    // RestoreEntity sets the plain text back as the current value without touching
                    // the tracked originals, so the entities stay pending and a retry encrypts
                    // them again.
                    RestoreEntity(pendingEntity.Entity);
                }

                throw;
            }

            foreach (var pendingEntity in pendingEntities)
            {
                // After a successful save, the plain text becomes the tracked original value, the
                // same way materialized entities are handled.
                DecryptEntity(pendingEntity.Entity);
            }

            return result;
        }

        /// <summary>
        /// Asynchronously saves all changes made in the class that inherits from this class to the database.
        /// When entities have properties marked with the Encrypted attribute, the values are
        /// encrypted before saving and decrypted after saving so the values return to normal.
        /// </summary>
        /// <returns>A task that represents the asynchronous save operation. 
        /// The task result contains the number of state entries written to the database.</returns>
        public async override Task<int> SaveChangesAsync(CancellationToken cancellationToken)
        {
            ((IObjectContextAdapter)this).ObjectContext.DetectChanges();
            // The list must be captured before awaiting, because the save changes the entry
            // states.
            var pendingEntities = ((IObjectContextAdapter)this).ObjectContext.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified)
                                                                                                                                       .Where(en => !en.IsRelationship)
                                                                                                                                       .ToList();

            foreach (var pendingEntity in pendingEntities)
            {
                EncryptEntity(pendingEntity.Entity);
            }

            // A failed or cancelled save restores the plain values, exactly as in the synchronous
            // version.
            int result;
            try
            {
                result = await base.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                foreach (var pendingEntity in pendingEntities)
                {
                    RestoreEntity(pendingEntity.Entity);
                }

                throw;
            }

            foreach (var pendingEntity in pendingEntities)
            {
                DecryptEntity(pendingEntity.Entity);
            }

            return result;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Precision settings from PrecisionAttribute are added to the model builder before the
            // base implementation is called.
            PrecisionAttribute.ConfigureModelBuilder(modelBuilder);
            base.OnModelCreating(modelBuilder);
        }

        private void ObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
            // Runs for each entity a query materializes, but only if the handler was attached in
            // the constructor.
            DecryptEntity(e.Entity);
        }

        private void RestoreEntity(object entity)
        {
            if (this.EncryptionService == null)
            {
                return;
            }

            // Matches string properties carrying Encrypted, inherited attributes included; null
            // and empty values are left untouched.
            foreach (var entityProperty in entity.GetType().GetProperties()
                                                 .Where(p => p.PropertyType == typeof(string) && p.GetCustomAttributes(typeof(Encrypted), true).Any()))
            {
                var text = entityProperty.GetValue(entity) as string;
                if (!string.IsNullOrEmpty(text))
                {
                    // Direct assignment makes the entity's current value plain text again.
                    entityProperty.SetValue(entity, this.EncryptionService.Decrypt(text));
                }
            }
        }

        private void EncryptEntity(object entity)
        {
            if (this.EncryptionService == null)
            {
                return;
            }

            // This selects the same property set as RestoreEntity: the inner Any ignores the
            // attribute instance and only tests that the property is a string, so a non-string
            // property marked Encrypted is skipped.
            var entityProperties = entity.GetType()
                                         .GetProperties()
                                         .Where(p => p.GetCustomAttributes(typeof(Encrypted), true)
                                         .Any(a => p.PropertyType == typeof(string)));

            foreach (var entityProperty in entityProperties)
            {
                var text = entityProperty.GetValue(entity) as string;
                // Null and empty strings are saved as they are, without encryption.
                if (!string.IsNullOrEmpty(text))
                {
                    var encryptedText = this.EncryptionService.Encrypt(text);
                    entityProperty.SetValue(entity, encryptedText);
                }
            }
        }

        private void DecryptEntity(object entity)
        {
            if (this.EncryptionService == null)
            {
                return;
            }

            var entityProperties = entity.GetType()
                                         .GetProperties()
                                         .Where(p => p.GetCustomAttributes(typeof(Encrypted), true)
                                         .Any(a => p.PropertyType == typeof(string)));

            foreach (var entityProperty in entityProperties)
            {
                var text = entityProperty.GetValue(entity) as string;
                if (!string.IsNullOrEmpty(text))
                {
                    var encryptedText = this.EncryptionService.Decrypt(text);
                    // The plain text is set as the tracked original value and the property is
                    // flagged unmodified, so decrypting on load or after a save does not by itself
                    // leave the entity marked as changed.
                    Entry(entity).Property(entityProperty.Name).OriginalValue = encryptedText;
                    Entry(entity).Property(entityProperty.Name).IsModified = false;
                }
            }
        }
    }
}
