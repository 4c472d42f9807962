/*
 * Handles a queued change to a vendor's additional address. It finds the APAA row from the
 * request's __key and checks that the row's vendor group belongs to the APCo company. It then
 * loads that row into the form, applies the request's fields and its __custom_fields, and saves.
 * After a successful save it looks up the parent vendor's KeyID from the saved record and returns
 * a success flag with an "update" cache change for that vendor.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using FluentValidation;
using GnetLogger;
using GnetLogger.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.Shared;

namespace Velrilin.Attachments.Vista.ap.v2.vendors.change_address
{
    public class Handler : VendorActionHandlerBase<VendorChangeAddressActionSuccess>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext) :
            base(systemConfig, logger, organizationContext, "APAddtlAddr")
        {

        }

        protected override async Task<FormResult<VendorChangeAddressActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var key = inputObject.SelectToken("__key").ToObject<VendorAddressKey>();

            var company = inputObject.SelectToken("APCo").Value<int>();
            
            // An empty object comes back when no row matches, which leaves KeyID null and leads to
            // NotFound.
            var addressKeyObject = GetVendorAddressKey(inputObject.Value<JObject>("__key"), transaction);

            var addressKeyId = addressKeyObject.Value<int?>("KeyID");

            if (addressKeyId == null)
            {
                return NotFound()
                    .WithError("No records for provided key found in Vista DB");
            }

            // The group being checked is the one stored on the address row, not any group sent in
            // the request.
            var belongs = HQCO.GroupBelongsToCompany(
                transaction, 
                company, 
                addressKeyObject.Value<int>("VendorGroup"),
                "VendorGroup");
                    
            if (belongs == false)
            {
                return Failed(new ActionErrorResponseV1()
                {
                    Code = "Bad Request",
                    Errors = new List<ActionError>()
                    {
                        new ActionError()
                        {
                            Text = "Group value is invalid for the Company value",
                            Source = new List<string>()
                            {
                                "APCo",
                                "__key.VendorGroup"
                            }
                        }
                    }
                });
            }
            
            (bool loaded, string loadExceptionMessage) = form.Load(addressKeyId.Value, transaction);

            // Form property -1 is set to the company before the load status is checked, the same
            // order as in the vendor change flow. A failed load returns NotFound with the form's
            // message, attached to __key.
            form.SetFormPropertyAndActivate(-1, company, transaction);

            if (loaded != true)
            {
                return NotFound()
                    .WithError("__key", loadExceptionMessage);
            }

            // Custom fields are read before __key is removed. __key is removed so that its key
            // values are not applied as form properties.
            var customFields = inputObject.SelectToken("__custom_fields");

            inputObject.Remove("__key");

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            // Custom fields are applied in a second pass, after the top-level fields.
            form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

            // Item1 is the save status, Item2 the saved record set and Item3 the validation
            // results.
            var saveResult = form.Save(transaction);

            if (saveResult.Item1 != true)
            {
                return Failed(
                    saveResult.Item3.ConvertToActionErrorResponse()
                );
            }

            var result = new VendorChangeAddressActionSuccess()
            {
                Success = true
            };

            // SingleOrDefault throws if the save returned more than one record. When it returns
            // none, the error is logged and returned as a failure.
            var vendorRecord = saveResult.Item2.SingleOrDefault();
            
            if (vendorRecord == null)
            {
                var exceptionMessage = "Vendor Address save status was true, but was not found in the saved record set.";
                Logger.Error(exceptionMessage);
                return Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                    {
                        new ActionError()
                        {
                            Text = exceptionMessage
                        }
                    }
                });
            }

            // The cache change targets the parent vendor, so that vendor's KeyID is looked up from
            // the VendorGroup and Vendor on the saved address record. The null-forgiving .Value
            // throws if no key is found.
            var vendorKeyId = GetVendorKeyId(new VendorKey()
            {
                VendorGroup = int.Parse(vendorRecord["VendorGroup"].ToString()),
                Vendor = int.Parse(vendorRecord["Vendor"].ToString())
            }, transaction);

            var changes = GetCacheChanges(
                vendorKeyId!.Value,
                "update"
            );

            return Success(result, changes);
        }


        /// <summary>
        /// Matches APAA by KeyID or by the full VendorGroup/Vendor/AddressSeq triple. Null key
        /// fields never satisfy SQL equality, and more than one matching row makes
        /// QuerySingleOrDefault throw.
        /// </summary>
        private static JObject GetVendorAddressKey(JObject key, IDbTransaction transaction)
        {
            return JObject.FromObject(
                transaction.Connection.QuerySingleOrDefault<object>(@"select VendorGroup, Vendor, AddressSeq, KeyID from APAA (NOLOCK)
                        where
                            (KeyID = @KeyID) or
                            (VendorGroup = @VendorGroup and Vendor = @Vendor and AddressSeq = @AddressSeq)", 
                    new
                    {
                        VendorGroup = key.Value<long?>("VendorGroup"),
                        Vendor = key.Value<long?>("Vendor"),
                        AddressSeq = key.Value<long?>("AddressSeq"),
                        KeyID = key.Value<long?>("KeyID")
                    }, transaction)
                ?? new { }
            );
        }
        

    }
}
