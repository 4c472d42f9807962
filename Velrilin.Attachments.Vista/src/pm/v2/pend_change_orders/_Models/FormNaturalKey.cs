/*
 * Copies a pending change order's natural key (PMCo, Project, PCOType, PCO) onto a form, taking it
 * either from a record dictionary or from a JSON entry. Both overloads build a small JSON object
 * and hand it to the form's SetFormPropertiesFromJToken inside the caller's transaction.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models
{
    public static class FormNaturalKey
    {
        public static void SetNaturalKeyProperties(Form form, IDictionary<string, object> pendingChangeOrderRecord, IDbTransaction transaction)
        {
            // Record values are passed through untyped, so the form receives whatever types the
            // record holds; a missing key throws KeyNotFoundException.
            var keyToken = JToken.FromObject(new
            {
                PMCo = pendingChangeOrderRecord["PMCo"],
                Project = pendingChangeOrderRecord["Project"],
                PCOType = pendingChangeOrderRecord["PCOType"],
                PCO = pendingChangeOrderRecord["PCO"],
            });
            form.SetFormPropertiesFromJToken(keyToken, transaction);
        }

        public static void SetNaturalKeyProperties(Form form, JToken entryObject, IDbTransaction transaction)
        {
            // Each field is converted to int or string first, so a JSON "PMCo" of "5" reaches the
            // form as the number 5.
            var keyToken = JObject.FromObject(new
            {
                PMCo = entryObject["PMCo"].Value<int>(),
                Project = entryObject["Project"].Value<string>(),
                PCOType = entryObject["PCOType"].Value<string>(),
                PCO = entryObject["PCO"].Value<string>(),
            });
            form.SetFormPropertiesFromJToken(keyToken, transaction);
        }
    }
}
