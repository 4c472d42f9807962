/*
 * Adds an additional address to an existing vendor by filling and saving a form inside the
 * caller's transaction. It reports the new address keys and a cache update for that vendor.
 * HandleQueuedActionAsync adds a record under the AP company, copies the input and then any custom
 * fields onto it, saves it, and reads the saved row back. Any exception inside it becomes a failed
 * result instead of propagating.
 */
using Dapper;
using FluentValidation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ap.v2.vendors.add_address
{
    public class Handler : VendorActionHandlerBase<VendorAddAddressActionSuccess>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
           :base(systemConfig, logger, organizationContext, "APAddtlAddr")
        {
        }
 
        protected override Form CreateForm(IDbTransaction transaction)
        {
            return CreateAdditionalAddressForm(transaction);
        }

        protected override async Task<FormResult<VendorAddAddressActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                // Custom fields are optional. They are applied only when this value is a JSON
                // object, and anything else under the key is ignored.
                var custFields = inputObject["__custom_fields"];

                // A missing or non-numeric APCo, VendorGroup or Vendor throws here, before the
                // form is touched, and the catch block reports it as an Unexpected Error.
                var apCo = inputObject["APCo"].Value<int>();
                var vendorGroup = inputObject["VendorGroup"].Value<int>();
                var vendor = inputObject["Vendor"].Value<int>();

                // The record must be added before any properties are set, so that the input values
                // and then the custom fields land on this new record.
                form.Add(transaction, apCo);
                form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
                if (custFields is JObject custFieldsAsObject)
                {
                    form.SetFormPropertiesAndActivateFromJToken(custFieldsAsObject, transaction);
                }
                var (wasSaved, secondaryResults, validationResults) = form.Save(transaction);
                if (!wasSaved)
                {
                    return Failed(validationResults.ConvertToActionErrorResponse());
                }
                // SingleOrDefault gives null for no rows, which is handled below. It throws for
                // more than one row, and the catch turns that into a failure.
                var resultRecord = secondaryResults.SingleOrDefault();
                if (resultRecord == null)
                {
                    Logger.Error("Vendor Address save status was true, but was not found in the saved record set.");
                    return Failed(new ActionErrorResponseV1
                    {
                        Code = "Unexpected Error",
                        Errors = new List<ActionError>()
                        {
                            new ActionError
                            {
                                Text = "Vendor Address save status was true, but was not found in the saved record set."
                            }
                        }
                    });
                }
                // AddressSeq and KeyID are read from the saved row as text and parsed, so a null
                // or non-numeric column throws into the catch block.
                var returnData = new VendorAddAddressActionSuccess
                {
                    VendorGroup = vendorGroup,
                    Vendor = vendor,
                    AddressSeq = int.Parse(resultRecord["AddressSeq"].ToString()),
                    KeyID = int.Parse(resultRecord["KeyID"].ToString()),
                };

                // The vendor's key ID is looked up in the same transaction so that the cache
                // change names the vendor that gained the address.
                var vendorId = GetVendorKeyId(new VendorKey { VendorGroup = vendorGroup, Vendor = vendor }, transaction);
                var cacheChanges = GetCacheChanges(vendorId.Value, "update");

                return Success(returnData, cacheChanges);
            }
            catch (Exception ex)
            {
                Logger.Error("An error occurred when handling the action.", ex);
                return Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                    {
                        new ActionError
                        {
                            Text = ex.Message
                        }
                    }
                });
            }
        }
    }

    public class VendorAddAddressActionSuccess
    {
        public int VendorGroup { get; set; }
        public int Vendor { get; set; }
        public int AddressSeq { get; set; }
        public int KeyID { get; set; }
    }

}
