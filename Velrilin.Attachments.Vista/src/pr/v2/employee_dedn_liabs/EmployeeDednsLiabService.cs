/*
 * Holds static helpers for the employee deduction and liability form, which map to PRED rows. They
 * resolve a row's KeyID from its natural key and build the cache upsert for a saved row. They also
 * check that fields required by a flag are filled, and reset fields that the current flags, the
 * company's default country, or the deduction code's setup make inapplicable.
 * ClearDeactivatedFields changes the form in place through the caller's transaction, and its later
 * checks read values written by its earlier steps.
 */
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs._Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs
{
    public class EmployeeDednsLiabService
    {
        /// <summary>
        /// Looks up the surrogate KeyID of the PRED row identified by company, employee and
        /// deduction/liability code.
        /// </summary>
        public static long GetKeyID(EmployeeDednLiabKey key, IDbTransaction transaction)
        {
            var sql = @"SELECT 
                    KeyID
                FROM 
                    PRED with (NOLOCK) 
                WHERE 
                    [PRCo] = @PRCo AND 
                    [Employee] = @Employee AND 
                    [DLCode] = @DLCode";
            // Dapper binds @PRCo, @Employee and @DLCode from the key object's same-named
            // properties, inside the caller's transaction.
            return transaction.Connection.ExecuteScalar<long>(sql, param: key, transaction);
        }

        /// <summary>
        /// Builds the cache update for one PRED row: an upsert of the freshly read row under
        /// "keyid/{KeyID}" in the employee_dedn_liabs data set.
        /// </summary>
        public static Dictionary<string, List<CacheChange>> GetCacheChanges(long keyID, ViewpointSystemConfig systemConfig, ILogger logger)
        {
            var reader = new EmployeeDednsLiabDataReader(systemConfig, logger);
        
            var data = reader.GetViewpointObject(keyID);
            var cacheChanges = new Dictionary<string, List<CacheChange>>();
            // A missing row gives an empty dictionary rather than an error, so no cache change is
            // sent.
            if (data == null)
            {
                logger.Warn($"Could not find compliance record for KeyId:{keyID}");
                return cacheChanges;
            }

            cacheChanges.Add($"pr/2/data/employee_dedn_liabs", new List<CacheChange>(1)
            {
                new CacheChange()
                {
                    Data = data,
                    Key = $"keyid/{keyID}",
                    Operation = "upsert"
                }
            });

            return cacheChanges;
        }

        /// <summary>
        /// Returns a list of field/message pairs, which is empty when the form passes. Each rule
        /// requires a companion field when its Y/N flag is "Y".
        /// </summary>
        public static List<(string fieldName, string message)> ValidateForm(Form form, IDbTransaction transaction)
        {
            var errors = new List<(string fieldName, string message)>();
            // Example: EmplBased "Y" with Frequency null or "" adds a Frequency error.
            if (form.GetProperty("EmplBased").Value.ToString() == "Y")
            {
                if (form.GetProperty("Frequency").Value == null || form.GetProperty("Frequency").Value.ToString() == "")
                {
                    errors.Add(("Frequency", "Frequency should be supplied when EmplBased is Y"));
                }
            }
            if (form.GetProperty("CSAllocYN").Value.ToString() == "Y")
            {
                if (form.GetProperty("CSAllocGroup").Value == null || form.GetProperty("CSAllocGroup").Value.ToString() == "")
                {
                    errors.Add(("CSAllocGroup", "CSAllocGroup should be supplied when CSAllocYN is Y"));
                }
            }


            return errors;
        }
        /// <summary>
        /// Blanks or defaults the fields that the current flag values switch off, so stale values
        /// are not saved. The steps run in order, and some later checks depend on values set
        /// earlier.
        /// </summary>
        public static void ClearDeactivatedFields(Form form, IDbTransaction transaction)
        {
            if (form.GetProperty("EmplBased").Value.ToString() == "N")
            { 
                form.SetProperty("Frequency", null, transaction);
                form.SetProperty("OverGLAcct", null, transaction);
                form.SetProperty("EICStatus", null, transaction);
                // Setting CSAllocYN to "N" here means the CSAllocYN check further down also clears
                // CSAllocGroup.
                form.SetProperty("CSAllocYN", "N", transaction);
            }
            if (form.GetProperty("OverCalcs").Value.ToString() == "N")
            {
                form.SetProperty("RateAmt", 0, transaction);
            }
            // OverCalcs "A" forces OverLimit to "N", and the next check then clears LimitRate as
            // well.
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
            // The null-conditional lets a null CSAllocYN pass without clearing CSAllocGroup.
            if (form.GetProperty("CSAllocYN").Value?.ToString() == "N")
            {
                form.SetProperty("CSAllocGroup", null, transaction);
            }
            // The company's default country from HQCO decides which country-specific fields are
            // kept below.
            var DefaultCountry = transaction.Connection.ExecuteScalar<string>($"SELECT DefaultCountry FROM HQCO (NOLOCK) WHERE HQCo = @Co", new { Co = form.GetProperty("PRCo").GetValue<int>() }, transaction);
            // Reads the deduction code's AutoAP flag, method and vendor group from PRDL. The
            // result is null when the code has no PRDL row.
            var dlCode = transaction.Connection.QueryFirstOrDefault<DLCodeInfo>($"SELECT AutoAP, Method, VendorGroup FROM PRDL (NOLOCK) WHERE PRCo = @PRCo AND DLCode = @DLCode", new { PRCo = form.GetProperty("PRCo").GetValue<int>(), DLCode = form.GetProperty("DLCode").GetValue<int>() }, transaction);
            
            // A missing or DBNull vendor group is filled from the deduction code, and stays null
            // when no PRDL row was found.
            if (form.GetProperty("VendorGroup").Value == null || form.GetProperty("VendorGroup").Value == DBNull.Value)
            {
                form.SetProperty("VendorGroup", dlCode?.VendorGroup, transaction);
            }
            // MiscAmt2 is kept only for companies whose default country is "CA", and the super
            // fields below only for "AU".
            if (DefaultCountry != "CA")
            {
                form.SetProperty("MiscAmt2", 0, transaction);
            }
            if (DefaultCountry != "AU")
            {
                form.SetProperty("SuperWeeklyMin", 0, transaction);
                form.SetProperty("MembershipNumber", null, transaction);
            }
            
            // A null dlCode fails this test, so an unknown code takes the else branch and loses
            // its net-pay options.
            if (dlCode?.Method == "N")
            {
                
                if (dlCode?.AutoAP != "Y")
                {
                    form.SetProperty("Vendor", null, transaction);
                    form.SetProperty("APDesc", null, transaction);
                }

                // The vendor check runs after the clearing above, so a vendor that was just nulled
                // skips it.
                if (form.GetProperty("Vendor").Value != null && form.GetProperty("Vendor").Value != DBNull.Value)
                {
                    var vendor = transaction.Connection.QueryFirstOrDefault<VendorInfo>($"SELECT AddendaTypeId, EFT FROM APVM (NOLOCK) WHERE Vendor = @Vendor AND VendorGroup = @VendorGroup", new { VendorGroup = form.GetProperty("VendorGroup").GetValue<int>(), Vendor = form.GetProperty("Vendor").GetValue<int>() }, transaction);
                    if (dlCode?.AutoAP == "Y") {
                        // Case fields survive only for an EFT "A" vendor or one with AddendaTypeId
                        // 2. A vendor not found in APVM clears them.
                        if (vendor?.EFT != "A" && (vendor == null || vendor.AddendaTypeId != 2))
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
                form.SetProperty("NetPayOpt", "N", transaction);
                form.SetProperty("MinNetPay", null, transaction);
            }
        }
        /// <summary>
        /// Holds the PRDL columns read for the deduction code.
        /// </summary>
        private class DLCodeInfo
        {
            public int? VendorGroup { get; set; }
            public string AutoAP { get; set; }

            public string Method { get; set; }
        }
        /// <summary>
        /// Holds the APVM columns that decide whether the case fields are kept.
        /// </summary>
        private class VendorInfo
        {
            public int? AddendaTypeId { get; set; }
            public string EFT { get; set; }
        }
    }
}
