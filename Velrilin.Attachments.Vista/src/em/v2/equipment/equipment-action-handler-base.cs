/*
 * Base for equipment action handlers: it supplies the EMEquipment form, resolves an equipment
 * KeyID, builds the cache change for an equipment record and applies field rules driven by the
 * form's Type and OwnershipStatus. Derived handlers run these helpers on the form inside one
 * transaction. Each rule group returns early when the value matches its own case. Otherwise it
 * sets required fields to defaults and deactivates fields that belong only to that case.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Vista.FormTooling;
using System.Data;
using System.Collections.Generic;
using Dapper;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.em.v2.equipment
{

    public abstract class EquipmentActionHandlerBase<TSuccess> : FormBasedActionHandler<TSuccess> where TSuccess : class
    {
        protected EquipmentActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>(
                formName: "EMEquipment",
                transaction: transaction
            );
        }

        /// <summary>
        /// Reads the equipment record through the reader and wraps it as one upsert under the
        /// "em/2/data/equipment" cache path; for KeyID 42 the key is "keyid/42".
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int keyId)
        {
            var reader = new DataReader(this.SystemConfig, this.Logger, new CacheWriterObjectConfig());
            var data = reader.GetEquipment(keyId);

            // since we are not deleting a record here - we just have the single upsert change.
            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            // When no record is found, only a warning is logged and an empty dictionary is
            // returned, so callers get no cache change rather than an error.
            if(data == null)
            {
                this.Logger.Warn($"Could not find vendor entry record for KeyID:{keyId}");
            }
            else
            {
                cacheChanges.Add(
                    "em/2/data/equipment",
                    new List<CacheChange>(1) {
                        new CacheChange {
                            Data = data,
                            Key = $"keyid/{keyId}",
                            Operation = "upsert"
                        }
                    }
                );
            }

            return cacheChanges;
        }

        /// <summary>
        /// A KeyID above zero is returned as is without touching the database; a null, zero or
        /// negative KeyID falls back to a lookup by EMCo and Equipment.
        /// </summary>
        public int? GetEquipmentKeyId(EquipmentKey equipmentKey, IDbTransaction transaction)
        {
            if (
                equipmentKey.KeyID.HasValue
                && equipmentKey.KeyID > 0)
            {
                return equipmentKey.KeyID.Value;
            }
            else
            {
                // Dapper binds the EMCo and Equipment properties of the key to the query
                // parameters by name; no matching row yields null, and more than one row makes
                // QuerySingleOrDefault throw.
                return transaction.Connection.QuerySingleOrDefault<int?>(
                    @"SELECT KeyID FROM [EMEM] WITH (NOLOCK) WHERE EMCo = @EMCo AND Equipment = @Equipment",
                    equipmentKey,
                    transaction
                );
            }
        }

        /// <summary>
        /// Applies a nested object from the input onto the form; a missing field, a null, an array
        /// or a scalar value is ignored.
        /// </summary>
        protected void SetFormAggregation(Form form, JObject inputObject, string fieldName, IDbTransaction transaction)
        {
            var fieldValue = inputObject[fieldName];
            if(fieldValue is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(fieldValue, transaction);
            }
        }
        /// <summary>
        /// The comparison is case-insensitive, so "c" also skips the rules; a null or empty Type
        /// does not equal "C", so the defaults are set and the component fields are deactivated.
        /// </summary>
        protected void ApplyComponentsRules(Form form, IDbTransaction transaction)
        {
            // Act on this form IF [Type] is not set to "C"omponent
            if (string.Compare("C", form.PropValue<string>("Type"), System.StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return;
            }

            //"CompUpdateHrs" Required - Default N.
            form.SetFormPropertyAndActivate("CompUpdateHrs", "N", transaction);
            //"CompUpdateMiles" Required - Default N.
            form.SetFormPropertyAndActivate("CompUpdateMiles", "N", transaction);
            //"CompUpdateFuel" Required - Default N.
            form.SetFormPropertyAndActivate("CompUpdateFuel", "N", transaction);
            //"PostCostToComp" Required - Default N.
            form.SetFormPropertyAndActivate("PostCostToComp", "N", transaction);

            form.DeactivateFormProperties(new string[] {
                "ComponentTypeCode", // Optional - EMComponentTypeCode
                "CompOfEquip" // EMEM
            });
        }

        /// <summary>
        /// Same pattern as the component rules: any Type other than "E", including null, gets
        /// AttachPostRevenue defaulted to N and AttachToEquip deactivated.
        /// </summary>
        protected void ApplyEquipmentsRules(Form form, IDbTransaction transaction)
        {
            // Act on this form IF [Type] is not set to "E"quipment
            if (string.Compare("E", form.PropValue<string>("Type"), System.StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return;
            }

            //"AttachPostRevenue" Required - Default N.
            form.SetFormPropertyAndActivate("AttachPostRevenue", "N", transaction);

            form.DeactivateFormProperties(new string[] {
                "AttachToEquip", // EMEM
            });
        }

        /// <summary>
        /// For any status other than "O", including null, PurchasePrice is forced to 0 so the
        /// required field has a value, and the purchase details are deactivated.
        /// </summary>
        protected void ApplyOwnedEquipmentRules(Form form, IDbTransaction transaction)
        {
            // Act on this form IF [OwnershipStatus] is not "O"wned
            if( string.Compare( "O", form.PropValue<string>("OwnershipStatus"), System.StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return;
            }

            //"PurchasePrice" Required - Default 0.
            form.SetFormPropertyAndActivate("PurchasePrice", 0.0m, transaction);

            form.DeactivateFormProperties(new string[] {
                "PurchasedFrom", // Optional - APVM
                "PurchDate" // Optional
            });
        }

        /// <summary>
        /// Only deactivates the customer fields; no defaults are set, so no transaction is needed.
        /// </summary>
        protected void ApplyCustomerEquipmentRules(Form form)
        {
            // Act on this form IF [OwnershipStatus] is not "C"ustomer
            if (string.Compare("C", form.PropValue<string>("OwnershipStatus"), System.StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return;
            }

            form.DeactivateFormProperties(new string[] {
                "ARCo", 
                "Customer", 
                "CustEquipNo",
            });
        }

        /// <summary>
        /// A null status matches neither flag, so a record with no OwnershipStatus gets the lease
        /// defaults and has the lease fields deactivated.
        /// </summary>
        protected void ApplyLeasedOrRentedEquipmentRules(Form form, IDbTransaction transaction)
        {
            // Act on this form IF [OwnershipStatus] is neither "L"eased NOR "R"ented
            var flags = new string[]{ "L", "R" };

            var ownershipStatus = form.PropValue<string>("OwnershipStatus");

            if( flags.Any( flag => string.Compare(ownershipStatus, flag, System.StringComparison.InvariantCultureIgnoreCase ) == 0) )
            {
                return;
            }

            //"LeasePayment" Required - Default 0.
            form.SetFormPropertyAndActivate("LeasePayment", 0.0m, transaction);
            //"LeaseResidualValue" Required - Default 0.
            form.SetFormPropertyAndActivate("LeaseResidualValue", 0.0m, transaction);

            form.DeactivateFormProperties(new string[] {
                "APCo", // Optional - Default 0
                "LeasedFrom", // Optional - APVM
                "LeaseStartDate", // Optional
                "LeaseEndDate" // Optional
            });
        }

        /// <summary>
        /// At most one of the three groups returns early for a given status, so the other two
        /// always apply. For "L", the purchase price is set to 0 and the purchase and customer
        /// fields are deactivated while the lease fields stay. For an unknown or null status, all
        /// three groups apply.
        /// </summary>
        protected void ApplyOwnershipRules(Form form, IDbTransaction transaction)
        {
            this.ApplyOwnedEquipmentRules(form, transaction);
            this.ApplyCustomerEquipmentRules(form);
            this.ApplyLeasedOrRentedEquipmentRules(form, transaction);
        }
    }

    /// <summary>
    /// Identifies equipment either by KeyID or by the EMCo and Equipment pair; the property names
    /// match the lookup query's parameter names, which Dapper binds by name.
    /// </summary>
    public class EquipmentKey {
        public int? EMCo { get; set; }
        public int? KeyID { get; set; }
        public string Equipment { get; set; }
    }


}
