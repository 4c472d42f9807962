/*
 * Changes an existing license or permit through the shared change base. GetObjectWithChanges turns
 * the input's __key object into a LicensePermit and loads the stored row with its custom fields.
 * It merges the input into that row and flags whether __custom_fields is among the changes; a
 * missing row yields a null object. ChangeCustomFields updates the custom-fields row when one
 * exists and inserts it otherwise, and GetResults reports success with a refreshed cache entry.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.license_permits;
using Velrilin.Core.InterfaceSystem;
using Velrilin.SystemInterface.Sage300;
using AutoMapper;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.license_permits.change
{
    public class ChangeLicensePermitActionHandler
        : ChangeHandlerBase<LicensePermit, LicensePermitDataReader, LicensePermitValidator>
    {

        public ChangeLicensePermitActionHandler(Sage300SystemConfig systemConfig, 
            ILogger logger,
            IOrganizationContext organizationContext, 
            ISageConnection sageConnection,  
            ISageData<LicensePermit> sageData,
            ISageData<object> sageDataCustomFields,
            LicensePermitValidator licensePermitValidator)
            : base(systemConfig, logger, organizationContext, sageConnection, sageData, sageDataCustomFields, licensePermitValidator, "EQM_MASTER__LICENSEPERMIT")
        {
        }

        protected override LicensePermitDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<LicensePermit> sageData, ISageData<object> sageDataCustomFields)
            => new LicensePermitDataReader(systemConfig, sageData, sageDataCustomFields);

        protected override ActionHandlerReturn GetResults(LicensePermit sageObject, LicensePermitDataReader dataReader)
        {
            // The result carries only Success = true; the cache upsert is built the same way as
            // for an add.
            return new ActionHandlerReturn
            {
                Result = new EqChangeResult
                {
                    Success = true
                },
                CacheChanges = LicensePermitUtils.GetCacheChanges(sageObject, dataReader)
            };
        }

        protected override (LicensePermit, HashSet<string>, bool) GetObjectWithChanges(ActionInstance actionInstance)
        {
            var inputData = JObject.Parse(actionInstance.InputJson);

            // A missing __key object makes this line throw, since the indexer then returns null.
            var key = inputData["__key"].ToObject<LicensePermit>();

            var cacheData = _dataReader.GetCachedChanges(key);

            if (cacheData == null)
            {
                return (null, null, false);
            }

            // Merge runs before the conversion below, and the returned object is converted from
            // cacheData as it stands after that call.
            var changes = Merge(inputData, cacheData);

            // The third value is true only when the returned change names include __custom_fields.
            return (cacheData.ToObject<LicensePermit>(), changes, changes.Contains("__custom_fields"));
        }

        /// <summary>
        /// The custom-fields row is matched on License__Permit passed through Truncate(10), the
        /// same form GetCachedChanges uses for its custom-fields read, and that form is also what
        /// gets written.
        /// </summary>
        protected override void ChangeCustomFields(LicensePermit sageObject, ISageData<LicensePermit> sageData, OdbcConnection connection)
        {
            var license_Permit = sageObject.License__Permit.Truncate(10);

            // Adding the key values gives the update or insert the key columns of the
            // custom-fields row.
            sageObject.CustomFields.Add("Equipment", sageObject.Equipment);
            sageObject.CustomFields.Add("License__Permit", license_Permit);

            var readParameters = new SageDataReadParameters
            {
                TableName = "EQM_MASTER__LICENSE_CUSTOM_FIELDS",

                WhereClause = $"Equipment = '{sageObject.Equipment?.Replace("'", "''")}' and License__Permit = '{license_Permit?.Replace("'", "''")}'"
            };

            // Checking first turns the write into an upsert, so a permit with no custom-fields row
            // yet gets one inserted.
            if (sageData.CheckIfExists(readParameters, connection))
            {
                sageData.UpdateCustomFields("EQM_MASTER__LICENSE_CUSTOM_FIELDS", sageObject.CustomFields, connection);
            }
            else
            {
                sageData.InsertCustomFields("EQM_MASTER__LICENSE_CUSTOM_FIELDS", sageObject.CustomFields, connection);
            }
        }
    }
}
