/*
 * Adds one component row to a bill of materials through the INBillMatlsDetail form. It applies the
 * input and custom fields, defaults Units to 1 and saves, then builds a BillOfMatsComponentKey
 * from the returned keys. It looks up the parent header's KeyID from that key and loads the
 * header's cache changes unless the BillOfMatsServices flag has been turned off.
 * AddBillOfMatsHandler turns the flag off while it adds components in a loop.
 */
using System.Collections.Generic;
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
using Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats.add_component;

public class AddBillOfMatsComponentHandler : FormV2BasedActionHandler<BillOfMatsComponentKey>
{
    public AddBillOfMatsComponentHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
        : base(systemConfig, logger, organizationContext)
    {
    }

    protected override Form CreateForm(IDbTransaction transaction)
    {
        return FormFactory.LoadForm<Form>("INBillMatlsDetail", transaction);
    }

    protected override async Task<FormResult<BillOfMatsComponentKey, ActionErrorResponse>> HandleQueuedActionAsync(
        Form form, IDbTransaction transaction, JObject inputObject)
    {
        // INCo must be present and an integer before form.Add can start the new row for that
        // company.
        int inCo = inputObject["INCo"].Value<int>();
        form.Add(transaction, inCo);
        form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
        var customFieldJToken = inputObject["__custom_fields"];
        if (customFieldJToken is JObject)
        {
            form.SetFormPropertiesAndActivateFromJToken(customFieldJToken, transaction);
        }

        // Example: input without Units saves the component with Units 1.
        form.ApplyDefaultValueIfNotSet("Units", 1, transaction);
        (bool success, var dataKeys, var validationResults) = form.Save(transaction);
        if (!success)
        {
            return Failed(validationResults.ConvertToDefaultActionErrorResponse());
        }

        // Single expects exactly one key set from the save and throws otherwise. The int.Parse
        // calls below throw on non-integer values.
        var createdKeyDict = dataKeys.Single();
        BillOfMatsComponentKey billOfMatsComponentKey = new BillOfMatsComponentKey()
        {
            KeyID = int.Parse(createdKeyDict["KeyID"].ToString()),
            INCo = int.Parse(createdKeyDict["INCo"].ToString()),
            LocGroup = int.Parse(createdKeyDict["LocGroup"].ToString()),
            MatlGroup = int.Parse(createdKeyDict["MatlGroup"].ToString()),
            FinMatl = createdKeyDict["FinMatl"].ToString(),
            CompMatl = createdKeyDict["CompMatl"].ToString()
        };

        // This stays null when cache loading is turned off, and Success then receives null.
        Dictionary<string, List<CacheChange>> cacheChanges = null;

        // The parent header's KeyID is found from the four shared key fields. This lookup runs
        // even when cache loading is off.
        var billOfMatsKeyId = BillOfMatsServices.GetBillOfMatsKeyId(new BillOfMatsKey()
        {
            INCo = billOfMatsComponentKey.INCo,
            LocGroup = billOfMatsComponentKey.LocGroup,
            MatlGroup = billOfMatsComponentKey.MatlGroup,
            FinMatl = billOfMatsComponentKey.FinMatl
        }, SystemConfig, Logger);

        // The value is false only while AddBillOfMatsHandler loops over components. That handler
        // loads the header's cache changes once afterward.
        if (BillOfMatsServices.LoadCacheChangesOnAddComponentHandler == true)
        {
            cacheChanges = await BillOfMatsServices.GetCacheChangesAsync(billOfMatsKeyId, SystemConfig, Logger);
        }

        return Success(billOfMatsComponentKey, cacheChanges);
    }
}
