/*
 * Updates one change order item through the line form in the caller's transaction and returns the
 * resolved item key. It returns null with messages when the key is unknown, the record fails to
 * load or the save fails validation. The steps follow the header version but have no ACOSequence
 * branch, and an unknown key is reported as a message instead of an exception.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.jc.v2.change_orders.data_access;
using Velrilin.Attachments.Vista.FormTooling;


namespace Velrilin.Attachments.Vista.jc.v2.change_orders.form
{
	public static class ChangeOrderLineItemForm
	{
		public static async Task<(JObject, IEnumerable<string>)> ChangeLine(
			JObject changeOrder, IForm lineForm, IDbTransaction transaction)
		{
			var key = await ChangeOrderData.GetLineKey(changeOrder.Value<JObject>("__key"), transaction);
			if (key == null)
			{
				return (null, new[] { "No records for provided key found in Vista DB" });
			}

			var data = ToFormData(changeOrder, key);

			var (loaded, message) = lineForm.Load(key.Value<int>("KeyID"), transaction);
			if (!loaded)
			{
				return (null, new[] { message });
			}

			lineForm.SetFormPropertiesAndActivateFromJToken(data, transaction);

			if (changeOrder["__custom_fields"] is JObject customFields)
			{
				lineForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
			}

			var (saved, results, validations) = lineForm.Save(transaction);
			if (!saved)
			{
				return (null, validations.Select(x => x.ErrorMessage));
			}

			return (key, Enumerable.Empty<string>());
		}

		private static JObject ToFormData(JObject rawInput, JObject key)
		{
			var data = (JObject) rawInput.DeepClone();
			if (data.ContainsKey("__key"))
			{
				data.Remove("__key");
			}
			data["KeyID"] = key.Value<int>("KeyID");

			return data;
		}

		private static string StrKey(JObject key)
		{
			var keyID   = key.Value<int>("KeyID");
			var jcco    = key.Value<int>("JCCo");
			var job     = key.Value<string>("Job");
			var aco     = key.Value<string>("ACO");
			var acoitem = key.Value<string>("ACOItem");
			// Formats the key as text. For example, KeyID 7, JCCo 1, Job J1, ACO A and ACOItem 2
			// give '__key: KeyID = 7; JCCo = 1; Job = J1; ACO = A; ACOItem = 2'.
			return $@"__key: KeyID = {keyID}; JCCo = {jcco}; Job = {job}; ACO = {aco}; ACOItem = {acoitem}";
		}		
	}
}
