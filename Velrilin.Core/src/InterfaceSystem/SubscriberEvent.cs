using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core.InterfaceSystem
{
    /// <summary>
    /// Maps to Platform.Events. Every foreign key is nullable, so an event can have no subscriber
    /// and no data object.
    /// </summary>
    [Table("Events", Schema = "Platform")]
    public class VelrilinEvent
    {
        public int Id { get; set; }

        /// <summary>
        /// A value from the EventType enum
        /// </summary>
        public EventType EventType { get; set; }

        /// <summary>
        /// This is nullable, so an event need not point at a target object.
        /// </summary>
        public Guid? TargetObjectId { get; set; }

        /// <summary>
        /// This property is only used internally by Entity Framework. This will be defined by the SubscriberId property.
        /// </summary>
        public Organization Subscriber { get; set; }

        /// <summary>
        /// This is the FK to Organization.Id of the event subscriber
        /// </summary>
        public int? SubscriberId { get; set; }

        /// <summary>
        /// This property is only used internally by Entity Framework. This value will be defined by the DataObjectId property.
        /// </summary>
        public DataObject DataObject { get; set; }

        public int? DataObjectId { get; set; }

        public string BeforeEventData { get; set; }

        public string AfterEventData { get; set; }

        /// <summary>
        /// The UTC date time that the event was logged into the database.
        /// </summary>
        public DateTime CreatedUtc { get; set; }


        /// <summary>
        /// Represents the event-specific data, serialized into a string.
        /// </summary>
        public string EventData { get; set; }
    }

    /// <summary>
    /// Stores one VelrilinEventId for each subscriber and Key. The Key is required and is capped at
    /// 100 characters.
    /// </summary>
    [Table("EventCheckpoint", Schema = "Platform")]
    public class VelrilinEventCheckpoint
    {
        public int Id { get; set; }

        // this is the FK for the organization's id
        
        public Organization Subscriber { get; set; }
        public int SubscriberId { get; set; }

        [Required, MaxLength(100)]
        public string Key { get; set; }
        /// <summary>
        /// This is a plain int with no navigation property, so the event it points to is not
        /// tracked as a relationship here.
        /// </summary>
        public int VelrilinEventId { get; set; }
    }

    /// <summary>
    /// Links a consumer Key to a single event. Here the Key is optional but is still capped at 100
    /// characters.
    /// </summary>
    [Table("EventConsumer", Schema = "Platform")]
    public class VelrilinEventConsumer
    {
        public int Id { get; set; }

        [MaxLength(100)]
        public string Key { get; set; }

        public VelrilinEvent VelrilinEvent { get; set; }
        public int VelrilinEventId { get; set; }
    }
}
