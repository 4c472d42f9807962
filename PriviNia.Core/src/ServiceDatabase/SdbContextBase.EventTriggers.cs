namespace PriviNia.Core.ServiceDatabase
{
    using System.Linq;
    using EntityFramework.Metadata.Extensions;
    using PriviNia.Core.ConformedDbModels;
    using PriviNia.Core.Plugins.EventProcessor;

    public abstract partial class SdbContextBase
    {
        /// <summary>
        /// One trigger script per eventable table with a single-column key. After the SQL verb of
        /// the event (INSERT, UPDATE or DELETE) the trigger records one <see cref="Event"/> row per
        /// affected row in the account database, named as EventHelpers.EventName names it for this
        /// context's system. A table named "Jobs" gets the trigger "Jobs_CreatedEvent".
        /// </summary>
        private string[] GetEventTrigger(EventType eventType)
        {
            var systemName = GetSystemName();
            var sqlWord = GetSqlWord(eventType);
            // Deleted rows are only in the deleted pseudo-table; inserted and updated rows in
            // inserted.
            var rowsTable = eventType == EventType.Deleted ? "deleted" : "inserted";

            return GetEventableTypes().Select(t => new { type = t, map = this.Db(t) })
                                      .Where(a => a.map.Pks.Length == 1)
                                      .Select(a => new
                                      {
                                          a.map.TableName,
                                          keyColumn = a.map.Pks.Single().ColumnName,
                                          eventName = EventHelpers.EventName(systemName, a.type, eventType),
                                          triggerName = a.map.TableName + "_" + eventType + "Event"
                                      })
                                      .Select(a => $@"
IF EXISTS (select * from sys.objects where type = 'TR' and name = '{a.triggerName}')
BEGIN
    DROP TRIGGER [dbo].[{a.triggerName}]
END

EXEC dbo.sp_executesql @statement = N'
    CREATE TRIGGER [dbo].[{a.triggerName}]
       ON [dbo].[{a.TableName}]
       AFTER {sqlWord}
    AS 
    BEGIN
	    SET NOCOUNT ON;

        INSERT INTO BelvaLin.dbo.Events (Name, ObjectId, OrganizationId, DatabaseName, CreatedUtc)
        SELECT N''{a.eventName}'', r.[{a.keyColumn}], r.[OrganizationId], DB_NAME(), GETUTCDATE()
        FROM {rowsTable} r
    END'").ToArray();
        }
    }
}
