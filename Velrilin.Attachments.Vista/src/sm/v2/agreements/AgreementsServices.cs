/*
 * Holds the agreement form rules applied around a save: defaults for a new record, clearing
 * renewal fields that do not apply, and recomputing remaining billing and deferral totals. Totals
 * come from vfSMGetTotalRemainingAgreement, run inside the caller's transaction, so they see rows
 * written earlier in that transaction. Some properties are addressed by sequence number instead of
 * by name.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Data;
using Velrilin.Attachments.Vista.FormToolingV2;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.sm.v2.agreements
{
    public class AgreementsServices
    {

        /// <summary>
        /// These are form property sequence numbers, used where a property is read or set by number
        /// rather than by name.
        /// </summary>
        private const int TYPE_AUTO_RENEW_SEQ = 170;
        private const int ORIGINAL_BILLING_TOTAL_REMAINING_SEQ = 69;
        private const int BILLING_TOTAL_REMAINING_SEQ = 70;
        public static void SetDefaultValues(Form form, IDbTransaction transaction)

        {
            form.ApplyDefaultValueIfNotSet("Revision", 1, transaction);
            form.ApplyDefaultValueIfNotSet("RevisionType", 1, transaction);
            form.ApplyDefaultValueIfNotSet("RevisionType", "  1.0", transaction);
            form.ApplyDefaultValueIfNotSet("Version", "  1.0", transaction);
            form.ApplyDefaultValueIfNotSet("NonExpiring", "N", transaction);
            form.ApplyDefaultValueIfNotSet("AutoRenew", "N", transaction);
            form.ApplyDefaultValueIfNotSet("RevenueRecognition", "B", transaction);
            form.ApplyDefaultValueIfNotSet("DateCreated", DateTime.Today, transaction);
            form.ApplyDefaultValueIfNotSet("AllowReactivate", "Y", transaction);
            // These three defaults are copied from other form properties looked up by sequence
            // number, so they take whatever those properties hold when this runs.
            form.ApplyDefaultValueIfNotSet("ServiceTotal", form.GetProperty(212).Value, transaction);
            form.ApplyDefaultValueIfNotSet("ProfitMargin", form.GetProperty(214).Value, transaction);
            form.ApplyDefaultValueIfNotSet("PercentMarkup", form.GetProperty(216).Value, transaction);
        }

        public static void UpdateTotalRemaining(Form form, IDbTransaction transaction)
        {
            // Each total starts at 0, so when the function returns no row, every value computed
            // below starts from 0.
            object billingTotalRemaining = 0;
            object billingReduction = 0;
            object deferralTotalRemaining = 0;
            using (SqlCommand cmd = new SqlCommand())
            {
                cmd.CommandText = "SELECT BillingTotalRemaining, BillingReduction, DeferralTotalRemaining FROM vfSMGetTotalRemainingAgreement(@SMCo, @Agreement, @agVersion)";
                cmd.Connection = (SqlConnection)transaction.Connection;
                cmd.Transaction = (SqlTransaction)transaction;
                cmd.Parameters.Add(new SqlParameter("@SMCo", System.Data.SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@Agreement", System.Data.SqlDbType.VarChar, 15));
                cmd.Parameters.Add(new SqlParameter("@agVersion", System.Data.SqlDbType.VarChar, 7));
                cmd.Parameters["@SMCo"].Value = form.GetProperty("SMCo").Value;
                cmd.Parameters["@Agreement"].Value = form.GetProperty("Agreement").Value;
                cmd.Parameters["@agVersion"].Value = form.GetProperty("Version").Value;
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.HasRows && reader.Read())
                {       
                    billingTotalRemaining = reader["BillingTotalRemaining"];
                    billingReduction = reader["BillingReduction"];
                    deferralTotalRemaining = reader["DeferralTotalRemaining"];
                }
                
                reader.Close();
            }
            // A nonzero reduction from the database becomes the BillingReduction default. A zero
            // reduction supplies a null default instead, so a value already on the form, such as
            // one applied from the input, is what the subtraction below reads.
            if (Convert.ToDecimal(billingReduction) != 0 )
            {
                form.ApplyDefaultValueIfNotSet("BillingReduction", billingReduction, transaction);
            }
            else
            {
                form.ApplyDefaultValueIfNotSet("BillingReduction", () => null, transaction);
            }
            // Remaining billing is the database total less the form's BillingReduction. For
            // example, totals of 1000 and 150 give 850, while the unreduced 1000 goes to the
            // original-remaining property.
            form.SetProperty(BILLING_TOTAL_REMAINING_SEQ, Convert.ToDecimal(billingTotalRemaining) - form.GetProperty("BillingReduction").GetValue<decimal>(), transaction);
            form.SetProperty(ORIGINAL_BILLING_TOTAL_REMAINING_SEQ, billingTotalRemaining, transaction);
            form.SetProperty("DeferralTotalRemaining", deferralTotalRemaining, transaction);
            form.ActivateFormProperties(new[] { BILLING_TOTAL_REMAINING_SEQ });
        }

        /// <summary>
        /// Reloads the saved agreement in the same transaction and copies only StartDate and
        /// BillingReduction from the input, when present. It then recalculates totals and saves
        /// again. The saved-record part of Save's result is dropped, leaving success and validation
        /// results.
        /// </summary>
        public static (bool, IEnumerable<ValidationResult>) UpdateTotalRemaining(Form form, int sMAgreementID, JObject inputObject, IDbTransaction transaction)
        {
            form.Load(sMAgreementID, transaction, false);
            if (inputObject["StartDate"] != null)
            {
                form.SetFormPropertyAndActivate("StartDate", inputObject["StartDate"], transaction);
            }
            if (inputObject["BillingReduction"] != null)
            {
                form.SetFormPropertyAndActivate("BillingReduction", inputObject["BillingReduction"], transaction);
            }
            UpdateTotalRemaining(form, transaction);

            (var succeeded, _, var validationResults) = form.Save(transaction);
            return (succeeded, validationResults);
        }


        public static void ProcessRecord(Form form, IDbTransaction transaction)
        {
            // A null value also counts as not "Y", so RenewThrough is cleared whenever the
            // auto-renew property holds anything other than "Y".
            if (form.GetProperty(TYPE_AUTO_RENEW_SEQ).Value?.ToString() != "Y") {
                form.SetProperty("RenewThrough", null, transaction);
            }
            // This check runs after the first one, so clearing RenewThrough above also clears
            // RenewMarkUp. For example, an auto-renew value of "N" empties both.
            if (form.GetProperty("RenewThrough").Value == null)
            {
                form.SetProperty("RenewMarkUp", null, transaction);
            }
        }
    }
}
