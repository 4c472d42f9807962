/*
 * Holds one receivable client for the add and modify requests and has no logic of its own, so
 * whatever a handler assigns is what gets serialized. Dates are plain strings, so their format is
 * set by whoever fills them. Rates and the billing basis are nullable so they can be left unset.
 * Reference properties are typed object so they can hold any wrapper or be null.
 */
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models
{
    /// <summary>
    /// A receivable client as MBXML expects it in ClientAddRq / ClientModRq: the handlers serialize
    /// it to JSON and turn that into XML, so the property names are the element names. References
    /// are ObjectID wrappers; new contacts go in ClientContactAdd, changed ones in ClientContactMod.
    /// </summary>
    public class ReceivableClientXml
    {
        /// <summary>
        /// Typed object rather than ObjectID&lt;T&gt;, so the id type of each reference is left to
        /// the caller.
        /// </summary>
        public object ObjectRef { get; set; }
        public string ShortName { get; set; }
        public string Name { get; set; }
        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        /// <summary>
        /// Billing and shipping addresses are separate fields beside the main Addr1 to PostalCode
        /// block; none is copied from another here.
        /// </summary>
        public string BillingAddr1 { get; set; }
        public string BillingAddr2 { get; set; }
        public string BillingCity { get; set; }
        public string BillingState { get; set; }
        public string BillingPostalCode { get; set; }
        public string ShippingAddr1 { get; set; }
        public string ShippingAddr2 { get; set; }
        public string ShippingCity { get; set; }
        public string ShippingState { get; set; }
        public string ShippingPostalCode { get; set; }
        public string UserDefined1 { get; set; }
        public string UserDefined2 { get; set; }
        public string UserDefined3 { get; set; }
        public string UserDefined4 { get; set; }
        public string UserDefined5 { get; set; }
        /// <summary>
        /// Kept as a string like the other dates here; no date parsing or formatting happens in
        /// this class.
        /// </summary>
        public string ReceivedDate { get; set; }
        public object SalespersonRef { get; set; }
        public object ManagerRef { get; set; }
        public object SalesTaxDistrictRef { get; set; }
        public string ContactedDate { get; set; }
        public string CallbackDate { get; set; }
        public string MailPiece { get; set; }
        public string MailedDate { get; set; }
        public string PurchasedDate { get; set; }
        public string ReferenceDate { get; set; }
        public object ProductRef { get; set; }
        public string DiscountTerm { get; set; }
        /// <summary>
        /// Nullable, so a rate that is never set stays null rather than 0.
        /// </summary>
        public decimal? EarlyPaymentDiscountRate { get; set; }
        public string DueTerm { get; set; }
        public decimal? FinanceRate { get; set; }
        public object SourceRef { get; set; }
        public object ClientTypeRef { get; set; }
        public object ClientStatusRef { get; set; }
        public object AreaRef { get; set; }
        public string ExpirationDate { get; set; }
        public decimal? DiscountRate { get; set; }
        public object MailListRef { get; set; }
        public string MapLocation { get; set; }
        public string CrossStreet { get; set; }
        public object SizeRef { get; set; }
        public object ContractRef { get; set; }
        public int? PartBillingBasis { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public string TaxExemptionNumber { get; set; }
        public string CreditCardNumber { get; set; }
        public string CreditCardExpirationDate { get; set; }
        /// <summary>
        /// The property name is the element name, so renaming it changes the element it serializes
        /// to.
        /// </summary>
        public string CreditCardCarhdholder { get; set; }
        public string CreditCardType { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// Any sequence can be assigned; a lazy LINQ query is only enumerated when the object is
        /// serialized.
        /// </summary>
        public IEnumerable<ClientContactXml> ClientContactAdd { get; set; }
        public IEnumerable<ClientContactXml> ClientContactMod { get; set; }
    }
}
