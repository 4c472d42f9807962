/*
 * Validates the additional direct deposit fields on a form inside the caller's transaction. An
 * active Status ("A") requires Frequency. Method "A" clears Pct and requires Amount, and Method
 * "P" clears Amount and requires Pct; in both cases the field is required only while Status is
 * "A". Each failure throws an Exception whose message names the missing field.
 */
using System;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.pr.v2.employees
{
    public static class AdtnlDirDepExtensions
    {
        public static void ValidateAdtnlDirDep(this Form form, SqlTransaction transaction)
        {
            // A field counts as empty when its value is null or its string form is empty.
            bool IsEmpty(string fieldName)
            {
                return string.IsNullOrEmpty(form.GetProperty(fieldName).Value?.ToString());
            }
            
            var status = form.GetProperty("Status").Value.ToString();
            if (status == "A" && IsEmpty("Frequency"))
            {
                throw new Exception("Frequency is required when Status is Active");
            }

            var method = form.GetProperty("Method").Value.ToString();
            
            // every method requires different field(s) depending
            if (method == "A")
            {
                form.SetFormPropertyAndActivate("Pct", null, transaction);
                if (status == "A" && IsEmpty("Amount"))
                {
                    throw new Exception("Amount is required when Method is Amount");
                }
            }

            else if (method == "P")
            {
                form.SetFormPropertyAndActivate("Amount", null, transaction);
                if (status == "A" && IsEmpty("Pct"))
                {
                    throw new Exception("Pct is required when Method is Percentage");
                }
            }
        }
    }
}
