/*
 * Fills in a work order quote form from a JSON request and builds a cache update for a stored
 * quote. The static helpers take the form, the open transaction and the request. They copy values
 * from a work order onto the form, set the NewCustomer and NewSite flags to "Y" or "N", format the
 * requested and entered dates, and record the entering login. Every SQL query runs on the
 * transaction's own connection, so it sees rows the transaction has not yet committed.
 * SetFieldsFromWorkOrder and the Change helpers remove or overwrite keys in inputObject, so
 * whatever reads that object afterwards sees the edited request. GetCacheChanges is the only
 * member that uses the injected config and logger.
 */
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using System;
using System.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.sm.v2.work_order_quotes._Models;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.sm.v2.work_order_quotes._Service
{
    /// <summary>
    /// Mixes static request-shaping helpers with one instance method that needs configuration for
    /// reading data back.
    /// </summary>
    public class WorkOrderQuoteService
    {
        /// <summary>
        /// Passed to DataReader in GetCacheChanges; the static helpers never read it.
        /// </summary>
        private readonly ViewpointSystemConfig _systemConfig;
        /// <summary>
        /// Used both to build the DataReader and to warn when a quote ID has no record.
        /// </summary>
        private readonly ILogger _logger;

        public WorkOrderQuoteService(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
            _logger = logger;
        }

        /// <summary>
        /// Does nothing unless the request names a WorkOrder. WorkOrder is set first so the form
        /// properties read here by ID reflect that work order. For each of those properties that
        /// holds a non-empty string, the form value wins: the matching request key is removed and
        /// the property's value is set on the named field.
        /// </summary>
        public static void SetFieldsFromWorkOrder(Form form, System.Data.IDbTransaction transaction, JObject inputObject)
        {
            if (inputObject["WorkOrder"] != null)
            {
                form.SetProperty("WorkOrder", inputObject["WorkOrder"], transaction);

                if (!string.IsNullOrEmpty(form.GetProperty(497).GetValue<string>()))
                {
                    // Dropping the request key leaves the value taken from the form as the only
                    // ServiceCenter the request supplies.
                    inputObject.Remove("ServiceCenter");
                    form.SetProperty("ServiceCenter", form.GetProperty(497).Value, transaction);
                }
                if (!string.IsNullOrEmpty(form.GetProperty(490).GetValue<string>()))
                {
                    inputObject.Remove("__Customer");
                    form.SetFormPropertyAndActivate("Customer", form.GetProperty(490).Value, transaction);
                }

                if (!string.IsNullOrEmpty(form.GetProperty(495).GetValue<string>()))
                {
                    inputObject.Remove("__ServiceSite");
                    form.SetFormPropertyAndActivate("ServiceSite", form.GetProperty(495).Value, transaction);
                }
                else if (inputObject["__ServiceSite"]?["ServiceSite"] != null)
                {
                    // SelectToken returns the value token; its Parent is the JProperty, and
                    // removing that deletes the whole name/value pair.
                    inputObject.SelectToken("__ServiceSite.ServiceSite").Parent.Remove();
                }
            }
        }

        /// <summary>
        /// Returns null without a query when the request has no WorkOrder. SMCo comes from the
        /// request when present and falls back to the parameter, so a request SMCo overrides
        /// key.SMCo. If neither is set, the query compares SMCo with NULL, matches no row and
        /// yields null. A non-integer SMCo makes Value&lt;int&gt;() throw.
        /// </summary>
        static string GetWorkOrderType(System.Data.IDbTransaction transaction, JObject inputObject, int? SMCo = null)
        {
            if (inputObject["WorkOrder"] == null)  {
                return null;
            }
            else
            {
               return transaction.Connection.ExecuteScalar<string>(@" SELECT WorkOrderType 
                    FROM [dbo].[vSMWorkOrder] 
                    WHERE SMCo = @SMCo
                    AND WorkOrder = @WorkOrder",
                    new
                    {
                        SMCo = inputObject["SMCo"] != null ? inputObject["SMCo"].Value<int>() : SMCo,
                        WorkOrder = inputObject["WorkOrder"].Value<string>()
                    },
                    transaction);
            }
        }

        /// <summary>
        /// On add, a work order of type "C" forces NewCustomer to "N". Otherwise the flag is "N"
        /// only when __Customer.Customer is present. Any other request, including a missing
        /// __Customer or one with only CustomerName, gets "Y".
        /// </summary>
        public static void SetNewCustomerForWorkOrderQuotesAdd(Form form, System.Data.IDbTransaction transaction, JObject inputObject)
        {
            var woType = GetWorkOrderType(transaction, inputObject);

            // Only the exact string "C" matches; "c" or " C" fall through to the __Customer
            // checks.
            if (!string.IsNullOrEmpty(woType) && woType == "C")
            {
                form.SetFormPropertyAndActivate("NewCustomer", "N", transaction);
            }
            else if (inputObject["__Customer"] != null)
            {
                if (inputObject["__Customer"]["Customer"] != null)
                {
                    form.SetFormPropertyAndActivate("NewCustomer", "N", transaction);
                }
                else if (inputObject["__Customer"]["CustomerName"] != null ||
                         inputObject["__Customer"]["CustomerAddress1"] != null ||
                         inputObject["__Customer"]["CustomerAddress2"] != null ||
                         inputObject["__Customer"]["CustomerCity"] != null ||
                         inputObject["__Customer"]["CustomerState"] != null ||
                         inputObject["__Customer"]["CustomerZip"] != null ||
                         inputObject["__Customer"]["CustomerCountry"] != null)
                {
                    form.SetFormPropertyAndActivate("NewCustomer", "Y", transaction);
                }
                else
                {
                    form.SetFormPropertyAndActivate("NewCustomer", "Y", transaction);
                }
            }
            else
            {
                form.SetFormPropertyAndActivate("NewCustomer", "Y", transaction);
            }
        }

        /// <summary>
        /// Site counterpart of the customer add logic: type "C" or a given
        /// __ServiceSite.ServiceSite gives "N", and every other request gives "Y".
        /// </summary>
        public static void SetNewSiteForWorkOrderQuotesAdd(Form form, System.Data.IDbTransaction transaction, JObject inputObject)
        {
            var woType = GetWorkOrderType(transaction, inputObject);

            if (!string.IsNullOrEmpty(woType) && woType == "C")
            {
                form.SetFormPropertyAndActivate("NewSite", "N", transaction);
            }
            else if (inputObject["__ServiceSite"] != null)
            {
                if (inputObject["__ServiceSite"]["ServiceSite"] != null)
                {
                    form.SetFormPropertyAndActivate("NewSite", "N", transaction);
                }
                else if (inputObject["__ServiceSite"]["ServiceSiteAddress1"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteAddress2"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteCity"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteState"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteZip"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteCountry"] != null)
                {
                    form.SetFormPropertyAndActivate("NewSite", "Y", transaction);
                }
                else
                {
                    form.SetFormPropertyAndActivate("NewSite", "Y", transaction);
                }
            }
            else 
            {
                form.SetFormPropertyAndActivate("NewSite", "Y", transaction);
            }
        }

        /// <summary>
        /// Reads the stored quote's Customer, ServiceSite and WorkOrder columns as a dynamic row.
        /// With keyType "CUSTOMER" it is true when Customer or WorkOrder is stored, and with
        /// "SERVICESITE" when ServiceSite or WorkOrder is stored. Any other keyType string returns
        /// false.
        /// </summary>
        static bool IsWorkOrderOrKeySet(System.Data.IDbTransaction transaction, WorkOrderQuotesKey key, string keyType)
        {
            var existingRecord = transaction.Connection.Query(
                @" SELECT Customer, ServiceSite, WorkOrder
                    FROM [dbo].[vSMWorkOrderQuote] 
                    WHERE SMCo = @SMCo
                    AND WorkOrderQuote = @WorkOrderQuote",
                new
                {
                    SMCo = key.SMCo,
                    WorkOrderQuote = key.WorkOrderQuote
                },
                transaction, true).FirstOrDefault();

            if (keyType == "CUSTOMER" && (existingRecord.Customer != null || existingRecord.WorkOrder != null))
            {
                return true;
            }

            if (keyType == "SERVICESITE" && (existingRecord.ServiceSite != null || existingRecord.WorkOrder != null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// On change, returns an error object or null, and changes NewCustomer only in the branches
        /// below. A request without __Customer, or with a __Customer holding none of the listed
        /// fields, leaves the flag untouched and returns null.
        /// </summary>
        public static DetailedError SetNewCustomerForWorkOrderQuotesChange(Form form,
                                                                           System.Data.IDbTransaction transaction,
                                                                           JObject inputObject,
                                                                           WorkOrderQuotesKey key)
        {
            var woType = GetWorkOrderType(transaction, inputObject, key.SMCo);
            if (!string.IsNullOrEmpty(woType) && woType == "C")
            {
                form.SetFormPropertyAndActivate("NewCustomer", "N", transaction);
            }
            else if (inputObject["__Customer"] != null)
            {
                if (inputObject["__Customer"]["Customer"] != null)
                {
                    form.SetFormPropertyAndActivate("NewCustomer", "N", transaction);
                    // With an existing customer chosen, every new-customer address field in the
                    // request is set to null, so no leftover address data travels with the
                    // selected customer.
                    inputObject["__Customer"]["CustomerName"] = 
                        inputObject["__Customer"]["CustomerAddress1"] =
                        inputObject["__Customer"]["CustomerAddress2"] =
                        inputObject["__Customer"]["CustomerCity"] =
                        inputObject["__Customer"]["CustomerState"] = 
                        inputObject["__Customer"]["CustomerZip"] = 
                        inputObject["__Customer"]["CustomerCountry"] = null;
                    return null;
                }
                else if (inputObject["__Customer"]["CustomerName"] != null ||
                         inputObject["__Customer"]["CustomerAddress1"] != null ||
                         inputObject["__Customer"]["CustomerAddress2"] != null ||
                         inputObject["__Customer"]["CustomerCity"] != null ||
                         inputObject["__Customer"]["CustomerState"] != null ||
                         inputObject["__Customer"]["CustomerZip"] != null ||
                         inputObject["__Customer"]["CustomerCountry"] != null)
                {
                    // New-customer details are accepted only while the stored quote has neither a
                    // Customer nor a WorkOrder. Then NewCustomer becomes "Y" and
                    // __Customer.Customer is nulled. If either column is already set, the form is
                    // not touched and an error naming Customer is returned.
                    if (!IsWorkOrderOrKeySet(transaction, key, "CUSTOMER")) {
                        form.SetFormPropertyAndActivate("NewCustomer", "Y", transaction);
                        inputObject["__Customer"]["Customer"] = null;
                        return null;
                    }
                    else
                    {
                        return new DetailedError() { Source = new List<string> { "Customer" }, Text = "Cannot set __Customer properties if either WorkOrder or __Customer.Customer have values." };
                    }
                }
            }
            // Also reached after the type "C" branch, which sets the flag but does not clear any
            // __Customer fields.
            return null;
        }

        /// <summary>
        /// Same rules as the customer change helper, applied to __ServiceSite and NewSite. Here
        /// ServiceSiteDescription counts as new-site data and is cleared when a ServiceSite is
        /// chosen, which the add helper's field list does not include.
        /// </summary>
        public static DetailedError SetNewSiteForWorkOrderQuotesChange(Form form,
                                                                       System.Data.IDbTransaction transaction,
                                                                       JObject inputObject,
                                                                       WorkOrderQuotesKey key)
        {
            var woType = GetWorkOrderType(transaction, inputObject, key.SMCo);
            if (!string.IsNullOrEmpty(woType) && woType == "C")
            {
                form.SetFormPropertyAndActivate("NewSite", "N", transaction);
            }
            else if (inputObject["__ServiceSite"] != null)
            {
                if (inputObject["__ServiceSite"]["ServiceSite"] != null)
                {
                    form.SetFormPropertyAndActivate("NewSite", "N", transaction);
                    inputObject["__ServiceSite"]["ServiceSiteDescription"] = 
                        inputObject["__ServiceSite"]["ServiceSiteAddress1"] =
                        inputObject["__ServiceSite"]["ServiceSiteAddress2"] =
                        inputObject["__ServiceSite"]["ServiceSiteCity"] =
                        inputObject["__ServiceSite"]["ServiceSiteState"] =
                        inputObject["__ServiceSite"]["ServiceSiteZip"] =
                        inputObject["__ServiceSite"]["ServiceSiteCountry"] = null;
                    return null;
                }
                else if (inputObject["__ServiceSite"]["ServiceSiteDescription"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteAddress1"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteAddress2"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteCity"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteState"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteZip"] != null ||
                         inputObject["__ServiceSite"]["ServiceSiteCountry"] != null)
                {
                    // The "SERVICESITE" check fails when the stored quote already has a
                    // ServiceSite or a WorkOrder, which yields the error naming ServiceSite.
                    if (!IsWorkOrderOrKeySet(transaction, key, "SERVICESITE"))
                    {
                        form.SetFormPropertyAndActivate("NewSite", "Y", transaction);
                        inputObject["__ServiceSite"]["ServiceSite"] = null;
                        return null;
                    }
                    else
                    {
                        return new DetailedError() { Source = new List<string> { "ServiceSite" }, Text = "Cannot set __ServiceSite properties if either WorkOrder or __ServiceSite.ServiceSite have values." };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing when RequestedDate is absent; a value that cannot convert to DateTime makes
        /// Value&lt;DateTime&gt;() throw.
        /// </summary>
        public static void FormatRequestedDate(Form form,
                                               System.Data.IDbTransaction transaction,
                                               JObject inputObject)
        {
            var requestedDateFromInput = inputObject["RequestedDate"]?.Value<System.DateTime>();

            if(requestedDateFromInput.HasValue)
            {
                // Only the date part is kept and the time of day is dropped.
                var formattedRequestedDate = requestedDateFromInput.Value.ToString("yyyy/MM/dd");
                // After removal, the request no longer carries the raw timestamp; only the
                // formatted string set on the form remains.
                inputObject.Remove("RequestedDate");
                form.SetFormPropertyAndActivate("RequestedDate", formattedRequestedDate, transaction);
            }
        }

        public static void FormatEnteredDate(Form form,
                                             System.Data.IDbTransaction transaction)
        {
            // Uses the UTC date, so near midnight it can differ by one day from the server's local
            // date.
            var enteredDateFromInput = System.DateTime.UtcNow;
            var formattedEnteredDate = enteredDateFromInput.ToString("yyyy/MM/dd");
            form.SetFormPropertyAndActivate("EnteredDate", formattedEnteredDate, transaction);
        }

        public static void SetEnteredBy(Form form,
                                        System.Data.IDbTransaction transaction)
        {
            // SUSER_NAME() returns the login of the connection running the transaction, and
            // CONVERT caps it at 128 characters.
            var enteredByFromSQL = transaction.Connection.ExecuteScalar<string>("SELECT CONVERT(VARCHAR(128),SUSER_NAME()) AS username", transaction: transaction);
            form.SetFormPropertyAndActivate("EnteredBy", enteredByFromSQL, transaction);
        }

        /// <summary>
        /// Always returns a dictionary. It is empty when no quote has this ID, in which case only a
        /// warning is logged. Otherwise it holds one upsert under the work order quotes cache path;
        /// for ID 42 the key is "id/42".
        /// </summary>
        public Dictionary<string, List<CacheChange>> GetCacheChanges(int workOrderQuoteID)
        {
            // Each call builds its own DataReader from the stored config and logger.
            var dataReader = new DataReader( _systemConfig, _logger );
            var workOrderQuoteRecord = dataReader.GetWorkOrderQuoteFromID( workOrderQuoteID );
            var cacheChanges = new Dictionary<string, List<CacheChange>>();
            if( workOrderQuoteRecord == null )
            {
                _logger.Warn( $"Could not find work order quote record for ID:{workOrderQuoteID}" );
            }
            else
            {
                cacheChanges.Add( "sm/2/data/work_order_quotes",
                    new List<CacheChange>( 1 )
                    {
                        new CacheChange{ Data = workOrderQuoteRecord, Key = $"id/{workOrderQuoteID}", Operation = "upsert" }
                    } );
            }

            return cacheChanges;
        }
    }
}
