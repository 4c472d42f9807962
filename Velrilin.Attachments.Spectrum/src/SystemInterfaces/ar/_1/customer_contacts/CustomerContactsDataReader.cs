/*
 * Reads a company's customer contacts from Spectrum, extending each contact master row with its
 * phone numbers, addresses and attribute values. All four queries return Company_Code,
 * Customer_Code and Contact_ID, sort by them and are joined with MatchFn. The key columns are
 * removed from the nested items. AddRelatedChild3 is overridden to build a string array from
 * Contact_Attrib, the only value column the attribute query returns.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.customer_contacts
{
    public class CustomerContactsDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// There is one row per CR_CUSTOMER_CONTACTS_MC link, so a contact linked to several
        /// customers appears once for each customer.
        /// </summary>
        private const string MAIN_QUERY =
            @"
            SELECT
                CC.Company_Code, CC.Customer_Code, CC.Contact_ID, CC.Contact_Gone, -- used in final join
                CM.*                                                               -- target
            FROM CR_CUSTOMER_CONTACTS_MC CC (NOLOCK)
            JOIN PA_CONTACTS_MASTER CM (NOLOCK) ON CM.Contact_ID = CC.Contact_ID
            WHERE Company_Code = @CompanyCode
            ORDER BY CC.Company_Code, CC.Customer_Code, CC.Contact_ID;
";
        /// <summary>
        /// Phone rows without a Phone_ID or a number are dropped before they reach the join.
        /// </summary>
        private const string PHONE_NUMBERS_QUERY =
            @"
            SELECT
                CC.Company_Code, CC.Customer_Code, CC.Contact_ID, -- used in final join
                PM.*                                              -- target
            FROM CR_CUSTOMER_CONTACTS_MC CC (NOLOCK)
            JOIN PA_CONTACTS_PHONE CP (NOLOCK) ON CC.Contact_ID = CP.Contact_ID
            JOIN PA_PHONE_MASTER PM   (NOLOCK) ON CP.Phone_ID   = PM.Phone_ID
            WHERE CC.Company_Code = @CompanyCode
                AND PM.Phone_ID      is not null
                AND PM.Phone_Number  is not null
            ORDER BY CC.Company_Code, CC.Customer_Code, CC.Contact_ID, PM.Phone_ID;
";
        private const string ADDRESS_QUERY =
            @"
            SELECT
                CC.Company_Code, CC.Customer_Code, CC.Contact_ID, -- used in final join
                AM.*                                              -- target
            FROM CR_CUSTOMER_CONTACTS_MC CC (NOLOCK)
            JOIN PA_CONTACTS_ADDRESS CA (NOLOCK) ON CC.Contact_ID = CA.Contact_ID
            JOIN PA_ADDRESS_MASTER AM   (NOLOCK) ON CA.Addr_ID = AM.Addr_ID
            WHERE CC.Company_Code = @CompanyCode
            ORDER BY CC.Company_Code, CC.Customer_Code, CC.Contact_ID, AM.Addr_ID;
";
        private const string ATTRIBUTES_QUERY =
            @"
            SELECT
                CC.Company_Code, CC.Customer_Code, CC.Contact_ID, -- used in final join
                ATT.Contact_Attrib                                -- target
            FROM PA_CONTACTS_MASTER CM (NOLOCK)
            JOIN CR_CUSTOMER_CONTACTS_MC CC (NOLOCK) ON CM.Contact_ID = CC.Contact_ID
            JOIN PA_CONTACT_ATTRIB ATT      (NOLOCK) ON CM.Contact_ID = ATT.Contact_ID
            WHERE CC.Company_Code = @CompanyCode
            ORDER BY CC.Company_Code, CC.Customer_Code, CC.Contact_ID, ATT.Contact_Attrib;
";

        public CustomerContactsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Because this method contains yield return, none of its queries runs when it is called.
        /// They run on first enumeration, so the connection must still be open at that point.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var childPropertiesToRemove = new[] { "Company_Code", "Customer_Code", "Contact_ID" };
            var spectrumCompanyConfig = new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode };

            var child4forJoin = new ChildForJoin {
                Child = QueryToJObjectEnumerable(PHONE_NUMBERS_QUERY, spectrumCompanyConfig, connection),
                ParentPropertyNameToCreate = "Contact_Phone_Numbers",
                ChildPropertiesToRemove = childPropertiesToRemove,
                Match = MatchFn
            };

            var child3forJoin = new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(ADDRESS_QUERY, spectrumCompanyConfig, connection),
                ParentPropertyNameToCreate = "Contact_Addressess",
                ChildPropertiesToRemove = childPropertiesToRemove,
                Match = MatchFn 
            };

            var child2forJoin = new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(ATTRIBUTES_QUERY, spectrumCompanyConfig, connection),
                ParentPropertyNameToCreate = "Contact_Attributes",
                ChildPropertiesToRemove = childPropertiesToRemove,
                Match = MatchFn
            };


            // The main contact query is the parent; phones, addresses and attributes fill the
            // first three child slots and the last two are unused.
            var joined = JoinParentAndChildren(
                QueryToJObjectEnumerable(MAIN_QUERY, spectrumCompanyConfig, connection),
                child4forJoin,
                child3forJoin,
                child2forJoin,
                null,
                null
                );

            foreach (var each in joined)
            {
                yield return each;
            }
        }

        /// <summary>
        /// JToken.DeepEquals compares token type and value exactly, so unlike a trimmed string
        /// comparison, 'C01 ' does not match 'C01'. An integer token also does not match the same
        /// digits stored as a string.
        /// </summary>
        private bool MatchFn(JObject p, JObject c) =>
                        JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) &&
                        JToken.DeepEquals(p["Customer_Code"], c["Customer_Code"]) &&
                        JToken.DeepEquals(p["Contact_ID"], c["Contact_ID"]);

        /// <summary>
        /// Forwards to AddRelatedChildItemsAsStringArray with Contact_Attrib as the column to take,
        /// so this child is attached as a list of attribute strings rather than objects.
        /// </summary>
        protected override bool AddRelatedChild3(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsStringArray(
                        currentParent,
                        child.ParentPropertyNameToCreate,
                        childEnumerator,
                        child.Match,
                        child.ChildPropertiesToRemove,
                        "Contact_Attrib");
        }
    }
}
