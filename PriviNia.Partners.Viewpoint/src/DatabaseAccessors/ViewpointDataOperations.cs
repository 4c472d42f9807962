using System;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{
    /// <summary>
    /// What an upsert of one conformed object did to Viewpoint.
    /// </summary>
    public enum ViewpointDbMutationType
    {
        Added,
        Updated,
        DoesNotExist,
        NoChanges,
        Nulled
    }

    /// <summary>
    /// For each conformed type the download upserts, how to get the extra Viewpoint column values
    /// of one object (for example the material category of a material model).
    /// </summary>
    public class ViewPointMapping<T, TMap>
    {
        public int[] ViewpointServiceIds { get; }

        public HQCoRecord CompanyGroup { get; }

        public ViewPointMapping(int[] viewpointServiceIds, HQCoRecord companyGroup)
        {
            ViewpointServiceIds = viewpointServiceIds;
            CompanyGroup = companyGroup;
        }

        /// <summary>
        /// Maps T to the given function; with none, T maps to no extra values.
        /// </summary>
        public Dictionary<Type, Func<T, TMap>> CreateMapping(Func<T, TMap> getAdditionalParameters)
        {
            return new Dictionary<Type, Func<T, TMap>>
            {
                { typeof(T), getAdditionalParameters ?? (item => default(TMap)) }
            };
        }
    }

    public static class ViewpointDataOperations
    {
        /// <summary>
        /// Writes one conformed object into Viewpoint through the mutator. A keyId that is a KeyID
        /// means the record is already in Viewpoint and is updated; otherwise it is inserted under
        /// the company group and keyId is set to the new KeyID. A null extra value is refused,
        /// because Viewpoint needs every one of them.
        /// </summary>
        public static ViewpointDbMutationType InsertOrUpdate<T>(ViewPointDatabaseMutator mutator, T item, HQCoRecord companyGroup,
            ref string keyId, Dictionary<string, object> mutable, bool doInsert, bool doUpdate)
        {
            if (mutable != null && mutable.Values.Any(v => v == null))
            {
                return ViewpointDbMutationType.Nulled;
            }

            if (int.TryParse(keyId, out var existingKeyId))
            {
                if (!doUpdate)
                {
                    return ViewpointDbMutationType.NoChanges;
                }

                mutator.Update(item, existingKeyId, mutable).GetAwaiter().GetResult();
                return ViewpointDbMutationType.Updated;
            }

            if (!doInsert)
            {
                return ViewpointDbMutationType.DoesNotExist;
            }

            keyId = mutator.Insert(item, companyGroup, mutable).GetAwaiter().GetResult();
            return ViewpointDbMutationType.Added;
        }
    }
}
