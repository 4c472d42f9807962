/*
 * Defines the shapes used by ClientCacheDataReader. ClientDbModel holds one flat query row of
 * client and contact columns, Client holds one grouped client with its contacts, and ClientContact
 * holds one contact in string form.
 */
using System;
using System.Collections.Generic;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel
{
    class ClientDbModel
    {
        [UniqueIdentifier ]
        public Guid _idnum { get; set; }
        public long recnum { get; set; }
        public string clientName { get; set; }
        public string addrs1  { get; set; }
        public string addrs2 { get; set; }
        public string ctynme { get; set; }
        public string state_ { get; set; }
        public string zipcde { get; set; }
        public string clntyp { get; set; }
        /// <summary>
        /// contact_idnum and linnum are non-nullable, and the reader treats Guid.Empty or 0 in them
        /// as a row that has no contact.
        /// </summary>
        public Guid contact_idnum { get; set; }
        public long linnum { get; set; }
        public string contactName { get; set; }
        public string e_mail  { get; set; }
        public string phnnum { get; set; }
        public string faxnum  { get; set; }


    }
    class Client
    {
        /// <summary>
        /// Holds the string form of the row's Guid _idnum.
        /// </summary>
        [UniqueIdentifier ]
        public string _idnum { get; set; }
        public string ClientNumber { get; set; }
        public string ClientName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string ClientType { get; set; }
        /// <summary>
        /// Set by the reader to a list that is empty when the client has no contact rows.
        /// </summary>
        public IEnumerable<ClientContact> Contacts { get; set; }


    }
    class ClientContact
    {
        public string Contact_idnum { get; set; }
        public string ContactLineNumber { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public string ContactFax { get; set; }

    }
}
