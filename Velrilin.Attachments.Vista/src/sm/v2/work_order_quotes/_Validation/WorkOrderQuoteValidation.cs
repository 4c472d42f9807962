/*
 * Checks a work order quote form and returns a list of DetailedError entries. An empty list means
 * no problems were found. The only check run is that ServiceCenter has a value.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.FormToolingV2;

namespace Velrilin.Attachments.Vista.sm.v2.work_order_quotes._Validation
{
    public class WorkOrderQuoteValidation
    {
        public static List<DetailedError> Validate(Form form)
        {
            List<DetailedError> list = new List<DetailedError>();
            list.AddRange(ValidateServiceCenter(form));
            return list;
        }

        private static List<DetailedError> ValidateServiceCenter(Form form)
        {
            List<DetailedError> errors = new List<DetailedError>();
            // Both null and an empty string fail. Each error names the offending property in
            // Source.
            if (string.IsNullOrEmpty(form.GetProperty("ServiceCenter").GetValue<string>()))
            {
                errors.Add(new DetailedError() { Source = new() { "ServiceCenter" }, Text = "ServiceCenter cannot be null." });
            }


            return errors;
        }
    }
}
