/*
 * Models a purchase-order shipping location and returns the SELECT that reads every location for
 * the companies bound as the @Companies list parameter.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    public class PurchaseOrderShippingLocation : ViewpointBaseWithCompany
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Description { get; set; }
        public string Zip { get; set; }
        public string State { get; set; }
        public string ShipLoc { get; set; }

        /// <summary>
        /// No date or job filter is offered here. Each alias repeats its property name by hand, so
        /// adding a property needs a matching column in this text.
        /// </summary>
        public static string SqlQuery()
        {
            return "SELECT\r\n" +
                   "                [KeyID] as KeyId\r\n" +
                   "               ,[POCo] AS Company\r\n" +
                   "               ,[Address] AS Address\r\n" +
                   "               ,[City] AS City\r\n" +
                   "               ,[Country] AS Country\r\n" +
                   "               ,[ShipLoc] AS ShipLoc\r\n" +
                   "               ,[Description] AS Description\r\n" +
                   "               ,[Zip] AS Zip\r\n" +
                   "               ,[State] AS State\r\n" +
                   "                FROM [POSL] (nolock) \r\n" +
                   "                WHERE [POCo] IN @Companies";

        }
    }
}
