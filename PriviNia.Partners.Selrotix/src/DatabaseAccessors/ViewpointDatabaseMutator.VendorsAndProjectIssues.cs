/*
 * Builds maps from column names to value lambdas that turn drawing log revisions, project issues,
 * insurance coverage sets and vendors into row values for insert and update. It also runs small
 * lookup queries against the same database. Each map pairs a column with a lambda that reads and
 * shapes one field, so a record's values are produced only when a lambda is invoked. Insert maps
 * name the columns a new row gets, while update maps start with KeyID and carry only the columns
 * they rewrite. The vendor insert map captures a SqlTransaction, so it has to be evaluated while
 * that transaction is open.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Processors;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public partial class ViewpointDatabaseMutator
    {
        /// <summary>
        /// Project goes through JobFormatter instead of being stored as given, and text columns
        /// pass their column caps to Truncate: 10 for type and drawing, 6 for status and 60 for
        /// description.
        /// </summary>
        private Dictionary<string, Func<PmDrawingLogRevision, object>> GetDrawingLogRevisionsForInsert()
        {
            return new Dictionary<string, Func<PmDrawingLogRevision, object>>()
            {
                ["PMCo"] = (dlr) => dlr.Company,
                ["Project"] = (dlr) => this.JobFormatter.GetFormattedValue(dlr.Project),
                ["DrawingType"] = (dlr) => dlr.DrawingType.Truncate(10),
                ["Drawing"] = (dlr) => dlr.Drawing.Truncate(10),
                ["Rev"] = (dlr) => dlr.Revision,
                ["RevisionDate"] = (dlr) => dlr.RevisionDate,
                ["Status"] = (dlr) => dlr.Status.Truncate(6),
                ["Notes"] = (dlr) => dlr.Notes,
                ["Description"] = (dlr) => dlr.Description.Truncate(60),
                ["Issue"] = (dlr) => dlr.Issue
            };
        }

        /// <summary>
        /// KeyID identifies the row. Company, project, drawing type and drawing are left out, so
        /// only revision, date, status, description, notes and issue are carried.
        /// </summary>
        private Dictionary<string, Func<PmDrawingLogRevision, object>> GetDrawingLogRevisionsForUpdate()
        {
            return new Dictionary<string, Func<PmDrawingLogRevision, object>>()
            {
                ["KeyID"] = (c) => c.KeyId,
                ["Rev"] = (dlr) => dlr.Revision,
                ["RevisionDate"] = (dlr) => dlr.RevisionDate,
                ["Status"] = (dlr) => dlr.Status.Truncate(6),
                ["Description"] = (dlr) => dlr.Description.Truncate(60),
                ["Notes"] = (dlr) => dlr.Notes,
                ["Issue"] = (dlr) => dlr.Issue
            };
        }

        /// <summary>
        /// Dates go through ToLocalTime. DateResolved uses ?. so an unresolved issue yields null
        /// instead of a converted date. Each boolean flag becomes the char 'Y' or 'N', so
        /// CostImpactYN true gives 'Y' while CostImpact carries the amount on its own.
        /// </summary>
        private Dictionary<string, Func<PmProjectIssue, object>> GetIssuesForInsert()
        {
            return new Dictionary<string, Func<PmProjectIssue, object>>()
            {
                ["PMCo"] = (i) => i.Company,
                ["Project"] = (i) => this.JobFormatter.GetFormattedValue(i.ProjectNumber),
                ["Issue"] = (i) => i.Issue,
                ["Description"] = (i) => i.Description.Truncate(60),
                ["DateInitiated"] = (i) => i.DateInitiated.ToLocalTime(),
                ["VendorGroup"] = (i) => i.VendorGroup,
                ["FirmNumber"] = (i) => i.FirmNumber,
                ["Initiator"] = (i) => i.InitiatingEmployeeCode,
                ["MasterIssue"] = (i) => i.MasterIssue,
                ["DateResolved"] = (i) => i.DateResolved?.ToLocalTime(),
                ["Status"] = (i) => i.Status,
                ["Notes"] = (i) => i.Notes,
                ["Type"] = (i) => i.Type.Truncate(10),
                ["IssueInfo"] = (i) => i.IssueInfo,
                ["Reference"] = (i) => i.Reference.Truncate(30),
                ["CostImpactYN"] = (i) => i.CostImpactYN ? 'Y' : 'N',
                ["CostImpact"] = (i) => i.CostImpact,
                ["DaysImpactYN"] = (i) => i.DaysImpactYN ? 'Y' : 'N',
                ["DaysImpact"] = (i) => i.DaysImpact,
                ["RelatedFirm"] = (i) => i.RelatedFirmCode,
                ["RelatedFirmContact"] = (i) => i.RelatedFirmContactCode,
                ["ROMImpact"] = (i) => i.ROMImpact,
                ["ROMImpactYN"] = (i) => i.ROMImpactYN ? 'Y' : 'N',
                ["DescImpact"] = (i) => i.DescImpact.Truncate(60),
            };
        }
        /// <summary>
        /// Shapes columns the same way as the insert map, but is keyed by KeyID. It leaves out
        /// PMCo, Project, Issue, DateInitiated, RelatedFirm, RelatedFirmContact and the ROM
        /// columns.
        /// </summary>
        private Dictionary<string, Func<PmProjectIssue, object>> GetIssuesForUpdate()
        {
            return new Dictionary<string, Func<PmProjectIssue, object>>()
            {
                ["KeyID"] = (c) => c.KeyId,
                ["Description"] = (i) => i.Description.Truncate(60),
                ["VendorGroup"] = (i) => i.VendorGroup,
                ["FirmNumber"] = (i) => i.FirmNumber,
                ["Initiator"] = (i) => i.InitiatingEmployeeCode,
                ["MasterIssue"] = (i) => i.MasterIssue,
                ["DateResolved"] = (i) => i.DateResolved?.ToLocalTime(),
                ["Status"] = (i) => i.Status,
                ["Notes"] = (i) => i.Notes,
                ["Type"] = (i) => i.Type.Truncate(10),
                ["IssueInfo"] = (i) => i.IssueInfo,
                ["Reference"] = (i) => i.Reference.Truncate(30),
                ["CostImpactYN"] = (i) => i.CostImpactYN ? 'Y' : 'N',
                ["CostImpact"] = (i) => i.CostImpact,
                ["DaysImpactYN"] = (i) => i.DaysImpactYN ? 'Y' : 'N',
                ["DaysImpact"] = (i) => i.DaysImpact,
                ["DescImpact"] = (i) => i.DescImpact.Truncate(60)
            };
        }

        /// <summary>
        /// Opens its own connection, outside any transaction, and returns the highest Seq stored
        /// for ComboTypeName plus one.
        /// </summary>
        private int GetNextInsDivTempSeq()
        {
            int insDivTemp = 0;
            using (SqlConnection sqlConnection = new SqlConnection(this.ConnectionString))
            {
                sqlConnection.Open();
                // ISNULL turns an empty set into 1, so with no rows the method returns 2 rather
                // than 1. With a top Seq of 7 it returns 8.
                SqlCommand selectMaxStatement = new SqlCommand("SELECT ISNULL(MAX(Seq), 1) FROM DDCIc WHERE ComboType = @ComboTypeName", sqlConnection);
                selectMaxStatement.Parameters.AddWithValue("@ComboTypeName", ComboTypeName);
                object numberOf = selectMaxStatement.ExecuteScalar();
                // The scalar is parsed from its string form rather than cast, so it only has to
                // print as an integer.
                insDivTemp = 1 + Int32.Parse(numberOf.ToString());
            }
            return insDivTemp;
        }

        /// <summary>
        /// Every row gets the same ComboType, and Seq and DatabaseValue both take the set's Number.
        /// </summary>
        private Dictionary<string, Func<VendorInsuranceCoverageSet, object>> GetVendorInsuranceCoverageSetParametersForInsert()
        {
            return new Dictionary<string, Func<VendorInsuranceCoverageSet, object>>()
            {
                ["ComboType"] = (c) => ComboTypeName,
                ["Seq"] = (c) => c.Number,
                ["DatabaseValue"] = (c) => c.Number,
                ["DisplayValue"] = (c) => c.Name
            };
        }

        /// <summary>
        /// Unlike the insert map, Seq here comes from KeyId, while DatabaseValue still comes from
        /// Number.
        /// </summary>
        private Dictionary<string, Func<VendorInsuranceCoverageSet, object>> GetVendorInsuranceCoverageSetParametersForUpdate()
        {
            return new Dictionary<string, Func<VendorInsuranceCoverageSet, object>>()
            {
                ["ComboType"] = (c) => ComboTypeName,
                ["Seq"] = (c) => c.KeyId,
                ["DatabaseValue"] = (c) => c.Number,
                ["DisplayValue"] = (c) => c.Name
            };
        }

        /// <summary>
        /// The query runs on the caller's transaction, so it sees vendors inserted earlier in that
        /// same transaction. An empty group gives 2, and a top Vendor of 120 gives 121. The (int)
        /// unbox needs the column to come back as an int.
        /// </summary>
        private int GetNextVendorNumberForGroup(int vendorGroup, SqlTransaction transaction)
        {
            var statement = $"SELECT ISNULL(MAX(Vendor), 1) FROM bAPVM WHERE VendorGroup = @VendorGroup";
            SqlCommand cmd = new SqlCommand(statement, transaction.Connection, transaction);
            cmd.Parameters.AddWithValue("@VendorGroup", vendorGroup);
            return 1 + (int)cmd.ExecuteScalar();
        }

        public bool VendorExists(int vendorGroup, int code)
        {
            using (var conn = this.GetOpenConnection())
            {
                // Dapper gives null for long? when no row matches, so the result is false only
                // when the group has no vendor with that code.
                var keyId = conn.ExecuteScalar<long?>($"SELECT KeyID from bAPVM WHERE Vendor = @code AND VendorGroup = @vendorGroup", new { vendorGroup = vendorGroup, code = code });
                return keyId.HasValue;
            }
        }

        /// <summary>
        /// Performs the same existence check as VendorExists, but matches on SortName instead of
        /// the vendor code.
        /// </summary>
        public bool VendorExistsBySortName(int vendorGroup, string sortName)
        {
            using (var conn = this.GetOpenConnection())
            {
                var keyId = conn.ExecuteScalar<long?>($"SELECT KeyID from bAPVM WHERE SortName = @sortName AND VendorGroup = @vendorGroup", new { vendorGroup = vendorGroup, sortName = sortName });
                return keyId.HasValue;
            }
        }

        /// <summary>
        /// The Vendor lambda captures the transaction, so this map must be used before that
        /// transaction commits or rolls back.
        /// </summary>
        private Dictionary<string, Func<Vendor, object>> GetVendorParametersForInsert(SqlTransaction transaction)
        {
            return new Dictionary<string, Func<Vendor, object>>()
            {
                ["VendorGroup"] = (c) => c.Group,
                ["Vendor"] = (c) => c.CodeToDownload ?? this.GetNextVendorNumberForGroup(c.Group, transaction).ToString(),
                ["Name"] = (c) => c.Name.Truncate(60),
                ["SortName"] = (c) => c.Name.Truncate(15).ToUpper(),
                ["TempYN"] = (c) => "N",
                ["Type"] = (c) => "R",
                ["Purge"] = (c) => "N",
                ["GLCo"] = (c) => c.GLCompany,
                ["V1099YN"] = (c) => "N",
                ["ActiveYN"] = (c) => "Y",
                ["EFT"] = (c) => "N",
                ["AuditYN"] = (c) => "Y",
                ["Contact"] = (c) => c.ContactName.Truncate(30),
                ["Address"] = (c) => c.BillingAddress_Address1.Truncate(60),
                ["Address2"] = (c) => c.BillingAddress_Address2.Truncate(60),
                ["City"] = (c) => c.BillingAddress_City.Truncate(30),
                ["State"] = (c) => string.IsNullOrWhiteSpace(c.BillingAddress_State) ? null : c.BillingAddress_State.Truncate(4),
                ["Zip"] = (c) => c.BillingAddress_ZipCode.Truncate(12),
                ["Country"] = (c) => c.BillingAddress_Country.Truncate(2)
            };
        }

        /// <summary>
        /// The update map is keyed by KeyID. Group, vendor code, SortName, GL company and the fixed
        /// flags are not in it, so SortName is not recomputed when Name changes.
        /// </summary>
        private Dictionary<string, Func<Vendor, object>> GetVendorParametersForUpdate()
        {
            return new Dictionary<string, Func<Vendor, object>>()
            {
                ["KeyID"] = (c) => c.KeyId,
                ["Name"] = (c) => c.Name.Truncate(60),
                ["Contact"] = (c) => c.ContactName.Truncate(30),
                ["Address"] = (c) => c.BillingAddress_Address1.Truncate(60),
                ["Address2"] = (c) => c.BillingAddress_Address2.Truncate(60),
                ["City"] = (c) => c.BillingAddress_City.Truncate(30),
                ["State"] = (c) => string.IsNullOrWhiteSpace(c.BillingAddress_State) ? null : c.BillingAddress_State.Truncate(4),
                ["Zip"] = (c) => c.BillingAddress_ZipCode.Truncate(12),
                ["Country"] = (c) => c.BillingAddress_Country.Truncate(2)
            };
        }

        /// <summary>
        /// Reads within the caller's transaction. Returns null when no row matches, because
        /// ExecuteScalar gives null, or when the column is DB NULL, because it comes back as
        /// DBNull.Value.
        /// </summary>
        public string GetMaterialCategoryNumberByKeyId(long keyId, SqlTransaction transaction)
        {
            SqlCommand cmd = new SqlCommand($"SELECT Category FROM bHQMC WHERE KeyID = @KeyID", transaction.Connection, transaction);
            cmd.Parameters.AddWithValue("@KeyID", keyId);
            var obj = cmd.ExecuteScalar();
            if (obj != null && obj != DBNull.Value)
            {
                return obj.ToString();
            }
            return null;
        }

        /// <summary>
        /// Uses the same null handling as the category lookup, but on a connection of its own
        /// outside any transaction.
        /// </summary>
        public string GetMaterialNumberByKeyId(long keyId)
        {
            using (SqlConnection conn = this.GetOpenConnection())
            {
                SqlCommand cmd = new SqlCommand($"SELECT Material FROM bHQMT WHERE KeyID = @KeyID", conn);
                cmd.Parameters.AddWithValue("@KeyID", keyId);
                var obj = cmd.ExecuteScalar();
                return obj != null && obj != DBNull.Value ? obj.ToString() : null;
            }
        }
    }
}
