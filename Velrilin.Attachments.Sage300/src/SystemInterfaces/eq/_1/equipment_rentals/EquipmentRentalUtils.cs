/*
 * Builds what an equipment rental action returns: the Equipment key as the result and one cache
 * upsert. GetResults wraps GetCacheChange, which the change handler also calls on its own.
 */
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.SystemInterface.Sage300;
using Velrilin.Attachments.Sage300.CacheWriters;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.equipment_rentals
{
    public static class EquipmentRentalUtils
    {
        public static ActionHandlerReturn GetResults(EquipmentRental sageObject, EquipmentRentalDataReader dataReader)
        {
            return new ActionHandlerReturn
            {
                Result = new EquipmentResult
                {
                    Equipment = sageObject.Equipment,
                },
                CacheChanges = GetCacheChange(sageObject, dataReader)
            };
        }

        public static Dictionary<string, object> GetCacheChange(EquipmentRental sageObject, EquipmentRentalDataReader dataReader)
        {
            // The cache data comes from a fresh read of the table by Equipment, not from the
            // incoming object, and is null if no row matches.
            var cacheData = dataReader.GetCachedChanges(sageObject.Equipment);

            return new Dictionary<string, object>
            {
                {
                    "eq/1/data/equipment_rentals",
                    new List<CacheChange> {
                        new CacheChange {
                            // Key example: Equipment EX-01 gives natural/EX-01 under
                            // eq/1/data/equipment_rentals.
                            Key = $"natural/{sageObject.Equipment}",
                            Operation = CacheChange.Operations.upsert.ToString(), 
                            Data = cacheData
                        }
                    }
                }
            };
        }
    }
}
