/*
 * Changes an existing AR customer through the "ARCustomers" form inside a caller-supplied
 * transaction and reports the result as a cache change. BeforeFormHandle first lifts the nested
 * address, material sales and contact objects into the request. HandleQueuedActionAsync then finds
 * the ARCM row, checks that its group belongs to the company and matches the company's customer
 * group, and loads the form by KeyID. It applies the ARCo, the request fields and the custom
 * fields, then saves. The saved row is turned into a cache object and an "update" change keyed by
 * KeyID, next to a success result carrying the customer's group, code and KeyID.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.Shared;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ar.v2.customers.change
{
    public class ChangeCustomerHandler : FormBasedActionHandler<CustomerChangeActionSuccess>
    {
        /// <summary>
        /// Serves as the key name in the request's "__key", as the column read from the saved row,
        /// and as an error source name.
        /// </summary>
        public const string CustomerCodeFormPropertyName = "Customer";

        public ChangeCustomerHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {

        }

        protected override async Task<FormResult<CustomerChangeActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction trans, JObject customer)
        {
            // Held back so the custom fields are applied to the form only after the main request
            // fields.
            var formProperties = customer.SelectToken("__custom_fields");

            // Raw key token; whether it carries KeyID decides which validation path runs below.
            var inputKey = customer.SelectToken("__key");

            // Matches on either KeyID or group plus customer code; when no row matches, an empty
            // object comes back, so KeyID reads as null.
            var vistaKey = GetCustomerKey(customer.Value<JObject>("__key"), trans);

            //validate co against hqco
            var arCo = customer["ARCo"].ToObject<int>();

            HQCoRecord hqCompanyRecord;

            //start by checking if key exists
            var keyId = vistaKey.Value<long?>("KeyID");

            // A null KeyID means no ARCM row matched the supplied key, so nothing exists to
            // change.
            if (!keyId.HasValue)
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");

            //check whether the group belongs to the company
            if (HQCO.GroupBelongsToCompany(trans, arCo, vistaKey.Value<int>("CustGroup"), "CustGroup") == false)
                return Failed(new ActionErrorResponseV1{ Code = "Bad Request", Errors = new List<ActionError> 
                {
                    new ActionError {Text = "Group value is invalid for the Company value", Source = new List<string>{"ARCo","__key.CustGroup"} }
                }});

            //Check the company
            hqCompanyRecord = GetCompanyGroupConfiguration(arCo);
            if (hqCompanyRecord == null)
                return NotFound().WithError("ARCo", "The specified company (ARCo) was not found.");

            // The customer group configured for the company; the customer's own group must equal
            // it.
            var custGroup = hqCompanyRecord.CustGroup;

            int? customerId;
            int? existingCustomerGroup;
            long? formKey;

            //validate group and contents of key
            var providedKeyId = inputKey["KeyID"];
            // With a KeyID the group is re-read from ARCM for that KeyID; without one, the group
            // and code given in the key itself are trusted and compared.
            if (providedKeyId != null)
            {
                var cusCodeGroupPair = GetCustomerCode(providedKeyId.ToObject<long>(), trans);
                customerId = cusCodeGroupPair?.Customer;
                existingCustomerGroup = cusCodeGroupPair?.CustomerGroup;
                // Both values are null when GetCustomerCode finds no row for the KeyID.
                if (!existingCustomerGroup.HasValue || !customerId.HasValue)
                {
                    return NotFound().WithError("KeyID", "No records for provided key found in Vista DB");
                }
                else if (existingCustomerGroup != custGroup)
                {
                    return Failed(new ActionErrorResponseV1
                    {
                        Code = "Bad Request",
                        Errors =
                        {
                            new ActionError
                            {
                                Source = {"CustGroup", "ARCo", "KeyID"},
                                Text = "The specified customer is part of a group not associated to the specified company.",

                            }
                        }
                    });
                }
                // The form is loaded by the KeyID supplied in the request.
                formKey = providedKeyId.ToObject<long>();
            }
            else
            {
                // Here the customer code and group come straight from the request key rather than
                // from the database.
                customerId = inputKey[CustomerCodeFormPropertyName].ToObject<int>();
                existingCustomerGroup = inputKey["CustGroup"].ToObject<int>();
                if (existingCustomerGroup != custGroup)
                {
                    return Failed(new ActionErrorResponseV1
                    {
                        Code = "Bad Request",
                        Errors =
                        {
                            new ActionError
                            {
                                Source = {"CustGroup", CustomerCodeFormPropertyName, "ARCo"},
                                Text = "The specified customer is part of a group not associated to the specified company.",

                            }
                        }
                    });
                }
                else
                {
                    // The KeyID found by GetCustomerKey for the group and code pair is used to
                    // load the form.
                    formKey = vistaKey.Value<int>("KeyID");
                    if (!formKey.HasValue)
                        return NotFound().WithError(new List<string> { CustomerCodeFormPropertyName, "CustomerGroup" }, "No records for provided key found in Vista DB");
                }
            }
            // Item1 is the success flag and Item2 the message placed in the error text.
            var loadAttempt = form.Load(formKey.Value, trans);

            if (!loadAttempt.Item1)
                return Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors =
                    {
                        new ActionError
                        {
                            Text =
                                $"The form did not load as expected: {loadAttempt.Item2}",
                            Source = providedKeyId != null ? new List<string> {"KeyID"} : new List<string> { CustomerCodeFormPropertyName, "CustGroup"}
                        }
                    }
                });

            //if the request holds only two properties, there is nothing else to update.
            if (customer.Count == 2)
            {
                return Failed(new ActionErrorResponseV1
                {
                    Code = "Bad Request",
                    Errors =
                    {
                        new ActionError
                        {
                            Text = "No other fields were specified to update.",
                            Source = providedKeyId != null ? new List<string> {"KeyID"} : new List<string> { CustomerCodeFormPropertyName, "CustGroup"}
                        }
                    }
                });
            }

            //always definitively declare the ARCo in the form
            form.SetProperty(-1, arCo, trans);

            //assign the form primary values based on input properties
            // - the "set and activate" command is allowed to
            //   be sent multiple times or in multiple contexts if needed.
            form.SetFormPropertiesAndActivateFromJToken(customer, trans);

            //assign custom fields in the same way
            form.SetFormPropertiesAndActivateFromJToken(formProperties, trans);

            //save the form and evaluate the result.
            var saveAttempt = form.Save(trans);
            // On failure, Item3 holds the form errors converted into the error response.
            if (!saveAttempt.Item1)
            {
                return Failed(FormExtensions.ConvertToActionErrorResponse(saveAttempt.Item3));
            }

            // Item2 holds the saved rows; the first row is the source of both the cache data and
            // the success result.
            var dictionary = saveAttempt.Item2.First();

            var cacheObject = ToCacheChangeObject(dictionary);

            // Runs on the converted cache object, so it only changes what is written to the cache,
            // not the values parsed for the result below.
            MoveUserDefinedFieldsToCustomFieldsForCacheWrite(cacheObject);

            //success!

            var result = new CustomerChangeActionSuccess
            {
                Customer = int.Parse(dictionary[CustomerCodeFormPropertyName].ToString()),
                KeyID = int.Parse(dictionary["KeyID"].ToString()),
                CustGroup = int.Parse(dictionary["CustGroup"].ToString())
            };

            // The cache key uses the saved KeyID, e.g. KeyID 42 gives "keyid/42".
            return Success(result, new Dictionary<string, List<CacheChange>>
            {
                {"ar/2/data/customers", new List<CacheChange>
                {
                    new CacheChange
                    {
                        Data = cacheObject,
                        Key = $"keyid/{result.KeyID}",
                        Operation = "update"
                    }
                }}
            });
        }

        /// <summary>
        /// Returns the KeyID of the ARCM row with the given group and code, or null when no row
        /// matches.
        /// </summary>
        private long? GetCustomerKeyId(int customerGroup, int customerCode, IDbTransaction trans)
        {
            return trans.Connection.QuerySingleOrDefault<long?>("SELECT KeyID FROM ARCM WHERE Customer = @customerCode AND CustGroup = @customerGroup", new
            {
                customerCode = customerCode,
                customerGroup = customerGroup
            }, trans);
        }

        /// <summary>
        /// Target for Dapper mapping; the query aliases CustGroup as CustomerGroup so it binds to
        /// that property.
        /// </summary>
        private class CustomerCodeGroupPair
        {
            public int? Customer { get; set; }
            public int? CustomerGroup { get; set; }
        }

        private static JObject GetCustomerKey(JObject key, IDbTransaction transaction)
        {
            // Dapper's QuerySingleOrDefault expects at most one matching row and throws if the OR
            // condition matches more than one.
            return JObject.FromObject(transaction.Connection.QuerySingleOrDefault<object>(@"select CustGroup, Customer, KeyID from ARCM (NOLOCK)
                        where
                            (KeyID = @KeyID) or
                            (CustGroup = @CustGroup and Customer = @Customer)", new
            {
                CustGroup = key.Value<long?>("CustGroup"),
                Customer = key.Value<long?>(CustomerCodeFormPropertyName),
                KeyID = key.Value<long?>("KeyID")
            }, transaction) ?? new { });
        }

        /// <summary>
        /// Returns null when no ARCM row has that KeyID; the caller then reads both values through
        /// the null-conditional operator.
        /// </summary>
        private CustomerCodeGroupPair GetCustomerCode(long keyId, IDbTransaction tran)
        {
            return tran.Connection.QuerySingleOrDefault<CustomerCodeGroupPair>(
                "SELECT Customer, CustGroup AS CustomerGroup FROM [ARCM] WHERE KeyID = @KeyId", new
                {
                    KeyId = keyId
                }, tran);
        }

        /// <summary>
        /// Replaces CreditLimit, FCPct and MarkupDiscPct with their string form, so the cache
        /// stores these three values as text.
        /// </summary>
        protected JObject ToCacheChangeObject(IDictionary<string, object> formObject)
        {
            var jObject = JObject.FromObject(formObject);

            jObject["CreditLimit"] = jObject["CreditLimit"].ToString();
            jObject["FCPct"] = jObject["FCPct"].ToString();
            jObject["MarkupDiscPct"] = jObject["MarkupDiscPct"].ToString();

            return jObject;
        }

        /// <summary>
        /// Loads the "ARCustomers" form, passing "ARCo" along with the transaction to the form
        /// factory.
        /// </summary>
        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("ARCustomers", transaction, "ARCo");
        }

        protected override void BeforeFormHandle(JObject customer)
        {
            //before handling, all customer address lines must be put into parent element data in preparation for dynamic field extraction
            FlattenPropertyAndRemoveIfPresent(customer, "MailingAddress");
            // Called once for each nested object, so a request may carry any mix of the four.
            FlattenPropertyAndRemoveIfPresent(customer, "BillingAddress");

            //move MaterialSales up
            FlattenPropertyAndRemoveIfPresent(customer, "MaterialSales");

            FlattenPropertyAndRemoveIfPresent(customer, "CompanyContact");
        }

    }

    /// <summary>
    /// Returned on success; its KeyID also builds the cache key.
    /// </summary>
    public class CustomerChangeActionSuccess
    {
        public int CustGroup { get; set; }
        public int Customer { get; set; }
        public int KeyID { get; set; }
    }
}
