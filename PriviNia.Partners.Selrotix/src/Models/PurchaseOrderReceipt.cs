/*
 * Models a purchase-order receipt row and builds the SELECT that reads receipts for a list of
 * companies. Every property declared here is a string, including the received date and quantity.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    public class PurchaseOrderReceipt : ViewpointBaseWithCompany
    {
        public string LineItemExternalId { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public string ReceivedDate { get; set; }
        public string ReceivedQuantity { get; set; }
        public string POItem { get; set; }
        public string Mth { get; set; }
        public string BatchId { get; set; }
        public string POTrans { get; set; }

        public static string SqlQuery(bool addOrderDateParameter = false)
        {
            return "SELECT por.[POCo] Company\r\n" +
                   "                ,por.[PO] PurchaseOrderNumber\r\n" +
                   "\t\t\t\t,por.[Mth] Mth\r\n" +
                   "                ,por.[BatchId] BatchId\r\n" +
                   "                ,por.[RecvdDate] ReceivedDate\r\n" +
                   "                ,por.[RecvdUnits] ReceivedQuantity\r\n" +
                   "                ,por.[KeyID] KeyID\r\n" +
                   "                ,por.[POItemLine] LineItemExternalID\r\n" +
                   "                ,por.[POItem] POItem\r\n" +
                   "\t\t\t\t,por.[POTrans] POTrans\r\n"+
                   "            FROM [PORD] por\r\n"+
                   "            INNER JOIN bPOHD po on po.POCo = por.POCo AND po.PO = por.PO \r\n"+
                   "            WHERE por.[POCo] IN @Companies" + (addOrderDateParameter ? " AND po.OrderDate > @MinOrderDate" : "");
        }
    }
}
