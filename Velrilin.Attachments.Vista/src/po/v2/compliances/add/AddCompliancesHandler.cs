/*
 * Adds a PO compliance row through the POComply form. It starts an add for the input's company,
 * applies the input, computes the next sequence, defaults the description, applies custom fields,
 * clears fields the code type forbids, then saves. On success it returns the new row's key and a
 * cache upsert of that row read back by KeyID. On failure it returns the converted validation
 * errors.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.po.v2.compliances._Models;

namespace Velrilin.Attachments.Vista.po.v2.compliances.@add
{

    public class AddCompliancesHandler : FormV2BasedActionHandler<ComplianceKey>
    {


        public AddCompliancesHandler(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("POComply", transaction, "POCo");
        }

        protected override async Task<FormResult<ComplianceKey, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction,
            JObject inputObject)
        {
            // POCo is read first because the add is started for that company.
            int POCo = inputObject["POCo"].Value<Int32>();

            form.Add(transaction, POCo);
            form.ActivateFormProperties(new[] { "VendorGroup", "Verify" });
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction: transaction);
            // Runs after the input is applied because it needs the form's PO and CompCode; Seq is
            // set later, so any Seq in the input is overwritten.
            int seq = GetNextSeq(form, transaction, POCo);
            // The lookup runs only when no Description was given and uses the CompCode as set from
            // the input.
            form.ApplyDefaultValueIfNotSet("Description", () =>
            {
                var CompCode = form.GetProperty("CompCode").GetValue<string>();
                return CompliancesService.GetDescriptionFromCompCode(CompCode, transaction);
            }, transaction);
            form.SetFormPropertyAndActivate("Seq", seq, transaction);


            // Custom fields are applied in a second pass, after the standard input fields.
            if (inputObject["__custom_fields"] is JObject customPropertiesObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(customPropertiesObject, transaction: transaction);
            }
            // Sanitising follows all input, so a supplied ExpDate or Complied is cleared when the
            // code type forbids it; Complied then defaults to N only if still unset.
            CompliancesService.SanatizeRecord(form, transaction);
            form.ApplyDefaultValueIfNotSet("Complied", "N", transaction);

            var (success, inserted, validations) = form.Save(transaction: transaction);

            if (!success)
            {
                return Failed(validations.ConvertToDefaultActionErrorResponse());
            }
            // The key fields are parsed from the string form of the first inserted row.
            var insertedRow = inserted.First();

            var newRecord = new ComplianceKey()
            {
                POCo = int.Parse(insertedRow["POCo"].ToString()),
                PO = insertedRow["PO"].ToString(),
                CompCode = insertedRow["CompCode"].ToString(),
                Seq = int.Parse(insertedRow["Seq"].ToString()),
                KeyID = long.Parse(insertedRow["KeyID"].ToString()),
            };

            return Success(newRecord, CompliancesService.GetCacheChanges(SystemConfig, Logger, newRecord.KeyID));
        }
        /// <summary>
        /// Gives max(Seq)+1 among rows with the same POCo, PO and CompCode, so existing 1 and 3
        /// give 4; isnull makes the first such row 1.
        /// </summary>
        private static int GetNextSeq(Form form, IDbTransaction transaction, int poCo)
        {
            return transaction.Connection.ExecuteScalar<int>(@"Select NextNum = isnull((max(Seq)+1),1) from POCT with (nolock) where [CompCode] = @CompCode AND [POCo] = @POCo AND [PO] = @PO",
                new
                {
                    POCo = poCo,
                    PO = form.GetProperty("PO").GetValue<string>(),
                    CompCode = form.GetProperty("CompCode").GetValue<string>()
                }, transaction);

        }


    }
}
