using SqlHelper;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Viewpoint.Models
{
    /// <summary>
    /// Every field is a plain string, so a missing value may arrive as null or as empty; address
    /// matching treats both alike.
    /// </summary>
    public class Address
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Country { get; set; }

        public Address()
        {

        }

        public Address(string address1, string address2, string city, string state, string zip, string country, string phone, string fax)
        {
            Address1 = address1;
            Address2 = address2;
            City = city;
            State = state;
            ZipCode = zip;
            Country = country;
            Phone = phone;
            Fax = fax;
        }
    }

    /// <summary>
    ///     A de-localized abstract record of business partners in Viewpoint.
    ///     Note to implementors: Please see the "QueryString" methods of the
    ///     derived types for reading the viewpoint tables.
    ///     See Vendor.cs and Customer.cs for those examples.
    /// </summary>
    public abstract class BusinessBuddy : ViewpointRecordBase
    {
        /// <summary>
        /// Code together with Company forms the vendor number in VendorToVendor.
        /// </summary>
        public int Code { get; set; }
        public string Name { get; set; }
        public string ContactName { get; set; }
        public Address BillingAddress { get; set; }
        public Address ShippingAddress { get; set; }
        public string URL { get; set; }
        public string ContactEmail { get; set; }
        public string PaymentTerms { get; set; }
        public string TaxCode { get; set; }
        public bool IsTemporary { get; set; }

        /// <summary>
        ///     Anytime data is inserted into Viewpoint, it is stained as a temp document until it has been processed by
        ///     another part of our system. Once we process the document, we unset this flag.
        ///     We never clear documents your teams or client apps create.
        /// </summary>
        public bool DontPurge { get; set; }
    }

    /// <summary>
    ///     Represents a Viewpoint "Customer"
    /// </summary>
    public class Customer : BusinessBuddy
    {
        [Required]
        [MaxLength(1)]
        [Column(TypeName = "char")]
        public string Status { get; set; }

        public int? ReceivablesType { get; set; }

        public string MiscDistCode { get; set; }

        [Required]
        [MaxLength(1)]
        [Column(TypeName = "char")]
        public string FinanceChargeType { get; set; }

        public decimal FinanceChagePercent { get; set; }

        public bool FinanceChargeExcludeContractInvs { get; set; }

        public decimal CreditLimit { get; set; }

        /// <summary>
        ///     The inverse of discount!
        /// </summary>
        public decimal MarkupDiscountRate { get; set; }

        public bool CreateMiscDistribsOnInvoice { get; set; }

        public bool CreateMiscDistribsOnPayment { get; set; }

        public string CustomerNotes { get; set; }

        public Customer()
        {
        }

        /// <summary>
        /// Reads one row from the QueryString result; every column named here must be selected
        /// there, or the indexer throws on a missing column.
        /// </summary>
        public Customer(System.Data.DataRow dr, int organizationId)
        {
            // This list of columns MUST be kept in sync with "QueryString"


            OrganizationId = organizationId;

            // Company holds the customer group, not a company number; CompanyString uses the same
            // column.
            Company = DBConv.FromDBTinyInt(dr["CustGroup"]);
            Code = DBConv.FromDBInt(dr["Customer"]);
            Name = DBConv.FromDBString(dr["Name"]);
            ContactName = DBConv.FromDBString(dr["Contact"]);
            // The plain address columns become the shipping address.
            ShippingAddress = new Address(DBConv.FromDBString(dr["Address"]), DBConv.FromDBString(dr["Address2"]),
                DBConv.FromDBString(dr["City"]),
                DBConv.FromDBString(dr["State"]), DBConv.FromDBString(dr["Zip"]), DBConv.FromDBString(dr["Country"]),
                DBConv.FromDBString(dr["Phone"]), DBConv.FromDBString(dr["Fax"]));
            // The billing address reuses the same Phone and Fax columns as shipping, since the
            // source row has only one of each.
            BillingAddress = new Address(DBConv.FromDBString(dr["BillAddress"]),
                DBConv.FromDBString(dr["BillAddress2"]),
                DBConv.FromDBString(dr["BillCity"]), DBConv.FromDBString(dr["BillState"]),
                DBConv.FromDBString(dr["BillZip"]), DBConv.FromDBString(dr["BillCountry"]),
                DBConv.FromDBString(dr["Phone"]),
                DBConv.FromDBString(dr["Fax"]));
            URL = DBConv.FromDBString(dr["URL"]);
            ContactEmail = DBConv.FromDBString(dr["EMail"]);
            PaymentTerms = DBConv.FromDBString(dr["PayTerms"]);
            TaxCode = DBConv.FromDBString(dr["TaxCode"]);
            // Y/N flag columns are read as booleans.
            IsTemporary = DBConv.FromDBYN(dr["TempYN"]);
            DontPurge = DBConv.FromDBYN(dr["SelPurge"]);
            Status = DBConv.FromDBChar(dr["Status"]);
            // Null RecType stays null rather than becoming zero.
            ReceivablesType = DBConv.FromDBNullTinyInt(dr["RecType"]);
            MiscDistCode = DBConv.FromDBString(dr["MiscDistCode"]);
            FinanceChargeType = DBConv.FromDBChar(dr["FCType"]);
            FinanceChagePercent = DBConv.FromDBNumeric(dr["FCPct"]);
            FinanceChargeExcludeContractInvs = DBConv.FromDBYN(dr["ExclContFromFC"]);
            CreditLimit = DBConv.FromDBNumeric(dr["CreditLimit"]);
            MarkupDiscountRate = DBConv.FromDBNumeric(dr["MarkupDiscPct"]);
            CreateMiscDistribsOnInvoice = DBConv.FromDBYN(dr["MiscOnInv"]);
            CreateMiscDistribsOnPayment = DBConv.FromDBYN(dr["MiscOnPay"]);
            CustomerNotes = DBConv.FromDBString(dr["Notes"]);
            // KeyID becomes KeyId, which inserts store as the original client object id.
            KeyId = DBConv.FromDBBigInt(dr["KeyID"]);
        }

        /// <summary>
        ///     Returns the Viewpoint DBMS string to read Customers.
        ///     Provide the "{0}" format-arg to properly construct the
        ///     full Viewpoint query. You must specify your record filtering.
        /// </summary>
        public static string QueryString(bool includeWhereClause = true)
        {
            // CreditLimit is selected and read by the DataRow constructor.
            var queryString = @"SELECT CustGroup, Customer, Name, TempYN, Phone, Fax, EMail, URL, Contact, Address, Address2, City, State, Zip, Country, 
                BillAddress, BillAddress2, BillCity, BillState, BillZip, BillCountry, PayTerms, TaxCode, SelPurge, Status, 
                RecType, MiscDistCode, FCType, FCPct, ExclContFromFC, CreditLimit, MarkupDiscPct, MiscOnInv, MiscOnPay, Notes, KeyID
                FROM ARCM ";

            // The returned text still holds "{0}", which the caller fills via string.Format with
            // the rest of the CustGroup condition, e.g. "= 1" or "IN (1, 2)". Without the clause
            // every ARCM row is returned.
            if (includeWhereClause)
            {
                return queryString + " WHERE CustGroup {0}";

            }
            return queryString;
        }

        /// <summary>
        ///     Returns the field wrapper or function-name used to classify the company.
        /// </summary>
        public static string CompanyString()
        {
            // The column that classifies the company, matching the WHERE clause of QueryString.
            return "CustGroup";
        }
    }
}
