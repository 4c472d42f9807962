/*
 * Builds lookup tables that map database column names to functions reading those columns' values
 * from RFI response and vendor insurance coverage models, with separate insert and update tables
 * for each. The update tables add KeyID and leave out some of the insert columns. The insurance
 * tables look up the company number with a database query each time their Co function is called.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using PriviNia.Partners.Selrotix.Models;
using Newtonsoft.Json;
using System;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Net.Http;
using System.Security.Policy;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public partial class ViewpointDatabaseMutator
    {
        /// <summary>
        /// Each call returns a new table, and values are read only when a caller invokes a function
        /// on a particular response. IsSent becomes the char 'Y' or 'N', so true gives 'Y'. RFIType
        /// is always the constant "RFI" whatever the model holds.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Func<PmRfiResponse, object>> GetRfiResponseForInsert()
        {
            return new System.Collections.Generic.Dictionary<string, Func<PmRfiResponse, object>>
            {
                { "Seq", rfir => rfir.Sequence },
                { "DisplayOrder", rfir => rfir.DisplayOrder },
                { "Send", rfir => rfir.IsSent ? 'Y' : 'N' },
                { "DateRequired", rfir => rfir.DateRequired },
                { "VendorGroup", rfir => rfir.VendorGroup },
                { "RespondFirm", rfir => rfir.RespondFirmCode },
                { "RespondContact", rfir => rfir.RespondContactCode },
                { "Notes", rfir => rfir.Notes },
                { "LastDate", rfir => rfir.LastDate },
                { "LastBy", rfir => rfir.LastBy },
                { "RFIID", rfir => rfir.RfiKeyId },
                { "PMCo", rfir => rfir.Company },
                { "Project", rfir => JobFormatter.GetFormattedValue(rfir.ProjectNumber) },
                { "RFIType", rfir => "RFI" },
                { "RFI", rfir => rfir.RFINumber },
                { "Status", rfir => rfir.Status },
                { "DateSent", rfir => rfir.DateSent },
                { "ToFirm", rfir => rfir.ToFirmCode },
                { "ToContact", rfir => rfir.ToContactCode },
                { "DateReceived", rfir => rfir.DateReceived },
                { "Type", rfir => rfir.Type.ToString() },
            };
        }

        /// <summary>
        /// Adds KeyID and drops VendorGroup, RFIID, PMCo, Project, RFIType and RFI. An update built
        /// from this table therefore carries no values for the columns that identify which RFI the
        /// response belongs to.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Func<PmRfiResponse, object>> GetRfiResponseForUpdate()
        {
            return new System.Collections.Generic.Dictionary<string, Func<PmRfiResponse, object>>
            {
                { "KeyID", rfi => rfi.KeyId },
                { "Seq", rfir => rfir.Sequence },
                { "DisplayOrder", rfir => rfir.DisplayOrder },
                { "Send", rfir => rfir.IsSent ? 'Y' : 'N' },
                { "DateRequired", rfir => rfir.DateRequired },
                { "RespondFirm", rfir => rfir.RespondFirmCode },
                { "RespondContact", rfir => rfir.RespondContactCode },
                { "Notes", rfir => rfir.Notes },
                { "LastDate", rfir => rfir.LastDate },
                { "LastBy", rfir => rfir.LastBy },
                { "Status", rfir => rfir.Status },
                { "DateSent", rfir => rfir.DateSent },
                { "ToFirm", rfir => rfir.ToFirmCode },
                { "ToContact", rfir => rfir.ToContactCode },
                { "DateReceived", rfir => rfir.DateReceived },
                { "Type", rfir => rfir.Type.ToString() },
            };
        }

        /// <summary>
        /// Opens its own SqlConnection on the ViewpointContext connection string instead of sharing
        /// one with the caller. It returns the CompanyId of the matching CompanyGroupConfigurations
        /// row.
        /// </summary>
        private int GetCompanyId(VendorInsuranceCoverage vendorInsuranceCoverage)
        {
            using (var connection = new SqlConnection(new ViewpointContext().Database.Connection.ConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT CompanyId FROM CompanyGroupConfigurations WHERE OrganizationId = @OrganizationId", connection);
                command.Parameters.AddWithValue("@OrganizationId", vendorInsuranceCoverage.OrganizationId);

                // ExecuteScalar gives the first column of the first row. If no row matches it
                // returns null, and the int cast then throws. A NULL CompanyId also makes the cast
                // throw.
                return (int)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Co is not stored on the coverage model. Every invocation of its function runs a query
        /// through GetCompanyId, so reading the table for one coverage opens one connection.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Func<VendorInsuranceCoverage, object>> GetVendorInsuranceCoverageParametersForInsert()
        {
            return new System.Collections.Generic.Dictionary<string, Func<VendorInsuranceCoverage, object>>
            {
                { "Co", c =>  GetCompanyId(c) },
                { "InsuranceSetId", c => c.Number },
                { "InsuranceSetName", c => c.Name },
                { "DivisionTemplate", c => c.VendorInsuranceCoverageSetNumber },
            };
        }

        /// <summary>
        /// Same columns as the insert table plus KeyID. Co is still resolved by a query on each
        /// invocation.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Func<VendorInsuranceCoverage, object>> GetVendorInsuranceCoverageParametersForUpdate()
        {
            return new System.Collections.Generic.Dictionary<string, Func<VendorInsuranceCoverage, object>>
            {
                { "KeyID", c => c.KeyId },
                { "Co", c => GetCompanyId(c) },
                { "InsuranceSetId", c => c.Number },
                { "InsuranceSetName", c => c.Name },
                { "DivisionTemplate", c => c.VendorInsuranceCoverageSetNumber },
            };
        }
    }
}
