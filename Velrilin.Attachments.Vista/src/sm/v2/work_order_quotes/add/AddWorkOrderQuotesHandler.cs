/*
 * Creates a work order quote header and, when the input carries ScopeDetails, its scope rows, all
 * inside one database transaction. HandleQueuedActionAsync adds a header row on the
 * SMWorkOrderQuote form and fills it from service helpers and the JSON input. It then checks
 * referenced records, validates and saves the header, and passes header-derived values to
 * AddScopeDetails: service center, tax group, tax source, rate templates and quote id.
 * AddScopeDetails adds one child row per scope item and resolves price, rate template and tax
 * fields through the private helpers according to PriceMethod. It saves all rows at once, then
 * syncs revenue for each flat-priced scope. Lookup failures throw exceptions, while form
 * validation and save failures come back as failed results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using FormTooling = Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.sm.v2.work_order_quotes._Models;
using Velrilin.Attachments.Vista.sm.v2.work_order_quotes._Service;
using Velrilin.Attachments.Vista.sm.v2.work_order_quotes._Validation;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core;


namespace Velrilin.Attachments.Vista.sm.v2.work_order_quotes.add
{
    /// <summary>
    /// The generic key type is what a successful add returns, built from the saved header row.
    /// </summary>
    public class AddWorkOrderQuotesHandler :
        FormV2BasedActionHandler<WorkOrderQuotesKey>
    {
        /// <summary>
        /// Header form sequence numbers, read after the input is applied, for the tax group and the
        /// site and customer rate templates that feed scope defaults.
        /// </summary>
        const int cSeqTaxGroup = 450;
        const int cSeqSiteRateTemplate = 510;
        const int cSeqCustRateTemplate = 520;

        /// <summary>
        /// Scope form sequence numbers activated on every new scope row, alongside their named
        /// counterparts.
        /// </summary>
        const int cSeqTaxType = 1110; 
        const int cSeqTaxCode = 1130; 
        const int cSeqTaxRate = 1145; 
        const int cSeqRateOverride = 1210; 

        /// <summary>
        /// Scope form sequence numbers that both receive the same WorkOrderQuote value from the
        /// input.
        /// </summary>
        const int cSeqWorkOrderQuoteH = 1035;
        const int cSeqWorkOrderQuote = 2002;

        public AddWorkOrderQuotesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("SMWorkOrderQuote", transaction);
        }

        /// <summary>
        /// PriceMethod F requires a non-empty Price in the item, or this throws. T clears Price to
        /// null and D forces it to 0, replacing any price from the item. Other methods keep
        /// whatever was applied from the item.
        /// </summary>
        private void ValidatePrice(Form childForm, IDbTransaction transaction, string priceMethod, JToken scopeDetailItem)
        {
            if (priceMethod == "F")
            {
                if (scopeDetailItem["Price"] == null || string.IsNullOrEmpty(scopeDetailItem["Price"].Value<string>()))
                {
                    throw new Exception("Price cannot be null when PriceMethod equals 'F'.");
                }
            }
            if (priceMethod == "T")
                childForm.SetFormPropertyAndActivate("Price", null, transaction);
            else if (priceMethod == "D")
                childForm.SetFormPropertyAndActivate("Price", 0, transaction);
        }

        /// <summary>
        /// A RateTemplate in the item must match an active template for the input's SMCo, or this
        /// throws; for methods other than D and T the applied template is then cleared. With no
        /// template in the item, D and T fall back to the site template, then the customer
        /// template, and throw if the result is still null. Other methods get null.
        /// </summary>
        private void SetRateTemplate(Form childForm, string priceMethod, JToken scopeDetailItem, JObject inputObject, 
            string siteRateTemplate, string custRateTemplate, IDbTransaction transaction)
        {
            if (scopeDetailItem["RateTemplate"] != null)
            {
                // The template counts as existing when the scalar query returns a non-null value.
                bool rateTemplateExists = transaction.Connection.ExecuteScalar<string>("SELECT * FROM [dbo].[vSMRateTemplate] WITH(NOLOCK) WHERE Active = 'Y' " +
                    "AND SMCo = @SMCo AND RateTemplate = @RateTemplate", 
                    new { SMCo = inputObject["SMCo"].Value<int>(), 
                              RateTemplate = scopeDetailItem["RateTemplate"].Value<string>()
                    }, transaction) != null;

                if (!rateTemplateExists)
                {
                    throw new Exception("Provided 'Rate Template' does not exist in the database.");
                }
                if (priceMethod != "D" && priceMethod != "T")
                    childForm.SetFormPropertyAndActivate("RateTemplate", null, transaction);
            }
            else
            {
                if (priceMethod == "D" || priceMethod == "T")
                {
                    childForm.SetFormPropertyAndActivate("RateTemplate",
                     !string.IsNullOrEmpty(siteRateTemplate) ? siteRateTemplate : custRateTemplate,
                        transaction);
                    if (childForm.GetProperty("RateTemplate").GetValue<string>() == null)
                        throw new Exception("Rate Template cannot be null.");
                }
                else
                    childForm.SetFormPropertyAndActivate("RateTemplate", null, transaction);
            }
        }

        /// <summary>
        /// NotToExceed is kept only for PriceMethod T; every other method clears it.
        /// </summary>
        private void SetNotToExceed(Form childForm, string priceMethod, IDbTransaction transaction)
        {
            if (priceMethod != "T")
                childForm.SetFormPropertyAndActivate("NotToExceed", null, transaction);
        }

        /// <summary>
        /// T clears TaxCode. Otherwise a TaxCode in the item must exist in bHQTX under the header
        /// tax group, or this throws; the check leaves the value already applied from the item in
        /// place. An item without TaxCode leaves the field untouched.
        /// </summary>
        private void SetTaxCode(Form childForm, JToken scopeDetailItem, int taxGroup, string priceMethod, IDbTransaction transaction)
        {
            if (priceMethod == "T")
                childForm.SetFormPropertyAndActivate("TaxCode", null, transaction);
            else if (scopeDetailItem["TaxCode"] != null)
            {
                bool taxExists = transaction.Connection.ExecuteScalar<string>("SELECT TaxCode FROM [Viewpoint].[dbo].[bHQTX] WITH(NOLOCK) WHERE TaxGroup = @TaxGroup AND TaxCode = @TaxCode",
                        new
                        {
                            TaxGroup = taxGroup,
                            TaxCode = scopeDetailItem["TaxCode"].Value<string>()
                        }, transaction) != null;
                if (!taxExists)
                {
                    throw new Exception("Provided 'Tax Code' does not exist in the database.");
                }
            }
        }

        /// <summary>
        /// Reads TaxCode as left by SetTaxCode, so it has to run after it: TaxType is cleared for
        /// method T or when no tax code is set.
        /// </summary>
        private void SetTaxType(Form childForm, string priceMethod, IDbTransaction transaction)
        {
            if (priceMethod == "T" || childForm.GetProperty("TaxCode").GetValue<string>() == null)
                childForm.SetFormPropertyAndActivate("TaxType", null, transaction);
        }

        /// <summary>
        /// Acts only when the item gives no TaxTypeOverride. Without a CallType the field is
        /// cleared. With one, the override is copied from the active SMCallType row for the SMCo,
        /// and a missing row yields null.
        /// </summary>
        private void SetTaxTypeOverride(Form childForm, JToken scopeDetailItem, JObject inputObject, IDbTransaction transaction)
        {
            if (scopeDetailItem["TaxTypeOverride"] == null)
            {
                if (scopeDetailItem["CallType"]  == null) {
                    childForm.SetFormPropertyAndActivate("TaxTypeOverride", null, transaction);
                } else
                {
                    string taxTypeOverride = transaction.Connection.ExecuteScalar<string>("SELECT TaxTypeOverride " +
                            "FROM[dbo].[SMCallType] WHERE SMCo = @SMCo AND Active = 'Y' AND CallType = @CallType",
                            new
                            {
                                SMCo = inputObject["SMCo"].Value<int>(),
                                CallType = scopeDetailItem["CallType"].Value<int>()
                            },
                            transaction);
                    childForm.SetFormPropertyAndActivate("TaxTypeOverride", taxTypeOverride, transaction); 
                }

            }
        }

        /// <summary>
        /// Returns the running scope counter that the caller threads through its loop. An item with
        /// its own WorkOrderQuoteScope leaves the counter unchanged. For an unnumbered item, a
        /// counter of 0 queries the next number: max existing plus 1, or 1 with none, so saved
        /// scopes 1 and 2 give 3. A non-zero counter is simply incremented, so three unnumbered
        /// items on a new quote get 1, 2 and 3.
        /// </summary>
        private int SetWorkOrderQuoteScope(Form childForm, 
            JToken scopeDetailItem, 
            JObject inputObject, 
            int workOrderQuoteScope,
            IDbTransaction transaction)
        {
            if (scopeDetailItem["WorkOrderQuoteScope"] == null)
            {
                workOrderQuoteScope = workOrderQuoteScope == 0 ? transaction.Connection.ExecuteScalar<int>(
                        "SELECT NextNum = ISNULL((MAX(WorkOrderQuoteScope)+1),1) FROM SMWorkOrderQuoteScope WITH(NOLOCK) " +
                        "WHERE [SMCo] = @SMCo AND [WorkOrderQuote] = @WorkOrderQuote",
                        new
                        {
                            SMCo = inputObject["SMCo"].Value<int>(),
                            WorkOrderQuote = inputObject["WorkOrderQuote"].Value<string>()
                        }, transaction)
                        : workOrderQuoteScope + 1;
                childForm.SetFormPropertyAndActivate("WorkOrderQuoteScope", workOrderQuoteScope, transaction);
            }
            return workOrderQuoteScope;
        }

        /// <summary>
        /// The save's tuple is returned unchanged, and the flat-price sync below runs after the
        /// save whatever its outcome.
        /// </summary>
        private (bool success, IEnumerable<IDictionary<string, object>> items, IEnumerable<ValidationResult> validationResults) AddScopeDetails (JObject inputObject, 
            string serviceCenter, 
            int taxGroup, 
            string taxSource, 
            string siteRateTemplate, 
            string custRateTemplate,
            string workOrderQuote,
            IDbTransaction transaction)
        {
            // One child form instance holds every scope row; each Add call begins a new row, and a
            // single Save after the loop writes them together.
            var childForm = FormFactory.LoadForm<Form>("SMWorkOrderQuoteScope", transaction, "SMCo");

            int workOrderQuoteScope = 0;

            // Records the scope number and price of each F-priced item, so revenue can be synced
            // once the rows are saved.
            List<WorkOrderQuotesScopeFlatPriceKey> flatPriceScopeDetails = new List<WorkOrderQuotesScopeFlatPriceKey>();

            foreach (var scopeDetailItem in inputObject["ScopeDetails"])
            {
                childForm.Add(transaction, inputObject["SMCo"].Value<int>());
                childForm.ActivateFormProperties("SMCo", "TaxCode", "TaxType", "TaxTypeOverride");
                childForm.ActivateFormProperties(cSeqTaxCode, cSeqTaxType, cSeqRateOverride, cSeqTaxRate);

                // The scope number is assigned before the item's own fields, and the returned
                // counter carries over to the next item.
                workOrderQuoteScope = SetWorkOrderQuoteScope(childForm, scopeDetailItem, inputObject, workOrderQuoteScope, transaction);

                // Parent Key
                childForm.SetFormPropertyAndActivate(cSeqWorkOrderQuoteH, inputObject["WorkOrderQuote"].Value<string>(), transaction);

                childForm.SetFormPropertyAndActivate(cSeqWorkOrderQuote, inputObject["WorkOrderQuote"].Value<string>(), transaction); //(2002) WO
                childForm.SetFormPropertiesAndActivateFromJToken(scopeDetailItem, transaction);

                // Service Center set at parent
                childForm.SetFormPropertyAndActivate("ServiceCenter", serviceCenter, transaction);

                if (scopeDetailItem["__custom_fields"] != null) 
                    childForm.SetFormPropertiesAndActivateFromJToken(scopeDetailItem["__custom_fields"], transaction);

                // Checking mandatory fields if nulls put manual default values that are not MAX!!!!!!!!!

                if (scopeDetailItem["TaxSource"] == null)
                {
                    // The default applies only when the item omits TaxSource: C when the header
                    // has no service site, S when it has one.
                    childForm.ApplyDefaultValueIfNotSet("TaxSource", taxSource, transaction);
                }
                childForm.ApplyDefaultValueIfNotSet("TaxGroup", taxGroup, transaction);
                // Items without a PriceMethod get T, so they follow the T branches in every helper
                // below.
                childForm.ApplyDefaultValueIfNotSet("PriceMethod", "T", transaction);

                // PriceMethod is read only after the defaults are applied. The helpers then run in
                // a fixed order, because SetTaxType depends on the TaxCode state left by
                // SetTaxCode.
                var priceMethod = childForm.GetProperty("PriceMethod").GetValue<string>();

                SetRateTemplate(childForm, priceMethod, scopeDetailItem, inputObject, siteRateTemplate, custRateTemplate, transaction);
                SetNotToExceed(childForm, priceMethod, transaction);
                ValidatePrice(childForm, transaction, priceMethod, scopeDetailItem);
                SetTaxCode(childForm, scopeDetailItem, taxGroup, priceMethod, transaction);
                SetTaxType(childForm, priceMethod, transaction);
                SetTaxTypeOverride(childForm, scopeDetailItem, inputObject, transaction);

                if (priceMethod == "F")
                {
                    // An explicit WorkOrderQuoteScope in the item takes precedence over the
                    // counter, matching the number that row was given.
                    flatPriceScopeDetails.Add(new WorkOrderQuotesScopeFlatPriceKey
                    {
                        WorkOrderQuoteScope = scopeDetailItem["WorkOrderQuoteScope"]?.Value<int>() ?? workOrderQuoteScope,
                        Price = scopeDetailItem["Price"]?.Value<string>()
                    });
                }

            }
            var (success, items, validationResults) = childForm.Save(transaction);

            foreach (WorkOrderQuotesScopeFlatPriceKey flatPriceScope in flatPriceScopeDetails)
            {
                // Looks up the entity row for each saved flat-price scope inside the same
                // transaction; FirstOrDefault yields null when nothing matches.
                var entitySeq = transaction.Connection.Query<string>(
                    "select EntitySeq from SMEntity where SMCo = @SMCo and Type = 11 and WorkOrderQuote = @woq and WorkOrderQuoteScope = @woqs",
                    new
                    {
                        SMCo = inputObject["SMCo"].Value<int>(),
                        woq = workOrderQuote,
                        woqs = flatPriceScope.WorkOrderQuoteScope,
                    }, transaction).FirstOrDefault();

                // One stored procedure call per flat-price scope, passing the item's Price text as
                // the price total.
                transaction.Connection.Query("[vspSMFlatPriceRevenueSplitSync]", new
                {
                    SMCo = inputObject["SMCo"].Value<int>(),
                    EntitySeq = entitySeq,
                    PriceTotal = flatPriceScope.Price,
                    PriceMethod = 1,
                    RevenueSplit = 0
                }, transaction, commandType: CommandType.StoredProcedure);

            }

            return (success, items, validationResults);
        }


        /// <summary>
        /// The header is saved before any scope rows, and the scope rows take the WorkOrderQuote
        /// and the header-derived defaults read from this form.
        /// </summary>
        protected override async Task<FormResult<WorkOrderQuotesKey, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            form.Add(transaction, inputObject["SMCo"].Value<int>());
            // Fetched before the helpers and the input are applied; later used as the
            // ServiceSiteCountry default.
            var custCountryBeforeSettingParams = form.GetProperty("CustomerCountry");
            form.ActivateFormProperties("ServiceCenter", "PRCo", "CustGroup", "CustomerCountry");
            // The helper defaults are set before the input body is applied, so values given in the
            // input replace them.
            WorkOrderQuoteService.SetEnteredBy(form, transaction);
            WorkOrderQuoteService.FormatEnteredDate(form, transaction);
            WorkOrderQuoteService.FormatRequestedDate(form, transaction, inputObject);

            WorkOrderQuoteService.SetFieldsFromWorkOrder(form, transaction, inputObject);

            // Reactivate all properties provided in body & required parameters
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            // Retrieve Service Center
            var serviceCenter = form.GetProperty("ServiceCenter").GetValue<string>();

            // With __ServiceSite, its fields are applied and Customer is replaced by that site's
            // customer for the SMCo. When no site matches, Customer is set to null.
            if (inputObject["__ServiceSite"] != null)
            {
                form.SetFormPropertiesAndActivateFromJToken(inputObject["__ServiceSite"], transaction);
                var serviceSiteCustomer = transaction.Connection.ExecuteScalar<string>("SELECT Customer " +
                   "FROM vSMServiceSite WHERE SMCo = @SMCo AND ServiceSite = @ServiceSite",
                   new
                   {
                       SMCo = inputObject["SMCo"].Value<int>(),
                       ServiceSite = form.GetProperty("ServiceSite").GetValue<string>()
                   },
                   transaction);

                form.SetFormPropertyAndActivate("Customer", serviceSiteCustomer, transaction);
            }
            WorkOrderQuoteService.SetNewSiteForWorkOrderQuotesAdd(form, transaction, inputObject);
            WorkOrderQuoteService.SetNewCustomerForWorkOrderQuotesAdd(form, transaction, inputObject);

            // Custom props
            form.SetFormPropertyAndActivate("ARCustomerCreated", "N", transaction);
            form.SetFormPropertyAndActivate("SMCustomerCreated", "N", transaction);
            form.SetFormPropertyAndActivate("SiteCreated", "N", transaction);

            // __Customer fields are applied only when no customer has been resolved by this point,
            // for example from the service site.
            if (inputObject["__Customer"] != null && form.GetProperty("Customer").Value == null)
            {
                form.SetFormPropertiesAndActivateFromJToken(inputObject["__Customer"], transaction);
            }

            // custom fields
            if (inputObject["__custom_fields"] != null)
                form.SetFormPropertiesAndActivateFromJToken(inputObject["__custom_fields"], transaction);

            // Checks
            if (inputObject["SalesPerson"] != null)
            {
                // A SalesPerson must exist as an employee in PREH under the form's PRCo. Otherwise
                // an exception leaves the handler instead of a failed result.
                var employee = transaction.Connection.ExecuteScalar<string>("SELECT Employee " +
                    "FROM PREH WITH(NOLOCK) WHERE PRCo = @PRCo AND Employee = @Emp",
                    new
                    {
                        PRCo = form.GetProperty("PRCo").GetValue<int>(),
                        Emp = inputObject["SalesPerson"].Value<int>()
                    }, transaction);
                if (employee == null)
                {
                    throw new Exception("Provided 'Sales Person' does not exist in the database.");
                }
            }

            int taxGroup = form.GetProperty(cSeqTaxGroup).GetValue<int>();
            // Scope defaults taken from the header: tax source is C with no service site and S
            // with one.
            var taxSource = string.IsNullOrEmpty(form.GetProperty("ServiceSite").GetValue<string>()) ? "C" : "S";

            var siteRateTemplate = form.GetProperty(cSeqSiteRateTemplate).GetValue<string>();
            var custRateTemplate = form.GetProperty(cSeqCustRateTemplate).GetValue<string>();

            // Only fills ServiceSiteCountry when it is still unset after all input has been
            // applied.
            form.ApplyDefaultValueIfNotSet("ServiceSiteCountry", custCountryBeforeSettingParams, transaction);

            // Validation
            var validation = WorkOrderQuoteValidation.Validate(form);

            // Validation errors return BadRequest before anything is saved.
            if (validation.Any())
            {
                return Failed(new ActionErrorResponse
                {
                    Code = ActionErrorResponseCode.BadRequest,
                    Errors = validation
                });
            }

            // Read before the save and passed to the scope rows for the flat-price entity lookup.
            var workOrderQuote = form.GetProperty("WorkOrderQuote").GetValue<string>();

            var (success, items, validationResults) = form.Save(transaction);
            if (!success)
            {
                var errorResponse = validationResults.ConvertToDefaultActionErrorResponse();

                return Failed(errorResponse);
            }


            // Scope rows are added only after the header saved successfully. A failed scope save
            // is reported only when it carries validation results; otherwise processing continues
            // to build the key.
            if (inputObject["ScopeDetails"] != null)
            {
                var (scopeAddSuccess, scopeAddItems, scopeAddValidationResults) = AddScopeDetails(inputObject, serviceCenter, taxGroup, taxSource, siteRateTemplate, custRateTemplate, workOrderQuote, transaction);

                if (!scopeAddSuccess && scopeAddValidationResults != null)
                {
                    var errorResponse = scopeAddValidationResults.ConvertToDefaultActionErrorResponse();
                    return Failed(errorResponse);
                }
            }

            // The key comes from the first item of the header save. int.Parse throws if
            // SMWorkOrderQuoteID or SMCo are not numeric text.
            var item = items.First();
         
            var key = new WorkOrderQuotesKey
            {
                SMWorkOrderQuoteID = int.Parse(item["SMWorkOrderQuoteID"].ToString()),
                SMCo = int.Parse(item["SMCo"].ToString()),
                WorkOrderQuote = item["WorkOrderQuote"].ToString(),

            };

            // The success result carries the key plus the cache changes for the saved quote's
            // SMWorkOrderQuoteID.
            var workOrderQuoteService = new WorkOrderQuoteService(SystemConfig, Logger);

            return Success(key, workOrderQuoteService.GetCacheChanges(key.SMWorkOrderQuoteID));
        }


    }
}
