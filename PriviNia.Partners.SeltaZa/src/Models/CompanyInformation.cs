/*
 * Carries a company's contact, address, shipping and user-defined fields as plain strings, plus an
 * integer Id, on a class derived from SeltaZaBase.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class CompanyInformation : SeltaZaBase
    {
        /// <summary>
        /// None of these properties has a length limit or [UniqueIdentifier], unlike CheckHistory.
        /// Each string stays null until it is set.
        /// </summary>
        public string CompanyName { get; set; }
        public string CompanyAddress1 { get; set; }
        public string CompanyAddress2 { get; set; }
        public string CompanyCity { get; set; }
        public string CompanyState { get; set; }
        public string CompanyZip { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyContact { get; set; }
        public string CompanyFax { get; set; }
        public string CompanyId { get; set; }
        public string CompanyWebAddress { get; set; }
        public string CompanyEmail { get; set; }
        public string CompanyShipAddress1 { get; set; }
        public string CompanyShipAddress2 { get; set; }
        public string CompanyShipCity { get; set; }
        public string CompanyShipState { get; set; }
        public string CompanyShipZip { get; set; }
        public string CompanyShipPhone { get; set; }
        public string CompanyUserDefined1 { get; set; }
        public string CompanyUserDefined2 { get; set; }
        public string CompanyUserDefined3 { get; set; }
        public string CompanyUserDefined4 { get; set; }
        public string CompanyUserDefined5 { get; set; }
        public string CompanyCustomImage { get; set; }
        /// <summary>
        /// Id is the only property that is not a string. As an int it reads 0 on a new instance
        /// until assigned.
        /// </summary>
        public int Id { get; set; }
    }
}
