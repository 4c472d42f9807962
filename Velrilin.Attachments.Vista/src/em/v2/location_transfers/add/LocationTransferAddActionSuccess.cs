/*
 * Success payload for adding a location transfer: the saved record's LocationHistoryId, company,
 * equipment and sequence.
 */
namespace Velrilin.Attachments.Vista.em.v2.location_transfers.add
{

	public class LocationTransferAddActionSuccess
	{
        public int LocationHistoryId { get; set; }
        public int EMCo { get; set; }
        public string Equipment { get; set; }
        public int Sequence { get; set; }
    }
}
