/*
 * Models a vendor from bAPVM and builds the SQL that loads vendors for a set of vendor groups.
 * QueryString starts from a fixed column list aliased to the Vendor and BusinessBuddy property
 * names. It appends optional user-defined columns, then adds the table, the group filter and an
 * optional single-column equality filter.
 */
using System.Collections.Generic;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class Vendor : BusinessBuddy
    {
        /// <summary>
        /// AdditionalAddress starts as an empty set, so a new vendor can take addresses at once.
        /// </summary>
        public Vendor()
        {
            AdditionalAddress = new HashSet<VendorAdditionalAddress>();
        }
        public int? ParentVendorCode { get; set; }
        public int GLCompany { get; set; }
        public string GLAccountCode { get; set; }

        /// <summary>
        /// Stored as a required one-character char column.
        /// </summary>
        [Column(TypeName = "char")]
        [MaxLength(1)]
        [Required]
        public string Type { get; set; }

        public bool IsActive { get; set; }
        public string VendorNotes { get; set; }
        public string TaxId { get; set; }
        public string InsuranceVendorTypeId { get; set; }
        public string PrEmployeeNumber { get; set; }

        public virtual ICollection<VendorAdditionalAddress> AdditionalAddress { get; set; }


        #region Query String

        public static string QueryString(
            string udInsVendTypeColName = null,
            string udAnnualCertColName = null,
            string fieldNamePrEmployeeNumber = null,
            string filterColumnName = null,
            string filterValue = null
        )
        {
            string qs =
                $@"SELECT 
VendorGroup [Group], 
Vendor [Code], 
Name [Name], 
CASE WHEN TempYN = 'Y' THEN 1 ELSE 0 END [IsTemporary], 
Contact [ContactName], 
Address [BillingAddress_Address1], 
Address2 [BillingAddress_Address2], 
City [BillingAddress_City], 
State [BillingAddress_State], 
Zip [BillingAddress_ZipCode], 
POCountry [ShippingAddress_Country], 
POAddress [ShippingAddress_Address1], 
POAddress2 [ShippingAddress_Address2], 
POCity [ShippingAddress_City], 
POState [ShippingAddress_State], 
POZip [ShippingAddress_ZipCode], 
Country [BillingAddress_Country], 
Phone [BillingAddress_Phone], 
Fax [BillingAddress_Fax], 
Phone [ShippingAddress_Phone], 
Fax [ShippingAddress_Fax], 
URL [URL], 
EMail [ContactEmail], 
PayTerms [PaymentTerms], 
TaxCode [TaxCode], 
CASE WHEN Purge = 'Y' THEN 1 ELSE 0 END [DontPurge], 
MasterVendor [ParentVendorCode], 
GLCo [GLCompany], 
GLAcct [GLAccountCode], 
Type [Type], 
CASE WHEN ActiveYN = 'Y' THEN 1 ELSE 0 END [IsActive], 
TaxCode [TaxCode], 
TaxId [TaxId], 
Notes [VendorNotes],
KeyID [KeyId]";

            // Each optional column is appended to the select list only when its name is non-blank.
            if (!string.IsNullOrWhiteSpace(udInsVendTypeColName))
            {
                qs = $"{qs}, {udInsVendTypeColName} [InsuranceVendorTypeId]";
            }
            if (!string.IsNullOrWhiteSpace(udAnnualCertColName))
            {
                // No alias is added, so this value comes back under the column's own name.
                qs = $"{qs}, {udAnnualCertColName}";
            }
            if (!string.IsNullOrWhiteSpace(fieldNamePrEmployeeNumber))
            {
                qs = $"{qs}, {fieldNamePrEmployeeNumber} [PrEmployeeNumber]";
            }

            qs = $"{qs} FROM bAPVM";
            // @VendorGroups is used with IN, so it is supplied as a list and one query covers
            // several groups.
            qs = $"{qs} WHERE VendorGroup IN @VendorGroups";
            // The filter is added only when both the column name and the value are non-blank.
            // Single quotes in the value are doubled, so column Type with value O'B yields AND
            // Type = 'O''B'.
            qs = $"{qs}{(!string.IsNullOrWhiteSpace(filterValue) && !string.IsNullOrWhiteSpace(filterColumnName) ? $" AND {filterColumnName} = '{filterValue.Replace("'", "''")}'" : "")}";

            return qs;
        }

        #endregion
    }
}
