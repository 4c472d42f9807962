/*
 * Holds a Contact row for the conformed store. Key, organization, timestamps and source tracking
 * come from ConformedBase, and the properties below add the contact's own columns.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Contact in your source ERP.
    /// </summary>
    public class Contact : ConformedBase
    {
    
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string JobTitle { get; set; }
        public string Email { get; set; }
        public string CellPhone { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// NotMapped keeps Customer out of the table mapping, so it lives only in memory and is
        /// never saved with the contact.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Customer Customer { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Address Address { get; set; }
        public string CompanyName { get; set; }
        public bool Confirmed { get; set; }
        public string Fax { get; set; }
        public string HomePhone { get; set; }
        public string Number { get; set; }
        public int? Vendor_Id { get; set; }
    }
}
