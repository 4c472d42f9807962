/*
 * Deletes a material unit-of-measure record within the FormV2BasedActionHandler pipeline. The
 * __key is resolved with MaterialServices.LoadKeyAsync, and a missing key or KeyID returns Not
 * Found before anything is deleted. Otherwise the record is removed by KeyID through
 * MaterialServices.DeleteMaterialAddlum, and the handler returns an empty output with cache
 * changes built from the resolved key.
 */
namespace Velrilin.Attachments.Vista.hq.v2.materials.remove_addlum
{
    using Velrilin.Attachments.JsonUtilities.ActionModels;
    using Velrilin.Attachments.Vista.ActionProcessor;
    using Velrilin.Attachments.Vista.ConfigModels;
    using Velrilin.Attachments.Vista.FormToolingV2;
    using GnetLogger;
    using hq.v2.materials._Models;
    using PriviNia.Core;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Data;
    using System.Threading.Tasks;
    using Velrilin.Attachments.Vista;

    public class RemoveMaterialAddlumHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public RemoveMaterialAddlumHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("HQMU", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var key = inputObject["__key"].ToObject<MaterialAddlumKey>();
            var loadedKey = await MaterialServices.LoadKeyAsync(key, transaction);
            if (loadedKey == null || !loadedKey.KeyID.HasValue)
            {
                return NotFound().WithError("No records for provided key found in Vista DB");
            }


            // Deletion goes by KeyID directly, not through the form passed in.
            await MaterialServices.DeleteMaterialAddlum(loadedKey.KeyID.Value, transaction);

            var output = new ChangeRemoveActionSuccessOutput();

            // Cache changes are built from the key resolved before the delete, so they still name
            // the removed record.
            var cacheChanges = await MaterialServices.GetCacheChanges(loadedKey, SystemConfig, Logger);

            return Success(output, cacheChanges);
        }
    }
}
