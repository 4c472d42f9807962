/*
 * Attribute holding a sync procedure name, a record type and whether the marked item may be system
 * of record; the setters are private, so the values are fixed at construction.
 */
using System;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
    internal class SyncOptionsAttribute : Attribute
    {
        public string SyncProcName { get; private set; }
        public bool CanBeSystemOfRecord { get; private set; }
        public Type RecordType { get; private set; }

        public SyncOptionsAttribute(string syncProcName, Type recordType, bool canBeSystemOfRecord = true)
        {
            SyncProcName = syncProcName;
            RecordType = recordType;
            CanBeSystemOfRecord = canBeSystemOfRecord;
        }
    }
}
