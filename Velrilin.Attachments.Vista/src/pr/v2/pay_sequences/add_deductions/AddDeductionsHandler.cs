/*
 * Adds a deduction line to a payroll pay sequence through the PRSeqControlDeduct form. It creates
 * a record for the input company and applies the input values. It then forces the line type and
 * defaults the override fields, and saves in the caller's transaction. After a successful save, it
 * rereads the whole pay sequence and returns its upsert as the cache change, along with the new
 * line's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Velrilin.Attachments.Vista.pr.v2.pay_sequences._Models;
using System.Threading.Tasks;
using System.Data;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Newtonsoft.Json.Linq;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.add_deductions
{
    public class AddDeductionsHandler : FormV2BasedActionHandler<DeductionAndLiabilitiesKey>
    {
        /// <summary>
        /// This is the line type written on every add. The liabilities subclass sets it to "L".
        /// </summary>
        protected string _EDLType { get; set; } = "D";

        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;

        private readonly IHttpClientFactory _httpClientFactory;
        
        public AddDeductionsHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory
) : base(systemConfig, logger, organizationContext)
        {
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _httpClientFactory = httpClientFactory;
        }
        protected override FormToolingV2.Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<FormToolingV2.Form>("PRSeqControlDeduct", transaction);
        }

        protected override Task<FormResult<DeductionAndLiabilitiesKey, ActionErrorResponse>> HandleQueuedActionAsync(
            FormToolingV2.Form form,
            IDbTransaction transaction,
            JObject inputObject)
        {
            // The company must be present in the input, because the new record is created under it
            // before any input values are applied.
            int prCo = inputObject["PRCo"].Value<int>();
            form.Add(transaction, prCo);
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            // These three fields are activated explicitly because they are set below even when the
            // input omits them.
            form.ActivateFormProperties([
                "OverAmt", 
                "EDLType",
                "UseOver"
            ]);
            // This is written after the input values, so any EDLType sent by the caller is
            // overwritten.
            form.SetProperty("EDLType", _EDLType, transaction);
            // A missing UseOver becomes "N", and "N" then forces OverAmt to 0. For example, input
            // without UseOver saves UseOver "N" and OverAmt 0.
            var UseOverAmt = form.PropValue<string>("UseOver");
            if (UseOverAmt == null)
            {
                UseOverAmt = "N";
                form.SetProperty("UseOver", UseOverAmt, transaction);
            }
            if (UseOverAmt == "N")
            {
                form.SetProperty("OverAmt", 0, transaction);
            }
            var (success, rowsAffected, firstValidationError) = form.Save(transaction);

            // Only the first validation error is returned, as the action's error response.
            if (!success)
                return  Task.FromResult(Failed(firstValidationError.ConvertToDefaultActionErrorResponse()));
            var row = rowsAffected.FirstOrDefault();

            // The natural key comes from the first saved row, and KeyID is parsed from that row's
            // KeyID column.
            var responseData = new DeductionAndLiabilitiesKey(rowsAffected.FirstOrDefault()) { KeyID = Convert.ToInt32(row["KeyID"]) };

            return Task.FromResult(Success(responseData, GetCacheChanges(responseData)));
        }

        /// <summary>
        /// The cache entry is the parent pay sequence and not the line itself, so it is keyed by
        /// the sequence's KeyID in the pay_sequences data set.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(DeductionAndLiabilitiesKey savedKey)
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
            // First throws when the reader returns no row for the sequence key.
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
    }
}
