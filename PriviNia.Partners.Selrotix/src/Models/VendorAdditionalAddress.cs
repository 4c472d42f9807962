using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Keyed by vendor group plus vendor code plus sequence, taken from bAPAA.
    /// </summary>
    public class VendorAdditionalAddress : ViewpointBaseWithGroup
    {
        /// <summary>
        /// This is the Vendor (bAPAA.Vendor) property. It may be ambigous so it was changed to Code.
        /// VendorKeyId should be used to reference the bAPVM.KeyID
        /// </summary>
        public int Code { get; set; }

        public int Sequence { get; set; }
        public int Type { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// For Attachments
        /// </summary>
        public Guid? UniqueAttachId { get; set; }

        /// <summary>
        /// Computed value in SqlQuery. Not empty string is true
        /// </summary>
        public bool? IsActive { get; set; }

        #region Vendor Relationship
        /// <summary>
        /// Vendor link that may be supplied in the <see cref="QueryString"/>
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Vendor))]
        [NotMapped]
        public int? VendorKeyId { get; set; }

        /// <summary>
        /// Strong link in Sdb to the <see cref="Vendor"/> table.
        /// Can be found using the <see cref="VendorKeyId"/> that is supplied in the <see cref="QueryString"/>
        /// </summary>
        public int? VendorServiceDbId { get; set; }

        /// <summary>
        /// Strong link in Sdb to the <see cref="Vendor"/> table
        /// </summary>
        [ForeignKey(nameof(VendorServiceDbId))]
        public Vendor Vendor { get; set; }
        #endregion

        /// <summary>
        /// Gets the Vendor addresses that are in one of the provided <see cref="ViewpointRecordBase.VendorGroup"/>
        /// </summary>
        /// <param name="udActivePropName">Calculated property is added to SQL that sets bool property if the Sql value is not empty string in the database.</param>
        /// <returns></returns>
        public static string QueryString(string udActivePropName = null) =>
            $@"SELECT 
                            address.VendorGroup [Group], 
                            address.Vendor [Code], 
                            address.AddressSeq [Sequence],
                            address.Type [Type], 
                            address.Address [Address], 
                            address.Address2 [Address2], 
                            address.City [City], 
                            address.State [State], 
                            address.Zip [Zip], 
                            address.Country [Country], 
                            address.Notes [Notes],
                            address.UniqueAttchID [UniqueAttachId],
                            ven.KeyID [VendorKeyId],
                            address.KeyID [KeyId]"
            + (string.IsNullOrWhiteSpace(udActivePropName)
                ? ""
                : $",CASE WHEN address.{udActivePropName} = 'Y' THEN 1 ELSE 0 END [IsActive]")

            + @" FROM bAPAA address
                        LEFT JOIN bAPVM  ven ON 
                        address.Vendor = ven.Vendor
                        AND
                        address.VendorGroup = ven.VendorGroup
                        WHERE address.VendorGroup IN @VendorGroups";
    }
}
