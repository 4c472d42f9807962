/*
 * Holds the shared rules for adding and changing employee deduction/liability (PRED) records
 * through the PREmplDL form. Both handlers call ClearDeactivatedFields and then ValidateForm on
 * the filled form inside the same transaction, so validation sees values that were already blanked
 * or forced. GetKeyID resolves a natural key to a KeyID. GetCacheChanges rereads the saved row and
 * packs it as a single cache upsert.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using GnetLogger;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs
{
    public class EmployeeDednsLiabService
    {
        /// <summary>
        /// Dapper binds PRCo, Employee and DLCode from the key object by property name. When no row
        /// matches, the scalar comes back as 0, which the change handler treats as not found.
        /// </summary>
        public static long GetKeyID(_Models.EmployeeDednLiabKey key, IDbTransaction transaction)
        {
            return transaction.Connection.ExecuteScalar<long>(@"SELECT 
                    KeyID
                FROM 
                    PRED with (NOLOCK) 
                WHERE 
                    [PRCo] = @PRCo AND 
                    [Employee] = @Employee AND 
                    [DLCode] = @DLCode", key, transaction);
        }

        /// <summary>
        /// Rereads the row on a separate NOLOCK connection, so it can see a row written in the
        /// caller's uncommitted transaction. If the row is missing it logs a warning and returns an
        /// empty dictionary. Otherwise it returns one entry under the employee_dedn_liabs path; for
        /// example, KeyID 42 gives key "keyid/42".
        /// </summary>
        public static Dictionary<string, List<ActionProcessor.CacheChange>> GetCacheChanges(long keyID, ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger)
        {
            var reader = new EmployeeDednsLiabDataReader(systemConfig, logger);
            JObject employeeDednLiab = reader.GetViewpointObject(keyID);
            var result = new Dictionary<string, List<CacheChange>>();
            if (employeeDednLiab == null)
            {
                logger.Warn($"Could not find compliance record for KeyId:{keyID}");
            }
            else
            {
                result.Add(
                    "pr/2/data/employee_dedn_liabs",
                    new List<CacheChange>(1)  { 
                        new CacheChange()  {
                            Data = employeeDednLiab,
                            Key = $"keyid/{keyID}",
                            Operation = "upsert"
                        },
                    });
            }
            return result;
        }

        /// <summary>
        /// Returns one (column, message) pair per broken rule, and an empty list when the form
        /// passes. Frequency is required when EmplBased is Y, and CSAllocGroup is required when
        /// CSAllocYN is Y.
        /// </summary>
        public static List<(string column, string message)> ValidateForm(Form form, IDbTransaction transaction)
        {
            List<(string column, string message)> validationResults = new List<(string, string)>();

            if (form.GetProperty("EmplBased").Value.ToString() == "Y")
            {
                if (form.GetProperty("Frequency").Value == null || form.GetProperty("Frequency").Value.ToString() == "")
                {
                    validationResults.Add(("Frequency", "Frequency should be supplied when EmplBased is Y"));
                }
            }

            if (form.GetProperty("CSAllocYN").Value.ToString() == "Y")
            {
                if (form.GetProperty("CSAllocGroup").Value == null || form.GetProperty("CSAllocGroup").Value.ToString() == "")
                {
                    validationResults.Add(("CSAllocGroup", "CSAllocGroup should be supplied when CSAllocYN is Y"));
                }
            }
            return validationResults;
        }

        /// <summary>
        /// Blanks or resets fields that the current flag values switch off. The checks run top to
        /// bottom, and earlier ones feed later ones. EmplBased N forces CSAllocYN to N, so the
        /// check further down also clears CSAllocGroup. OverCalcs A forces OverLimit to N, which
        /// then clears LimitRate.
        /// </summary>
        public static void ClearDeactivatedFields(Form form, IDbTransaction transaction)
        {
            if (form.GetProperty("EmplBased").Value.ToString() == "N")
            {
                form.SetProperty("Frequency", null, transaction);
                form.SetProperty("OverGLAcct", null, transaction);
                form.SetProperty("EICStatus", null, transaction);
                form.SetProperty("CSAllocYN", "N", transaction);
            }

            if (form.GetProperty("OverCalcs").Value.ToString() == "N")
            {
                form.SetProperty("RateAmt", 0, transaction);
            }

            if (form.GetProperty("OverCalcs").Value.ToString() == "A")
            {
                form.SetProperty("OverLimit", "N", transaction);
            }

            if (form.GetProperty("OverLimit").Value.ToString() == "N")
            {
                form.SetProperty("LimitRate", null, transaction);
            }

            if (form.GetProperty("NetPayOpt").Value.ToString() == "N")
            {
                form.SetProperty("MinNetPay", null, transaction);
            }

            if (form.GetProperty("AddonType").Value.ToString() == "N")
            {
                form.SetProperty("AddonRateAmt", null, transaction);
            }

            if (form.GetProperty("CSAllocYN").Value?.ToString() == "N")
            {
                form.SetProperty("CSAllocGroup", null, transaction);
            }

            // Country and deduction-code settings are read inside the transaction. If PRDL has no
            // row for the code, dlCode is null and the Method test below takes the else branch.
            var countryCode = transaction.Connection.ExecuteScalar<string>("SELECT DefaultCountry FROM HQCO (NOLOCK) WHERE HQCo = @Co", new { Co = form.GetProperty("PRCo").GetValue<int>() }, transaction);
            var dlCode = transaction.Connection.QueryFirstOrDefault<DLCodeInfo>("SELECT AutoAP, Method, VendorGroup FROM PRDL (NOLOCK) WHERE PRCo = @PRCo AND DLCode = @DLCode",
                new { PRCo = form.GetProperty("PRCo").GetValue<int>(), DLCode = form.GetProperty("DLCode").GetValue<int>() }, transaction);
            // VendorGroup is filled from the deduction code only when the form has none, with both
            // null and DBNull counted as empty.
            if (form.GetProperty("VendorGroup").Value == null || form.GetProperty("VendorGroup").Value == DBNull.Value)
            {
                form.SetProperty("VendorGroup", dlCode?.VendorGroup, transaction);
            }
            // MiscAmt2 is kept only for CA companies, and SuperWeeklyMin and MembershipNumber only
            // for AU. Any other or missing country resets all three.
            if (countryCode != "CA")
            {
                form.SetProperty("MiscAmt2", 0, transaction);
            }
            if (countryCode != "AU")
            {
                form.SetProperty("SuperWeeklyMin", 0, transaction);
                form.SetProperty("MembershipNumber", null, transaction);
            }

            if (dlCode?.Method == "N")
            {
                // Codes whose AutoAP is not Y lose their vendor and AP description.
                if (dlCode?.AutoAP != "Y")
                {
                    form.SetProperty("Vendor", null, transaction);
                    form.SetProperty("APDesc", null, transaction);
                }

                if (form.GetProperty("Vendor").Value != null && form.GetProperty("Vendor").Value != DBNull.Value)
                {
                    var vendor = transaction.Connection.QueryFirstOrDefault<VendorInfo>("SELECT AddendaTypeId, EFT FROM APVM (NOLOCK) WHERE Vendor = @Vendor AND VendorGroup = @VendorGroup",
                        new { VendorGroup = form.GetProperty("VendorGroup").GetValue<int>(), Vendor = form.GetProperty("Vendor").GetValue<int>() }, transaction);
                    if (dlCode?.AutoAP == "Y")
                    {
                        // The child-support fields are kept only when the vendor's EFT is A or its
                        // AddendaTypeId is 2. A vendor missing from APVM also clears them.
                        if (vendor?.EFT != "A" && (vendor == null || vendor.AddendaTypeId!=2))
                        {
                            form.SetProperty("CSCaseId", null, transaction);
                            form.SetProperty("CSFipsCode", null, transaction);
                            form.SetProperty("CSMedCov", null, transaction);
                        }
                    }
                }
            }
            else
            {
                // Any method other than N, or an unknown code, turns off the net-pay option.
                // MinNetPay is cleared again here because the NetPayOpt check above ran before
                // this reset.
                form.SetProperty("NetPayOpt", "N", transaction);
                form.SetProperty("MinNetPay", null, transaction);
            }
        }

        /// <summary>
        /// Dapper maps the PRDL columns onto these properties by name. The nullable VendorGroup
        /// lets a NULL column pass through to the form.
        /// </summary>
        private class DLCodeInfo
        {
            public int? VendorGroup { get; set; }
            public string AutoAP { get; set; }
            public string Method { get; set; }
        }

        private class VendorInfo
        {
            public int? AddendaTypeId { get; set; }
            public string EFT { get; set; }
        }
    }
}
