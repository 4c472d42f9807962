/*
 * Builds what a license or permit action returns: the two key values as the result and one cache
 * upsert under eq/1/data/license_permits. The upsert data comes from the data reader's
 * GetCachedChanges. It is therefore a fresh read of the stored row with its custom fields, not the
 * incoming object.
 */
using System.Collections.Generic;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;
using Velrilin.SystemInterface.Sage300;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.license_permits
{
    public class LicensePermitUtils
    {
        public static ActionHandlerReturn GetResults(LicensePermit sageObject, LicensePermitDataReader dataReader)
        {
            return new ActionHandlerReturn() {
                Result = new LicensePermitResult {
                    Equipment = sageObject.Equipment,
                    License__Permit = sageObject.License__Permit
                },
                CacheChanges =
                    GetCacheChanges(sageObject, dataReader)
            };
        }


        public static Dictionary<string, object> GetCacheChanges(LicensePermit sageObject, LicensePermitDataReader dataReader)
        {
            // The whole object is passed so the reader can filter on both key parts.
            var cacheData = dataReader.GetCachedChanges(sageObject);

            return new Dictionary<string, object>
            {
                {
                    "eq/1/data/license_permits",
                    new List<CacheChange> {
                        new CacheChange {
                            // Key example: Equipment EX-01 and License__Permit P7 give
                            // natural/EX-01/P7; the permit value is used as is, not truncated.
                            Key = $"natural/{sageObject.Equipment}/{sageObject.License__Permit}",
                            Operation = CacheChange.Operations.upsert.ToString(),
                            Data = cacheData
                        }
                    }
                }
            };
        }
    }
}
