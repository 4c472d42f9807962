using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>This class provides methods and properties expected in all service related classes.</summary>
    public class Firm : ViewpointBaseWithCompany
    {
        /// <summary>
        /// [FirmNumber from bPMFM] data will be loaded in this field.
        /// </summary>
        public int Firmcode { get; set; }
        /// <summary>
        /// [FirmName from bPMFM] data will be loaded in this field.
        /// </summary>
        public string FirmName { get; set; }
        /// <summary>
        /// [FirmType from bPMFM] field.
        /// </summary>
        public string FirmTypeCode { get; set; }
        /// <summary>
        /// [SortName from bPMFM] data will be loaded in this field.
        /// </summary>
        public string SortName { get; set; }
        /// <summary>
        /// [ContactName from bPMFM] data will be loaded in this field.
        /// </summary>
        public string PrimaryContact { get; set; }
        /// <summary>
        /// [Phone from bPMFM] data will be loaded in this field.
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// [Fax from bPMFM] data will be loaded in this field.
        /// </summary>
        public string Fax { get; set; }
        /// <summary>
        /// [EMail from bPMFM] data will be loaded in this field.
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// [URL from bPMFM] data will be loaded in this field.
        /// </summary>
        public string WebSite { get; set; }
        /// <summary>
        /// [MailAddress from bPMFM] data will be loaded in this field.
        /// </summary>
        public string MailAdd1 { get; set; }
        /// <summary>
        /// [MailAddress2 from bPMFM] data will be loaded in this field.
        /// </summary>
        public string MailAdd2 { get; set; }
        /// <summary>
        /// [MailCity from bPMFM] data will be loaded in this field.
        /// </summary>
        public string MailCity { get; set; }
        /// <summary>
        /// [MailZip from bPMFM] data will be loaded in this field.
        /// </summary>
        public string MailZip { get; set; }
        /// <summary>
        /// [MailState from bPMFM] data will be loaded in this field.
        /// </summary>
        public string MailState { get; set; }
        /// <summary>
        /// [MailCountry from bPMFM] data will be loaded in this field.
        /// </summary>
        public string MailCountry { get; set; }
        /// <summary>
        /// [ShipAddress from bPMFM] data will be loaded in this field.
        /// </summary>
        public string ShipAdd1 { get; set; }
        /// <summary>
        /// [ShipAddress2 from bPMFM] data will be loaded in this field.
        /// </summary>
        public string ShipAdd2 { get; set; }
        /// <summary>
        /// [ShipCity from bPMFM] data will be loaded in this field.
        /// </summary>
        public string ShipCity { get; set; }
        /// <summary>
        /// [ShipZip from bPMFM] data will be loaded in this field.
        /// </summary>
        public string ShipZip { get; set; }
        /// <summary>
        /// [ShipState from bPMFM] data will be loaded in this field.
        /// </summary>
        public string ShipState { get; set; }
        /// <summary>
        /// [ShipCountry from bPMFM] data will be loaded in this field.
        /// </summary>
        public string ShipCountry { get; set; }

        /// <summary>
        /// [Vendor from bPMFM] data will be loaded in this field.
        /// </summary>
        public int? VendorCode { get; set; }

        
        /// <summary>
        /// [Will hold the KeyId for the related Viewpoint Vendor] used for pivoting Name back to Viewpoint on write back with VendorCode
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Vendor))]
        [NotMapped] public int? VendorKeyId { get; set; }

        /// <summary>
        /// Maps the relationship on the SDB side
        /// </summary>
        [ForeignKey(nameof(SdbVendorId))] public Vendor Vendor { get; set; }
        /// <summary>
        /// [There is a hard link on VendorCode and VendorGroup but we need a pivot for consumer.update services for writing back and finding the vendor]
        /// </summary>
        public int? SdbVendorId { get; set; }

        /// <summary>
        /// [Notes from bPMFM] data will be loaded in this field.
        /// </summary>
        public string Notes { get; set; }

        public static string QueryString()
        {
            // VendorGroup is aliased as Company, so the Company value on a firm holds a vendor
            // group number. The vendor join is LEFT and uses both Vendor and VendorGroup, so a
            // firm with no vendor still loads with a null VendorKeyId. VendorKeyId is NotMapped,
            // so it is used only while pivoting and is not stored.
            return @"SELECT f.VendorGroup [Company],
f.KeyID [KeyId],
f.FirmNumber [Firmcode],
f.FirmName [FirmName],
f.FirmType [FirmTypeCode],
f.SortName [SortName],
f.ContactName [PrimaryContact],
f.Phone [Phone],
f.Fax [Fax],
f.EMail [Email],
f.URL [WebSite],
f.MailAddress [MailAdd1],
f.MailAddress2 [MailAdd2],
f.MailCity [MailCity],
f.MailState [MailState],
f.MailZip [MailZip],
f.MailCountry [MailCountry],
f.ShipAddress [ShipAdd1],
f.ShipAddress2 [ShipAdd2],
f.ShipCity [ShipCity],
f.ShipState [ShipState],
f.ShipZip [ShipZip],
f.ShipCountry [ShipCountry],
f.Vendor [VendorCode],
f.Notes [Notes],
v.KeyID [VendorKeyId]
    FROM bPMFM f
    LEFT JOIN bAPVM v ON v.Vendor = f.Vendor AND v.VendorGroup = f.VendorGroup
WHERE f.VendorGroup IN @VendorGroups";
        }
    }
}
