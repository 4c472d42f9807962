/*
 * Looks up, numbers and maps material, material category and RFI records in Viewpoint tables.
 * VerifyMaterialNumberByPrimaryKey opens and disposes its own connection, while the numbering
 * helpers run on a caller's SqlTransaction and its connection. The dictionary builders key values
 * by column name and hold a function that derives each value from a model. Some of those functions
 * query the database for the next free number, so they must be invoked while the captured
 * transaction is still open.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public partial class ViewpointDatabaseMutator
    {
        /// <summary>
        /// Returns the Material value exactly as stored (untrimmed) for a trimmed number within the
        /// group, or null when no row matches.
        /// </summary>
        public string VerifyMaterialNumberByPrimaryKey(string materialNumber, int materialGroup)
        {
            using (SqlConnection connection = GetOpenConnection())
            {
                SqlCommand command = 
                    new SqlCommand("SELECT Material " +
                                   "FROM bHQMT " +
                                   "WHERE LTRIM(RTRIM(Material)) = @MaterialNumber AND " +
                                         "MatlGroup = @MaterialGroup", connection);

                // The parameter is trimmed and the column wrapped in LTRIM(RTRIM), so " 100" and
                // "100 " both match a stored "100 ".
                command.Parameters.AddWithValue("@MaterialNumber", materialNumber.Trim());
                command.Parameters.AddWithValue("@MaterialGroup", materialGroup);

                object result = command.ExecuteScalar();
                // ExecuteScalar yields null when no row is returned and DBNull when the column
                // itself is null; both become null here.
                return result == null || result == DBNull.Value ? null : result.ToString();
            }
        }

        /// <summary>
        /// Yields one more than the largest integer Category in the group, as a string. For
        /// categories "3", "7" and "A", the MAX is 7 and the result is "8". With no numeric
        /// category, ISNULL gives 1, so the first number is "2".
        /// </summary>
        private string GetNextMaterialCategoryNumberForGroup(int materialGroup, SqlTransaction transaction)
        {
            // TRY_CAST turns values that ISNUMERIC accepts but int does not, such as "1.5", into
            // NULL, and MAX ignores them.
            SqlCommand command = new SqlCommand("SELECT ISNULL(MAX(TRY_CAST(Category as int)), 1) FROM bHQMC WHERE MatlGroup = @MaterialGroup AND ISNUMERIC(Category) = 1", transaction.Connection, transaction);
            command.Parameters.AddWithValue("@MaterialGroup", materialGroup);
            // The scalar is never null because ISNULL covers the empty case, so int.Parse always
            // receives an integer string.
            int nextCategoryNumber = 1 + int.Parse(command.ExecuteScalar().ToString());
            return nextCategoryNumber.ToString();
        }

        /// <summary>
        /// Works in two modes. With no requested number, it hands out the next integer in the
        /// group. With a requested number, it keeps it, adding a numeric suffix until the group has
        /// no row with that value.
        /// </summary>
        private string GetNextMaterialNumberForGroup(int materialGroup, string materialNumber, SqlTransaction transaction)
        {
            SqlConnection connection = transaction.Connection;

            if (string.IsNullOrEmpty(materialNumber))
            {
                string sqlNextCodeWithinGroup = "SELECT ISNULL(MAX(TRY_CAST(Material as int)), 1) " +
                                    "FROM bHQMT " +
                                    "WHERE MatlGroup = @materialGroup AND ISNUMERIC(Material) = 1";
                // Running on the transaction's connection lets this query see rows already
                // inserted earlier in the same transaction.
                int? maxInt = connection.ExecuteScalar<int?>(sqlNextCodeWithinGroup, new { materialGroup }, transaction);
                // The ?? 1 fallback applies only if the scalar is null. ISNULL already maps an
                // empty group to 1, giving "2". A group whose largest numeric material is 41 gives
                // "42".
                int nextMaterialIntNumber = (maxInt + 1) ?? 1;
                return nextMaterialIntNumber.ToString();
            }

            string nextMaterialNumber = materialNumber;
            int numberOfTries = 0;
            // Matching is exact, with no trimming, unlike VerifyMaterialNumberByPrimaryKey. If
            // "PIPE" and "PIPE (1)" both exist, the loop returns "PIPE (2)".
            while (connection.ExecuteScalar<int?>("SELECT KeyID " +
                                                  "FROM bHQMT " +
                                                  "WHERE MatlGroup = @materialGroup AND " +
                                                        "Material = @nextMaterialNumber",
                                                  new { nextMaterialNumber, materialGroup }, transaction) != null)
            {
                // The suffix is always built from the original number, not the previous attempt,
                // and the pre-increment makes the first retry "(1)".
                nextMaterialNumber = materialNumber + $" ({++numberOfTries})";
            }
            return nextMaterialNumber;
        }

        #region HqMaterialCategory views
        /// <summary>
        /// Insert values for a material category. The Category function captures the transaction
        /// and queries the next number each time it is invoked.
        /// </summary>
        private Dictionary<string, Func<MaterialCategory, object>> GetCategoryParametersForHqMaterialCategoryInsert(SqlTransaction transaction)
        {
            return new Dictionary<string, Func<MaterialCategory, object>>
            {
                ["MatlGroup"] = c => c.Group,
                ["Category"] = c => GetNextMaterialCategoryNumberForGroup(c.Group, transaction),
                ["Description"] = c => c.Description.Truncate(30)
            };
        }

        /// <summary>
        /// Update values: KeyID identifies the row, and Description is the only other value.
        /// </summary>
        private Dictionary<string, Func<MaterialCategory, object>> GetCategoryParametersForHqMaterialCategoryUpdate()
        {
            return new Dictionary<string, Func<MaterialCategory, object>>
            {
                ["KeyID"] = c => c.KeyId,
                ["Description"] = c => c.Description.Truncate(30)
            };
        }
        #endregion

        #region HqMaterial views
        /// <summary>
        /// Insert values for a material. Material and Category are resolved inside the transaction.
        /// MaterialCategory.KeyId must have a value, because .Value throws on an empty nullable.
        /// Units, cost, price and flag columns get fixed defaults that do not depend on the model.
        /// </summary>
        private Dictionary<string, Func<Material, object>> GetMaterialParametersForHqMaterialInsert(SqlTransaction transaction)
        {
            return new Dictionary<string, Func<Material, object>>
            {
                ["Description"] = c => c.Description.Truncate(30),
                ["MatlGroup"] = c => c.Group,
                ["Material"] = c => GetNextMaterialNumberForGroup(c.Group, c.MaterialNumber, transaction),
                ["Category"] = c => GetMaterialCategoryNumberByKeyId(c.MaterialCategory.KeyId.Value, transaction),
                ["StdUM"] = m => "EA",
                ["Cost"] = m => 0,
                ["CostECM"] = m => "E",
                ["Price"] = m => 0,
                ["PriceECM"] = m => "E",
                ["PurchaseUM"] = m => "EA",
                ["SalesUM"] = m => "EA",
                ["PayDiscType"] = m => "N",
                ["Stocked"] = m => "Y",
                ["Taxable"] = m => "N",
                ["Active"] = m => "Y",
                ["Type"] = m => "S",
                ["PayDiscRate"] = m => 0
            };
        }

        /// <summary>
        /// Update values for a material: only Description changes for the row named by KeyID.
        /// </summary>
        private Dictionary<string, Func<Material, object>> GetMaterialParametersForHqMaterialUpdate()
        {
            return new Dictionary<string, Func<Material, object>>
            {
                ["KeyID"] = c => c.KeyId,
                ["Description"] = c => c.Description.Truncate(30)
            };
        }
        #endregion

        #region RequestForInformation
        /// <summary>
        /// Insert values for an RFI. The project number is formatted by JobFormatter, RFIType and
        /// PrefMethod are fixed, and the RFI number comes from GetNextRfiNumber. Text fields pass
        /// through Truncate with per-column lengths, and each boolean impact flag becomes the char
        /// 'Y' or 'N'.
        /// </summary>
        private Dictionary<string, Func<PmRequestForInfo, object>> GetRequestForInformationForInsert()
        {
            return new Dictionary<string, Func<PmRequestForInfo, object>>
            {
                ["PMCo"] = rfi => rfi.Company,
                ["Project"] = rfi => JobFormatter.GetFormattedValue(rfi.ProjectNumber),
                ["RFIType"] = rfi => "RFI",
                ["RFI"] = rfi => GetNextRfiNumber(rfi.ProjectNumber, rfi.Company, rfi.RFINumber),
                ["Subject"] = rfi => rfi.Subject.Truncate(60),
                ["RFIDate"] = rfi => rfi.RFIDate,
                ["Issue"] = rfi => rfi.Issue,
                ["Status"] = rfi => rfi.Status.Truncate(6),
                ["Submittal"] = rfi => rfi.Submittal.Truncate(10),
                ["Drawing"] = rfi => rfi.Drawing.Truncate(10),
                ["Addendum"] = rfi => rfi.Addendum.Truncate(10),
                ["SpecSec"] = rfi => rfi.SpecSec.Truncate(10),
                ["ScheduleNo"] = rfi => rfi.ScheduleNo.Truncate(10),
                ["VendorGroup"] = rfi => rfi.Group,
                ["ResponsibleFirm"] = rfi => rfi.ResponsibleFirmCode,
                ["ResponsiblePerson"] = rfi => rfi.ResponsibleContactCode,
                ["ReqFirm"] = rfi => rfi.RequestingFirmCode,
                ["ReqContact"] = rfi => rfi.RequestingContactCode,
                ["Notes"] = rfi => rfi.Notes,
                ["Response"] = rfi => rfi.Response,
                ["DateDue"] = rfi => rfi.DateDue,
                ["ImpactDesc"] = rfi => rfi.ImpactDesc.Truncate(60),
                ["ImpactDays"] = rfi => rfi.ImpactDays,
                ["ImpactCosts"] = rfi => rfi.ImpactCosts,
                ["ImpactPrice"] = rfi => rfi.ImpactPrice,
                ["RespondFirm"] = rfi => rfi.RespondingFirmCode,
                ["RespondContact"] = rfi => rfi.RespondingContactCode,
                ["DateSent"] = rfi => rfi.DateSent,
                ["DateRecd"] = rfi => rfi.DateRecd,
                ["PrefMethod"] = rfi => "M",
                ["InfoRequested"] = rfi => rfi.InfoRequested,
                ["ImpactDaysYN"] = rfi => rfi.ImpactDaysYN ? 'Y' : 'N',
                ["ImpactCostsYN"] = rfi => rfi.ImpactCostsYN ? 'Y' : 'N',
                ["ImpactPriceYN"] = rfi => rfi.ImpactPriceYN ? 'Y' : 'N',
                ["Suggestion"] = rfi => rfi.Suggestion,
                ["Reference"] = rfi => rfi.Reference.Truncate(30),
            };
        }

        /// <summary>
        /// Update values for an RFI, keyed by KeyID. PMCo, Project, RFIType, RFI, RFIDate,
        /// VendorGroup and PrefMethod are absent, so those values are set only by the insert set.
        /// </summary>
        private Dictionary<string, Func<PmRequestForInfo, object>> GetRequestForInformationForUpdate()
        {
            return new Dictionary<string, Func<PmRequestForInfo, object>>
            {
                ["KeyID"] = rfi => rfi.KeyId,
                ["Subject"] = rfi => rfi.Subject.Truncate(60),
                ["Issue"] = rfi => rfi.Issue,
                ["Status"] = rfi => rfi.Status.Truncate(6),
                ["Submittal"] = rfi => rfi.Submittal.Truncate(10),
                ["Drawing"] = rfi => rfi.Drawing.Truncate(10),
                ["Addendum"] = rfi => rfi.Addendum.Truncate(10),
                ["SpecSec"] = rfi => rfi.SpecSec.Truncate(10),
                ["ScheduleNo"] = rfi => rfi.ScheduleNo.Truncate(10),
                ["ResponsibleFirm"] = rfi => rfi.ResponsibleFirmCode,
                ["ResponsiblePerson"] = rfi => rfi.ResponsibleContactCode,
                ["ReqFirm"] = rfi => rfi.RequestingFirmCode,
                ["ReqContact"] = rfi => rfi.RequestingContactCode,
                ["Notes"] = rfi => rfi.Notes,
                ["Response"] = rfi => rfi.Response,
                ["DateDue"] = rfi => rfi.DateDue,
                ["ImpactDesc"] = rfi => rfi.ImpactDesc.Truncate(60),
                ["ImpactDays"] = rfi => rfi.ImpactDays,
                ["ImpactCosts"] = rfi => rfi.ImpactCosts,
                ["ImpactPrice"] = rfi => rfi.ImpactPrice,
                ["RespondFirm"] = rfi => rfi.RespondingFirmCode,
                ["RespondContact"] = rfi => rfi.RespondingContactCode,
                ["DateSent"] = rfi => rfi.DateSent,
                ["DateRecd"] = rfi => rfi.DateRecd,
                ["InfoRequested"] = rfi => rfi.InfoRequested,
                ["ImpactDaysYN"] = rfi => rfi.ImpactDaysYN ? 'Y' : 'N',
                ["ImpactCostsYN"] = rfi => rfi.ImpactCostsYN ? 'Y' : 'N',
                ["ImpactPriceYN"] = rfi => rfi.ImpactPriceYN ? 'Y' : 'N',
                ["Suggestion"] = rfi => rfi.Suggestion,
                ["Reference"] = rfi => rfi.Reference.Truncate(30),
            };
        }
        #endregion
    }
}
