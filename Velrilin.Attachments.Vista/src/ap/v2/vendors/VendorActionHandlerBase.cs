/*
 * Shared groundwork for form-based AP vendor actions. VendorKey and VendorAddressKey identify a
 * vendor or an additional address, either by KeyID or by natural key, and the KeyID lookups
 * resolve the natural key with Dapper inside the caller's transaction. The other helpers work on a
 * loaded form: they apply nested JSON objects and add address rows. They also deactivate or reset
 * properties that do not fit the chosen 1099, payment or country settings. GetDefaultCompanyValues
 * stores company, country and vendor group in fields, and RemoveCountryDataIgnoredProperties reads
 * the country from there, so it does nothing until that call has run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ap.v2.vendors;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.ap.v2.vendors
{
    /// <summary>
    /// Also serves as the Dapper parameter object, so the Vendor and VendorGroup names must match
    /// the SQL parameters.
    /// </summary>
    public class VendorKey
    {
        public int? KeyID { get; set; }
        public int? Vendor { get; set; }
        public int? VendorGroup { get; set; }
    }

    /// <summary>
    /// Also serves as the Dapper parameter object for the APAA lookup, binding Vendor, VendorGroup
    /// and AddressSeq by name.
    /// </summary>
    public class VendorAddressKey
    {
        public int? KeyID { get; set; }
        public int? Vendor { get; set; }
        public int? VendorGroup { get; set; }
        public int? AddressSeq { get; set; }
    }

    public abstract class VendorActionHandlerBase<TSuccess> : FormBasedActionHandler<TSuccess>
        where TSuccess : class
    {
        /// <summary>
        /// Fixed per subclass; it picks the form that CreateForm loads.
        /// </summary>
        protected readonly string _formName;
        protected int? _currentCompany;
        protected string _defaultCountry;
        protected int? _defaultVendorGroup;
        protected VendorActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext, string formName) : base(systemConfig, logger, organizationContext)
        {
            _formName = formName;
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>(_formName, transaction, "APCo");
        }

        protected Form CreateAdditionalAddressForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("APAddtlAddr", transaction, "APCo");
        }


        /// <summary>
        /// Returns null for a null key, the KeyID itself when positive, and otherwise the APVM
        /// KeyID for Vendor and VendorGroup. A KeyID of 0 or less counts as absent: { KeyID = 0,
        /// Vendor = 100, VendorGroup = 1 } goes to the query. QuerySingleOrDefault gives null when
        /// no row matches and throws when several do.
        /// </summary>
        public int? GetVendorKeyId(VendorKey vendorKey, IDbTransaction transaction)
        {
            if (vendorKey == null)
            {
                return null;
            }
            if (vendorKey.KeyID != null && vendorKey.KeyID > 0)
            {
                return vendorKey.KeyID.Value;
            }

            var connection = transaction.Connection;

            var sql = @"SELECT KeyID FROM [APVM] WHERE Vendor = @Vendor AND VendorGroup = @VendorGroup";

            return connection.QuerySingleOrDefault<int?>(sql, vendorKey, transaction);
        }

        /// <summary>
        /// Resolves an address the same way, matching APAA on Vendor, VendorGroup and AddressSeq.
        /// The key must not be null, since its KeyID is read straight away.
        /// </summary>
        public int? GetVendorAddressKeyId(VendorAddressKey key, IDbTransaction transaction)
        {
            if (key.KeyID != null && key.KeyID.Value > 0)
            {
                return key.KeyID.Value;
            }

            var connection = transaction.Connection;

            var sql =
                @"SELECT KeyID FROM [APAA] WHERE Vendor = @Vendor AND VendorGroup = @VendorGroup AND AddressSeq = @AddressSeq";

            return connection.QuerySingleOrDefault<int?>(sql, key, transaction);
        }

        /// <summary>
        /// Rereads the vendor, with its addresses, through the vendors DataReader and returns one
        /// entry under "ap/2/data/vendors", keyed like "keyid/42". When the vendor is not found, a
        /// warning is logged and the dictionary is empty.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int keyId, string operation)
        {
            var dataReader = new DataReader(SystemConfig, Logger, config: new CacheWriterObjectConfig());

            var vendor = dataReader.GetVendor(keyId);

            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            if (vendor == null)
            {
                Logger.Warn($"Could not find vendor entry record for KeyId:{keyId}");
            }
            else
            {
                cacheChanges.Add("ap/2/data/vendors", new List<CacheChange>
                {
                    new CacheChange
                    {
                        Data = vendor,
                        Key = "keyid/" + keyId,
                        Operation = operation
                    }
                });
            }

            return cacheChanges;
        }

        /// <summary>
        /// Convert.ToInt32 turns a null value into 0, but a missing APCo or VendorGroup property
        /// throws. Country falls back to udCountry when Country is missing or has no value.
        /// </summary>
        protected void GetDefaultCompanyValues(Form form)
        {
            _currentCompany = Convert.ToInt32(form.GetProperty("APCo").Value);
            _defaultCountry = form.GetProperty("Country")?.Value?.ToString() ?? form.GetProperty("udCountry")?.Value?.ToString();
            _defaultVendorGroup = Convert.ToInt32(form.GetProperty("VendorGroup").Value);
        }

        /// <summary>
        /// Only a JSON object under fieldName is applied; null, missing or non-object tokens are
        /// ignored.
        /// </summary>
        protected void SetFormAggregation(Form form, JObject entryObject, IDbTransaction transaction, string fieldName)
        {
            var aggregatedFormObject = entryObject[fieldName];

            if (aggregatedFormObject is JObject)
                form.SetFormPropertiesAndActivateFromJToken(aggregatedFormObject, transaction);
        }

        protected void SetCustomFieldsAggregation(Form form, JObject entryObject, IDbTransaction transaction)
        {
            SetFormAggregation(form, entryObject, transaction, "__custom_fields");
        }

        /// <summary>
        /// Each token in items becomes a new row. Add starts it, and VendorGroup and Vendor are set
        /// from the arguments. Then the token's own properties are applied and, when present, its
        /// nested __custom_fields.
        /// </summary>
        protected void AddAddressesToForm(Form form, JToken items, int company, int vendorGroup, int vendor,
            IDbTransaction transaction)
        {
            foreach (var addressToken in items)
            {
                form.Add(transaction, company);
                form.SetFormPropertyAndActivate("VendorGroup", vendorGroup, transaction);
                form.SetFormPropertyAndActivate("Vendor", vendor, transaction);
                form.SetFormPropertiesAndActivateFromJToken(addressToken, transaction);

                if (addressToken.SelectToken("__custom_fields") != null)
                    form.SetFormPropertiesAndActivateFromJToken(addressToken.SelectToken("__custom_fields"), transaction);
            }
        }

        /// <summary>
        /// Unless V1099YN is "Y" in any case, the five 1099 detail fields are deactivated; a blank
        /// or missing value counts as not "Y".
        /// </summary>
        protected void RemoveMainFormIgnoredProperties(Form form, IDbTransaction transaction)
        {
            var v1099Yn = form.GetProperty("V1099YN")?.Value?.ToString();

            if (!(!string.IsNullOrWhiteSpace(v1099Yn) && v1099Yn.Equals("Y", StringComparison.InvariantCultureIgnoreCase)))
            {
                form.DeactivateFormProperties(
                    new[] {"V1099Type", "V1099Box", "V1099AddressSeq", "Prop", "OverrideMinAmtYN"});
            }
        }

        /// <summary>
        /// PayMethod "C" deactivates CSEmail, sets EFT to "N", and deactivates AddendaTypeId,
        /// RoutingId, BankAcct and AcctType. "P" does the same but keeps the bank fields, and "E"
        /// only deactivates CSEmail. Any IATYN other than "Y" deactivates the five IAT fields.
        /// PayMethod and IATYN must have values, since Equals is called on them directly.
        /// </summary>
        protected void RemovePaymentMethodIgnoredProperties(Form form, IDbTransaction transaction)
        {
            var payMethod = form.GetProperty("PayMethod")?.Value?.ToString();
            var eft = form.GetProperty("EFT")?.Value?.ToString();
            var iatyn = form.GetProperty("IATYN")?.Value?.ToString();

            if (!payMethod.Equals("S", StringComparison.InvariantCultureIgnoreCase))
            {
                form.DeactivateFormProperties(new[] {"CSEmail"});
            }

            if (!payMethod.Equals("E", StringComparison.InvariantCultureIgnoreCase))
            {
                form.SetProperty("EFT", "N", transaction);
                // With eft forced to "N", its "A" tests below always pass in this branch, so
                // AddendaTypeId is always deactivated and only a "P" PayMethod keeps the bank
                // fields.
                eft = "N";

                if (!eft.Equals("A", StringComparison.InvariantCultureIgnoreCase))
                {
                    form.DeactivateFormProperties(new[] {"AddendaTypeId"});
                }

                if (!payMethod.Equals("P", StringComparison.InvariantCultureIgnoreCase) &&
                    !eft.Equals("A", StringComparison.InvariantCultureIgnoreCase))
                {
                    form.DeactivateFormProperties(new[] {"RoutingId", "BankAcct", "AcctType"});
                }
            }

            if (!iatyn.Equals("Y", StringComparison.InvariantCultureIgnoreCase))
            {
                form.DeactivateFormProperties(new[]
                {
                    "ISODestinationCountryCode", "RDFIBankName", "BranchCountryCode", "RDFIIdentNbrQualifier",
                    "GatewayOperatorRDFIIdent"
                });
            }
        }

        protected void RemoveCountryDataIgnoredProperties(Form form, IDbTransaction transaction)
        {
            // With no country stored by GetDefaultCompanyValues, nothing is deactivated.
            if (string.IsNullOrWhiteSpace(_defaultCountry)) return;

            var caUsTacFields = new[]
            {
                "T5FirstName",
                "T5MiddleInit",
                "T5LastName",
                "T5SocInsNbr",
                "T5BusinessNbr",
                "T5BusTypeCode",
                "T5PartnerFIN",
                "CASubjToWC",
                "CAClearanceCert",
                "CACertEffectiveDate"
            };

            var auFields = new[]
            {
                "AUVendorAccountNumber",
                "AUVendorBSB",
                "AUVendorReference",
                "AusBusNbr",
                "AusCorpNbr",
                "AUVendorEFTYN"
            };

            var onCostFields = new[] { "SubjToOnCostYN", "OnCostCostType" };

            // Matching is case-sensitive. "CA" keeps the caUsTacFields and on-cost fields, and
            // "AU" keeps the AU and on-cost fields. Any other value, such as "US", deactivates all
            // three sets and forces AUVendorEFTYN and SubjToOnCostYN to "N".
            switch (_defaultCountry)
            {
                case "CA":
                    form.DeactivateFormProperties(auFields);
                    break;
                case "AU":
                    form.DeactivateFormProperties(caUsTacFields);
                    break;
                default:
                    form.DeactivateFormProperties(auFields);
                    form.DeactivateFormProperties(caUsTacFields);
                    form.DeactivateFormProperties(onCostFields);
                    form.SetProperty("AUVendorEFTYN", "N", transaction);
                    form.SetProperty("SubjToOnCostYN", "N", transaction);
                    break;
            }

            // Runs for every country: OnCostCostType stays active only when SubjToOnCostYN is "Y",
            // so in the default case it is always deactivated.
            var subjToCost = form.GetProperty("SubjToOnCostYN")?.Value?.ToString();
            if (string.IsNullOrWhiteSpace(subjToCost) ||
                !subjToCost.Equals("Y", StringComparison.CurrentCultureIgnoreCase))
            {
                form.DeactivateFormProperties(new[] { "OnCostCostType" });
            }
        }
    }
}
