/*
 * Maps a row of the PMFM firm query into a Firm record, flattening the mailing and shipping
 * address columns into separate string properties. QueryString returns the SELECT, optionally
 * ending in a VendorGroup filter with a {0} placeholder. The DataRow constructor reads those same
 * columns by name. Company is taken from VendorGroup rather than from a company column, so firms
 * are scoped by vendor group.
 */
using System.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SqlHelper;
using SqlGenerator;

namespace PriviNia.Partners.Viewpoint.Models
{
    // Inside the namespace, so that Core names these Vista tables rather than PriviNia.Core.
    using Core = SqlGenerator.Core;

    public class Firm : ViewpointRecordBase
    {
        #region public properties
        public int Firmcode { get; set; }
        public string FirmName { get; set; }
        public string FirmTypeCode { get; set; }
        public string SortName { get; set; }
        public string PrimaryContact { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string WebSite { get; set; }
        public string MailAdd1 { get; set; }
        public string MailAdd2 { get; set; }
        public string MailCity { get; set; }
        public string MailZip { get; set; }
        public string MailState { get; set; }
        public string MailCountry { get; set; }
        public string ShipAdd1 { get; set; }
        public string ShipAdd2 { get; set; }
        public string ShipCity { get; set; }
        public string ShipZip { get; set; }
        public string ShipState { get; set; }
        public string ShipCountry { get; set; }
        public int? VendorCode { get; set; }
        public string Notes { get; set; }

        #endregion

        #region constructors
        public Firm() : base()
        {
        }

        /// <summary>
        /// Each column read here must appear in QueryString's SELECT list, or the DataRow indexer
        /// throws.
        /// </summary>
        public Firm(DataRow dr, int organizationId) : this()
        {
            // VendorGroup fills Company, and it is the same column that the WHERE clause filters
            // on.
            Company = DBConv.FromDBTinyInt(dr["VendorGroup"]);
            OrganizationId = organizationId;
            KeyId = DBConv.FromDBBigInt(dr["KeyID"]);
            // FirmNumber uses the non-nullable int converter, unlike VendorCode below.
            Firmcode = DBConv.FromDBInt(dr["FirmNumber"]);
            FirmName = DBConv.FromDBString(dr[nameof(FirmName)]);
            FirmTypeCode = DBConv.FromDBString(dr["FirmType"]);
            SortName = DBConv.FromDBString(dr[nameof(SortName)]);
            PrimaryContact = DBConv.FromDBString(dr["ContactName"]);
            Phone = DBConv.FromDBString(dr[nameof(Phone)]);
            Fax = DBConv.FromDBString(dr[nameof(Fax)]);
            Email = DBConv.FromDBString(dr["EMail"]);
            // nameof(Core.Firm.URL) evaluates to "URL". Through the alias it refers to the
            // SqlGenerator member, so the column name follows that member's name.
            WebSite = DBConv.FromDBString(dr[nameof(Core.Firm.URL)]);
            MailAdd1 = DBConv.FromDBString(dr["MailAddress"]);
            MailAdd2 = DBConv.FromDBString(dr["MailAddress2"]);
            MailCity = DBConv.FromDBString(dr[nameof(MailCity)]);
            MailState = DBConv.FromDBString(dr[nameof(MailState)]);
            MailZip = DBConv.FromDBString(dr[nameof(MailZip)]);
            MailCountry = DBConv.FromDBString(dr[nameof(MailCountry)]);
            ShipAdd1 = DBConv.FromDBString(dr["ShipAddress"]);
            ShipAdd2 = DBConv.FromDBString(dr["ShipAddress2"]);
            ShipCity = DBConv.FromDBString(dr[nameof(ShipCity)]);
            ShipState = DBConv.FromDBString(dr[nameof(ShipState)]);
            ShipZip = DBConv.FromDBString(dr[nameof(ShipZip)]);
            ShipCountry = DBConv.FromDBString(dr[nameof(ShipCountry)]);
            // nameof(Vendor) evaluates to "Vendor", the PMFM column holding the firm's vendor
            // number, which is read as a nullable int.
            VendorCode = DBConv.FromDBNullInt(dr[nameof(Vendor)]);
            Notes = DBConv.FromDBString(dr[nameof(Notes)]);
        }
        #endregion

        #region Queries
        /// <summary>
        /// Returns the PMFM SELECT. With the default argument it appends "WHERE VendorGroup {0}",
        /// and the placeholder must be replaced by both the operator and the value, for example "=
        /// 1".
        /// </summary>
        public static string QueryString(bool includeWhereClause = true)
        {
            if (includeWhereClause)
                return @"SELECT FirmNumber, FirmName, FirmType, SortName
	, ContactName, Phone, Fax, EMail, URL
	, MailAddress, MailAddress2, MailCity, MailState, MailZip, MailCountry
	, ShipAddress, ShipAddress2, ShipCity, ShipState, ShipZip, ShipCountry
	, Notes, Vendor, KeyID, VendorGroup
FROM PMFM " +
                @" WHERE VendorGroup {0} ";


            // Same column list without a filter, returning firms for every vendor group.
            return @"SELECT FirmNumber, FirmName, FirmType, SortName
	, ContactName, Phone, Fax, EMail, URL
	, MailAddress, MailAddress2, MailCity, MailState, MailZip, MailCountry
	, ShipAddress, ShipAddress2, ShipCity, ShipState, ShipZip, ShipCountry
	, Notes, Vendor, KeyID, VendorGroup
FROM PMFM ";
        }
        #endregion
    }
}
