/*
 * Adds a group number to the common Viewpoint record base.
 */
namespace PriviNia.Partners.Selrotix.Models.RecordBases
{
    public abstract class ViewpointBaseWithGroup : ViewpointRecordBase
    {
        public int Group { get; set; }
    }
}
