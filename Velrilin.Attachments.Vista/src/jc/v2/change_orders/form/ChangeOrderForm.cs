/*
 * Updates an existing change order header through a form. The header key is resolved, the record
 * is loaded, input fields and then custom fields are set, and the form is saved within the
 * caller's transaction. Success returns the resolved key with no messages. Load or save failures
 * return null with messages, while an unknown key throws a KeyException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.jc.v2.change_orders.data_access;
using Velrilin.Attachments.Vista.FormTooling;


namespace Velrilin.Attachments.Vista.jc.v2.change_orders.form
{
	public static class ChangeOrderForm
	{
        public static async Task<(JObject?, IEnumerable<string> errorMessages)> Change(JObject changeOrder, IForm form, IDbTransaction transaction)
	    {
            // Get Key
            var keyJson = changeOrder.Value<JObject>("__key");
            var key = await ChangeOrderData.GetHeaderKey(keyJson, transaction);
            if (key == null)
            {
                throw new KeyException("No records for provided key found in Vista DB");
            }

            // Load record
            var data = ToFormData(changeOrder, key);

            var (loaded, message) = form.Load(key.Value<int>("KeyID"), transaction);
            if (!loaded)
            {
                return (null, new[] {message});
            }

            // Set Job
            if (changeOrder.ContainsKey("ACOSequence"))
            {
                // Form property 5 is set from the resolved Job only when the input carries
                // ACOSequence, and this happens before the input data is applied.
                form.SetProperty(5, key.Value<string>("Job"), transaction);
            }

            // Set data
            form.SetFormPropertiesAndActivateFromJToken(data, transaction);

            // Custom fields are applied in a second pass, after the standard fields.
            if (changeOrder["__custom_fields"] is JObject customFields)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            // Save record
            var (saved, results, validations) = form.Save(transaction);
            if (!saved)
            {
                return (null, validations.Select(x => x.ErrorMessage));
            }

            return (key, Enumerable.Empty<string>());
        }

        private static JObject ToFormData(JObject rawInput, JObject key)
        {
			// Works on a deep clone, so the caller's JObject keeps its __key. The resolved KeyID
			// replaces any KeyID the input carried.
			JObject data = (JObject) rawInput.DeepClone();
            if (data.ContainsKey("__key"))
            {
                data.Remove("__key");
            }
            data["KeyID"] = key.Value<int>("KeyID");
            
            return data;
        }
    }
}
