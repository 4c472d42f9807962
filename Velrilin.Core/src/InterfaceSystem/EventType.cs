/*
 * Event kinds raised for data objects and SDB objects, with single and bulk variants.
 */
using System;

namespace Velrilin.Core.InterfaceSystem
{
    public enum EventType
    {
        [Obsolete("Use DataObjectCreated instead")]
        Created = 1,

        [Obsolete("Use DataObjectUpdated instead")]
        Updated = 2,

        [Obsolete("Use DataObjectDeleted instead")]
        Deleted = 3,

        [Obsolete("Deprecated, do not use")]
        Custom = 4,

        /// <summary>
        /// These share the values 1 to 3 with the obsolete members above, so each pair is the same
        /// value and compares equal.
        /// </summary>
        SystemInterfaceDataObjectCreated = 1,
        SystemInterfaceDataObjectUpdated = 2,
        SystemInterfaceDataObjectDeleted = 3,

        SdbObjectCreated = 100,
        SdbObjectUpdated = 101,

        BulkSdbObjectCreated = 110,
        BulkSdbObjectUpdated = 111
    }
}
