/*
 * Handles a queued vendor change. It finds the vendor row in APVM from the request's __key and
 * checks that the stored vendor group belongs to the request's APCo company. It then loads the
 * form for that row, applies the main fields and each named section of the request, saves, and
 * returns the vendor's identifiers with an "update" cache change. The form, the open transaction
 * and the request object are passed to every step and not held in fields. Most steps return a
 * FormResult on failure, but SetMainForm throws, and the catch in HandleQueuedActionAsync turns
 * any exception into an "Unexpected Error" response.
 */
using System;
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

namespace Velrilin.Attachments.Vista.ap.v2.vendors.change
{
    public class Handler : VendorActionHandlerBase<VendorChangeActionSuccess>
    {
        /// <summary>
        /// Passes "APVendMaster" to the base class, along with the shared config, logger and
        /// organization context.
        /// </summary>
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext) :
            base(systemConfig, logger, organizationContext, "APVendMaster")
        {

        }

        /// <summary>
        /// Steps run in a fixed order: key lookup, group check, form population, save, response.
        /// Each early return skips the rest, so nothing is saved unless every check before
        /// SaveVendor passes.
        /// </summary>
        protected override async Task<FormResult<VendorChangeActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject entryObject)
        {
            try
            {
                // The lookup gives an empty object when no row matches, so a missing vendor shows
                // up here as a null KeyID rather than as an exception.
                var vendorKeyObject = GetVendorKey(entryObject.Value<JObject>("__key"), transaction);

                var vendorKeyId = vendorKeyObject.Value<long?>("KeyID");

                if (vendorKeyId == null)
                {
                    return NotFound()
                        .WithError("No records for provided key found in Vista DB");
                }

                // The group comes from the database row and not from the request, so the company
                // check uses the group actually stored for the vendor.
                int vendorGroup = vendorKeyObject.Value<int>("VendorGroup");

                bool belongs = HQCO.GroupBelongsToCompany(transaction, entryObject.Value<int>("APCo"), vendorGroup,
                    "VendorGroup");

                if (belongs == false)
                {
                    return Failed(
                        new ActionErrorResponseV1()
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
                        }
                    );
                }

                // SetFormProperties returns null in every path, so its failures arrive as
                // exceptions that the catch below handles.
                var formSetResult =
                    SetFormProperties(form, entryObject, vendorKeyObject.Value<int>("KeyID"), transaction);

                if (formSetResult != null)
                {
                    return formSetResult;
                }

                // Exactly one of the two values is non-null: either a saved record, or a failure
                // result to return as is.
                var (vendorRecord, saveResult) = SaveVendor(form, transaction);

                if (saveResult != null)
                {
                    return saveResult;
                }

                // The null-forgiving operator holds here because a null saveResult only ever comes
                // with a non-null record.
                return CreateResponse(vendorRecord!);

            }
            catch (Exception exception)
            {
                // Any exception ends up here, including a failed load thrown by SetMainForm or an
                // int.Parse failure in CreateResponse, and it becomes an Unexpected Error that
                // carries only the exception message.
                return Failed(
                    new ActionErrorResponseV1
                    {
                        Code = "Unexpected Error",
                        Errors = new List<ActionError>()
                        {
                            new ActionError()
                            {
                                Text = exception.Message
                            }
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Matches APVM either by KeyID or by the VendorGroup/Vendor pair. Absent key fields bind
        /// as null, and SQL equality with null is never true, so a key with only KeyID matches by
        /// KeyID alone. If more than one row matches, for example a KeyID of one vendor with the
        /// natural key of another, QuerySingleOrDefault throws and the caller's catch handles it.
        /// </summary>
        private static JObject GetVendorKey(JObject key, IDbTransaction transaction)
        {
            return JObject.FromObject(
                transaction.Connection.QuerySingleOrDefault<object>(@"select VendorGroup, Vendor, KeyID from APVM (NOLOCK)
                        where
                            (KeyID = @KeyID) or
                            (VendorGroup = @VendorGroup and Vendor = @Vendor)", 
                    new
                    {
                        VendorGroup = key.Value<long?>("VendorGroup"),
                        Vendor = key.Value<long?>("Vendor"),
                        KeyID = key.Value<long?>("KeyID")
                    }, transaction)
                ?? new { }
            );
        }
        

        /// <summary>
        /// SetMainForm runs first because it loads the existing record into the form, and each
        /// section that follows modifies that loaded record.
        /// </summary>
        private FormResult<VendorChangeActionSuccess, ActionErrorResponseV1>? SetFormProperties(
            Form form,
            JObject entryObject,
            int keyId,
            IDbTransaction transaction
        )
        {
            SetMainForm(
                keyId,
                form,
                entryObject,
                transaction
            );

            SetCustomFieldsAggregation(form, entryObject, transaction);

            SetPaymentAddressAggregation(form, entryObject, transaction);

            SetPurchasingAddressAggregation(form, entryObject, transaction);

            SetPaymentMethodAggregation(form, entryObject, transaction);

            SetAustraliaDataAggregation(form, entryObject, transaction);

            SetCanadaDataAggregation(form, entryObject, transaction);

            SetIndependentContractorAggregation(form, entryObject, transaction);

            return null;
        }


        private (IDictionary<string, object>? vendorRecord, FormResult<VendorChangeActionSuccess, ActionErrorResponseV1>?
            saveResult)
            SaveVendor(
            Form form,
            IDbTransaction transaction)
        {
            // Save returns a status, the saved record set and the validation results. The
            // validation results are only turned into errors when the status is not true.
            var (status, referenceRecordSet, validationResults) = form.Save(transaction);

            if (status != true)
            {
                return (
                    null as IDictionary<string, object>,
                    Failed(
                        validationResults.ConvertToActionErrorResponse()
                    )
                );
            }

            // SingleOrDefault allows at most one saved record; more than one would throw and reach
            // the outer catch.
            var vendorRecord = referenceRecordSet.SingleOrDefault();

            if (vendorRecord != null)
            {
                return (vendorRecord, null as FormResult<VendorChangeActionSuccess, ActionErrorResponseV1>);
            }

            var errorMessage = "Vendor save status was true, but was not found in the saved record set.";

            Logger.Error(errorMessage);

            return (
                null as IDictionary<string, object>,
                Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                    {
                        new ActionError()
                        {
                            Text = errorMessage
                        }
                    }
                })
            );

        }


        /// <summary>
        /// VendorGroup comes from _defaultVendorGroup and not from the saved record, and .Value
        /// throws if that field holds no value. Vendor and KeyID are parsed from the record's
        /// string form, so a stored 1042 becomes the int 1042.
        /// </summary>
        private FormResult<VendorChangeActionSuccess, ActionErrorResponseV1> CreateResponse(
            IDictionary<string, object> vendorRecord
        )
        {
            var result = new VendorChangeActionSuccess()
            {
                VendorGroup = _defaultVendorGroup!.Value,
                Vendor = int.Parse(vendorRecord["Vendor"].ToString()),
                KeyID = int.Parse(vendorRecord["KeyID"].ToString())
            };

            // The cache change is keyed by the vendor's KeyID and marked as an update.
            var changes = GetCacheChanges(
                int.Parse(vendorRecord["KeyID"].ToString()),
                "update"
            );

            return Success(result, changes);
        }

        /// <summary>
        /// Form property -1 is set to the request's APCo before the load result is checked, and a
        /// failed load throws with the form's message. Company defaults are read next, then the
        /// request's fields are applied. The main-form ignored properties are removed last, after
        /// the form has been fully populated from the request.
        /// </summary>
        private void SetMainForm(int? keyId, Form form, JObject entryObject, IDbTransaction transaction)
        {
            (bool loadStatus, string exceptionMessage) = form.Load(keyId!.Value, transaction);

            form.SetFormPropertyAndActivate(-1, entryObject["APCo"]!.Value<int>(), transaction);

            if (loadStatus != true)
            {
                throw new Exception(exceptionMessage);
            }

            GetDefaultCompanyValues(form);

            form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
            
            RemoveMainFormIgnoredProperties(form, transaction);
        }

        /// <summary>
        /// Each section wrapper passes one named part of the request to the shared
        /// SetFormAggregation.
        /// </summary>
        protected void SetPaymentAddressAggregation(Form form, JObject entryObject, IDbTransaction transaction)
        {
            SetFormAggregation(form, entryObject, transaction, "PaymentAddress");
        }

        protected void SetPurchasingAddressAggregation(Form form, JObject entryObject, IDbTransaction transaction)
        {
            SetFormAggregation(form, entryObject, transaction, "PurchasingAddress");
        }

        /// <summary>
        /// The ignored-property cleanup runs after the section is applied, so it acts on the values
        /// just set.
        /// </summary>
        protected void SetPaymentMethodAggregation(Form form, JObject entryObject, IDbTransaction transaction)
        {
            SetFormAggregation(form, entryObject, transaction, "PaymentMethod");

            RemovePaymentMethodIgnoredProperties(form, transaction);
        }

        /// <summary>
        /// The Australia and Canada sections share the same country-data cleanup, which runs after
        /// each of them.
        /// </summary>
        protected void SetAustraliaDataAggregation(Form form, JObject entryObject, IDbTransaction transaction)
        {
            SetFormAggregation(form, entryObject, transaction, "AustraliaData");

            RemoveCountryDataIgnoredProperties(form, transaction);
        }

        protected void SetCanadaDataAggregation(Form form, JObject entryObject, IDbTransaction transaction)
        {
            SetFormAggregation(form, entryObject, transaction, "CanadaData");

            RemoveCountryDataIgnoredProperties(form, transaction);
        }

        protected void SetIndependentContractorAggregation(Form form, JObject entryObject, IDbTransaction transaction)
        {
            SetFormAggregation(form, entryObject, transaction, "IndependentContractorReporting");
        }
    }
}
