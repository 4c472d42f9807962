/*
 * Updates an existing deduction line of a pay sequence. It reads the line's key from the input's
 * "__key" and forces the line type. When the key has no KeyID, it resolves the KeyID from the
 * natural key in PRDT. It then loads that record, applies the input and any "__custom_fields",
 * saves in the caller's transaction, and returns the refreshed parent pay sequence as a cache
 * upsert. The liabilities subclass changes only the line type and the form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Velrilin.Attachments.Vista.pr.v2.pay_sequences._Models;
using System.Threading.Tasks;
using System.Data;
using Dapper;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Newtonsoft.Json.Linq;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.change_deductions
{
    public class ChangeDeductionsHandler : FormV2BasedActionHandler<DeductionAndLiabilitiesKey>
    {

        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;

        private readonly IHttpClientFactory _httpClientFactory;

        /// <summary>
        /// This is per-instance state set on each action call, and it is read by
        /// SetEDLTypeOperation.
        /// </summary>
        protected DeductionAndLiabilitiesKey deductionLiabitieKey = new DeductionAndLiabilitiesKey();
        public ChangeDeductionsHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory
):            base(systemConfig, logger, organizationContext)
        {
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
        }
        protected override FormToolingV2.Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<FormToolingV2.Form>("PRSeqControlDeduct", transaction, "PRCo");
        }

        protected override async Task<FormResult<DeductionAndLiabilitiesKey, ActionErrorResponse>> HandleQueuedActionAsync(
            FormToolingV2.Form form,
            IDbTransaction transaction,
            JObject inputObject)
        {
            // This replaces the field's object, so the type must be set afterwards, which the next
            // call does.
            deductionLiabitieKey = inputObject["__key"].ToObject<DeductionAndLiabilitiesKey>();
            SetEDLTypeOperation();
            

            // A nonzero KeyID in "__key" is used as is. Otherwise the natural key, including the
            // forced type, is looked up.
            int? keyId = deductionLiabitieKey.KeyID != 0 ? deductionLiabitieKey.KeyID : GetKeyID(transaction, deductionLiabitieKey);

            // A zero from the lookup means no PRDT row matched.
            if (keyId == 0)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }

           
            form.Load((int)keyId, transaction, false);

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            form.ActivateFormProperties([
                "OverAmt"
            ]);
            // As when adding, UseOver "N" forces OverAmt to 0. Unlike adding, a missing UseOver is
            // left unchanged.
            if (form.PropValue<string>("UseOver")== "N")
            {
                form.SetProperty("OverAmt", 0, transaction);
            }
            // Custom fields are applied after the standard fields, so the same name in both takes
            // the custom value.
            if (inputObject["__custom_fields"] is JObject customFields)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }
            var (success, rowsAffected, firstValidationError) = form.Save(transaction);
            if (!success) return Failed(firstValidationError.ConvertToDefaultActionErrorResponse());

            // The natural key comes from the saved row, while KeyID reuses the one given or found
            // above.
            var responseData = new DeductionAndLiabilitiesKey(rowsAffected.First()) { KeyID = (int)keyId };

            return Success(responseData, GetCacheChanges(responseData));

        }

        /// <summary>
        /// Returns 0 when no row matches, because a null result becomes 0.
        /// </summary>
        private int GetKeyID(IDbTransaction transaction, DeductionAndLiabilitiesKey key)
        {
            string sql = @"SELECT 
                    KeyID 
                FROM 
                    PRDT WITH (NOLOCK) 
                WHERE 
                    PRCo = @PRCo 
                    AND Employee = @Employee 
                    AND PRGroup  = @PRGroup 
                    AND PREndDate = @PREndDate
                    AND PaySeq = @PaySeq
                    AND EDLType = @EDLType
                    AND EDLCode = @EDLCode";

            return transaction.Connection.ExecuteScalar<int?>(sql, param: key, transaction).GetValueOrDefault();
        }

        /// <summary>
        /// Rereads the parent pay sequence by its five natural key columns and upserts it under the
        /// sequence's own KeyID. First throws when no sequence is found.
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetCacheChanges(DeductionAndLiabilitiesKey savedKey)
        {

            var reader = new DataReader(SystemConfig, Logger, new DataReaderConfig(), _appNetworkExplorerClient, _httpClientFactory, OrganizationContext);

            var deductionLiabilityKey = new PaySequencesKey()
            {
                PRCo = savedKey.PRCo,
                PRGroup = savedKey.PRGroup,
                PREndDate = savedKey.PREndDate,
                Employee = savedKey.Employee,
                PaySeq = savedKey.PaySeq
            };

            var data = reader.GetByKey(deductionLiabilityKey).First();

            return new Dictionary<string, List<CacheChange>>()
            {
                {
                    $"pr/2/data/pay_sequences", new List<CacheChange>()
                    {
                        new CacheChange()
                        {
                            Data = data,
                            Key = $"keyid/{data["KeyID"]}",
                            Operation = "upsert"
                        }
                    }
                }
            };
        }

        /// <summary>
        /// The type is set on the deserialized key before any KeyID lookup, so the "__key" value is
        /// ignored.
        /// </summary>
        protected virtual void SetEDLTypeOperation()
        {
            deductionLiabitieKey.EDLType = "D";

        }
    }
}
