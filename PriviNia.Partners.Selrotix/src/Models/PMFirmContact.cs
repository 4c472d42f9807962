/*
 * Maps a project-management contact row, joined to its firm, onto this entity, with each column
 * alias matching a property name. SqlQuery returns the SQL text, and a caller runs it with a
 * VendorGroups collection to get one PmFirmContact per contact whose firm row exists. Y/N flag
 * columns come back as 1/0 so they bind to the bool properties. The firm's KeyID lands in
 * FirmKeyId, which is NotMapped and tagged as a weak foreign key to Firm.
 */
using Dapper;

namespace PriviNia.Partners.Selrotix.Models
{
    using PriviNia.Partners.Selrotix.Models.RecordBases;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Properties are filled by matching SELECT aliases by name, so renaming a property means
    /// changing its alias in SqlQuery too.
    /// </summary>
    public class PmFirmContact : ViewpointBaseWithGroup
	{
        public int FirmNumber { get; set; }

        public int ContactCode { get; set; }

        public string SortName { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string MiddleInit { get; set; }

        public string Title { get; set; }

        public string Phone { get; set; }

        public string PhoneExt { get; set; }

        public string MobilePhone { get; set; }

        public string Fax { get; set; }

        public string EMail { get; set; }

        public string PrefMethod { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Arrives as text because the query casts the column to nvarchar(max).
        /// </summary>
        public string UniqueAttchID { get; set; }

        /// <summary>
        /// True only when the source column is exactly 'Y'; 'N', NULL or any other value gives
        /// false, as with the other flags.
        /// </summary>
        public bool ExcludeYN { get; set; }

        public string MailAddress { get; set; }

        public string MailCity { get; set; }

        public string MailState { get; set; }

        public string MailZip { get; set; }

        public string MailAddress2 { get; set; }

        public bool AllowPortalAccess { get; set; }

        public string PortalUserName { get; set; }

        public string PortalPassword { get; set; }

        public int PortalDefaultRole { get; set; }

        public string MailCountry { get; set; }

        public bool UseAddressOvr { get; set; }

        public string CourtesyTitle { get; set; }

        public string FormattedFax { get; set; }

        public bool UseFaxServerName { get; set; }

        /// <summary>
        /// Gets or sets the fk/navigation property to the Firm entity.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Firm))]
        [NotMapped]
        public int FirmKeyId { get; set; }

        /// <summary>
        /// Gets or sets the target Firm navigation property.
        /// </summary>
        [ForeignKey(nameof(FirmSdbId))]
        public Firm Firm { get; set; }

        /// <summary>
        /// Gets or sets the Firm primary key.
        /// </summary>
        public int FirmSdbId { get; set; }

        public static string SqlQuery()
        {
            // The INNER JOIN drops contacts with no bPMFM row for their VendorGroup and
            // FirmNumber. @VendorGroups must be a collection: Dapper expands it into the IN list,
            // so [1, 2] becomes (@VendorGroups1, @VendorGroups2).
            return $@"SELECT c.VendorGroup [Group]
,c.FirmNumber
,c.ContactCode
,c.SortName
,c.LastName
,c.FirstName
,c.MiddleInit
,c.Title
,c.Phone
,c.PhoneExt
,c.MobilePhone
,c.Fax
,c.EMail
,c.PrefMethod
,c.Notes
,CAST(c.UniqueAttchID as nvarchar(max)) UniqueAttchID
,CASE WHEN c.ExcludeYN = 'Y' THEN 1 ELSE 0 END ExcludeYN
,c.MailAddress
,c.MailCity
,c.MailState
,c.MailZip
,c.MailAddress2
,CASE WHEN c.AllowPortalAccess = 'Y' THEN 1 ELSE 0 END AllowPortalAccess
,c.PortalUserName
,c.PortalPassword
,c.PortalDefaultRole
,c.KeyID KeyId
,c.MailCountry
,CASE WHEN c.UseAddressOvr = 'Y' THEN 1 ELSE 0 END UseAddressOvr
,c.CourtesyTitle
,c.FormattedFax
,CASE WHEN c.UseFaxServerName = 'Y' THEN 1 ELSE 0 END UseFaxServerName
,f.KeyID FirmKeyId
FROM bPMPM c
INNER JOIN bPMFM f ON f.VendorGroup = c.VendorGroup AND f.FirmNumber = c.FirmNumber
WHERE c.VendorGroup IN @VendorGroups";
        }

    }
}
