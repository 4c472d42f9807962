/*
 * Builds sync entries that pair a record type with a procedure name and options, and orders or
 * filters them by type dependencies. Each entry computes the types it depends on once, when it is
 * built. GetDependentSyncers starts from one type and walks downstream, collecting that type's
 * entries first and then every entry that depends on it, directly or through others.
 * GetAllRequiredConfigs narrows a list to the types that the conformed-sync entries need. Both
 * static methods work on the lists passed in, and GetAllRequiredConfigs edits its list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Core.Contracts;
using PriviNia.Partners.Viewpoint.ConfigModels;

namespace PriviNia.Partners.Viewpoint
{
    public class Syncer
    {
        public SyncOptions RecordSyncOptions { get; set; }
        public Type RecordType { get; set; }
        public string ProcName { get; set; }

        public IEnumerable<Type> DependentOn { get; set; }
        public bool UseSystemOfRecordParam { get; set; }

        /// <summary>
        /// The options object is stored, not copied, so clearing IsSystemOfRecord when
        /// SyncToConformed is false changes the caller's instance too.
        /// </summary>
        public Syncer(SyncOptions syncOptions, Type type, string procName, bool useSystemOfRecordParam = true )
        {
            RecordSyncOptions = syncOptions;

            if (!RecordSyncOptions.SyncToConformed)
            {
                RecordSyncOptions.IsSystemOfRecord = false;
            }

            RecordType = type;
            ProcName = procName;
            DependentOn = DependencyHelpers.GetDependencies(RecordType, false);
            UseSystemOfRecordParam = useSystemOfRecordParam;
        }

        /// <summary>
        /// A type appears once per matching entry, so two entries with the same RecordType that
        /// both depend on the given type yield it twice.
        /// </summary>
        public static List<Type> FindTypesDependentOnThisType(List<Syncer> allSyncers, Type type)
        {
            return allSyncers.Where(syncer => syncer.DependentOn.Contains(type)).Select(syncer => syncer.RecordType)
                .ToList();
        }

        /// <summary>
        /// Returns the entries for the given type, followed by each dependent chain. For example,
        /// with B depending on A and C depending on B, a call for A with [A,B,C] returns [A], then
        /// recurses on B with [B,C], which recurses on C with [C], giving [A,B,C].
        /// </summary>
        public static List<Syncer> GetDependentSyncers(Type type, List<Syncer> remainingSyncers, int depth = 0)
        {
            if (depth > 40)
            {
                throw new Exception("I think we might have an infinite loop here, boss.");
            }
            // This gets the LIST of Types that are dependent on this type,
            // But, if there are deeply Dependent relationships, we need to
            // Loop back over this list until it is empty
            var dependentNames = FindTypesDependentOnThisType(remainingSyncers, type);
            var returnTheseSyncers = new List<Syncer>();

            // Add our starting syncer
            returnTheseSyncers.AddRange(remainingSyncers.Where(s => s.RecordType == type).ToList());

            // The foreach marks every name it visits, so RemoveAll empties the list after one pass
            // and the while loop ends.
            if (dependentNames.Any())
            {

                var removeFromTypeList = new List<Type>();

                // Loop over Dependent List and add this one to remove from 
                // the next go-round
                var loopCount = 0;
                while (dependentNames.Any())
                {
                    loopCount++;
                    if (loopCount > 50)
                    {
                        throw new Exception("Infini-Loop here, chief.");
                    }
                    foreach (var
                        name in dependentNames)
                    {
                        if (!removeFromTypeList.Contains(name))
                        {
                            removeFromTypeList.Add(name);
                            // The candidate list is filtered at each call, so entries gathered by
                            // earlier sibling branches are not collected again.
                            returnTheseSyncers.AddRange(GetDependentSyncers(name,
                                remainingSyncers.Where(rs => !returnTheseSyncers.Contains(rs)).ToList(), depth + 1));
                        }

                    }

                    // Remove all types that have been added to the NEW return list
                    dependentNames.RemoveAll(t => removeFromTypeList.Contains(t));
                }
            }


            return returnTheseSyncers;

        }

        public static List<Syncer> GetAllRequiredConfigs(List<Syncer> syncerList)
        {


            // Only entries flagged SyncToConformed seed the lookup. Their types are de-duplicated
            // before the helper expands them.
            var requiredToMerge =
                DependencyHelpers.GetDependentTypesAsList(syncerList.Where(s => s.RecordSyncOptions.SyncToConformed).Select(t => t.RecordType)
                    .Distinct().ToList(), true);

            // Entries whose type is not required are dropped from the caller's list, and that same
            // list is returned.
            syncerList.RemoveAll(x => !requiredToMerge.Contains(x.RecordType));

            return syncerList;
        }
    }
}
