using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// Describes one record type to sync, its stored procedure, and the types it depends on.
    /// </summary>
    public class Syncer
    {
        /// <summary>
        /// SyncOptions settings of the internal object type
        /// </summary>
        public SyncOptions RecordSyncOptions { get; set; }

        /// <summary>
        /// Internal object type to be synced
        /// </summary>
        public Type RecordType { get; set; }

        /// <summary>
        /// Name of the stored procedure that will be passed a table of the internal object type
        /// </summary>
        public string ProcName { get; set; }

        /// <summary>
        /// Object types to which the RecordType is related and must be included in the sync package
        /// (e.g. Contact requires Address to know where it’s located)
        /// </summary>
        public IEnumerable<Type> DependentOn { get; set; }

        /// <summary>
        /// /// The procedure may have the following parameter to infer from whereence the data is coming
        /// @fromSystemOfRecord, the value of which will indicate whereence the data is coming and internal 
        /// code of the JT_Sync2.0 application will set it based on the connection settings for the partner
        /// </summary>
        public bool UseSystemOfRecordParam { get; set; }

        public Syncer(SyncOptions syncOptions, Type type, string procName, bool useSystemOfRecordParam = true)
        {
            this.RecordSyncOptions = syncOptions;
            // A type that is not synced can never be the system of record; this changes the
            // SyncOptions object passed in.
            if (!this.RecordSyncOptions.Sync) this.RecordSyncOptions.IsSystemOfRecord = false;
            this.RecordType = type;
            this.ProcName = procName;
            this.DependentOn = DependencyHelpers.GetDependencies(this.RecordType, false);
            this.UseSystemOfRecordParam = useSystemOfRecordParam;
        }


        public static List<Type> FindTypesDependentOnThisType(List<Syncer> allSyncers, Type type)
        {
            return allSyncers
                .Where(syncer => syncer.DependentOn.Contains(type))
                .Select(syncer => syncer.RecordType).ToList();
        }

        public static List<Syncer> GetDependentSyncers(Type type, List<Syncer> remainingSyncers, int depth)
        {
            // These limits stop the recursion on circular dependencies by throwing instead of
            // overflowing the stack.
            if (depth > 40) throw new Exception("I think we might have an infinite loop here, boss.");
            var otherTypesThatRequireThis = FindTypesDependentOnThisType(remainingSyncers, type);
            List<Syncer> returnTheseSyncers = new List<Syncer>();
            // The type's own syncer comes first, with the syncers that depend on it after it.
            returnTheseSyncers.AddRange(remainingSyncers.Where(s => s.RecordType == type).ToList());
            if (otherTypesThatRequireThis.Any())
            {
                var removeFromTypeList = new List<Type>();
                var i = 0;
                while (otherTypesThatRequireThis.Any())
                {
                    i++;
                    if (i > 50) throw new Exception("Infini-Loop here, chief.");
                    foreach (var t in otherTypesThatRequireThis)
                    {
                        if (!removeFromTypeList.Contains(t) && !remainingSyncers.Any(s => s.RecordType == t && s.DependentOn.Any(d => d != t && otherTypesThatRequireThis.Contains(d) && !removeFromTypeList.Contains(d))))
                        {
                            removeFromTypeList.Add(t);
                            // Syncers already collected are left out of the recursive call, so a
                            // syncer reached by two paths is not added twice.
                            returnTheseSyncers.AddRange(GetDependentSyncers(t, remainingSyncers.Where(rs => !returnTheseSyncers.Contains(rs)).ToList(), depth + 1));
                        }
                    }
                    otherTypesThatRequireThis.RemoveAll(t => removeFromTypeList.Contains(t));
                }
            }
            return returnTheseSyncers;
        }

        /// <summary>
        /// Refines the list down to only records that require rebuilding the sync package
        /// </summary>
        /// <param name="syncerList"></param>
        /// <returns></returns>
        public static List<Syncer> GetAllRequiredConfigs(List<Syncer> syncerList)
        {
            // The synced types are widened to include their related types, and the input list is
            // trimmed to those types and returned, so the caller's list is changed too.
            var requiredToMerge = DependencyHelpers.GetDependentTypesAsList(syncerList.Where(s => s.RecordSyncOptions.Sync).Select(t => t.RecordType).Distinct().ToList(), true);
            syncerList.RemoveAll(x => !requiredToMerge.Contains(x.RecordType));
            return syncerList;
        }

    }
}
