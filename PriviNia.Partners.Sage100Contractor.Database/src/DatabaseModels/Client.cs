/*
 * Maps one row of the reccln client table: names, greeting, main, billing and shipping addresses,
 * user-defined fields, sales and follow-up dates, reference codes, terms and rates, payment card
 * details and a memo. Every column except IdNum is typed as string, including the record number,
 * dates, rates and the logical user-defined fields, so the class itself does no parsing or
 * formatting of any of those values.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("[reccln]")]
    public class Client
    {
        /// <summary>
        /// IdNum is a non-nullable Guid, unlike the nullable Guid ids on BudgetLineItem,
        /// ChangeOrder and Division, so an instance always holds some value here even before one is
        /// assigned.
        /// </summary>
        [Column("[_idnum]")]
        public Guid IdNum { get; set; }
        /// <summary>
        /// Recnum is a string on this model, whereas BudgetLineItem, ChangeOrder and Division type
        /// their record number as an int, so code comparing record numbers across models must
        /// convert one side.
        /// </summary>
        [Column("[recnum]")]
        public string Recnum { get; set; }
        /// <summary>
        /// Both name columns carry MakeUniqueOnUpsert; no other property in the class does.
        /// </summary>
        [Column("[shtnme]")]
        [MakeUniqueOnUpsert]
        public string ShortName { get; set; }
        [Column("[clnnme]")]
        [MakeUniqueOnUpsert]
        public string Name { get; set; }
        [Column("[grting]")]
        public string Greeting { get; set; }
        [Column("[addrs1]")]
        public string Addr1 { get; set; }
        [Column("[addrs2]")]
        public string Addr2 { get; set; }
        [Column("[ctynme]")]
        public string City { get; set; }
        [Column("[state_]")]
        public string State { get; set; }
        [Column("[zipcde]")]
        public string PostalCode { get; set; }
        /// <summary>
        /// Two parallel address blocks follow the main address, billing and then shipping, each
        /// with two lines, city, state and postal code.
        /// </summary>
        [Column("[bilad1]")]
        public string BillingAddr1 { get; set; }
        [Column("[bilad2]")]
        public string BillingAddr2 { get; set; }
        [Column("[bilcty]")]
        public string BillingCity { get; set; }
        [Column("[bilste]")]
        public string BillingState { get; set; }
        [Column("[bilzip]")]
        public string BillingPostalCode { get; set; }
        [Column("[shpad1]")]
        public string ShippingAddr1 { get; set; }
        [Column("[shpad2]")]
        public string ShippingAddr2 { get; set; }
        [Column("[shpcty]")]
        public string ShippingCity { get; set; }
        [Column("[shpste]")]
        public string ShippingState { get; set; }
        [Column("[shpzip]")]
        public string ShippingPostalCode { get; set; }
        [Column("[usrdf1]")]
        public string UserDefined1 { get; set; }
        [Column("[usrdf2]")]
        public string UserDefined2 { get; set; }
        [Column("[usrdf3]")]
        public string UserDefined3 { get; set; }
        [Column("[usrdf4]")]
        public string UserDefined4 { get; set; }
        [Column("[usrdf5]")]
        public string UserDefined5 { get; set; }
        /// <summary>
        /// Despite the Logical suffix, these four user-defined fields are plain strings like usrdf1
        /// to usrdf5.
        /// </summary>
        [Column("[usrdf6]")]
        public string UserDefined6Logical { get; set; }
        [Column("[usrdf7]")]
        public string UserDefined7Logical { get; set; }
        [Column("[usrdf8]")]
        public string UserDefined8Logical { get; set; }
        [Column("[usrdf9]")]
        public string UserDefined9Logical { get; set; }
        /// <summary>
        /// Received, contacted, callback, mailed, purchased and reference dates are strings rather
        /// than DateTime, so no date type checks their contents here.
        /// </summary>
        [Column("[dtercv]")]
        public string ReceivedDate { get; set; }
        [Column("[empnum]")]
        public string SalespersonRef { get; set; }
        [Column("[mannum]")]
        public string ManagerRef { get; set; }
        [Column("[taxdst]")]
        public string SalesTaxDistrictRef { get; set; }
        [Column("[lstctc]")]
        public string ContactedDate { get; set; }
        [Column("[cllbck]")]
        public string CallbackDate { get; set; }
        [Column("[lstmal]")]
        public string MailPiece { get; set; }
        [Column("[lstdte]")]
        public string MailedDate { get; set; }
        [Column("[pchdte]")]
        public string PurchasedDate { get; set; }
        [Column("[refdte]")]
        public string ReferenceDate { get; set; }
        [Column("[prdnum]")]
        public string ProductRef { get; set; }
        /// <summary>
        /// Terms, finance rate and discount rate are strings too, so numeric checks or arithmetic
        /// need a conversion first.
        /// </summary>
        [Column("[dsctrm]")]
        public string DiscountTerm { get; set; }
        [Column("[duetrm]")]
        public string DueTerm { get; set; }
        [Column("[finrte]")]
        public string FinanceRate { get; set; }
        [Column("[ledsrc]")]
        public string SourceRef { get; set; }
        [Column("[clntyp]")]
        public string ClientTypeRef { get; set; }
        [Column("[status]")]
        public string ClientStatusRef { get; set; }
        [Column("[mallst]")]
        public string MailListRef { get; set; }
        [Column("[region]")]
        public string AreaRef { get; set; }
        [Column("[cmpsze]")]
        public string SizeRef { get; set; }
        [Column("[srvcon]")]
        public string ContractRef { get; set; }
        [Column("[dscrte]")]
        public string DiscountRate { get; set; }
        [Column("[maploc]")]
        public string MapLocation { get; set; }
        [Column("[crsstr]")]
        public string CrossStreet { get; set; }
        [Column("[bilbas]")]
        public string PartBillingBasis { get; set; }
        [Column("[pchnum]")]
        public string PurchaseOrderNumber { get; set; }
        [Column("[exmnum]")]
        public string TaxExemptionNumber { get; set; }
        /// <summary>
        /// The card number, expiry, holder name and type are stored as ordinary string properties
        /// alongside the other client fields.
        /// </summary>
        [Column("[crdnum]")]
        public string CreditCardNumber { get; set; }
        [Column("[expdte]")]
        public string CreditCardExpirationDate { get; set; }
        [Column("[crdnme]")]
        public string CreditCardCarhdholder { get; set; }
        [Column("[crdtyp]")]
        public string CreditCardType { get; set; }
        [Column("[ntetxt]")]
        public string Memo { get; set; }
    }
}
