/*
 * Reads service-management customers as JSON objects, with each customer's contacts nested in a
 * "Contacts" array. GetViewpointObjects loads every customer and contact for the configured
 * companies in two queries and joins them in memory. GetCustomerFromID does the same for one
 * customer found by SMCo and SMCustomerID. Both join through MatchContact and drop the key columns
 * repeated on each contact. Every query uses NOLOCK, so it can read rows from transactions that
 * have not yet committed.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Newtonsoft.Json.Linq;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;


namespace Velrilin.Attachments.Vista.sm.v2.customers
{
    public class CustomerDataReader : DataReaderBase
    {

        private string _customerQuery = @"select * from SMCustomer with (nolock) where SMCo in (@SMCoList) order by SMCo, CustGroup, Customer";

        /// <summary>
        /// The join to SMCustomer returns only contacts whose customer exists, and rows with any
        /// null key part are excluded.
        /// </summary>
        private string _customerContactQuery = @"
select
    s.*
from SMCustomerContact s with (nolock)
join SMCustomer c with (nolock) on s.SMCo = c.SMCo and s.CustGroup = c.CustGroup and s.Customer = c.Customer
where s.SMCo is not null and s.CustGroup is not null and s.Customer is not null and s.SMCo in (@SMCoList)
order by s.SMCo, s.CustGroup, s.Customer
";

        public CustomerDataReader(
            ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config
            ) : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Because the method yields, the connection opens when enumeration starts and is
            // disposed only when the caller finishes or disposes the enumeration.
            using (var conn = GetOpenConnection())
            {

                // Each configured company is wrapped as an InClauseValue, and the same list fills
                // @SMCoList in both queries.
                var args = new Dictionary<string, object> { { "@SMCoList", companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList() } };
                var customers = conn.QueryForJObjectWithCustomFields(_customerQuery, args) ;
                var contacts = conn.QueryForJObjectWithCustomFields(_customerContactQuery, args) ;

                // Each customer gets a "Contacts" property with the contacts MatchContact pairs
                // with it; SMCo, CustGroup and Customer are removed from each contact because the
                // parent already carries them.
                var data = JoinParentAndChildren(customers, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "Contacts",
                    Child = contacts,
                    Match = MatchContact,
                    ChildPropertiesToRemove = new List<string>
                    {
                        "SMCo", "CustGroup", "Customer"
                    }
                });

                foreach(var row in data)
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// Pairs a customer and a contact when SMCo, CustGroup and Customer all match as integers.
        /// </summary>
        private bool MatchContact(JObject fst, JObject snd)
        {
            return fst.Value<int>("SMCo") == snd.Value<int>("SMCo") &&
                fst.Value<int>("CustGroup") == snd.Value<int>("CustGroup") &&
                fst.Value<int>("Customer") == snd.Value<int>("Customer");
        }


        /// <summary>
        /// Returns null when no customer has this SMCo and SMCustomerID.
        /// </summary>
        internal JObject GetCustomerFromID(int company, int smCustomerID)
        {
            using (var conn = GetOpenConnection())
            {
                var customers = conn.QueryForJObjectWithCustomFields("SELECT * FROM SMCustomer WITH (NOLOCK) WHERE SMCo = @SMCo AND SMCustomerID = @SMCustomerID",
                    new Dictionary<string, object>
                        {
                            { "@SMCo", company },
                            { "@SMCustomerID", smCustomerID }
                        });

                if (customers.FirstOrDefault() == null)
                {
                    return null;
                }

                // Contacts are keyed by CustGroup and Customer, not SMCustomerID, so both values
                // are taken from the customer row just found.
                var contacts = conn.QueryForJObjectWithCustomFields( @"SELECT
                            s.*
                        FROM 
                            SMCustomerContact s with (NOLOCK)
                            JOIN SMCustomer c with (NOLOCK) on 
                                s.SMCo = c.SMCo and 
                                s.CustGroup = c.CustGroup and 
                                s.Customer = c.Customer
                        WHERE 
                            s.SMCo = @SMCo AND
                            s.CustGroup = @CustGroup AND
                            s.Customer = @Customer
                        ORDER BY 
                            s.SMCo, 
                            s.CustGroup, 
                            s.Customer",
                new Dictionary<string, object>
                    {
                        { "@SMCo", company },
                        { "@CustGroup", customers.FirstOrDefault()["CustGroup"].Value<int>() },
                        { "@Customer", customers.FirstOrDefault()["Customer"].Value<int>() }
                    });

                var data = JoinParentAndChildren(customers, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "Contacts",
                    Child = contacts,
                    Match = MatchContact,
                    ChildPropertiesToRemove = new List<string>
                        {
                            "SMCo", "CustGroup", "Customer"
                        }
                });

                return data.FirstOrDefault();
            }
        }
    }
}
