/*
 * Creates a bill of materials header on the INBillMatls form and, optionally, its component rows
 * within the same transaction. The header input is saved first, and the returned keys build a
 * BillOfMatsKey. Its INCo, LocGroup, MatlGroup and FinMatl are stamped onto each component before
 * AddBillOfMatsComponentHandler processes it. A static flag on BillOfMatsServices turns off cache
 * loading for each component during the loop and is restored in a finally block. The header's
 * cache changes are then loaded once at the end.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats.add_component;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats.add;

public class AddBillOfMatsHandler : FormV2BasedActionHandler<BillOfMatsKey>
{
    public AddBillOfMatsHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
        : base(systemConfig, logger, organizationContext)
    {
    }

    protected override Form CreateForm(IDbTransaction transaction)
    {
        return FormFactory.LoadForm<Form>("INBillMatls", transaction);
    }


    protected override async Task<FormResult<BillOfMatsKey, ActionErrorResponse>> HandleQueuedActionAsync(
        Form form, IDbTransaction transaction, JObject inputObject)
    {
        // INCo must be present and convertible to int, because form.Add needs the company before
        // any property is set.
        int inCo = inputObject["INCo"].Value<int>();
        form.Add(transaction, inCo);
        var activeProperties = new string[]
        {
            "MatlGroup"
        };
        form.ActivateFormProperties(activeProperties);

        form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
        // Custom fields are applied only when "__custom_fields" is a JSON object; other token
        // kinds are ignored.
        var customFieldJToken = inputObject["__custom_fields"];
        if (customFieldJToken is JObject)
        {
            form.SetFormPropertiesAndActivateFromJToken(customFieldJToken, transaction);
        }

        (bool success, var dataKeys, var validationResults) = form.Save(transaction);
        if (!success)
        {
            return Failed(validationResults.ConvertToDefaultActionErrorResponse());
        }

        // Single expects exactly one key set from the save and throws otherwise.
        var createdKeyDict = dataKeys.Single();
        // Each numeric key goes through ToString and int.Parse, so a non-integer value throws
        // FormatException.
        BillOfMatsKey billOfMatsKey = new BillOfMatsKey()
        {
            KeyID = int.Parse(createdKeyDict["KeyID"].ToString()),
            INCo = int.Parse(createdKeyDict["INCo"].ToString()),
            LocGroup = int.Parse(createdKeyDict["LocGroup"].ToString()),
            MatlGroup = int.Parse(createdKeyDict["MatlGroup"].ToString()),
            FinMatl = createdKeyDict["FinMatl"].ToString()
        };


        // Components is optional. A missing value or anything other than a JSON array skips the
        // component step.
        if (inputObject["Components"] != null && inputObject["Components"] is JArray componentsJArray)
        {
            var componentHandler = new AddBillOfMatsComponentHandler(this.SystemConfig, this.Logger, this.OrganizationContext);
            // The flag is static, so it applies process-wide while the loop runs. Each component
            // handler then returns null cache changes instead of reloading the header.
            BillOfMatsServices.LoadCacheChangesOnAddComponentHandler = false;
            try
            {
                foreach (var componentObj in componentsJArray)
                {
                    // These assignments overwrite any parent key fields the caller supplied, so
                    // every component attaches to the header just saved.
                    componentObj["INCo"] = billOfMatsKey.INCo;
                    componentObj["LocGroup"] = billOfMatsKey.LocGroup;
                    componentObj["MatlGroup"] = billOfMatsKey.MatlGroup;
                    componentObj["FinMatl"] = billOfMatsKey.FinMatl;
                    var actionInstance = new ActionInstance
                    {
                        InputJson = componentObj.ToString(),
                    };

                    // The same transaction is passed in, so the components are saved alongside the
                    // header. Each component's input is the serialized JSON of its modified token.
                    var result = await componentHandler.HandleQueuedActionAsync(actionInstance, transaction);

                    // The first failed component ends the method with that component's error
                    // response, and the remaining components are not processed. The finally block
                    // still restores the flag.
                    if (result.Type == QueuedActionHandlerOutcomeType.Failed)
                    {
                        return new
                            FormResult<BillOfMatsKey, ActionErrorResponse>(result.Data as ActionErrorResponse);
                    }
                }
            }
            finally
            {
                BillOfMatsServices.LoadCacheChangesOnAddComponentHandler = true;
            }
        }

        // The cache changes are loaded once, for the header KeyID, after all components have been
        // handled.
        var cacheChanges = await BillOfMatsServices.GetCacheChangesAsync(billOfMatsKey.KeyID, SystemConfig, Logger);
        return Success(billOfMatsKey, cacheChanges);
    }
}
