/*
 * Applies a change action to one vendor misc compliance record and reports the result back as a
 * cache upsert. GetObjectWithChanges reads the stored row by the id in the action's __key and
 * overlays the action's other properties on it. It then returns the typed record together with the
 * set of changed names, minus a blacklist. The base class, built with the table name
 * APM_MASTER__VENDOR_MISC_COMPLIANCE, drives the rest. GetResults then reads the row again by id
 * and packs it as an upsert under ap/1/data/vendor_misc_compl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Validators;
using Velrilin.SystemInterface.Sage300;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendor_misc_compl.change
{
    public class ChangeVendorMiscComplianceHandler : ChangeHandlerBase<VendorMiscComplianceDto, VendorMiscComplianceDataReader, VendorMiscComplianceValidator>
    {
        /// <summary>
        /// These names are still merged into the record but are removed from the returned set of
        /// changed names, so they are not reported to the base class as changed.
        /// </summary>
        private readonly HashSet<string> _blackList = new HashSet<string>()
        {
            // Can Not change
            "Vendor",
            // None update fields
            "Operator_Stamp",
            "Received_By",
            "Vndr_Misc_Cmplnc_Fil_Lnks",
        };

        public ChangeVendorMiscComplianceHandler(
            Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            ISageConnection sageConnection,
            ISageData<VendorMiscComplianceDto> sageData,
            ISageData<object> sageDataCustomFields,
            VendorMiscComplianceValidator validator)
            : base(systemConfig, logger, organizationContext, sageConnection, sageData, sageDataCustomFields, validator,
                  "APM_MASTER__VENDOR_MISC_COMPLIANCE")
        {
        }

        protected override VendorMiscComplianceDataReader CreateDataReader(Sage300SystemConfig systemConfig,
            ISageData<VendorMiscComplianceDto> sageData, ISageData<object> sageDataCustomFields)
        {
            // sageDataCustomFields is not passed on, because the reader takes only the config and
            // the typed data source.
            return new VendorMiscComplianceDataReader(systemConfig, sageData);
        }

        protected override (VendorMiscComplianceDto, HashSet<string>, bool) GetObjectWithChanges(ActionInstance actionInstance)
        {
            var actionData = JObject.Parse(actionInstance.InputJson);

            // The input must hold __key.Vendor_Misc_Compliance_Id as a value convertible to long,
            // for example {"__key":{"Vendor_Misc_Compliance_Id":42},"Description":"x"}.
            long keyId = actionData["__key"]["Vendor_Misc_Compliance_Id"].Value<long>();
            var dto = _dataReader.GetCachedChanges(keyId);
            if (dto == null)
            {
                throw new Exception($"Vendor Misc Compliance not found: [{keyId}]");
            }

            var changedPropertyNames = new HashSet<string>();
            // Each top-level property other than __key either replaces the stored value or is
            // added when the row lacks it. With the example input, row 42 gets Description x and
            // the changed set becomes {Description}.
            foreach (var property in actionData.OfType<JProperty>())
            {
                if (property.Name != "__key")
                {
                    if (dto[property.Name] != null)
                    {
                        dto[property.Name] = property.Value;
                    }
                    else
                    {
                        dto.Add(property);
                    }

                    changedPropertyNames.Add(property.Name);
                }
            }

            // Removal runs after the merge, so input {Vendor: V2, Description: x} still puts V2 in
            // the returned record but reports only Description as changed.
            foreach (var item in _blackList)
            {
                changedPropertyNames.Remove(item);
            }

            return (dto.ToObject<VendorMiscComplianceDto>(), changedPropertyNames, false);
        }

        protected override ActionHandlerReturn GetResults(VendorMiscComplianceDto sageObject, VendorMiscComplianceDataReader dataReader)
        {
            return new ActionHandlerReturn
            {
                Result = new ApChangeResults()
                {
                    Success = true,
                },
                CacheChanges = GetCachedChanges(sageObject, dataReader)
            };
        }

        private Dictionary<string, object> GetCachedChanges(VendorMiscComplianceDto sageObject, VendorMiscComplianceDataReader dataReader)
        {
            // Reads the row again rather than serializing sageObject, so the cache gets what the
            // reader returns from the table. If the row is gone, Data is null.
            var dto = dataReader.GetCachedChanges(sageObject.Vendor_Misc_Compliance_Id);
            return new Dictionary<string, object>
            {
                ["ap/1/data/vendor_misc_compl"] = new List<CacheChange>
                {
                    new CacheChange
                    {
                        // For id 42 the key is id/42.
                        Key = $"id/{sageObject.Vendor_Misc_Compliance_Id}",
                        Operation = CacheChange.Operations.upsert.ToString(),
                        Data = dto,
                    },
                },
            };
        }
    }
}
