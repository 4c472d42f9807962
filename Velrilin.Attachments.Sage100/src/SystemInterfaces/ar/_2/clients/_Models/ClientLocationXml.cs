namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models
{
    /// <summary>
    /// A client service location as MBXML expects it; the property names are the element names.
    /// </summary>
    public class ClientLocationXml
    {
        public object ObjectRef { get; set; }
        public string Name { get; set; }
        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Phone { get; set; }
        public string Contact { get; set; }
        public object AreaRef { get; set; }
        public string MapLocation { get; set; }
        public string CrossStreet { get; set; }
        public object SalesTaxDistrictRef { get; set; }
        public string UserDefined1 { get; set; }
        public string Memo { get; set; }
    }
}
