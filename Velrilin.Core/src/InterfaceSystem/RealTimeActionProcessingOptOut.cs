/*
 * Entity in InterfaceApi.RealTimeActionProcessingOptOuts that holds one pair of subscriber id and
 * partner system id, with no navigation properties.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core.InterfaceSystem
{
    [Table("RealTimeActionProcessingOptOuts", Schema = "InterfaceApi")]
    public class RealTimeActionProcessingOptOut
    {
        public int Id { get; set; }
        public int SubscriberId { get; set; }
        public int PartnerSystemId { get; set; }
    }
}
