using System.Collections.Generic;
using System.Data;
using System.Linq;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Viewpoint.Extensions
{
    public static class ConformedLookupExtensions
    {
        /// <summary>
        /// Finds the Viewpoint row of the conformed object with the given id among objects, through
        /// the tracking that the given (download) service posted for it, whose ImportedRecordId is
        /// the row's KeyID. Returns null when no row has that KeyID.
        /// </summary>
        public static dynamic FindViewpointObjectByConformedId<T>(this IEnumerable<T> objects, IDbConnection conn,
            int conformedId, int sourceServiceId, string viewpointTableName, IDbTransaction trans)
            where T : ConformedBase, ITrackingEnabled
        {
            var obj = objects.SingleOrDefault(o => o.Id == conformedId);
            if (obj == null)
            {
                throw new ConformedRecordNotFoundException($"{typeof(T).Name} with ID {conformedId} was not found.");
            }

            var tracking = obj.Trackings?.FirstOrDefault(t => t.FromServiceId == sourceServiceId);
            if (tracking == null)
            {
                throw new TrackingNotFoundException($"{typeof(T).Name} with ID {conformedId} has no tracking from service {sourceServiceId}.");
            }

            if (!int.TryParse(tracking.ImportedRecordId, out var keyId))
            {
                throw new TrackingHasInvalidRecordIdException($"{typeof(T).Name} with ID {conformedId} has the tracking record ID '{tracking.ImportedRecordId}', which is no KeyID.");
            }

            return trans != null ? trans.FindByKeyId(viewpointTableName, keyId) : conn.FindByKeyId(viewpointTableName, keyId);
        }
    }
}
