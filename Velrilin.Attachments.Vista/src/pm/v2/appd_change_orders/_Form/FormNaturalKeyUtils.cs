/*
 * Copies PMCo, Project and ACO from a dictionary record or a JSON entry into a form as one JSON
 * object. The JSON overload converts PMCo to int and the other two to string. The dictionary
 * overload passes the values unchanged.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormTooling;
using System.Collections.Generic;
using System.Data;


namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Form
{
	public static class FormNaturalKeyUtils
	{
		public static void SetNaturalKeyProperties(Form form,
			IDictionary<string, object> approvedChangeOrderRecord, IDbTransaction transaction)
		{
			var naturalKeyAsJObject = JObject.FromObject(new
			{
				PMCo = approvedChangeOrderRecord["PMCo"],
				Project = approvedChangeOrderRecord["Project"],
				ACO = approvedChangeOrderRecord["ACO"]
			});

			form.SetFormPropertiesFromJToken(naturalKeyAsJObject, transaction);
		}

		public static void SetNaturalKeyProperties(Form form, JToken entryObject,
			IDbTransaction transaction)
		{
			var naturalKeyAsJObject = JObject.FromObject(new
			{
				PMCo = entryObject["PMCo"].Value<int>(),
				Project = entryObject["Project"].Value<string>(),
				ACO = entryObject["ACO"].Value<string>()
			});

			form.SetFormPropertiesFromJToken(naturalKeyAsJObject, transaction);
		}
	}
}
