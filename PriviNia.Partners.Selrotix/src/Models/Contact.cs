/*
 * Holds one contact read from the vHQContact view: name parts, title, organization, phone and
 * email, address and notes. Its group number lives in the inherited ViewpointBaseWithGroup
 * members. SqlQuery returns only contacts whose ContactGroup is in the list bound to
 * @ContactGroups, so the caller must supply that parameter.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    public class Contact : ViewpointBaseWithGroup
    {
        public int ContactSeq { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public string CourtesyTitle { get; set; }
        public string Title { get; set; }
        public string Organization { get; set; }
        public string Phone { get; set; }
        public string PhoneExtension { get; set; }
        public string Cell { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string AddressAdditional { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Zip { get; set; }
        public string Notes { get; set; }

        public static string SqlQuery
        {
            get
            {
                // HQContactID is aliased to KeyId and ContactGroup to [Group]. The brackets are
                // needed because GROUP is a reserved word in SQL. Columns without an alias bind to
                // properties of the same name.
                return @"SELECT HQContactID KeyId
,ContactGroup [Group]
,ContactSeq
,FirstName
,MiddleInitial
,LastName
,CourtesyTitle
,Title
,Organization
,Phone
,PhoneExtension
,Cell
,Fax
,Email
,Address
,AddressAdditional
,City
,State
,Country
,Zip
,Notes
,UniqueAttchID
FROM vHQContact
WHERE ContactGroup IN @ContactGroups";
            }
        }
    }
}
