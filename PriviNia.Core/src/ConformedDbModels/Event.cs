using System;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// An event raised by a change to a service database row: its name (see
    /// EventHelpers.EventName), the row's key, organization and database, and when it was raised.
    /// Service configurations list the events they handle.
    /// </summary>
    public class Event
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int ObjectId { get; set; }

        public int OrganizationId { get; set; }

        public string DatabaseName { get; set; }

        public DateTime CreatedUtc { get; set; }
    }
}
