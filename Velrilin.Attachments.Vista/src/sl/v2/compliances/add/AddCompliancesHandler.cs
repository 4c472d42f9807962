/*
 * Adds a compliance record for a subcontract through the SLComply form inside the caller's
 * transaction. The record's company comes from the input, and its values come from the input and
 * any "__custom_fields". Seq and Description get defaults when the input leaves them unset. After
 * a successful save, the inserted row's key fields become a ComplianceKey and the cache changes
 * for that key are returned with it; validation failures are returned as a failed result.
 */
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PriviNia.Core;
using Dapper;
using System.Threading.Tasks;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.sl.v2.compliances.Models;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using static Velrilin.Attachments.Vista.FormToolingV2.FormExtensions;
using static Velrilin.Attachments.Vista.FormToolingV2.FormFactory;

namespace Velrilin.Attachments.Vista.sl.v2.compliances.add
{
    public class AddCompliancesHandler : FormV2BasedActionHandler<ComplianceKey>
    {
        public AddCompliancesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Maps key 7 to the SL property and loads the SLComply form keyed by SLCo.
        /// </summary>
        protected override Form CreateForm(IDbTransaction transaction)
        {
            var primaryKeyMapping = new Dictionary<int, string>()
            {
                {7, "SL"},
            };

            return LoadForm<Form>("SLComply", transaction, "SLCo", primaryKeyMapping);
        }

        protected override async Task<FormResult<ComplianceKey, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var slco = inputObject["SLCo"].Value<int>();
            // The company is read directly from the input because the form's add step needs it
            // before any other property is set.
            form.Add(transaction, slco);

            form.ActivateFormProperties(new[]
            {
                "VendorGroup", "Verify",
            });
            // Custom fields are applied after the regular input, so a name present in both ends up
            // with the custom-field value.
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            var customFieldsObject = inputObject["__custom_fields"] as JObject;
            if (customFieldsObject != null)
                form.SetFormPropertiesAndActivateFromJToken(customFieldsObject, transaction);

            //auto generates nextSeq
            var nextSeq = GenerateNextSeq(transaction, inputObject);
            // Applied only when the input did not set Seq. For example, existing Seqs 1–3 for this
            // CompCode/SLCo/SL give 4, and none give 1.
            form.ApplyDefaultValueIfNotSet(nameof(ComplianceKey.Seq), nextSeq, transaction);

            // Description falls back to the name returned by CompCode validation, and only when
            // the code is valid and the input left Description empty.
            var (compCodeIsValid, name) = form.ValidateProperty(nameof(Compliance.CompCode));
            if (compCodeIsValid)
                form.ApplyDefaultValueIfNotSet(nameof(Compliance.Description), name, transaction);

            var (saved, insertedData, validationResults) = form.Save(transaction);

            if (!saved)
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());

            // Key values are taken from the first saved row and parsed from their string form, so
            // server-assigned values such as KeyID are included.
            var row = insertedData.First();

            var newKey = new ComplianceKey
            {
                SLCo = int.Parse(row[nameof(ComplianceKey.SLCo)].ToString()),
                SL = row[nameof(ComplianceKey.SL)].ToString(),
                CompCode = row[nameof(ComplianceKey.CompCode)].ToString(),
                Seq = int.Parse(row[nameof(ComplianceKey.Seq)].ToString()),
                KeyID = int.Parse(row[nameof(ComplianceKey.KeyID)].ToString()),
            };

            return Success(newKey, CompliancesService.GetCacheChanges(newKey.KeyID, transaction, SystemConfig, Logger));
        }

        /// <summary>
        /// Reads the next sequence for the CompCode, SLCo and SL given in the input, on the same
        /// connection and transaction as the save. The CompCode, SLCo and SL tokens must be present
        /// in the input.
        /// </summary>
        private static int GenerateNextSeq(IDbTransaction transaction, JObject inputObject)
        {
            var query = @"Select 
                    NextNum = isnull((max(Seq)+1),1) 
                from 
                    SLCT with (nolock) 
                where 
                    [CompCode] = @CompCode AND 
                    [SLCo] = @SLCo AND 
                    [SL] = @SL";

            var nextSeq = transaction.Connection.ExecuteScalar<int>(query, new
            {
                CompCode = inputObject["CompCode"].Value<string>(),
                SLCo = inputObject["SLCo"].Value<int>(),
                SL = inputObject["SL"].Value<string>(),
            }, transaction);

            return nextSeq;
        }
    }
}
