/*
 * Builds vendor contact objects for one company. One query reads each vendor-contact link joined
 * to the contact master, and three more read phone numbers, addresses and attributes for the same
 * links. JoinParentAndChildren nests each child set under its contact, matching on Company_Code,
 * Vendor_Code and Contact_ID and removing those three keys from the nested rows. Attributes go
 * through the AddRelatedChild3 override, which hands them to AddRelatedChildItemsAsStringArray
 * along with the Contact_Attrib column. All four queries sort by company, vendor and contact id
 * first, so parent and child rows share one key order.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.vendor_contacts
{
    public class VendorContactsDataReader : SpectrumDataReaderBase
    {
        public VendorContactsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // CM.* supplies Contact_ID along with the rest of the contact master, and Contact_ID
            // is the parent key Match reads. Contact_Gone comes from the link row. A contact
            // linked to several vendors yields one parent object per vendor.
            const string vendorContactsSql = @"
                SELECT VC.Company_Code, VC.Vendor_Code, VC.Contact_Gone, CM.*
                FROM VN_VENDOR_CONTACTS_MC VC WITH(NOLOCK)
                JOIN PA_CONTACTS_MASTER CM WITH(NOLOCK)
                    ON VC.Contact_ID = CM.Contact_ID
                WHERE VC.Company_Code = @CompanyCode
                ORDER BY VC.Company_Code, VC.Vendor_Code, CM.Contact_ID;";

            // A phone shared by several contacts appears once under each of them. PM.* carries
            // every phone master column, and Phone_ID orders the phones within a contact.
            const string phoneDetailsSql = @"
                SELECT VC.Company_Code, VC.Vendor_Code, CP.Contact_ID, PM.*
                FROM VN_VENDOR_CONTACTS_MC VC
                JOIN PA_CONTACTS_PHONE CP
                    ON VC.Contact_ID = CP.Contact_ID
                JOIN PA_PHONE_MASTER PM
                    ON CP.Phone_ID = PM.Phone_ID
                WHERE VC.Company_Code = @CompanyCode
                ORDER BY VC.Company_Code, VC.Vendor_Code, CP.Contact_ID, PM.Phone_ID;";

            // Has the same shape as the phone query but joins through the contact-address link,
            // and Addr_ID orders the addresses within a contact.
            const string contactAddressesSql = @"
                SELECT VC.Company_Code, VC.Vendor_Code, CA.Contact_ID, AM.*
                FROM VN_VENDOR_CONTACTS_MC VC
                JOIN PA_CONTACTS_ADDRESS CA
                    ON VC.Contact_ID = CA.Contact_ID
                JOIN PA_ADDRESS_MASTER AM
                    ON CA.Addr_ID = AM.Addr_ID
                WHERE VC.Company_Code = @CompanyCode
                ORDER BY VC.Company_Code, VC.Vendor_Code, CA.Contact_ID, AM.Addr_ID;
            ";

            // Selects only the key columns and Contact_Attrib, so once the keys are removed,
            // Contact_Attrib is the single value left for each attribute.
            const string contactAttributeSql = @"
                SELECT VC.Company_Code, VC.Vendor_Code, CA.Contact_ID, CA.Contact_Attrib
                FROM VN_VENDOR_CONTACTS_MC VC
                JOIN PA_CONTACT_ATTRIB CA
                    ON VC.Contact_ID = CA.Contact_ID
                WHERE VC.Company_Code = @CompanyCode
                ORDER BY VC.Company_Code, VC.Vendor_Code, CA.Contact_ID, CA.Contact_Attrib;
            ";
            
            // All four calls pass the same anonymous parameter object carrying CompanyCode.
            var vendorContacts = QueryToJObjectEnumerable(vendorContactsSql, new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
            var phoneDetails = QueryToJObjectEnumerable(phoneDetailsSql, new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
            var contactAddresses = QueryToJObjectEnumerable(contactAddressesSql, new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
            var contactAttributes = QueryToJObjectEnumerable(contactAttributeSql, new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            // Contact_Phone_Numbers, Contact_Addresses and Contact_Attributes are the property
            // names added to each contact object; each Match compares the three keys as raw tokens
            // without trimming.
            var phoneDetailsForJoin = new ChildForJoin()
            {
                Child = phoneDetails,
                ParentPropertyNameToCreate = "Contact_Phone_Numbers",
                ChildPropertiesToRemove = new[] { "Company_Code", "Vendor_Code", "Contact_ID" },
                Match = (p, c) => (JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) &&
                                   JToken.DeepEquals(p["Vendor_Code"], c["Vendor_Code"]) &&
                                   JToken.DeepEquals(p["Contact_ID"], c["Contact_ID"]))
            };
            var contactAddressesForJoin = new ChildForJoin()
            {
                Child = contactAddresses,
                ParentPropertyNameToCreate = "Contact_Addresses",
                ChildPropertiesToRemove = new[] { "Company_Code", "Vendor_Code", "Contact_ID" },
                Match = (p, c) => (JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) &&
                                   JToken.DeepEquals(p["Vendor_Code"], c["Vendor_Code"]) &&
                                   JToken.DeepEquals(p["Contact_ID"], c["Contact_ID"]))
            };
            var contactAttributesForJoin = new ChildForJoin()
            {
                Child = contactAttributes,
                ParentPropertyNameToCreate = "Contact_Attributes",
                ChildPropertiesToRemove = new[] { "Company_Code", "Vendor_Code", "Contact_ID" },
                Match = (p, c) => (JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) &&
                                   JToken.DeepEquals(p["Vendor_Code"], c["Vendor_Code"]) &&
                                   JToken.DeepEquals(p["Contact_ID"], c["Contact_ID"]))
            };

            // Children are passed as phones, addresses, then attributes. The AddRelatedChild3
            // override names Contact_Attrib, a column that only the attributes query selects, and
            // the attributes set is the third child passed here.
            var consolidated = JoinParentAndChildren(vendorContacts, phoneDetailsForJoin, contactAddressesForJoin, contactAttributesForJoin);

            foreach (var c in consolidated)
                yield return c;
        }

        /// <summary>
        /// Passes this child's property name, Match and removal list, plus the Contact_Attrib
        /// column name, to AddRelatedChildItemsAsStringArray and returns its boolean result as it
        /// is.
        /// </summary>
        protected override bool AddRelatedChild3(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsStringArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, 
                child.Match, child.ChildPropertiesToRemove, "Contact_Attrib");
        }
    }


}
