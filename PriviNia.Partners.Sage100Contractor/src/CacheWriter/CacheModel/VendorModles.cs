/*
 * Defines the shapes used by VendorCacheDataReader. VendorDbModel holds one flat query row of
 * vendor and contact columns, Vendor holds one grouped vendor with its contacts, and VendorContact
 * holds one contact in string form.
 */
using System;
using System.Collections.Generic;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel
{
    class VendorDbModel
    {
        [UniqueIdentifier ]
        public Guid _idnum { get; set; }
        public long recnum { get; set; }
        public string vndnme { get; set; }
        public string addrs1 { get; set; }
        public string addrs2 { get; set; }
        public string ctynme { get; set; }
        public string state_ { get; set; }
        public string zipcde { get; set; }
        /// <summary>
        /// The reader copies cntnme into VendorContact.ContactName.
        /// </summary>
        public string cntnme { get; set; }
        public string e_mail { get; set; }
        public string phnnum { get; set; }
        public string faxnum { get; set; }
        /// <summary>
        /// The reader treats Guid.Empty here, or 0 in linnum, as a row that has no contact.
        /// </summary>
        public Guid contact_idnum { get; set; }
        public long linnum { get; set; }

    }
    class Vendor
    {
        /// <summary>
        /// Holds the string form of the row's Guid _idnum.
        /// </summary>
        [UniqueIdentifier ]
        public string _idnum { get; set; }
        public string VendorNumber { get; set; }
        public string VendorName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public IEnumerable<VendorContact> Contacts { get; set; }


    }
    class VendorContact
    {
        public string Contact_idnum { get; set; }
        public string ContactLineNumber { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public string ContactFax { get; set; }

    }
}
