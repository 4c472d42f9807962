/*
 * Maps a row of the Vista job query into a Job record, combining job master columns with contract
 * and customer data joined in. QueryString builds the SELECT over JCJMPM, with left joins to JCCM
 * on company and contract and to ARCM on customer group and customer. The DataRow constructor
 * reads those columns by name. Start month, customer and customer group come from the contract row
 * rather than the job, and CustomerKeyId comes from the customer row. The constructor builds both
 * addresses as Address objects and leaves Customer, ProjectManager, their _Id columns, IsJob and
 * Phases unset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using SqlHelper;
using SqlGenerator;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Viewpoint.Models
{
    // Inside the namespace, so that Core names these Vista tables rather than PriviNia.Core.
    using Core = SqlGenerator.Core;

    /// <summary>
    /// The dependency matches the Customer navigation property.
    /// </summary>
    [DependentOn(typeof(Customer))]
    public class Job : ViewpointRecordBase
    {
        #region public properties
        public string JobCode { get; set; }
        public string Description { get; set; }
        public string ContractCode { get; set; }

        /// <summary>
        /// Customer is bound to Customer_Id. The row gives CustomerGroup and CustomerCode from the
        /// contract, and CustomerKeyId from ARCM.
        /// </summary>
        [ForeignKey("Customer_Id")]
        public Customer Customer { get; set; }
        public int? CustomerGroup { get; set; }
        public int? Customer_Id { get; set; }
        public int? CustomerCode { get; set; }
        public int? CustomerKeyId { get; set; }
        public decimal MarkupDiscountRate { get; set; }
        public decimal MinProjecectionPercent { get; set; }
        public string SLComplianceGroup { get; set; }
        public string POComplianceGroup { get; set; }
        public string InvoiceReveiwerGroup { get; set; }
        public string TimesheetReveiwerGroup { get; set; }

        /// <summary>
        /// ProjectManager is bound to ProjectManager_Id; the constructor sets only
        /// ProjectManagerEmployeeCode, from the ProjectMgr column.
        /// </summary>
        [ForeignKey("ProjectManager_Id")]
        public Employee ProjectManager { get; set; }
        public int? ProjectManager_Id { get; set; }
        public int? ProjectManagerEmployeeCode { get; set; }
        public string BidNumber { get; set; }
        public DateTime? StartMonth { get; set; }
        public string TaxCode { get; set; }
        public int? LiabilityTemplate { get; set; }
        public int? InsuranceTemplate { get; set; }
        public string PayrollStateCode { get; set; }
        public int JobStatus { get; set; }
        public bool IsJob { get; set; }
        public bool JobPhasesLocked { get; set; }
        public Address MailingAddress { get; set; }
        public Address ShippingAddress { get; set; }
        public string JobNotes { get; set; }

        /// <summary>
        /// Virtual collection of the job's phases; the constructor does not fill it.
        /// </summary>
        public virtual ICollection<JobPhase> Phases { get; set; }

        #endregion

        #region constructors
        public Job()
            : base()
        {
        }

        /// <summary>
        /// Each name read here must appear in QueryString's SELECT, or the DataRow indexer throws.
        /// Several names come from nameof on SqlGenerator.Core.Job members, which evaluates to the
        /// member name; for example, nameof(Core.Job.ProjectMgr) is "ProjectMgr".
        /// </summary>
        public Job(DataRow dr, int organizationId)
            : this()
        {
            OrganizationId = organizationId;
            Company = DBConv.FromDBTinyInt(dr["JCCo"]);
            // nameof(Job) evaluates to "Job", the job code column.
            JobCode = DBConv.FromDBString(dr[nameof(Job)]);
            Description = DBConv.FromDBString(dr[nameof(Description)]) ?? "";
            // StartMonth, CustGroup and Customer come from the JCCM join, so a job whose contract
            // has no JCCM row gets NULL for all three.
            StartMonth = DBConv.FromDBNullDateTime(dr[nameof(StartMonth)]);
            CustomerGroup = DBConv.FromDBNullTinyInt(dr["CustGroup"]);
            CustomerCode = DBConv.FromDBNullInt(dr[nameof(Customer)]);
            ContractCode = DBConv.FromDBString(dr["Contract"]);
            MarkupDiscountRate = SqlHelper.DBConv.FromDBNumeric(dr["MarkUpDiscRate"]);
            MinProjecectionPercent = SqlHelper.DBConv.FromDBNumeric(dr["ProjMinPct"]);
            SLComplianceGroup = SqlHelper.DBConv.FromDBString(dr[nameof(Core.Job.SLCompGroup)]);
            POComplianceGroup = SqlHelper.DBConv.FromDBString(dr[nameof(Core.Job.POCompGroup)]);
            InvoiceReveiwerGroup = SqlHelper.DBConv.FromDBString(dr["RevGrpInv"]);
            TimesheetReveiwerGroup = SqlHelper.DBConv.FromDBString(dr["TimesheetRevGroup"]);
            ProjectManagerEmployeeCode = SqlHelper.DBConv.FromDBNullInt(dr[nameof(Core.Job.ProjectMgr)]);
            BidNumber = SqlHelper.DBConv.FromDBString(dr[nameof(BidNumber)]);
            TaxCode = SqlHelper.DBConv.FromDBString(dr[nameof(TaxCode)]);
            LiabilityTemplate = SqlHelper.DBConv.FromDBNullSmallInt(dr[nameof(Core.Job.LiabTemplate)]);
            InsuranceTemplate = SqlHelper.DBConv.FromDBNullSmallInt(dr[nameof(Core.Job.InsTemplate)]);
            PayrollStateCode = SqlHelper.DBConv.FromDBString(dr[nameof(Core.Job.PRStateCode)]);
            // JobStatus is read as a tiny int into a non-nullable int.
            JobStatus = SqlHelper.DBConv.FromDBTinyInt(dr[nameof(Core.Job.JobStatus)]);
            JobPhasesLocked = DBConv.FromDBYN(dr["LockPhases"]);
            JobNotes = DBConv.FromDBString(dr["Notes"]);
            // Both addresses take JobPhone and JobFax, so the two Address objects carry the same
            // phone and fax numbers. MailCity is passed through ToString before conversion.
            MailingAddress = new Address(
                DBConv.FromDBString(dr["MailAddress"]),
                DBConv.FromDBString(dr["MailAddress2"]),
                DBConv.FromDBString(dr["MailCity"].ToString()),
                DBConv.FromDBString(dr["MailState"]),
                DBConv.FromDBString(dr["MailZip"]),
                DBConv.FromDBString(dr["MailCountry"]),
                DBConv.FromDBString(dr["JobPhone"]),
                DBConv.FromDBString(dr["JobFax"])
            );
            ShippingAddress = new Address(
                DBConv.FromDBString(dr["ShipAddress"]),
                DBConv.FromDBString(dr["ShipAddress2"]),
                DBConv.FromDBString(dr["ShipCity"]),
                DBConv.FromDBString(dr["ShipState"]),
                DBConv.FromDBString(dr["ShipZip"]),
                DBConv.FromDBString(dr["ShipCountry"]),
                DBConv.FromDBString(dr["JobPhone"]),
                DBConv.FromDBString(dr["JobFax"])
            );
            KeyId = DBConv.FromDBBigInt(dr["KeyID"]);

            // CustomerKeyId is set only when the ARCM join found a match. Convert.ToInt32 throws
            // OverflowException for a key beyond the int range.
            var customerKey = DBConv.FromDBNullBigInt(dr[nameof(CustomerKeyId)]);
            if (customerKey != null)
            {
                CustomerKeyId = Convert.ToInt32(customerKey.Value);
            }
        }
        #endregion

        #region Queries
        /// <summary>
        /// The base query has no WHERE clause. The query reaches ARCM only through the contract's
        /// customer group and customer.
        /// </summary>
        public static string QueryString(bool includeWhereClause = true)
        {
            var query = @"SELECT j.JCCo, j.Job, j.Description, j.Contract, c.StartMonth, c.Customer, c.CustGroup
	                , j.MarkUpDiscRate, j.ProjMinPct, j.POCompGroup, j.SLCompGroup, j.RevGrpInv, j.TimesheetRevGroup
	                , j.ProjectMgr, j.BidNumber, j.TaxCode, j.LiabTemplate, j.InsTemplate, j.PRStateCode
	                , j.JobStatus, j.LockPhases
	                , j.JobFax, j.JobPhone
	                , j.MailAddress, j.MailAddress2, j.MailCity, j.MailState, j.MailZip, j.MailCountry
	                , j.ShipAddress, j.ShipAddress2, j.ShipCity, j.ShipState, j.ShipZip, j.ShipCountry, j.Notes, j.KeyID
                    , arcm.KeyID AS CustomerKeyId
                FROM JCJMPM j
                LEFT JOIN JCCM c ON j.JCCo = c.JCCo AND j.Contract = c.Contract
                LEFT JOIN ARCM arcm ON arcm.CustGroup = c.CustGroup AND arcm.Customer = c.Customer";

            // In the interpolated string the doubled braces produce a literal {0}, so the result
            // ends in "WHERE j.JCCo {0} ". The caller must replace the placeholder with both an
            // operator and a value.
            if (includeWhereClause) return $@"{query} WHERE j.JCCo {{0}} ";
            return query;
        }
        #endregion
    }
}
