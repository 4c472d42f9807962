/*
 * Deletes one vendor additional address, an APAA row identified by the request's __key, and
 * reports an "update" cache change for the parent vendor. The parent's VendorGroup and Vendor are
 * resolved before the delete, because the row that holds them is gone afterwards. The vendor's
 * KeyID is then looked up from that pair. The delete runs as a direct SQL statement on the passed
 * transaction, not through the form.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.Shared;

namespace Velrilin.Attachments.Vista.ap.v2.vendors.remove_address
{
    public class Handler : VendorActionHandlerBase<VendorRemoveAddressActionSuccess>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext) :
            base(systemConfig, logger, organizationContext, "APAddtlAddr")
        {

        }

        /// <summary>
        /// Uses the key's own Vendor and VendorGroup when both are positive. Otherwise it reads
        /// them from the APAA row with the key's KeyID, which Dapper binds from the KeyID property
        /// of the key object. For example, a Vendor of 0 forces the database lookup. When no row
        /// matches, both values come back null.
        /// </summary>
        public (int? vendor, int? vendorGroup) GetVendorNaturalKeys(VendorAddressKey key, IDbTransaction transaction)
        {
            if (key.Vendor != null && key.Vendor > 0 && key.VendorGroup != null && key.VendorGroup > 0)
            {
                return (key.Vendor, key.VendorGroup);
            }

            var parent = transaction.Connection.QuerySingleOrDefault<VendorAddressKey>(@"SELECT Vendor, VendorGroup FROM [APAA] WHERE KeyID = @KeyID", param: key, transaction: transaction);

            return (parent?.Vendor, parent?.VendorGroup);
        }

        /// <summary>
        /// Returns true only when the delete removed at least one row. The caller reports zero rows
        /// as a failure.
        /// </summary>
        protected static bool RemoveAddress(int keyId, IDbTransaction transaction)
        {
            var effectedRows = transaction.Connection.Execute(
                @"DELETE FROM [APAA] WHERE KeyID = @keyId",
                new { keyId },
                transaction
            );

            return effectedRows > 0;
        }

        protected override async Task<FormResult<VendorRemoveAddressActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var key = inputObject.SelectToken("__key").ToObject<VendorAddressKey>();
            
            var addressKeyId = GetVendorAddressKeyId(key, transaction);

            var (effectedVendor, effectedVendorGroup) = GetVendorNaturalKeys(key, transaction);

            // Any missing piece returns NotFound before anything is deleted.
            if (effectedVendorGroup == null || effectedVendor == null || addressKeyId == null)
            {
                return NotFound()
                        .WithError("__key", "No records for provided key found in Vista DB");
            }
            
            if (!RemoveAddress(
                    addressKeyId.Value,
                    transaction
            ))
            {
                return Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                    {
                        new ActionError()
                        {
                            Text = "No effected rows were returned from the delete action of the vendor address. " + 
                                   "The Viewpoint user may not have permissions to remove records from Viewpoint."
                        }
                    }
                });
            }


            // The null-forgiving .Value throws if GetVendorKeyId finds no vendor for the pair.
            var effectedVendorKeyId = GetVendorKeyId(new VendorKey()
            {
                VendorGroup = effectedVendorGroup.Value,
                Vendor = effectedVendor.Value
            }, transaction);

            var result = new VendorRemoveAddressActionSuccess()
            {
                Success = true
            };

            var changes = GetCacheChanges(effectedVendorKeyId!.Value, "update");

            return Success(result, changes);
        }
    }
}
